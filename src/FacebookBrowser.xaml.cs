/*
 * Drives Facebook sign-in in an embedded browser. AuthenticateFacebook clears Facebook's cookies
 * and opens the OAuth dialog that GenerateLoginUrl builds. HandleFinishedLoad receives each page
 * that finishes loading and ignores pages until one carries an access token. With that token it
 * asks the Graph API for the account's email, logs it through a background worker, hands it to the
 * MainWindow and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;
using Facebook;
using FlickrUploader;

namespace FacebookLogin
{
    /// <summary>
    /// Sign-in with Facebook, joined from the macOS FacebookWebViewController: the OAuth dialog
    /// returns an access token, which gives the account's email.
    /// </summary>
    public partial class FacebookBrowser : Window
    {
        MainWindow parentObj;

        /// <summary>
        /// Posts the sign-in log line off the UI thread, one post at a time.
        /// </summary>
        BackgroundWorker bgw_putIntoLogEntries;

        protected FacebookClient _fb = new FacebookClient();

        public FacebookBrowser(MainWindow frmparentDravotiaL)
        {
            InitializeComponent();
            parentObj = frmparentDravotiaL;
            bgw_putIntoLogEntries = new BackgroundWorker();
            bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
            bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);
        }

        public static string _FacebookAppId = "YOUR_FACEBOOK_APP_ID";

        public static string _FacebookExtendedPermissions = "user_about_me,email";

        public FacebookOAuthResult FacebookOAuthResult { get; private set; }

        public void AuthenticateFacebook()
        {
            try
            {
                // Shares Google's helper, which deletes the cookie files whose names contain
                // "facebook" and ends the WinINet session, so the dialog asks for a new sign-in.
                GoogleLogin.GoogleBrowser.clearCookie("facebook");

                var appId = _FacebookAppId;
                var extendedPermissions = _FacebookExtendedPermissions;

                var result = GenerateLoginUrl(appId, extendedPermissions);

                fbwebview.Navigate(result);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string token = e.Argument.ToString();
                // The argument already ends with a time, and the current time is appended again.
                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr, token + DateTime.Now);
            }
            catch (Exception)
            {
            }
        }

        void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void HandleFinishedLoad(object sender, NavigationEventArgs e)
        {
            try
            {
                FacebookOAuthResult result;

                // The dialog and its sign-in pages carry no token and return false here, so this
                // handler does nothing for them. It only acts on the redirect.
                if (_fb.TryParseOAuthCallbackUrl(e.Uri, out result))
                {
                    FacebookOAuthResult = result;
                    // Get adds this token to the Graph request made on the next line.
                    _fb.AccessToken = FacebookOAuthResult.AccessToken;

                    // If the reply has no "email" key, the lookup below throws into the catch, and
                    // the window stays open.
                    IDictionary<string, object> dictInfo = (IDictionary<string, object>)_fb.Get("me?fields=email");

                    string email = dictInfo["email"].ToString();

                    if (email != string.Empty)
                    {
                        // RunWorkerAsync throws on a busy worker, so while an earlier post is
                        // still running, this sign-in goes unlogged.
                        if (!bgw_putIntoLogEntries.IsBusy)
                        {
                            bgw_putIntoLogEntries.RunWorkerAsync(email + "user registered" + DateTime.Now);
                        }

                        parentObj.GetCallFromGoogleFacebookBrowser(email);
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private Uri GenerateLoginUrl(string appId, string extendedPermissions)
        {
            var parameters = new Dictionary<string, object>();
            parameters["client_id"] = appId;
            // With response_type "token", Facebook sends the token back in the fragment of this
            // address, and TryParseOAuthCallbackUrl reads it from there.
            parameters["redirect_uri"] = "https://www.uploadhost.example";

            parameters["response_type"] = "token";
            parameters["type"] = "user_agent";
            parameters["display"] = "popup";

            parameters["scope"] = extendedPermissions;

            return _fb.GetLoginUrl(parameters);
        }
    }
}
