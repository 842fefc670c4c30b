using Foundation;
using AppKit;
using WebKit;

namespace FlickrUploader
{
	public partial class FacebookWebViewController
	{
		[Outlet]
		WebKit.WebView fbwebview { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (fbwebview != null) {
				fbwebview.Dispose ();
				fbwebview = null;
			}
		}
	}
}
