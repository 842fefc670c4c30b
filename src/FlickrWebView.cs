/*
 * Registers an NSWindow subclass named FlickrWebView with the handle and coder constructors that
 * nib loading uses; it adds no behavior of its own.
 */
using AppKit;
using Foundation;
using FlickrNet;
using WebKit;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace FlickrUploader
{
    [Register("FlickrWebView")]
	public class FlickrWebView: NSWindow
	{
		public FlickrWebView (IntPtr handle) : base (handle)
		{
		}
		[Export ("initWithCoder:")]
		public FlickrWebView (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

    
	}
}
