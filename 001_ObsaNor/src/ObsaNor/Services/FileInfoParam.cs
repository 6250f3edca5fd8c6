namespace ObsaNor.Services
{
    /// <summary>
    /// One file of a several-file request (FilesSignParameter.Files): where to fetch it and its id, and after signing its
    /// status, message and the address the signed copy was uploaded to.
    /// </summary>
    public class FileInfoParam
    {
        public string FileName { get; set; }
        public string URL { get; set; }
        public string FileID { get; set; }
        public int Status { get; set; }
        public string Message { get; set; }
        public string FileSignedURL { get; set; }
    }
}
