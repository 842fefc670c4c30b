namespace FlickrUploader
{
    /// <summary>
    /// One file waiting for upload: file_name is the album it goes into, full_path the file.
    /// </summary>
    public class filesToUpload
    {
        public filesToUpload(string albumName, string filePath)
        {
            file_name = albumName;
            full_path = filePath;
        }

        public string file_name { get; set; }
        public string full_path { get; set; }
    }
}
