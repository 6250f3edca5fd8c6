using System;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// Object identifiers for the supported public key algorithms. Key algorithm identifiers read
    /// from certificates are compared against these strings.
    /// </summary>
    public class Constant
    {
        public const String RSA = "1.2.840.113549.1.1.1";
        public const String RSA_PSS = "1.2.840.113549.1.1.10";
        public const String ECDSA = "1.2.840.10045.2.1";

        /// <summary>
        /// SignatureProfile.ProfileType values: a profile that stamps the signing date and one signed as CAdES.
        /// </summary>
        public const int PDFSignatureProfile = 1;
        public const int PDFCAdeSSignatureProfile = 0;

        /// <summary>
        /// The subject shown in a stamp preview before a certificate is chosen.
        /// </summary>
        public static readonly String TestSubjectCommonName = "Nguyễn Văn A";
        public static readonly String TestSubjectEmailAddress = "nguyenvana@example.com";
        public static readonly String TestSubjectOrganization = "Cơ quan A";
    }
}
