using ObjCRuntime;
using Foundation;
using AppKit;

namespace FlickrUploader
{
	public partial class AppDelegate
	{
		
		private void ReleaseDesignerOutlets ()
		{
		}
	}
}
