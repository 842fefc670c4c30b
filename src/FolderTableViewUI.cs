/*
 * Registers an NSView named FolderTableViewUI with a name label outlet; both constructors call an
 * empty Initialize, and ReleaseDesignerOutlets disposes and clears the label.
 */
using System;
using AppKit;
using Foundation;

namespace FlickrUploader
{
	[Register("FolderTableViewUI")]
	public class FolderTableViewUI : NSView
	{
        public FolderTableViewUI (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		[Export("initWithCoder:")]
		public FolderTableViewUI (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		[Outlet]
		NSTextField nameLabel { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (nameLabel != null) {
				nameLabel.Dispose ();
				nameLabel = null;
			}
		}
	}
}
