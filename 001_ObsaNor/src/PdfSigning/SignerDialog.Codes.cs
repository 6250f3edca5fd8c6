namespace PdfSigning
{
    /// <summary>
    /// The certificate check's results SignerDialog tells apart: the numbers CertChecker.Verify() gives (0 valid,
    /// 1 expired, 3 untrusted, 5 revoked, 6 no issuer, 8 can't check online, 9 bad signature); names with no such
    /// result get numbers it never gives.
    /// </summary>
    internal partial class SignerDialog
    {
        private const int OK_CERT = 0;
        private const int CERT_HAS_EXPIRED = 1;
        private const int UNABLE_TO_GET_ISSUER_CERT_LOCALLY = 3;
        private const int CERT_REVOKED = 5;
        private const int UNABLE_TO_GET_ISSUER_CERT = 6;
        private const int NO_CRL_RESPONSE = 8;
        private const int UNABLE_TO_DECRYPT_CERT_SIGNATURE = 9;
        private const int OCSP_INVALID_CERT_STATUS = 100;
        private const int OCSP_NO_CONNECTED = 101;
    }
}
