using System;
using System.Linq;
using System.Data.SqlClient;
using ObjCRuntime;
using System.Net.Sockets;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	[Register ("AboutUSController")]
	public partial class AboutUSController : NSWindowController
	{
		#region Constructors

		// Called when created from unmanaged code
		public AboutUSController (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AboutUSController (NSCoder coder) : base (coder)
		{
		}
		
		// Call to load from the XIB/NIB file
		public AboutUSController () : base ("AboutUS")
		{
			
		}

		/// <summary>
		/// Outlets are connected only after the nib has loaded, so the version and build labels are
		/// filled here and not in a constructor.
		/// </summary>
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			NSMutableAttributedString s = new NSMutableAttributedString("team@uploadhost.example");
			NSRange range = new NSRange(0, s.Length);

			NSUrl urlExp = new NSUrl("http://google.com/");

			versionNoLabel.StringValue = GlobalConstFile.currentAppVersion;;
			buildNoLabel.StringValue = GlobalConstFile.currentBuildVersion;;

		}


		#endregion
		
		//strongly typed window accessor
		public new AboutUS Window {
			// The cast throws InvalidCastException if the nib's window is not an AboutUS.
			get {
				return (AboutUS)base.Window;
			}
		}
	}
}
