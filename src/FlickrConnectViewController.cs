using System;

using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("FlickrConnectViewController")]
	public partial class FlickrConnectViewController : NSViewController
	{
		MainWindowController parentObj;

		/// <summary>
		/// This only stores the parent and does not load the nib view. The caller must call
		/// loadCustomView once the view exists.
		/// </summary>
		public FlickrConnectViewController (MainWindowController mainObj)
		{
			parentObj = mainObj;
		}


		#region Constructors

		// Called when created from unmanaged code
		public FlickrConnectViewController (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public FlickrConnectViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Call to load from the XIB/NIB file
		public FlickrConnectViewController () : base ("FlickrConnectView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();
			// The custom subview is inserted after the outlets are connected, as both are nib
			// outlets.
			parentFLConnectView.AddSubview(FLConnectCustomSubView);
		}
		#endregion

		public void loadCustomView()
		{

				// Requires parentObj and a loaded view, because parentFLConnectView is an outlet.
				parentObj.addMainSubView(parentFLConnectView);

		}


		// Shared initialization code
		void Initialize ()
		{
			// Only a controller made with its MainWindowController has a parent to add the view to.
			if (parentObj != null)
				loadCustomView ();
		}

		//strongly typed view accessor
		public new FlickrConnectView View {
			get {
				return (FlickrConnectView)base.View;
			}
		}

		/// <summary>
		/// Hides the connect button and label, then lays the folder chooser view over this view.
		/// </summary>
		partial void connectFlickrButton (Foundation.NSObject Sender)
		{
				connectFlickr.Hidden=true;
				getStartedlabel.Hidden = true;

				ChooseFolderViewController chooseView = new ChooseFolderViewController ();
				View.AddSubview(chooseView.View);

		}

		/// <summary>
		/// Each outlet is disposed and then set to null, so a second call does nothing.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (connectFlickr != null) {
				connectFlickr.Dispose ();
				connectFlickr = null;
			}

			if (parentFLConnectView != null) {
				parentFLConnectView.Dispose ();
				parentFLConnectView = null;
			}

			if (FLConnectCustomSubView != null) {
				FLConnectCustomSubView.Dispose ();
				FLConnectCustomSubView = null;
			}

			if (FLConnectView != null) {
				FLConnectView.Dispose ();
				FLConnectView = null;
			}

			if (FlTopCustomView != null) {
				FlTopCustomView.Dispose ();
				FlTopCustomView = null;
			}

			if (getStartedlabel != null) {
				getStartedlabel.Dispose ();
				getStartedlabel = null;
			}
		}
	}
}
