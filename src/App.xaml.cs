using System.Windows;

using System.Windows.Controls;

namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        System.Windows.Forms.NotifyIcon notify;
        /// <summary>
        /// The first window comes from StartupUri in App.xaml. The base call raises the Startup
        /// event.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);


        }
    }
}
