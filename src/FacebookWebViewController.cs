/*
 * Signs a user in to Facebook inside a web view and hands their email to the main window. On load
 * from the nib it clears cookies, builds a token-flow login URL and points the view at it. Each
 * finished page load is checked for the OAuth callback; a token found there is used to fetch the
 * user's email from the Graph API. A found email is logged by a background worker and passed to
 * MainWindowController.GetCallFromGoogleFacebookBrowser, and then the window closes.
 */
using System;

using ObjCRuntime;
using Foundation;
using AppKit;
using WebKit;
using System.ComponentModel;
using System.Collections.Generic;
using Facebook;


namespace FlickrUploader
{
	[Register ("FacebookWebViewController")]
	public partial class FacebookWebViewController : NSWindowController
	{
		/// <summary>
		/// Set only by the MainWindowController constructor; null for the other constructors.
		/// </summary>
		MainWindowController parentObj;

		BackgroundWorker bgw_putIntoLogEntries;


		/// <summary>
		/// Receives the access token once the callback parses, and the Graph call uses it.
		/// </summary>
		protected FacebookClient _fb = new FacebookClient();
		/// <summary>
		/// Cleared by Close and read through Running.
		/// </summary>
		private bool running = true;
		#region Constructors

		// Called when created from unmanaged code
		public FacebookWebViewController (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public FacebookWebViewController (NSCoder coder) : base (coder)
		{
		}
		
		// Call to load from the XIB/NIB file
		public FacebookWebViewController () : base ("FacebookWebView")
		{
		}

		public FacebookWebViewController (MainWindowController frmparentDravotiaL) : base("FacebookWebView")
		{
			parentObj = frmparentDravotiaL;
			bgw_putIntoLogEntries = new System.ComponentModel.BackgroundWorker ();
			bgw_putIntoLogEntries.DoWork += new System.ComponentModel.DoWorkEventHandler (bgw_putIntoLogEntries_DoWork);
			bgw_putIntoLogEntries.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler (bgw_putIntoLogEntries_RunWorkerCompleted);
		}

		#endregion

		public static string _FacebookAppId = "YOUR_FACEBOOK_APP_ID";

		public static string _FacebookExtendedPermissions = "user_about_me,email";

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// Runs after the nib has connected fbwebview, which AuthenticateFacebook uses.
			AuthenticateFacebook();
		}

		public FacebookOAuthResult FacebookOAuthResult { get; private set; }



		public void AuthenticateFacebook()
		{
			try
			{
				// Closing the window from its title bar goes through Close, which clears Running.
				Window.WindowShouldClose += (sender) =>
					{
						this.Close();
						return true;
					};

				// Cookies in shared storage are removed so an earlier Facebook session cannot sign
				// the page in by itself.
				clearCookie();

				var appId = _FacebookAppId;
				var extendedPermissions = _FacebookExtendedPermissions;
			
				var result = GenerateLoginUrl(appId, extendedPermissions);

				// The handler is attached before the URL is set, so the first load is seen.
				fbwebview.FinishedLoad+=HandleFinishedLoad;
				fbwebview.MainFrameUrl = result.AbsoluteUri;
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

		}

		public bool Running
		{
			get { return running; }
			private set	{ running = value; }
		}

		public override void Close ()
		{
			base.Close ();
			Window.Close ();
			Running = false;
		}

		public void clearCookie()
		{

			NSHttpCookieStorage cookieStorage = NSHttpCookieStorage.SharedStorage;

			var cookies = cookieStorage.Cookies;

			foreach (var cookie in cookies)
			{

				cookieStorage.DeleteCookie(cookie);

			}

		}

		void bgw_putIntoLogEntries_DoWork (object sender, DoWorkEventArgs e)
		{
			try
			{
				// A null argument throws here, and the catch swallows it.
				string token = e.Argument.ToString ();
				GlobalConstFile.postToLogentries (GlobalConstFile.token_log_flickr, token + DateTime.Now);
			}
			catch (Exception ex)
			{

			}

		}

		void bgw_putIntoLogEntries_RunWorkerCompleted (object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
		}

		public void HandleFinishedLoad(object sender, WebFrameEventArgs e)
		{
			try
			{
				// Only the callback URL carries the token; other pages fail
				// TryParseOAuthCallbackUrl and are ignored.
				var url = ((WebView)sender).MainFrameUrl.ToString();   // sender here is WebView

				FacebookOAuthResult result;

				if (_fb.TryParseOAuthCallbackUrl(new Uri(url), out result))
				{
					FacebookOAuthResult = result;
					_fb.AccessToken = FacebookOAuthResult.AccessToken;

					// Asks the Graph API only for the email field; a missing email key throws and
					// is logged by the catch.
					dynamic Info = _fb.Get ("me?fields=email"); 
					IDictionary<string, object> dictInfo =(IDictionary<string, object>)Info;

					string email = dictInfo["email"].ToString();

					if(email!= string.Empty)
					{

						if (!bgw_putIntoLogEntries.IsBusy) 
						{
							bgw_putIntoLogEntries.RunWorkerAsync (email+"user registered"+DateTime.Now);
						}

						parentObj.GetCallFromGoogleFacebookBrowser (email);
						Close();
					}
				}	

			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		}

		private Uri GenerateLoginUrl(string appId, string extendedPermissions)
		{

			var parameters = new Dictionary<string, object>();
			parameters["client_id"] = appId;
			parameters["redirect_uri"] = "https://www.uploadhost.example";

			// The token response type puts the access token in the redirect URL's fragment, which
			// TryParseOAuthCallbackUrl reads.
			parameters["response_type"] = "token";
			parameters["type"] =  "user_agent";
			parameters["display"] = "popup";

			parameters["scope"] = extendedPermissions;

			return _fb.GetLoginUrl(parameters);
		}

		//strongly typed window accessor
		public new FacebookWebView Window {
			get {
				return (FacebookWebView)base.Window;
			}
		}

		/// <summary>
		/// Detaches the load handler, then disposes the web view.
		/// </summary>
		public void Dispose()
		{
				fbwebview.FinishedLoad -= HandleFinishedLoad;
				fbwebview.Dispose ();
		}
	}
}
