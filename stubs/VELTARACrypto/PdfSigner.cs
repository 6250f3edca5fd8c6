// Stand-in for VELTARACrypto.PdfSigner: the same signing as the VGCACrypto stand-in.
using System.Security.Cryptography.X509Certificates;

namespace VELTARACrypto
{
    public class PdfSigner : VGCACrypto.PdfSigner
    {
        public PdfSigner(string srcPdf, string destPdf, X509Certificate2 cert) : base(srcPdf, destPdf, cert)
        {
        }
    }
}
