// Stand-in for VELTARACrypto.CertChecker: the same check as the VGCACrypto stand-in, answered in this library's
// numbers (6 valid, 7 expired, 0 revoked, 1 issuer not allowed, 2 no CRL service, 8 no OCSP service, -1 other).
using System;
using System.Security.Cryptography.X509Certificates;
using Outcome = VGCACrypto.CertChecker.Outcome;

namespace VELTARACrypto
{
    public class CertChecker
    {
        private readonly X509Certificate2 cert;
        private readonly DateTime checkingTime;

        public CertChecker(Org.BouncyCastle.X509.X509Certificate cert, DateTime checkingTime, bool allowCheckingOnline, bool allowDownloadIssuerCert)
        {
            this.cert = new X509Certificate2(cert.GetEncoded());
            this.checkingTime = checkingTime;
            OnlineCheckingAllowed = allowCheckingOnline;
        }

        public bool OnlineCheckingAllowed { get; set; }

        public bool OCSPCheckingAllowed { get; set; }

        public string[] CrlURLs { get; set; }

        public int Verify()
        {
            switch (VGCACrypto.CertChecker.Check(cert, checkingTime, OnlineCheckingAllowed, CrlURLs))
            {
                case Outcome.Valid: return 6;
                case Outcome.Expired: return 7;
                case Outcome.Revoked: return 0;
                case Outcome.NoIssuer:
                case Outcome.Untrusted: return 1;
                case Outcome.CantCheckOnline: return OCSPCheckingAllowed ? 8 : 2;
                default: return -1;
            }
        }
    }
}
