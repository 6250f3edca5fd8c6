using System.Collections.Generic;

namespace ObsaNor.Services
{
    /// <summary>
    /// The /SignInComeND63 request: the incoming document to sign (a path or URL; empty lets the user pick one), the
    /// receiving organization, the arrival number and date stamped on it, and where and how the signed file is uploaded.
    /// </summary>
    public class InComeND63SignParameter
    {
        public string FileName { get; set; }
        public string FileUploadHandler { get; set; }
        public string SessionId { get; set; }
        public string JWTToken { get; set; }
        public List<KeyValue> MetaData { get; set; }
        public string Organization { get; set; }
        public string Number { get; set; }
        public string Date { get; set; }
    }
}
