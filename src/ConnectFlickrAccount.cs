/*
 * NSView registered as ConnectFlickrAccount whose handle and coder constructors both run
 * Initialize, which does nothing yet.
 */
using System;

using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("ConnectFlickrAccount")]
	public partial class ConnectFlickrAccount : NSView
	{
		/// <summary>
		/// Used when the runtime wraps an existing native view by its handle.
		/// </summary>
		public ConnectFlickrAccount (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created from unmanaged code
		[Export ("initWithCoder:")]
		public ConnectFlickrAccount (NSCoder coder) : base (coder)
		{
			Initialize ();
		}


		// Shared initialization code
		void Initialize ()
		{
		}
	}
}
