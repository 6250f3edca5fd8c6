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
    }
}
