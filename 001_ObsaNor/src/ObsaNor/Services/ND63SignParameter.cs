using System.Collections.Generic;

namespace ObsaNor.Services
{
    /// <summary>
    /// The /SignND63 request: the file to sign (a path or URL; empty lets the user pick one), the signer's position
    /// written in the stamp, and where and how the signed file is uploaded.
    /// </summary>
    public class ND63SignParameter
    {
        public string FileName { get; set; }
        public string FileUploadHandler { get; set; }
        public string Position { get; set; }
        public string SessionId { get; set; }
        public string JWTToken { get; set; }
        public List<KeyValue> MetaData { get; set; }
    }
}
