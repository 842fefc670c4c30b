using System.Windows;

namespace FlickrUploader
{
    /// <summary>
    /// The window that ucAddFolder.img_ShowVisibility_MouseLeftButtonDown opens for a folder; it
    /// shows the folder's full path.
    /// </summary>
    public class folderVisibility : Window
    {
        public folderVisibility(string fullPath)
        {
            Title = fullPath;
        }
    }
}
