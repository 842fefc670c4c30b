using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using FlickrNet;

namespace FlickrUploader
{
    /// <summary>
    /// The Flickr calls of the upload job and of the Flickr sign-in. Every call goes through
    /// GlobalConstFile.myFlickr with the connected account's token.
    /// </summary>
    public static class flickrUploaderHelper
    {
        private static readonly string[] photoExtensions = { ".JPG", ".JPEG", ".PNG", ".GIF", ".BMP", ".TIFF", ".TIF" };

        /// <summary>
        /// The REST URL for the parameters. With calcHash it carries api_sig: the MD5 of the
        /// shared secret followed by every name and value, sorted by name.
        /// </summary>
        public static Uri CalculateUri(Dictionary<string, string> parameters, bool calcHash)
        {
            StringBuilder url = new StringBuilder("https://api.flickr.com/services/rest/?");
            StringBuilder hashText = new StringBuilder(GlobalConstFile.flickr_SharedSecret);
            foreach (KeyValuePair<string, string> pair in parameters.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                url.Append(pair.Key).Append('=').Append(Uri.EscapeDataString(pair.Value)).Append('&');
                hashText.Append(pair.Key).Append(pair.Value);
            }
            if (calcHash)
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(hashText.ToString()));
                    url.Append("api_sig=").Append(BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant());
                }
            }
            return new Uri(url.ToString().TrimEnd('&'));
        }

        /// <summary>
        /// True when no Flickr account is connected, so a folder has nothing to upload to.
        /// </summary>
        public static bool validateFlickr()
        {
            return String.IsNullOrEmpty(GlobalConstFile.Flickr_User_Token);
        }

        /// <summary>
        /// myFlickr with the connected account's token, which after a restart is only in
        /// Flickr_User_Token: WpfBrowserForm sets myFlickr.AuthToken only right after connecting.
        /// </summary>
        private static Flickr connectedFlickr()
        {
            GlobalConstFile.myFlickr.AuthToken = GlobalConstFile.Flickr_User_Token;
            return GlobalConstFile.myFlickr;
        }

        /// <summary>
        /// Adds the account's albums to dictAlbum_Flickr (title to photoset id). A title already
        /// there keeps its id.
        /// </summary>
        public static void loadFlickrAlbum()
        {
            try
            {
                PhotosetCollection photosets = connectedFlickr().PhotosetsGetList();
                lock (GlobalConstFile.dictAlbum_Flickr)
                {
                    foreach (Photoset p in photosets)
                    {
                        if (!GlobalConstFile.dictAlbum_Flickr.ContainsKey(p.Title))
                            GlobalConstFile.dictAlbum_Flickr.Add(p.Title, p.PhotosetId);
                    }
                }
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Uploads the file into the album albumName, first creating it with the new photo as its
        /// cover when createAlbum is set and no album has that title. The upload is recorded in
        /// uploadStatus and added to the account's remote counts. Returns the photo id, or "" when
        /// anything fails.
        /// </summary>
        public static string uploadFLICKRPhoto(string albumName, string filePath, bool createAlbum)
        {
            try
            {
                Flickr flickr = connectedFlickr();
                string photoId = flickr.UploadPicture(filePath, Path.GetFileNameWithoutExtension(filePath), GlobalConstFile.photoDescripton, GlobalConstFile.photoTag);

                // Folders upload side by side: the lock keeps two of them from creating one album twice.
                string photosetId;
                lock (GlobalConstFile.dictAlbum_Flickr)
                {
                    if (createAlbum && !GlobalConstFile.dictAlbum_Flickr.ContainsKey(albumName))
                    {
                        photosetId = flickr.PhotosetsCreate(albumName, GlobalConstFile.albumDescripton, photoId).PhotosetId;
                        GlobalConstFile.dictAlbum_Flickr.Add(albumName, photosetId);
                    }
                    else
                    {
                        photosetId = GlobalConstFile.dictAlbum_Flickr[albumName];
                        flickr.PhotosetsAddPhoto(photosetId, photoId);
                    }
                }

                string photoOrVideo = photoExtensions.Contains(Path.GetExtension(filePath).ToUpper()) ? "photo" : "video";
                Dictionary<string, object> values = new Dictionary<string, object>();
                values.Add("@filePath", filePath);
                values.Add("@photoOrVideo", photoOrVideo);
                values.Add("@photoId", photoId);
                values.Add("@photosetId", photosetId);
                values.Add("@uploadedInFolder", albumName);
                values.Add("@userId", GlobalConstFile.Flickr_User_ID);
                mineraSqliteHelper.insertDeleteUpdateQuery("INSERT INTO uploadStatus (filePath, uploaded, photoOrVideo, photoId, photosetId, uploadedInFolder, userId) VALUES (@filePath, 1, @photoOrVideo, @photoId, @photosetId, @uploadedInFolder, @userId)", values);

                GlobalConstFile.updateOrganizedPhotoCountInMainDB_Account(GlobalConstFile.FlickrUploader_UserEmail, photoOrVideo, GlobalConstFile.user_id_mineraTUser);
                return photoId;
            }
            catch (Exception ex)
            {
                if (GlobalConstFile.ShowCatchException)
                    MessageBox.Show(ex.ToString());
                return "";
            }
        }
    }
}
