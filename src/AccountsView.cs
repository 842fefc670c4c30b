/*
 * NSView registered with the native runtime as AccountsView, built from an existing handle,
 * holding no outlets.
 */
using System;

using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("AccountsView")]
	public partial class AccountsView : NSView
	{
		public AccountsView (IntPtr handle) : base (handle)
		{
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
