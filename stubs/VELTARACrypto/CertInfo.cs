// Stand-in for VELTARACrypto.CertInfo, the same reading of a certificate as VGCACrypto.CertInfo.
using System.Security.Cryptography.X509Certificates;

namespace VELTARACrypto
{
    public class CertInfo : VGCACrypto.CertInfo
    {
        public CertInfo(X509Certificate2 cert) : base(cert)
        {
        }

        public CertInfo(byte[] rawCert) : base(rawCert)
        {
        }
    }
}
