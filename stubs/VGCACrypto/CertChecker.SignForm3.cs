// Stand-in for VGCACrypto.CertChecker's result codes as the PDF comment signing dialog (CertificateSignForm3) names
// them: Verify()'s numbers, and numbers of 100 and up, which Verify() never gives, for the names with no outcome here.
namespace VGCACrypto
{
    public partial class CertChecker
    {
        public const int RESULT_OK = (int)Outcome.Valid;
        public const int INVALID_CERT = (int)Outcome.Expired;
        public const int INVALID_CHAIN = (int)Outcome.Untrusted;
        public const int INVALID_KEYUSAGE = (int)Outcome.KeyUsage;
        public const int CERT_REVOKED = (int)Outcome.Revoked;
        public const int INVALID_SIGNATURE = (int)Outcome.BadSignature;
        public const int CERT_PARSER_ERROR = 110;
        public const int INVALID_EXTENDED_KEY_USAGE = 111;
        public const int INVALID_GOV_CA = 112;
        public const int INVALID_REQUIRED_INFO = 113;
    }
}
