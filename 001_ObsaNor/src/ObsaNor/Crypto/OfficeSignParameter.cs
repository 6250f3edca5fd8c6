/*
 * Two plain field-only classes group a session id with either file details or a URL.
 */
namespace ObsaNor.Crypto
{
    public class OfficeSignParameter
    {
        public string SessionId;
        public string FileName;//full name + path
        public string Extensions;
    }

    public class OfficeVerifyParameter
    {
        public string SessionId;
        public string Url;
    }
}
