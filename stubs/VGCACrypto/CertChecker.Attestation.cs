// Stand-in for VGCACrypto.CertChecker's codes as the attestation forms read them: Verify()'s result as a CheckStatus
// (SigningForm) and the ErrorNNN/OK numbers (CertificateSignForm2). Names with no matching outcome get numbers (>= 100)
// that Verify() never gives.
namespace VGCACrypto
{
    public partial class CertChecker
    {
        public const int OK = (int)Outcome.Valid;
        public const int Error106 = (int)Outcome.Untrusted;
        public const int Error107 = (int)Outcome.BadSignature;
        public const int Error109 = (int)Outcome.CantCheckOnline;
        public const int Error101 = 101;
        public const int Error102 = 102;
        public const int Error103 = 103;
        public const int Error104 = 104;
        public const int Error105 = 105;
        public const int Error108 = 108;
        public const int Error400 = 400;

        public enum CheckStatus
        {
            CHECK_VERIFY_VALID = Outcome.Valid,
            CHECK_VERIFY_TIME = Outcome.Expired,
            CHECK_VERIFY_CERT_ROOT_CERTIFICATE_NOT_EXIST_ERROR = Outcome.Untrusted,
            CHECK_VERIFY_KEY_USAGE_ERROR = Outcome.KeyUsage,
            CHECK_VERIFY_CERT_ERROR = Outcome.Revoked,
            CHECK_VERIFY_CERT_CHAIN_ERROR = Outcome.NoIssuer,
            CHECK_GET_CRL_URLS_ERROR = Outcome.CantCheckOnline,
            CHECK_VERIFY_ISSUER_SIGNATURE_ERROR = Outcome.BadSignature,
            CHECK_VERIFY_REGISTERED_OID_ERROR = 100,
            CHECK_VERIFY_USE_COMMONALITY_FOR_LEVEL = 101,
            CHECK_VERIFY_STATUS_PRIVATE_KEY_FLAG = 102
        }

        public partial struct Result
        {
            /// <summary>The outcome as a CheckStatus: a certificate not valid yet fails the time check as an expired one does.</summary>
            public static implicit operator CheckStatus(Result r)
            {
                return r.Outcome == Outcome.NotYetValid ? CheckStatus.CHECK_VERIFY_TIME : (CheckStatus)r.Outcome;
            }
        }
    }
}
