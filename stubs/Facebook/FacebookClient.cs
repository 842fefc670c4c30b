// Stand-in for the Facebook C# SDK, which no registry here serves: only the members that
// FlickrUploader calls, under the SDK's names. It builds the URL of Facebook's OAuth dialog, reads
// the access token from the page that the dialog returns to, and asks the Graph API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace Facebook
{
    public class FacebookOAuthResult
    {
        public string AccessToken { get; internal set; }
    }

    public class FacebookClient
    {
        public string AccessToken { get; set; }

        /// <summary>
        /// The OAuth dialog's URL with each parameter in its query.
        /// </summary>
        public Uri GetLoginUrl(IDictionary<string, object> parameters)
        {
            return new Uri("https://www.facebook.com/dialog/oauth?" + String.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value)))));
        }

        /// <summary>
        /// True when the URL carries an access token, in its fragment (response_type=token) or in
        /// its query; false for any other page.
        /// </summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult facebookOAuthResult)
        {
            facebookOAuthResult = null;
            string accessToken = HttpUtility.ParseQueryString(url.Fragment.TrimStart('#'))["access_token"] ?? HttpUtility.ParseQueryString(url.Query)["access_token"];
            if (String.IsNullOrEmpty(accessToken))
            {
                return false;
            }
            facebookOAuthResult = new FacebookOAuthResult { AccessToken = accessToken };
            return true;
        }

        /// <summary>
        /// The Graph API's JSON reply for the path, asked with the access token; an object comes
        /// back as an IDictionary&lt;string, object&gt;. An error reply throws a WebException.
        /// </summary>
        public object Get(string path)
        {
            string url = "https://graph.facebook.com/" + path;
            if (!String.IsNullOrEmpty(AccessToken))
            {
                url += (path.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(AccessToken);
            }
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return new JavaScriptSerializer().DeserializeObject(client.DownloadString(url));
            }
        }
    }
}
