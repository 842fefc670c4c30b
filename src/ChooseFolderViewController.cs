using System;

using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("ChooseFolderViewController")]
	public partial class ChooseFolderViewController : NSViewController
	{
		#region Constructors

		// Called when created from unmanaged code
		public ChooseFolderViewController (IntPtr handle) : base (handle)
		{
			// All three constructors go through Initialize, so setup added there applies however
			// the controller is made.
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public ChooseFolderViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Call to load from the XIB/NIB file
		public ChooseFolderViewController () : base ("ChooseFolderView", NSBundle.MainBundle)
		{
			Initialize ();
		}


		#endregion

		// Shared initialization code
		void Initialize ()
		{
		}

		//strongly typed view accessor
		public new ChooseFolderView View {
			// The cast throws InvalidCastException if the nib's view is not a ChooseFolderView.
			get {
				return (ChooseFolderView)base.View;
			}
		}
	}
}
