// Stand-in for VGCACrypto.CertStatus, the names SigningForm3 reads: Verify()'s numbers; the policy names with no
// matching outcome (test, foreign, personal, server certificates, out of the trial policy) get numbers Verify() never gives.
namespace VGCACrypto
{
    public static partial class CertStatus
    {
        public const int VALID_CERT = (int)CertChecker.Outcome.Valid;
        public const int EXPIRED = (int)CertChecker.Outcome.Expired;
        public const int NOT_YET_VALID = (int)CertChecker.Outcome.NotYetValid;
        public const int NOT_ISSUED_BY_CCA = (int)CertChecker.Outcome.Untrusted;
        public const int REVOKED = (int)CertChecker.Outcome.Revoked;
        public const int UNKNOWN = (int)CertChecker.Outcome.NoIssuer;
        public const int TEST = 104;
        public const int FOREIGN_CERT = 105;
        public const int PERSONAL_CERT = 106;
        public const int SERVER_CERT = 107;
        public const int OUT_OF_POLICY_TRIAL = 108;
    }
}
