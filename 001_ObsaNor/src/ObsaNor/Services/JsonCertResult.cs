/*
 * Pairs a status code and a message with one JsonCertInfo. CertInfo is null until it is assigned,
 * so readers should check it.
 */
namespace ObsaNor.Services
{
    public class JsonCertResult
    {
        private int status;
        private string message;
        private JsonCertInfo certInfo;

        public int Status { get => status; set => status = value; }
        public string Message { get => message; set => message = value; }
        public JsonCertInfo CertInfo { get => certInfo; set => certInfo = value; }
    }
}
