// Stand-in for the FlickrNet library, which no registry here serves: only the members that
// FlickrUploader calls, under the library's names. Each is a signed call to Flickr's REST or
// upload endpoint; the XML reply is read and an error reply (stat="fail") is thrown.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace FlickrNet
{
    public enum AuthLevel { None, Read, Write, Delete }

    /// <summary>
    /// Holds only the id and the title, unlike FlickrNet's Photoset, which also carries the
    /// description, owner and photo counts.
    /// </summary>
    public class Photoset
    {
        public string PhotosetId { get; set; }
        public string Title { get; set; }
    }

    public class PhotosetCollection : Collection<Photoset>
    {
    }

    /// <summary>
    /// Flickr answered stat="fail": the message is its err element's code and msg.
    /// </summary>
    public class FlickrApiException : Exception
    {
        public FlickrApiException(string message) : base(message)
        {
        }
    }

    public class Flickr
    {
        private const string RestUrl = "https://api.flickr.com/services/rest/";
        private const string AuthUrl = "https://www.flickr.com/services/auth/";
        private const string UploadUrl = "https://up.flickr.com/services/upload/";

        public Flickr(string apiKey, string sharedSecret)
        {
            this.apiKey = apiKey;
            this.sharedSecret = sharedSecret;
        }

        private readonly string apiKey;
        private readonly string sharedSecret;

        /// <summary>
        /// Sent with every method call and upload once set.
        /// </summary>
        public string AuthToken { get; set; }

        public string AuthGetFrob()
        {
            return CallMethod("flickr.auth.getFrob", new Dictionary<string, string>()).SelectSingleNode("frob").InnerText;
        }

        /// <summary>
        /// The page where the user grants this key the given permission for the frob.
        /// </summary>
        public string AuthCalcUrl(string frob, AuthLevel authLevel)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["frob"] = frob;
            parameters["perms"] = authLevel.ToString().ToLowerInvariant();
            return AuthUrl + "?" + Encode(Signed(parameters, false));
        }

        /// <summary>
        /// The albums of the account whose token is set.
        /// </summary>
        public PhotosetCollection PhotosetsGetList()
        {
            PhotosetCollection photosets = new PhotosetCollection();
            foreach (XmlElement photoset in CallMethod("flickr.photosets.getList", new Dictionary<string, string>()).SelectNodes("photosets/photoset"))
            {
                photosets.Add(new Photoset { PhotosetId = photoset.GetAttribute("id"), Title = photoset["title"].InnerText });
            }
            return photosets;
        }

        public Photoset PhotosetsCreate(string title, string description, string primaryPhotoId)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["title"] = title;
            parameters["description"] = description;
            parameters["primary_photo_id"] = primaryPhotoId;
            XmlElement photoset = (XmlElement)CallMethod("flickr.photosets.create", parameters).SelectSingleNode("photoset");
            return new Photoset { PhotosetId = photoset.GetAttribute("id"), Title = title };
        }

        public void PhotosetsAddPhoto(string photosetId, string photoId)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["photoset_id"] = photosetId;
            parameters["photo_id"] = photoId;
            CallMethod("flickr.photosets.addPhoto", parameters);
        }

        /// <summary>
        /// Uploads a photo or video with the account's default privacy and returns its photo id.
        /// The file is streamed, not held in memory.
        /// </summary>
        public string UploadPicture(string filename, string title, string description, string tags)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["title"] = title;
            parameters["description"] = description;
            parameters["tags"] = tags;

            string boundary = "----FlickrNet" + DateTime.Now.Ticks.ToString("x");
            StringBuilder head = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in Signed(parameters, true))
            {
                head.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + pair.Key + "\"\r\n\r\n" + pair.Value + "\r\n");
            }
            head.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"photo\"; filename=\"" + Path.GetFileName(filename) + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
            byte[] tailBytes = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");

            using (FileStream file = File.OpenRead(filename))
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(UploadUrl);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.AllowWriteStreamBuffering = false;
                request.ContentLength = headBytes.Length + file.Length + tailBytes.Length;
                using (Stream body = request.GetRequestStream())
                {
                    body.Write(headBytes, 0, headBytes.Length);
                    file.CopyTo(body);
                    body.Write(tailBytes, 0, tailBytes.Length);
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return ReadReply(reader.ReadToEnd()).SelectSingleNode("photoid").InnerText;
                }
            }
        }

        private XmlElement CallMethod(string method, Dictionary<string, string> parameters)
        {
            parameters["method"] = method;
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                return ReadReply(client.UploadString(RestUrl, Encode(Signed(parameters, true))));
            }
        }

        /// <summary>
        /// Adds api_key, auth_token when asked for and set, and api_sig: the MD5 of the shared
        /// secret followed by every name and value, sorted by name.
        /// </summary>
        private Dictionary<string, string> Signed(Dictionary<string, string> parameters, bool withToken)
        {
            parameters["api_key"] = apiKey;
            if (withToken && !String.IsNullOrEmpty(AuthToken))
            {
                parameters["auth_token"] = AuthToken;
            }
            StringBuilder text = new StringBuilder(sharedSecret);
            foreach (KeyValuePair<string, string> pair in parameters.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                text.Append(pair.Key).Append(pair.Value);
            }
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
                parameters["api_sig"] = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
            return parameters;
        }

        private static string Encode(Dictionary<string, string> parameters)
        {
            return String.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value ?? "")));
        }

        private static XmlElement ReadReply(string reply)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(reply);
            XmlElement rsp = document.DocumentElement;
            if (rsp.GetAttribute("stat") != "ok")
            {
                XmlElement err = rsp["err"];
                throw new FlickrApiException(err == null ? reply : err.GetAttribute("code") + ": " + err.GetAttribute("msg"));
            }
            return rsp;
        }
    }
}
