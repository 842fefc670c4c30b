using System.Configuration;
using System.Windows;

namespace FlickrUploader
{
    /// <summary>
    /// The tray's About Us, joined from the macOS AboutUSController: the installed version and
    /// build number, which App.config keeps on Windows.
    /// </summary>
    public partial class AboutUs : Window
    {
        public AboutUs()
        {
            InitializeComponent();

            versionNoLabel.Content = ConfigurationManager.AppSettings["installVersion"];
            buildNoLabel.Content = ConfigurationManager.AppSettings["buildVersion"];
        }
    }
}
