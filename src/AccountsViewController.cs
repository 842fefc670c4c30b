/*
 * NSViewController registered as AccountsViewController, created only from a native handle, with
 * no outlets to release.
 */
using System;
using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("AccountsViewController")]
	public partial class AccountsViewController : NSViewController
	{
		public AccountsViewController (IntPtr handle) : base (handle)
		{
			
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
