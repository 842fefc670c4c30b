/*
 * NSView registered as FlickrConnectView whose two constructors both run an empty Initialize and
 * which has no outlets to release.
 */
using System;
using System.Linq;

using AppKit;
using Foundation;
using System.Data.SqlClient;
using ObjCRuntime;
using System.Net.Sockets;

namespace FlickrUploader
{
	[Register ("FlickrConnectView")]
	public partial class FlickrConnectView : NSView
	{
		/// <summary>
		/// Used when the runtime wraps an existing native view by its handle.
		/// </summary>
		public FlickrConnectView (IntPtr handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created from unmanaged code
		[Export ("initWithCoder:")]
		public FlickrConnectView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}


		// Shared initialization code
		void Initialize ()
		{
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
