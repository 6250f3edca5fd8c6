// Stand-in for VGCACrypto.CheckResult: CertChecker.Verify()'s numbers under the names the signing options dialog reads;
// the names with no matching outcome get numbers Verify() never gives.
namespace VGCACrypto
{
    public enum CheckResult
    {
        VALID = CertChecker.Outcome.Valid,
        OUT_OF_DATE = CertChecker.Outcome.Expired,
        NOT_YET_VALID = CertChecker.Outcome.NotYetValid,
        NOT_TRUSTED = CertChecker.Outcome.Untrusted,
        REVOKED = CertChecker.Outcome.Revoked,
        INVALID_CHAIN = CertChecker.Outcome.NoIssuer,
        CANTCHECK_OCSP = CertChecker.Outcome.CantCheckOnline,
        UNKNOW = CertChecker.Outcome.BadSignature,
        UNTRUSTED_NETWORK = 100,
        SUSPENDED = 101,
        CANTCHECK_CRL = 102
    }
}
