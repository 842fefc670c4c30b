/*
 * Runs a Google sign-in inside a macOS window and hands the signed-in email back to the main
 * window. GmailWebViewController loads Google's OAuth consent page into the embedded WebView gmweb
 * and checks the title of each page that finishes loading for an authorization code. It trades
 * that code for an access token, fetches the user's profile, stores the email in GlobalConstFile
 * and passes it to MainWindowController before closing. Cookies are deleted before the page loads
 * so an earlier Google session is not reused, and a BackgroundWorker posts a log entry off the UI
 * thread. GmailWebView and AboutUS only bind nib windows to managed types.
 */
using System;
using System.Linq;
using System.Text;
using Foundation;
using AppKit;
using System.Net;
using System.IO;
using FlickrNet;
using WebKit;
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace FlickrUploader
{
    /// <summary>
    /// Managed type for the sign-in window in the nib; the controller's Window property casts its
    /// base window to this class, so the nib's window must be registered under this name.
    /// </summary>
    [Register("GmailWebView")]
    public class GmailWebView : NSWindow
    {
        #region Constructors
        #region google_account_authentication

        //provide your client Id and ClientSecret here


        public static string CLIENT_ID_gmail = "YOUR_GOOGLE_CLIENT_ID";

        public static string CLIENT_SECRET_gmail = "YOUR_GOOGLE_CLIENT_SECRET";

   



        /// <summary>
        /// The controller keeps its own copies of these endpoints and credentials, and the shown
        /// sign-in code reads those rather than these.
        /// </summary>
        private const string AUTH_URI = "https://accounts.google.com/o/oauth2/auth";
        private const string REDIRECT_URI = "urn:ietf:wg:oauth:2.0:oob";
        private const string GET_ACCESS_TOKEN_URI = "https://accounts.google.com/o/oauth2/token";
        private const string GET_USER_PROFILE_URI = "https://www.googleapis.com/oauth2/v1/userinfo";

        private const string SCOPE_USER_EMAIL = "https://www.googleapis.com/auth/userinfo.email";
        private const string SCOPE_GMAIL = "https://mail.google.com/";
        private const string RESPONSE_TYPE_CODE = "code";
        MainWindowController parentObj;


       

        #endregion

        // Called when created from unmanaged code
        public GmailWebView(IntPtr handle) : base(handle)
        {
        }
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public GmailWebView(NSCoder coder) : base(coder)
        {
        }




        /// <summary>
        /// Keeps the main window controller so it can be reached from this window.
        /// </summary>
        public GmailWebView (string x, MainWindowController mainObj)
        {
       
            parentObj = mainObj;

        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

        }
        #endregion
    }
}

namespace FlickrUploader
{
	/// <summary>
	/// Owns the sign-in window: AwakeFromNib starts the flow, HandleFinishedLoad spots the code,
	/// and GetAccessTokenGmail_ finishes it and closes the window.
	/// </summary>
	[Register ("GmailWebViewController")]
	public class GmailWebViewController : NSWindowController
    {

        #region Constructors
        #region google_account_authentication

        //provide your client Id and ClientSecret here


        public static string CLIENT_ID_gmail = "YOUR_GOOGLE_CLIENT_ID";

        public static string CLIENT_SECRET_gmail = "YOUR_GOOGLE_CLIENT_SECRET";






        private const string AUTH_URI = "https://accounts.google.com/o/oauth2/auth";
        /// <summary>
        /// With the out-of-band redirect, Google shows the code on a page whose title is "Success
        /// code=..." rather than redirecting, which is why HandleFinishedLoad reads the page title.
        /// </summary>
        private const string REDIRECT_URI = "urn:ietf:wg:oauth:2.0:oob";
        private const string GET_ACCESS_TOKEN_URI = "https://accounts.google.com/o/oauth2/token";
        private const string GET_USER_PROFILE_URI = "https://www.googleapis.com/oauth2/v1/userinfo";

        /// <summary>
        /// GoogleAuthentication puts only the email scope in the consent URL.
        /// </summary>
        private const string SCOPE_USER_EMAIL = "https://www.googleapis.com/auth/userinfo.email";
        private const string SCOPE_GMAIL = "https://mail.google.com/";
        private const string RESPONSE_TYPE_CODE = "code";


        /// <summary>
        /// Sends the sign-in log entry on a pool thread so the HTTP post never blocks the UI.
        /// </summary>
        private BackgroundWorker bgw_putIntoLogEntries;
        MainWindowController parentObj;
        /// <summary>
        /// Starts true and becomes false once Close runs; outside code can only read it through
        /// Running.
        /// </summary>
        private Boolean running = true;
        #endregion

        // Called when created from unmanaged code
        public GmailWebViewController (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public GmailWebViewController (NSCoder coder) : base (coder)
		{
		}

        /// <summary>
        /// Loads the nib named GmailWebView and wires the worker's handlers once, before
        /// GetAccessTokenGmail_ can call RunWorkerAsync.
        /// </summary>
        public GmailWebViewController (MainWindowController frmparentPicbackmanL): base ("GmailWebView")
        {
            parentObj = frmparentPicbackmanL;


            
            bgw_putIntoLogEntries = new BackgroundWorker();

            bgw_putIntoLogEntries.DoWork +=
                new DoWorkEventHandler(bgw_putIntoLogEntries_DoWork);
            bgw_putIntoLogEntries.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(bgw_putIntoLogEntries_RunWorkerCompleted);

        


        }

        public GmailWebViewController () : base ("GmailWebView")
        {
        }
        #endregion

        private void bgw_putIntoLogEntries_DoWork(object sender, DoWorkEventArgs e)
        {


            try
            {

                string authemial = e.Argument.ToString();

                GlobalConstFile.postToLogentries(GlobalConstFile.token_log_flickr, authemial + System.DateTime.Now);

            }
            catch (Exception)
            {

            }




        }

        /// <summary>
        /// Nothing needs to happen after the log entry is posted.
        /// </summary>
        private void bgw_putIntoLogEntries_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {



           


        } // end of each bgw_putIntoLogEntries_RunWorkerCompleted






        public Boolean Running
        {
            get
            {
                return running;
            }
            private set
            {
                running = value;
            }
        }



        /// <summary>
        /// Closes the controller, then its window, and only then clears Running.
        /// </summary>
        public override void Close()
        {
            base.Close();

            this.Window.Close();

            Running = false;
        }

        // Gmail signin authentication script

        public void GoogleAuthentication()
        {


            try
            {

                // Routes the window's close button through Close so Running turns false; returning
                // true lets the window close.
                Window.WindowShouldClose += (sender) =>
                {
                    Close();
                    return true;
                };

               
                // Deleting cookies forces Google to ask for an account instead of signing in
                // silently with an earlier session; it is repeated just before navigation.
                clearCookie();


                // Gives, e.g.,
                // AUTH_URI?response_type=code&client_id=<id>&redirect_uri=urn:ietf:wg:oauth:2.0:oob&scope=<email
                // scope>.
                Uri authUrl = new Uri(string.Format(
                        "{0}?response_type={1}&client_id={2}&redirect_uri={3}&scope={4}",
                        AUTH_URI, RESPONSE_TYPE_CODE, CLIENT_ID_gmail, REDIRECT_URI, SCOPE_USER_EMAIL));


               
                // Subscribed before MainFrameUrl is set so the first finished load is not missed.
                gmweb.FinishedLoad += HandleFinishedLoad;


            

                clearCookie();

                gmweb.MainFrameUrl = authUrl.AbsoluteUri;
                  
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }



        /// <summary>
        /// Unhooks the load handler before disposing the view, so a late load event does not reach
        /// this controller.
        /// </summary>
        public void Dispose () {
            gmweb.FinishedLoad -= HandleFinishedLoad;
            gmweb.Dispose ();
            }

        /// <summary>
        /// Runs after every page load; pages whose title lacks the code, such as the consent screen
        /// itself, are ignored.
        /// </summary>
        public  void HandleFinishedLoad (object sender, WebFrameEventArgs e)
        {

            try
            {

                string loadurl = ((WebView)sender).MainFrameUrl.ToString();


                Console.WriteLine(loadurl);
               

                string responsestring = ((WebView)sender).MainFrameTitle.ToString();

                Console.WriteLine(responsestring);

                // The check ignores case, but the Replace below matches only the exact "Success
                // code=", e.g. "Success code=abc123" leaves "abc123".
                if (responsestring.ToUpper().Contains("SUCCESS CODE="))

                {





                    string Gmailcode = responsestring.Replace("Success code=", string.Empty);
                  
                    Console.WriteLine(Gmailcode);
                    GetAccessTokenGmail_(Gmailcode);
                }

            }
            catch (Exception ex)
            {

                Console.WriteLine(ex); 

            }
          
        }


        /// <summary>
        /// Posts the code with the client credentials to the token endpoint, reads access_token and
        /// refresh_token from the JSON reply, then fetches the profile with a Bearer header. A
        /// missing JSON key, an HTTP error or a network failure lands in the catch, which shows a
        /// modal alert.
        /// </summary>
        public void GetAccessTokenGmail_(string code)
        {
            try

            {
                string parameters = string.Format("client_id={0}&client_secret={1}&grant_type=authorization_code&code={2}&redirect_uri={3}", CLIENT_ID_gmail, CLIENT_SECRET_gmail, code, REDIRECT_URI);
                var request = (HttpWebRequest)WebRequest.Create(GET_ACCESS_TOKEN_URI);
                request.KeepAlive = false;
                request.ProtocolVersion = HttpVersion.Version10;
                request.Method = "POST";
                byte[] postBytes = Encoding.UTF8.GetBytes(parameters);
                request.ContentType = "application/x-www-form-urlencoded";
                // ContentLength has to equal the number of bytes written, and it is set before the
                // request stream is opened.
                request.ContentLength = postBytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();
                requestStream.Dispose();

                HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    string responseStr = sr.ReadToEnd();
                    JObject jo = JObject.Parse(responseStr.ToString());
                    string accessToken = jo["access_token"].ToString();
                    string refreshToken = jo["refresh_token"].ToString();

                    using (WebClient wc = new WebClient())
                    {
                        string userprofileurl = string.Format("{0}?access_token=", GET_USER_PROFILE_URI, accessToken);
                        wc.Headers.Add("Authorization", string.Format("Bearer  {0}", accessToken));
                        wc.Encoding = Encoding.UTF8;
                        string responseResults = wc.DownloadString(userprofileurl);
                        JObject joj = JObject.Parse(responseResults.ToString());
                        string emailAddress = joj["email"].ToString();
                        string name = joj["name"].ToString();
                        if (name == string.Empty)
                        {
                            name = emailAddress.Split('@')[0].ToString();
                        }
                        // An empty email stops the sign-in here: nothing is stored and the window
                        // stays open.
                        if (emailAddress != string.Empty)
                        {

                            // RunWorkerAsync throws InvalidOperationException while the worker is
                            // busy, so the log entry is skipped instead.
                            if (!bgw_putIntoLogEntries.IsBusy)
                            {
                                bgw_putIntoLogEntries.RunWorkerAsync(emailAddress+"user registered");
                            }

                            GlobalConstFile.GoogleEmail = emailAddress;

                            // The main window gets the email first; after that the sign-in window
                            // is closed and its WebView released.
                            parentObj.GetCallFromGoogleFacebookBrowser(emailAddress);
                            Close();//close gmail authentication

                            sr.Dispose();
                            Dispose ();

                          
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex);
                NSAlert.WithMessage("Google sign-in could not be completed. Please close this window and try again.", "OK", string.Empty, string.Empty, string.Empty).RunModal();
            }

        }

        /// <summary>
        /// Does the same exchange as GetAccessTokenGmail_ but posts no log entry and shows no
        /// alert; failures are only written to the console.
        /// </summary>
        public void GetAccessTokenGmail1(string codeGmail)
        {
            try

            {
                string parameters = string.Format("client_id={0}&client_secret={1}&grant_type=authorization_code&code={2}&redirect_uri={3}", CLIENT_ID_gmail, CLIENT_SECRET_gmail, codeGmail, REDIRECT_URI);
                var request = (HttpWebRequest)WebRequest.Create(GET_ACCESS_TOKEN_URI);
                request.KeepAlive = false;
                request.ProtocolVersion = HttpVersion.Version10;
                request.Method = "POST";
                byte[] postBytes = Encoding.UTF8.GetBytes(parameters);
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = postBytes.Length;
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();
                requestStream.Dispose();

                HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();

                using (StreamReader sr = new StreamReader(webResponse.GetResponseStream()))
                {
                    string responseStr = sr.ReadToEnd();
                    JObject jo = JObject.Parse(responseStr.ToString());
                    string accessToken = jo["access_token"].ToString();
                    string refreshToken = jo["refresh_token"].ToString();

                    using (WebClient wc = new WebClient())
                    {
                        string userprofileurl = string.Format("{0}?access_token=", GET_USER_PROFILE_URI, accessToken);
                        wc.Headers.Add("Authorization", string.Format("Bearer  {0}", accessToken));
                        wc.Encoding = Encoding.UTF8;
                        string responseResults = wc.DownloadString(userprofileurl);
                        JObject joj = JObject.Parse(responseResults.ToString());
                        string emailAddress = joj["email"].ToString();
                        string name = joj["name"].ToString();
                        if (name == string.Empty)
                        {
                            name = emailAddress.Split('@')[0].ToString();
                        }
                        if (emailAddress != string.Empty)
                        {

                            GlobalConstFile.GoogleEmail = emailAddress;
                            parentObj.GetCallFromGoogleFacebookBrowser(emailAddress);
                            Close();//close gmail authentication

                            sr.Dispose();
                            Dispose();



                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Runs after the nib's outlets are connected, so gmweb is set by the time sign-in starts;
        /// loading this controller's window begins the Google flow at once.
        /// </summary>
        public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();


            Window.WindowShouldClose += (sender) =>
            {
                Close();


                return true;
            };

            GoogleAuthentication();
		}

        /// <summary>
        /// Deletes every cookie in the app's shared storage, not only Google's, so other web
        /// sessions in the app are signed out too.
        /// </summary>
        public void clearCookie()
        {
            var cookieStorage = NSHttpCookieStorage.SharedStorage;

            var items = cookieStorage.Cookies;

            foreach(var cookie in items)
            {
                cookieStorage.DeleteCookie(cookie);
            }


        }

        /// <summary>
        /// Hides the base Window property to return the typed window; the cast fails if the nib's
        /// window is of another class.
        /// </summary>
        new public GmailWebView Window {
			get { return (GmailWebView)base.Window; }
		}

        /// <summary>
        /// Set by the nib once it loads; it is null before then, so GoogleAuthentication relies on
        /// being called from AwakeFromNib or later.
        /// </summary>
        [Outlet]
        WebView gmweb { get; set; }

        /// <summary>
        /// Disposes the WebView and clears the outlet so it is not used after release.
        /// </summary>
        void ReleaseDesignerOutlets ()
        {
            if (gmweb != null) {
                gmweb.Dispose ();
                gmweb = null;
            }
        }
	}
}

namespace FlickrUploader
{
    /// <summary>
    /// Nib-bound window type for the About window; it adds no behaviour beyond NSWindow.
    /// </summary>
    [Register("AboutUS")]
    public class AboutUS : NSWindow
    {
        #region Constructors

        // Called when created from unmanaged code
        public AboutUS(IntPtr handle) : base(handle)
        {
        }
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public AboutUS(NSCoder coder) : base(coder)
        {
        }



        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

        }
        #endregion
    }
}
