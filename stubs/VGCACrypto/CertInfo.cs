// Stand-in for VGCACrypto.CertInfo: the names and uses of a certificate, read off the certificate itself.
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace VGCACrypto
{
    public class CertInfo
    {
        public CertInfo(X509Certificate2 cert)
        {
            X509 = cert;
        }

        public CertInfo(byte[] rawCert) : this(new X509Certificate2(rawCert))
        {
        }

        public X509Certificate2 X509 { get; }

        public string CommonName => X509.GetNameInfo(X509NameType.SimpleName, false);

        public string Email => X509.GetNameInfo(X509NameType.EmailName, false);

        public string IssuerName => X509.GetNameInfo(X509NameType.SimpleName, true);

        public string O => Part("O");

        public string OU => Part("OU");

        public string Location => Part("L") ?? Part("S") ?? Part("ST");

        public string Thumbprint => X509.Thumbprint;

        public X509KeyUsageFlags KeyUsages =>
            X509.Extensions.OfType<X509KeyUsageExtension>().Select(k => k.KeyUsages).FirstOrDefault();

        public override string ToString()
        {
            return CommonName;
        }

        private string Part(string key)
        {
            foreach (string line in X509.SubjectName.Decode(X500DistinguishedNameFlags.UseNewLines).Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == key)
                    return line.Substring(eq + 1).Trim().Trim('"');
            }
            return null;
        }
    }
}
