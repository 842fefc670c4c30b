using System;

using ObjCRuntime;
using Foundation;
using AppKit;
using WebKit;


namespace FlickrUploader
{
	[Register ("FacebookWebView")]
	public partial class FacebookWebView : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public FacebookWebView (IntPtr handle) : base (handle)
		{

		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public FacebookWebView (NSCoder coder) : base (coder)
		{

		}

		/// <summary>
		/// Calling base first keeps AppKit's own nib wake-up ahead of any setup added here.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}


		#endregion
	}
}
