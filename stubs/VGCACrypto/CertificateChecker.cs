// Stand-in for VGCACrypto.CertificateChecker's codes: CertChecker.Verify()'s numbers under the names the date stamp
// dialog reads; the names with no matching outcome get numbers Verify() never gives.
namespace VGCACrypto
{
    public static class CertificateChecker
    {
        public const int SUCCESS = (int)CertChecker.Outcome.Valid;
        public const int ERROR_CERT_NOT_EFFECTIVE = (int)CertChecker.Outcome.Expired;
        public const int ERROR_CHANGE_SYSTEM_TIME = (int)CertChecker.Outcome.NotYetValid;
        public const int ERROR_CERT_NOT_INSTANCE = (int)CertChecker.Outcome.Untrusted;
        public const int ERROR_CERT_NOT_AUTHORIZED = (int)CertChecker.Outcome.KeyUsage;
        public const int ERROR_CERT_REVOKED = (int)CertChecker.Outcome.Revoked;
        public const int ERROR_VCRYPTO_NO_ISSUER_INFORMATION = (int)CertChecker.Outcome.NoIssuer;
        public const int ERROR_CERT_HOLD_ON = 100;
        public const int ERROR_CERT_NOT_USE_AUTHENTICATION_SERVICE = 101;
        public const int ERROR_CERT_REJECT_FOR_CREATE_SIGNATURE = 102;
        public const int ERROR_CERT_NOT_SUPPORT_SERVICE = 103;
    }
}
