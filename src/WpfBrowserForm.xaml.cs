/*
 * Runs the browser window that connects a Flickr account through Flickr's frob-based sign-in.
 * FlickrAuthentication clears Flickr's cookies, gets a frob and points the embedded browser at the
 * approval page. When a page finishes loading at a Flickr auth address, a load handler trades that
 * same frob for a token with AuthGetToken. The user id, token and name are then written to shared
 * static fields on GlobalConstFile, stored as an account if the id is new, and passed to the
 * MainWindow given to the constructor. The frob field is the only link between the start call and
 * the later handler, so FlickrAuthentication must run first.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Data;
using FlickrNet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using Facebook;
using System.Net;
using System.Xml;
using Awesomium.Windows.Controls;
using Awesomium.Core;

namespace FlickrUploader
{
    /// <summary>
    /// Interaction logic for WpfBrowserForm.xaml
    /// </summary>
    public partial class WpfBrowserForm : Window
    {

        /// <summary>
        /// Receives the new account name so the main window's list can be updated.
        /// </summary>
        MainWindow mainFrm;
        /// <summary>
        /// Set by FlickrAuthentication and read again by the load handlers. An empty frob means
        /// sign-in was never started.
        /// </summary>
        string flickrFrob = "";
        /// <summary>
        /// Compared case-insensitively with "NEW" and "OLD". Any other value stores the account but
        /// leaves the main window's list untouched.
        /// </summary>
        string callingWindowP = "";
        public WpfBrowserForm(MainWindow mainLoc, string callingWindowL)
        {
            InitializeComponent();
            mainFrm = mainLoc;
            callingWindowP = callingWindowL;
        }

        #region FLICKR AUTHENTICATION
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);
        /// <summary>
        /// WinINet option that ends the current browser session, so session cookies held in memory
        /// are dropped as well as the deleted cookie files.
        /// </summary>
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;
        /// <summary>
        /// Starts a fresh sign-in. Flickr's cookies are wiped first so that the browser cannot reuse
        /// an earlier session and silently approve a different account.
        /// </summary>
        public void FlickrAuthentication()
        {
            try
            {
                

                // Deletes only Flickr's cookie files; the user's other sites keep theirs.
                string[] filePaths = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Cookies), "*flickr*");
                foreach (string filePath in filePaths)
                {
                    // Each file is deleted inside its own try, so one locked file does not stop
                    // the rest from being removed.
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (Exception ex) { if (GlobalConstFile.ShowCatchException) System.Windows.MessageBox.Show(ex.ToString()); }
                }
                InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
                // Only the embedded browser grid is shown, which means the LoadingFrameComplete
                // handler, not the Navigated one, drives this sign-in.
                grid_DfltBrowser.Visibility = Visibility.Collapsed;
                grid_AwsmBrowser.Visibility = Visibility.Visible;
                flickrFrob = GlobalConstFile.myFlickr.AuthGetFrob();
                // Requests delete-level permission, which on Flickr also covers read and write
                // access.
                String url = GlobalConstFile.myFlickr.AuthCalcUrl(flickrFrob, AuthLevel.Delete);
                this.Title = "Flickr Authentication";
                webBrowser_Awesomium.Source = new Uri(url);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException) System.Windows.MessageBox.Show(ex.ToString());
                System.Windows.MessageBox.Show("Flickr sign-in could not be started. Please check your internet connection and try again.", "Flickr Authentication", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }
        /// <summary>
        /// Reaches the private COM object behind WPF's WebBrowser through reflection and sets its
        /// Silent property, which hides script error dialogs. If the field or its value is missing,
        /// the method returns without doing anything.
        /// </summary>
        private void SuppressScriptErrors(WebBrowser wb, bool Hide)
        {
            System.Reflection.FieldInfo fiComWebBrowser = typeof(WebBrowser).GetField("_axIWebBrowser2",
                                   System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null) return;

            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent",
                                                    System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser,
                                                    new object[] { Hide });
        }

        /// <summary>
        /// Handler for the default WebBrowser control. It repeats the token exchange of the
        /// embedded-browser handler but does not check whether the account was saved and does not
        /// update the main database record.
        /// </summary>
        private void webBrowserDefault_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                WebBrowser webCntrl = sender as WebBrowser;
                SuppressScriptErrors(webCntrl, true);
                // The comparisons below use the whole URI, so an address with a query string or a
                // different trailing slash does not match.
                string uri = e.Uri.ToString();



                // The Flickr home page is ignored, and the window stays open.
                if (uri.ToUpper().Equals("http://www.flickr.com/".ToUpper()))
                {

                }
                else if ((uri.ToUpper().Equals("https://www.flickr.com/services/auth/".ToUpper())) || (uri.ToUpper().Equals("http://www.flickr.com/services/auth/".ToUpper())) || (uri.ToUpper().Equals("http://www.dravotia.example".ToUpper())))
                {
                    // The array comes back as user id, token and user name, in that order.
                    string[] tmpAuthobj = AuthGetToken(flickrFrob);
                    GlobalConstFile.Flickr_User_ID = tmpAuthobj[0].ToString();
                    GlobalConstFile.Flickr_User_Token = tmpAuthobj[1].ToString();
                    GlobalConstFile.Flickr_User_Name = tmpAuthobj[2].ToString();

                    bool accExistBool = GlobalConstFile.checkFolderOrAccountExist("", "account", GlobalConstFile.Flickr_User_ID);
                    if (!accExistBool)
                    {
                        GlobalConstFile.addFolderOrAccountDetailsIntoDB("account", GlobalConstFile.Flickr_User_Name, "", GlobalConstFile.Flickr_User_ID, GlobalConstFile.Flickr_User_Token);
                        // Passes an empty mode string to the main window, unlike the NEW/OLD
                        // values used by the other handler.
                        mainFrm.AddNewAccountToList(tmpAuthobj[2].ToString(), "");

                        GlobalConstFile.myFlickr.AuthToken = GlobalConstFile.Flickr_User_Token;
                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Account already added.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    this.Close();
                }
            }
            catch (Exception ex) { if (GlobalConstFile.ShowCatchException) System.Windows.MessageBox.Show(ex.ToString()); }
        }

        #region Flickr helper methods.

        // FLICKR
        public string[] AuthGetToken(string frob)
        {
            // Builds the flickr.auth.getToken call. CalculateUri is asked to sign it with the
            // shared secret.
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("method", "flickr.auth.getToken");
            data.Add("frob", frob);
            data["api_key"] = GlobalConstFile.flickr_ApiKey;

            Uri sigurl = null;
            if (!String.IsNullOrEmpty(GlobalConstFile.flickr_SharedSecret))
            {
                sigurl = flickrUploaderHelper.CalculateUri(data, true);
            }


            // A plain synchronous request, so the UI thread waits while the token is fetched.
            HttpWebRequest myReq = (HttpWebRequest)WebRequest.Create(sigurl.ToString());
            string responseString;
            using (HttpWebResponse myResp = (HttpWebResponse)myReq.GetResponse())
            using (System.IO.StreamReader respStreamReader = new System.IO.StreamReader(myResp.GetResponseStream()))
            {
                responseString = respStreamReader.ReadToEnd();
                respStreamReader.Close();
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.LoadXml(responseString);
            // Json.NET turns XML attributes into keys with an "@" prefix, which is why the user
            // fields are read as "@nsid" and "@username" below.
            string responseJson = JsonConvert.SerializeXmlNode(xmldoc);

            JObject jFlickObjAuth = JObject.Parse(responseJson);
            // An error reply has no "auth" element, so the indexer yields null and the ToString
            // call throws. The caller's catch then handles it.
            string[] authobj = { jFlickObjAuth["rsp"]["auth"]["user"]["@nsid"].ToString(), jFlickObjAuth["rsp"]["auth"]["token"].ToString(), jFlickObjAuth["rsp"]["auth"]["user"]["@username"].ToString() };

            return authobj;
        }

        #endregion Flickr helper methods.

        #endregion FLICKR AUTHENTICATION

        /// <summary>
        /// Main completion handler for the embedded browser. It fires for each finished frame, so
        /// the URI test decides when the approval step is done.
        /// </summary>
        private void webBrowser_Awesomium_LoadingFrameComplete(object sender, FrameEventArgs e)
        {
            try
            {
                
                string uri = e.Url.ToString();
                if (uri.ToUpper().Equals("http://www.flickr.com/".ToUpper()))
                {

                }
                else if ((uri.ToUpper().Equals("https://www.flickr.com/services/auth/".ToUpper())) || (uri.ToUpper().Equals("http://www.flickr.com/services/auth/".ToUpper())) || (uri.ToUpper().Equals("http://www.dravotia.example".ToUpper())))
                {
                    string[] tmpAuthobj = AuthGetToken(flickrFrob);
                    GlobalConstFile.Flickr_User_ID = tmpAuthobj[0].ToString();
                    GlobalConstFile.Flickr_User_Token = tmpAuthobj[1].ToString();
                    GlobalConstFile.Flickr_User_Name = tmpAuthobj[2].ToString();

                    // Duplicates are detected by Flickr user id, not by name, so a renamed account
                    // still counts as already added.
                    bool accExistBool = GlobalConstFile.checkFolderOrAccountExist("", "account", GlobalConstFile.Flickr_User_ID);
                    if (!accExistBool)
                    {
                        // An account that could not be stored is not shown as connected.
                        if (!GlobalConstFile.addFolderOrAccountDetailsIntoDB("account", GlobalConstFile.Flickr_User_Name, "", GlobalConstFile.Flickr_User_ID, GlobalConstFile.Flickr_User_Token))
                            throw new InvalidOperationException("The Flickr account could not be stored.");

                        // Sets the shared Flickr client's token, so later API calls act as this
                        // user.
                        GlobalConstFile.myFlickr.AuthToken = GlobalConstFile.Flickr_User_Token;

                        // Links the Flickr name and id to the signed-in application user's email
                        // record.
                        GlobalConstFile.updateAccountInfoInMainDB(GlobalConstFile.FlickrUploader_UserEmail, GlobalConstFile.Flickr_User_Name, GlobalConstFile.Flickr_User_ID);
                        if (callingWindowP.ToUpper() == "NEW")
                        {
                            mainFrm.AddNewAccountToList(tmpAuthobj[2].ToString(), "NEW");
                            mainFrm.GetAddedFolders_exist();
                        }
                        else if (callingWindowP.ToUpper() == "OLD")
                        {
                            mainFrm.AddNewAccountToList(tmpAuthobj[2].ToString(), "OLD");
                            mainFrm.GetAddedFolders_exist();
                        }

                    }
                    else
                    {
                        System.Windows.MessageBox.Show("Account already added.", "", MessageBoxButton.OK, MessageBoxImage.Information);
                    }

                    
                    // Closing happens for both a new and an already-known account, but not when an
                    // exception skips to the catch, so the user can close the window and retry.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // The detailed exception is shown only in diagnostic mode. The user always gets
                // the short warning.
                if (GlobalConstFile.ShowCatchException) System.Windows.MessageBox.Show(ex.ToString());
                System.Windows.MessageBox.Show("The Flickr account could not be connected. Please close this window and try again.", "Flickr Authentication", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }

        
    }
}
