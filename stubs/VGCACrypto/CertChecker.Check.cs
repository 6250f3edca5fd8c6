// Stand-in for VGCACrypto.CertChecker's Check(), the form of the check that FormSignMsg and SignXMLP12 call: the same
// check as Verify(), read as Verify()'s number or as a CertCheckResult.
namespace VGCACrypto
{
    public partial class CertChecker
    {
        public CheckCode Check()
        {
            return new CheckCode(Check(cert, checkingTime, OnlineCheckingAllowed, CrlURLs));
        }

        /// <summary>The result of Check(): an int as Verify() gives it, or the CertCheckResult it falls under.</summary>
        public struct CheckCode
        {
            public CheckCode(Outcome outcome)
            {
                Outcome = outcome;
            }

            public Outcome Outcome { get; }

            public static implicit operator int(CheckCode c)
            {
                return (int)c.Outcome;
            }

            public static implicit operator CertCheckResult(CheckCode c)
            {
                switch (c.Outcome)
                {
                    case Outcome.Valid:
                        return CertCheckResult.CERT_VALID;
                    case Outcome.Expired:
                    case Outcome.NotYetValid:
                        return CertCheckResult.CERT_NOT_DATE_VALID;
                    case Outcome.Untrusted:
                        return CertCheckResult.CERT_UNTRUSTED;
                    case Outcome.KeyUsage:
                        return CertCheckResult.CERT_NO_MATCH_REQUIREMENTS;
                    case Outcome.Revoked:
                        return CertCheckResult.CERT_REVOKED;
                    case Outcome.NoIssuer:
                        return CertCheckResult.CERT_QUESTIONABLE;
                    case Outcome.CantCheckOnline:
                        return CertCheckResult.CERT_OFFLINE;
                    default:
                        return CertCheckResult.CERT_INVALID;
                }
            }
        }
    }

    public enum CertCheckResult
    {
        CERT_VALID,
        CERT_INVALID,
        CERT_NO_MATCH_POLICIES,
        CERT_NO_MATCH_REQUIREMENTS,
        CERT_NOT_DATE_VALID,
        CERT_NOT_FOUND,
        CERT_NOT_SUPPORTED_ON_SERVER,
        CERT_OFFLINE,
        CERT_QUESTIONABLE,
        CERT_REVOKED,
        CERT_UNTRUSTED
    }
}
