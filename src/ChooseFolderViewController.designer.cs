using Foundation;
using AppKit;

namespace FlickrUploader
{
	partial class ChooseFolderViewController
	{
		[Outlet]
		AppKit.NSView chooseCustomView { get; set; }

		[Outlet]
		AppKit.NSView chooseView { get; set; }

		[Outlet]
		AppKit.NSView topChooseCustomView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (chooseView != null) {
				chooseView.Dispose ();
				chooseView = null;
			}

			if (chooseCustomView != null) {
				chooseCustomView.Dispose ();
				chooseCustomView = null;
			}

			if (topChooseCustomView != null) {
				topChooseCustomView.Dispose ();
				topChooseCustomView = null;
			}
		}
	}
}
