namespace ObsaNor.Utils
{
    /// <summary>The form field and content type under which a signed file is posted to the caller's server.</summary>
    public static class Consigfile
    {
        public static string INPUT_NAME__UPLOAD_FILE = "FileUpload";
        public static string CONTENT__UPLOAD_FILE = "application/pdf";
    }
}
