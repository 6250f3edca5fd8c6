// Stand-in for VGCACrypto.Pkcs7.VGCAOIDs: the public key algorithm identifiers.
namespace VGCACrypto.Pkcs7
{
    public static class VGCAOIDs
    {
        public const string OID_RSA = "1.2.840.113549.1.1.1";
        public const string OID_ECPublicKey = "1.2.840.10045.2.1";
    }
}
