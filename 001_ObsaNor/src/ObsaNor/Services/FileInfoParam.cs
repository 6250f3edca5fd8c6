namespace ObsaNor.Services
{
    /// <summary>
    /// One file of a batch request: its name, where to download it and its id on the caller's server; the signing form
    /// fills in its Status (0 signed and uploaded, 1 failed), Message and the signed file's address.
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
