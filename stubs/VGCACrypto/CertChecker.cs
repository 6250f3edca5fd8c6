// Stand-in for VGCACrypto.CertChecker: checks a certificate's dates, key usage and chain against this machine's
// certificate stores. OCSP and CRL servers can't be had here, so a certificate that names one (or extra CRLs given)
// while online checking is allowed gets the "can't check online" result.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace VGCACrypto
{
    public partial class CertChecker
    {
        /// <summary>What a check found; its number is the int that Verify() gives (7, checked online, can't happen here).</summary>
        public enum Outcome
        {
            Valid = 0, Expired = 1, NotYetValid = 2, Untrusted = 3, KeyUsage = 4, Revoked = 5, NoIssuer = 6,
            CantCheckOnline = 8, BadSignature = 9
        }

        private readonly X509Certificate2 cert;
        private readonly DateTime checkingTime;

        public CertChecker(Org.BouncyCastle.X509.X509Certificate cert, DateTime checkingTime, bool allowCheckingOnline, bool allowDownloadIssuerCert)
            : this(new X509Certificate2(cert.GetEncoded()), checkingTime, allowCheckingOnline, allowDownloadIssuerCert, null)
        {
        }

        public CertChecker(X509Certificate2 cert, DateTime checkingTime, bool allowCheckingOnline, bool allowDownloadIssuerCert, string[] crls)
        {
            this.cert = cert;
            this.checkingTime = checkingTime;
            OnlineCheckingAllowed = allowCheckingOnline;
            AdditionalCRLs = crls;
        }

        public bool OnlineCheckingAllowed { get; set; }

        public bool OCSPCheckingAllowed { get; set; }

        public bool CheckingViaOcsp { get => OCSPCheckingAllowed; set => OCSPCheckingAllowed = value; }

        public string[] CrlURLs { get; set; }

        public string[] AdditionalCRLs { get => CrlURLs; set => CrlURLs = value; }

        public System.Net.IWebProxy Proxy { get; set; }

        public Result Verify()
        {
            return new Result(Check(cert, checkingTime, OnlineCheckingAllowed, CrlURLs));
        }

        /// <summary>The check itself, shared with the other crypto stand-ins.</summary>
        public static Outcome Check(X509Certificate2 cert, DateTime time, bool online, string[] crls)
        {
            if (time > cert.NotAfter)
                return Outcome.Expired;
            if (time < cert.NotBefore)
                return Outcome.NotYetValid;
            var usage = cert.Extensions.OfType<X509KeyUsageExtension>().FirstOrDefault();
            if (usage != null && (usage.KeyUsages & (X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.NonRepudiation)) == 0)
                return Outcome.KeyUsage;
            var chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.VerificationTime = time;
            if (!chain.Build(cert))
            {
                var flags = chain.ChainStatus.Aggregate(X509ChainStatusFlags.NoError, (f, s) => f | s.Status);
                if ((flags & X509ChainStatusFlags.NotSignatureValid) != 0)
                    return Outcome.BadSignature;
                if ((flags & X509ChainStatusFlags.PartialChain) != 0 || chain.ChainElements.Count < 2 && cert.Subject != cert.Issuer)
                    return Outcome.NoIssuer;
                return Outcome.Untrusted;
            }
            bool namesServer = cert.Extensions.Cast<X509Extension>().Any(e => e.Oid.Value == "2.5.29.31" || e.Oid.Value == "1.3.6.1.5.5.7.1.1");
            if (online && (namesServer || crls != null && crls.Any(c => !string.IsNullOrEmpty(c))))
                return Outcome.CantCheckOnline;
            return Outcome.Valid;
        }

        /// <summary>The result of Verify(), read by the callers as a number of one of the code tables.</summary>
        public partial struct Result
        {
            public Result(Outcome outcome)
            {
                Outcome = outcome;
            }

            public Outcome Outcome { get; }

            public static implicit operator int(Result r)
            {
                return (int)r.Outcome;
            }
        }
    }

    /// <summary>Verify()'s numbers as FormRSASign names them.</summary>
    public static partial class CertStatus
    {
        public const int CertStatusExpired = (int)CertChecker.Outcome.Expired;
        public const int CertStatusNotYetValid = (int)CertChecker.Outcome.NotYetValid;
        public const int CertStatusChainEmpty = (int)CertChecker.Outcome.NoIssuer;
        public const int CertStatusUntrusted = (int)CertChecker.Outcome.Untrusted;
        public const int CertStatusInvalidSignature = (int)CertChecker.Outcome.BadSignature;
        public const int CertStatusGeneral = (int)CertChecker.Outcome.KeyUsage;
        public const int CertStatusRevoked = (int)CertChecker.Outcome.Revoked;
        public const int CertStatusOCSPFailed = (int)CertChecker.Outcome.CantCheckOnline;
        public const int CertStatusRevokedCA = 101;
        public const int CertStatusInvalidChain = 102;
        public const int CertStatusTimeInvalid = 103;
    }

    /// <summary>Verify()'s numbers as VerifyMsg names them.</summary>
    public static class CertCheckingResult
    {
        public const int VALID = (int)CertChecker.Outcome.Valid;
        public const int INVALID_SN_OUTOF_DATE = (int)CertChecker.Outcome.Expired;
        public const int INVALID_ISSUER_CERTIFICATE = (int)CertChecker.Outcome.NoIssuer;
        public const int INVALID_SIGNATURE_CERTIFICATE = (int)CertChecker.Outcome.BadSignature;
        public const int INVALID_SN_HAS_REVOKED = (int)CertChecker.Outcome.Revoked;
        public const int INVALID_SN_DUPLICATED = 101;
        public const int INVALID_SN_NOT_FOUND = 102;
        public const int INVALID_SN_HAS_BLOCKED = 103;
        public const int INVALID_TOKEN_SIZE = 104;
        public const int INVALID_TIMEFRAME = 105;
        public const int INVALID_HASH = 106;
    }

    /// <summary>Key usage flags under the names the callers use.</summary>
    public static class KeyUsages
    {
        public const X509KeyUsageFlags DigitalSignature = X509KeyUsageFlags.DigitalSignature;
        public const X509KeyUsageFlags digitalSignature = X509KeyUsageFlags.DigitalSignature;
    }
}
