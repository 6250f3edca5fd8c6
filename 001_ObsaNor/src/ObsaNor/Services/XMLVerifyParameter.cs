/*
 * Holds a session id, token and file name for an XML verify request. Its shape matches
 * FileVerifyParameter, but it is a separate type.
 */
namespace ObsaNor.Services
{
    public class XMLVerifyParameter
    {
        private string sessionId;
        private string jwtToken;
        private string fileName;

        public string SessionId { get => sessionId; set => sessionId = value; }
        public string JWTToken { get => jwtToken; set => jwtToken = value; }
        public string FileName { get => fileName; set => fileName = value; }
    }
}
