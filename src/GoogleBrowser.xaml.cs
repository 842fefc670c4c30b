/*
 * Drives Google sign-in in an embedded browser using the out-of-band redirect.
 * GoogleAuthentication clears Google's cookies and opens the consent page. After consent, Google
 * shows a page whose title holds the code, and HandleFinishedLoad reads that title on each loaded
 * page. GetAccessTokenGmail_ exchanges the code for an access token, fetches the profile email,
 * logs it, stores it in GlobalConstFile.GoogleEmail, hands it to the MainWindow and closes the
 * window. clearCookie is also used by FacebookBrowser.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Navigation;
using FlickrUploader;
using Newtonsoft.Json.Linq;

namespace GoogleLogin
{
    /// <summary>
    /// Sign-in with Google, joined from the macOS GmailWebViewController: Google's page shows the
    /// sign-in code in its title, which is exchanged for the account's email.
    /// </summary>
    public partial class GoogleBrowser : Window
    {
        #region google_account_authentication

        //provide your client Id and ClientSecret here

        public static string CLIENT_ID_gmail = "YOUR_GOOGLE_CLIENT_ID";

        /// <summary>
        /// Sent in the form body of the token exchange together with the code.
        /// </summary>
        public static string CLIENT_SECRET_gmail = "YOUR_GOOGLE_CLIENT_SECRET";

        private const string AUTH_URI = "https://accounts.google.com/o/oauth2/auth";
        /// <summary>
        /// This out-of-band value makes Google display the code instead of redirecting. The token
        /// request must send the same value as the consent request.
        /// </summary>
        private const string REDIRECT_URI = "urn:ietf:wg:oauth:2.0:oob";
        private const string GET_ACCESS_TOKEN_URI = "https://accounts.google.com/o/oauth2/token";
        private const string GET_USER_PROFILE_URI = "https://www.googleapis.com/oauth2/v1/userinfo";

        private const string SCOPE_USER_EMAIL = "https://www.googleapis.com/auth/userinfo.email";
        private const string RESPONSE_TYPE_CODE = "code";

        private BackgroundWorker bgw_putIntoLogEntries;
        MainWindow parentObj;
        #endregion

        public GoogleBrowser(MainWindow frmparentPicbackmanL)
        {
            InitializeComponent();
            parentObj = frmparentPicbackmanL;

            bgw_putIntoLogEntries = new BackgroundWorker();
            bgw_putIntoLogEntries.DoWork += new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
            bgw_putIntoLogEntries.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);
        }

        private void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e)
        {
            // Every failure is swallowed here, so a logging error never interrupts sign-in.
            try
            {
                string authemial = e.Argument.ToString();
                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr, authemial + System.DateTime.Now);
            }
            catch (Exception)
            {
            }
        }

        private void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        // Gmail signin authentication script

        public void GoogleAuthentication()
        {
            try
            {
                // Removes Google's cookies, so the page asks for a fresh sign-in instead of reusing
                // an earlier session.
                clearCookie("google");

                // The values go into the query unescaped.
                Uri authUrl = new Uri(string.Format(
                        "{0}?response_type={1}&client_id={2}&redirect_uri={3}&scope={4}",
                        AUTH_URI, RESPONSE_TYPE_CODE, CLIENT_ID_gmail, REDIRECT_URI, SCOPE_USER_EMAIL));

                gmweb.Navigate(authUrl);
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        private void HandleFinishedLoad(object sender, NavigationEventArgs e)
        {
            try
            {
                object document = gmweb.Document;
                // The document is reached only as an object, so its title is read by late binding
                // by name. A page without a readable title throws into the catch.
                string responsestring = (string)document.GetType().InvokeMember("title", BindingFlags.GetProperty, null, document, null);

                // Every loaded page passes through here. Only the page that Google shows after
                // consent has this text in its title.
                if (responsestring.ToUpper().Contains("SUCCESS CODE="))
                {
                    // Example: the title "Success code=XYZ" leaves "XYZ" as the code.
                    string Gmailcode = responsestring.Replace("Success code=", string.Empty);
                    GetAccessTokenGmail_(Gmailcode);
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        public void GetAccessTokenGmail_(string code)
        {
            try
            {
                string parameters = string.Format("client_id={0}&client_secret={1}&grant_type=authorization_code&code={2}&redirect_uri={3}", CLIENT_ID_gmail, CLIENT_SECRET_gmail, code, REDIRECT_URI);
                var request = (HttpWebRequest)WebRequest.Create(GET_ACCESS_TOKEN_URI);
                request.KeepAlive = false;
                // With HTTP/1.0 and no keep-alive, each exchange uses its own connection.
                request.ProtocolVersion = HttpVersion.Version10;
                request.Method = "POST";
                byte[] postBytes = Encoding.UTF8.GetBytes(parameters);
                request.ContentType = "application/x-www-form-urlencoded";
                // The length is the number of UTF-8 bytes, not characters, so it matches what is
                // written below.
                request.ContentLength = postBytes.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(postBytes, 0, postBytes.Length);
                }

                // An error status, such as a code that was already used, makes GetResponse throw a
                // WebException. The catch below then shows the retry message.
                HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    JObject jo = JObject.Parse(sr.ReadToEnd());
                    // If the reply has no access_token, the indexer gives null, and the ToString
                    // call throws into the catch.
                    string accessToken = jo["access_token"].ToString();

                    using (WebClient wc = new WebClient())
                    {
                        string userprofileurl = string.Format("{0}?access_token={1}", GET_USER_PROFILE_URI, accessToken);
                        // The token goes both in the query and as a Bearer header.
                        wc.Headers.Add("Authorization", string.Format("Bearer {0}", accessToken));
                        wc.Encoding = Encoding.UTF8;
                        JObject joj = JObject.Parse(wc.DownloadString(userprofileurl));
                        string emailAddress = joj["email"].ToString();
                        // An empty email leaves the window open with no message.
                        if (emailAddress != string.Empty)
                        {
                            if (!bgw_putIntoLogEntries.IsBusy)
                            {
                                // No time is added here; DoWork appends it to this argument.
                                bgw_putIntoLogEntries.RunWorkerAsync(emailAddress + "user registered");
                            }

                            GlobalConstFile.GoogleEmail = emailAddress;

                            parentObj.GetCallFromGoogleFacebookBrowser(emailAddress);
                            Close();//close gmail authentication
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
                // This message is shown on every failure, whatever ShowCatchException is set to.
                MessageBox.Show("Google sign-in could not be completed. Please close this window and try again.");
            }
        }

        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetSetOption(IntPtr hInternet, int dwOption, IntPtr lpBuffer, int lpdwBufferLength);
        private const int INTERNET_OPTION_END_BROWSER_SESSION = 42;

        /// <summary>
        /// Clears one site's cookies as WpfBrowserForm.FlickrAuthentication does: the files in the
        /// user's cookie folder whose names hold the site, then WinINet's session cookies.
        /// </summary>
        public static void clearCookie(string site)
        {
            // An error from the folder lookup itself is not caught here. Both callers call this
            // method inside their own try blocks, so such an error ends their sign-in start.
            foreach (string filePath in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Cookies), "*" + site + "*"))
            {
                // A cookie that is locked or already gone must not stop the rest.
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception ex) { if (GlobalConstFile.ShowCatchException) MessageBox.Show(ex.ToString()); }
            }
            // The return value is not checked.
            InternetSetOption(IntPtr.Zero, INTERNET_OPTION_END_BROWSER_SESSION, IntPtr.Zero, 0);
        }
    }
}
