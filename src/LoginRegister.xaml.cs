/*
 * Code-behind for a login and register window with mouse handlers for two images; its one active
 * behaviour is that closing this window ends the whole application.
 */
using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Web;
using FlickrNet;


namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for LoginRegister.xaml
    /// </summary>
    public partial class LoginRegister : Window
    {
        public LoginRegister()
        {
            InitializeComponent();    
        }

        private void img_Register_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
               
            }
            catch (Exception ex)
            {
                 
            }
        }

        private void img_Login_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
            
            }
            catch (Exception ex)
            {
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Shutdown ends the application, not just this window, so every other open window
                // closes too and closing here is the same as quitting; a failure is shown only
                // when GlobalConstFile.ShowCatchException is true.
                Application.Current.Shutdown();
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    System.Windows.MessageBox.Show(ex.ToString());
            }
        }
    }
}
