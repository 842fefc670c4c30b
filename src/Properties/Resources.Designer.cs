using System.Drawing;
using System.Resources;

namespace FlickrUploader.Properties
{
    /// <summary>
    /// The images of Resources.resx: the tray icon and the tray menu's images.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("FlickrUploader.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Icon logo16x16
        {
            get { return (Icon)ResourceManager.GetObject("logo16x16"); }
        }

        internal static Bitmap logo16x161
        {
            get { return (Bitmap)ResourceManager.GetObject("logo16x161"); }
        }

        internal static Bitmap quite
        {
            get { return (Bitmap)ResourceManager.GetObject("quite"); }
        }

        internal static Bitmap updates
        {
            get { return (Bitmap)ResourceManager.GetObject("updates"); }
        }

        internal static Bitmap backupinfo
        {
            get { return (Bitmap)ResourceManager.GetObject("backupinfo"); }
        }
    }
}
