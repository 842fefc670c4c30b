/*
 * Runs Flickr's frob-based sign-in inside an embedded WebKit view. When the nib wakes,
 * FlickrAuthentication clears the shared cookies, gets a frob and loads the authorization page,
 * and every finished page load goes to HandleFinishedLoad. When the main frame reaches one of the
 * recognized return URLs, AuthGetToken trades the frob for the user ID, token and name, which are
 * stored in GlobalConstFile. An account not already recorded is saved and passed to the parent
 * window controller, and then the window closes. The frob field links these two steps, so the
 * token exchange depends on FlickrAuthentication having run first.
 */
using System;
using AppKit;
using Foundation;
using WebKit;
using FlickrNet;
using System.Net;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;


namespace FlickrUploader
{
	[Register("FlickrWebViewController")]
	public class FlickrWebViewController: NSWindowController
	{
		/// <summary>
		/// Receives the new account, but only when callingWindowP is "NEW" or "OLD"; the
		/// parameterless constructor leaves it null.
		/// </summary>
		private MainWindowController parentObj;
		private string callingWindowP = string.Empty;
        /// <summary>
        /// Set in FlickrAuthentication and read back by HandleFinishedLoad to request the token.
        /// </summary>
        private string flickrFrob = string.Empty;
        /// <summary>
        /// Starts true; only Close sets it to false.
        /// </summary>
        private bool running = true;
		public FlickrWebViewController (IntPtr handle) : base (handle)
		{
		}
		[Export ("initWithCoder:")]
		public FlickrWebViewController (NSCoder coder) : base (coder)
		{
		}

		/// <summary>
		/// Loads the "FlickrWebView" nib, and its AwakeFromNib then starts authentication.
		/// </summary>
		public FlickrWebViewController (MainWindowController frmparentDravotiaL, string callingWindowL) : base("FlickrWebView")
		{
            this.parentObj = frmparentDravotiaL;
			this.callingWindowP = callingWindowL;
       
        }
        
        public FlickrWebViewController() : base("FlickrWebView")
        {
           
        }

        public void FlickrAuthentication()
        {
            try
            {
                // Returning true lets the window close, and calling Close first clears Running.
                Window.WindowShouldClose += (delegate (NSObject sender) {
                    Close();
                    return true;
                });

                // Every cookie in the shared store is deleted, so no earlier sign-in session
                // carries over into the page.
                clearCookie();
                flickrFrob = GlobalConstFile.myFlickr.AuthGetFrob();
                // AuthLevel.Delete requests Flickr's delete permission for the token.
                var tempuri = GlobalConstFile.myFlickr.AuthCalcUrl(flickrFrob, AuthLevel.Delete);
                tempuri = tempuri.Replace("http", "https");
                var address = new Uri(tempuri);
                // The handler is attached before the URL is set, so the first page load also
                // reaches it.
                flickrwebview.FinishedLoad += HandleFinishedLoad;
                flickrwebview.MainFrameUrl = address.AbsoluteUri;
            }
            catch (Exception ex)
            {
                // Any failure in setup is shown as a modal alert that contains the full exception
                // text.
                NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Informational, InformativeText = ex.ToString(), MessageText = "" };
                alert.RunModal();
            }
        }

        public bool Running {
			get { return this.running; }
			private set { this.running = value; }
		}

        public override void Close()
        {
            base.Close();
            Window.Close();
            Running = false;
        }

        public void HandleFinishedLoad(object senders, WebFrameEventArgs e)
		{

			try {

				var url = ((WebKit.WebView)senders).MainFrameUrl.ToString();
				Console.WriteLine (url);

				var urlwebTitle = ((WebKit.WebView)senders).MainFrameTitle.ToString ();
				Console.WriteLine (urlwebTitle);

				if (url.ToUpper().Equals ("https://www.flickr.com/".ToUpper ())) {
										
				} else if (url.ToUpper().Equals ("https://www.flickr.com/services/auth/".ToUpper ()) || url.ToUpper().Equals ("https://www.flickr.com/services/auth/".ToUpper ()) ||  url.ToUpper().Equals ("https://www.dravotia.com".ToUpper ())) {

					// The array holds the ID at index 0, the token at index 1 and the name at
					// index 2.
					string[] flickruserInfo = AuthGetToken (flickrFrob);
					GlobalConstFile.Flickr_User_ID = flickruserInfo [0].ToString ();
					GlobalConstFile.Flickr_User_Token = flickruserInfo [1].ToString ();
					GlobalConstFile.Flickr_User_Name = flickruserInfo [2].ToString ();


					//log to cloud
					GlobalConstFile.postToLogentries (GlobalConstFile.token_log_flickr, "Email > " + GlobalConstFile.Flickr_User_Name + "flickr account connected" + DateTime.Now);


					// Only an account not already recorded is stored and sent to the parent; a
					// known account just closes the window.
					bool isAccountExistalrdy = GlobalConstFile.checkFolderOrAccountExist (string.Empty, "account", GlobalConstFile.Flickr_User_ID);
					if (!isAccountExistalrdy) {

						//sucessflly authenticated
						GlobalConstFile.addFolderOrAccountDetailsIntoDB ("account", GlobalConstFile.Flickr_User_Name, string.Empty, GlobalConstFile.Flickr_User_ID, GlobalConstFile.Flickr_User_Token);
						GlobalConstFile.myFlickr.AuthToken = GlobalConstFile.Flickr_User_Token;

						GlobalConstFile.updateAccountInfoInMainDB (GlobalConstFile.FlickrUploader_UserEmail, GlobalConstFile.Flickr_User_Name, GlobalConstFile.Flickr_User_ID);

						// Any value other than "NEW" or "OLD", compared without regard to case,
						// skips the parent update.
						if (callingWindowP.ToUpper () == "NEW") {
							parentObj.AddNewAccountToList (flickruserInfo [2].ToString (), "NEW");
							parentObj.GetAddedFolders_exist ();
						} else if (callingWindowP.ToUpper () == "OLD") {
							parentObj.AddNewAccountToList (flickruserInfo [2].ToString (), "OLD");
							parentObj.GetAddedFolders_exist ();
						}

					}
                    else
                    {
                    }

                    Window.WindowShouldClose += (delegate (NSObject sender) {
                        Close();
                        return true;
                    });

                    // Dispose then removes the load handler and disposes the web view, so no later
                    // page load is handled.
                    this.Close();	//close the popup once it is filled
					Dispose ();

				}

			} catch (Exception ex) {
				Console.WriteLine (ex);
				// On failure the window stays open and the user is asked to close it and retry.
				NSAlert.WithMessage("The Flickr account could not be connected. Please close this window and try again.", "OK", string.Empty, string.Empty, string.Empty).RunModal();
			}
		}

        /// <summary>
        /// Builds the flickr.auth.getToken parameters, gets a signed URL from
        /// flickrUploaderHelper.CalculateUri, makes a blocking GET request, and turns the XML reply
        /// into JSON to read three fields.
        /// </summary>
        public string[] AuthGetToken(string frob)
        {
           
            var p = new System.Collections.Generic.Dictionary<string, string>();
            p.Add("method", "flickr.auth.getToken");
            p.Add("frob", frob);
            p["api_key"] = GlobalConstFile.flickr_ApiKey;

            // if we have a shared sected, hash call
            Uri url = null;

            // The URL is built only when a shared secret is configured, and true is passed to the
            // helper.
            if (!String.IsNullOrEmpty(GlobalConstFile.flickr_SharedSecret))
            {
                url = flickrUploaderHelper.CalculateUri(p, true);
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url.ToString());

            // grab the response
            HttpWebResponse flickrToken = (HttpWebResponse)request.GetResponse();

            XmlDocument flickrResult = new XmlDocument();
            // With no resolver, the XmlDocument does not fetch external resources that the reply
            // might refer to.
            flickrResult.XmlResolver = null;

            using (var flickrContent = new StreamReader(flickrToken.GetResponseStream()))
            {
                string content = flickrContent.ReadToEnd();
                flickrContent.Close();
                flickrContent.Dispose();

               
                flickrResult.LoadXml(content);
            }

			// SerializeXmlNode turns attributes into "@"-prefixed properties, so user's nsid
			// attribute is read as ["@nsid"] and the token element's text becomes a plain string.
			string flicktoken_user = JsonConvert.SerializeXmlNode(flickrResult);				
			JObject flicktokenUserOb = JObject.Parse(flicktoken_user);				
			string[] flickruserInfo = new string[3];
			flickruserInfo[0] = (string)flicktokenUserOb["rsp"]["auth"]["user"]["@nsid"]; //User_ID
			flickruserInfo[1] = (string)flicktokenUserOb["rsp"]["auth"]["token"]; // user Token;
			flickruserInfo[2] = (string)flicktokenUserOb["rsp"]["auth"]["user"]["@username"]; ///User_Name;
           
            return flickruserInfo;
        }

       
        //clear all stored cookies from the browser(intermediate)
        public void clearCookie()
        {
            // Clears the app-wide shared store, not only the cookies from Flickr.
            NSHttpCookieStorage cookirStore = NSHttpCookieStorage.SharedStorage;
            var cookie = cookirStore.Cookies;
            foreach (var c in cookie)
            {

                cookirStore.DeleteCookie(c);
            }
        }

        public void Dispose()
        {
            flickrwebview.FinishedLoad -= HandleFinishedLoad;
            flickrwebview.Dispose();
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
            // Runs after the outlets are connected, so flickrwebview is available when
            // authentication starts.
            FlickrAuthentication();
        }

        //strongly typed window accessor
        public new FlickrWebView Window
        {
            // Casts the base window to FlickrWebView; the cast throws if the nib supplies some
            // other window type.
            get { return (FlickrWebView)base.Window; }
        }

        [Outlet]
        WebKit.WebView flickrwebview { get; set; }

        void ReleaseDesignerOutlets ()
		{
			// Disposes the web view outlet and sets it to null.
			if (flickrwebview != null) {
				flickrwebview.Dispose ();
				flickrwebview = null;
			}
		}
	}
}
