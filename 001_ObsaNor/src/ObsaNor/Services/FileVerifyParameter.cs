/*
 * Groups a session id, token and file name for a verify request. Each property only reads and
 * writes its backing field.
 */
namespace ObsaNor.Services
{
    public class FileVerifyParameter
    {
        private string sessionId;
        private string jwtToken;
        private string fileName;
        public string SessionId { get => sessionId; set => sessionId = value; }
        public string JWTToken { get => jwtToken; set => jwtToken = value; }
        public string FileName { get => fileName; set => fileName = value; }
    }
}
