// Stand-in for VGCACrypto.VerifyResult: CertChecker.Verify()'s numbers under the names the case-file form reads; the
// names with no matching outcome get numbers Verify() never gives.
namespace VGCACrypto
{
    public static class VerifyResult
    {
        public const int Good = (int)CertChecker.Outcome.Valid;
        public const int Expired = (int)CertChecker.Outcome.Expired;
        public const int Root_Untrusted = (int)CertChecker.Outcome.Untrusted;
        public const int Revoked = (int)CertChecker.Outcome.Revoked;
        public const int IdenticalTrusted = (int)CertChecker.Outcome.NoIssuer;
        public const int CheckOnline_Fail = (int)CertChecker.Outcome.CantCheckOnline;
        public const int Inconsistent = (int)CertChecker.Outcome.BadSignature;
        public const int Inconsistent_OID = 101;
        public const int Inconsistent_Org_Unit = 102;
        public const int Inssuficient_Revocation_Info = 103;
        public const int Unknown = 104;
    }
}
