namespace FlickrUploader
{
    /// <summary>
    /// One file waiting for upload: album_name is the album it goes into, full_path the file.
    /// </summary>
    public class filesToUpload
    {
        public filesToUpload(string albumName, string filePath)
        {
            album_name = albumName;
            full_path = filePath;
        }

        public string album_name { get; set; }
        public string full_path { get; set; }
    }
}
