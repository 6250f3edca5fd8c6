/*
 * Data holders for a signing outcome, an upload reply that also carries a numeric code, and a
 * string key/value pair. The types have no logic and expose only settable properties.
 */
namespace ObsaNor.Services
{
    public class FileSignResult
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public string FileName { get; set; }

        public string FileServer { get; set; }
    }

    public class UploadResult
    {
        public bool Status { get; set; }

        public string Message { get; set; }

        public string FileName { get; set; }

        public string FileServer { get; set; }

        public int Code { get; set; }
    }

    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

}
