using Foundation;
using AppKit;

namespace FlickrUploader
{
	partial class AboutUSController
	{
		[Outlet]
		AppKit.NSTextFieldCell buildNoLabel { get; set; }

		[Outlet]
		AppKit.NSTextFieldCell versionNoLabel { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (versionNoLabel != null) {
				versionNoLabel.Dispose ();
				versionNoLabel = null;
			}

			if (buildNoLabel != null) {
				buildNoLabel.Dispose ();
				buildNoLabel = null;
			}
		}
	}
}
