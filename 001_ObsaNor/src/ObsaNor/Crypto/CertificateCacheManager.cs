using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// The certificates this run has signed a licence request with, by thumbprint (public part only).
    /// </summary>
    public static class CertificateCacheManager
    {
        private static readonly Dictionary<string, X509Certificate2> certificates = new Dictionary<string, X509Certificate2>();

        public static void Add(X509Certificate2 certificate)
        {
            lock (certificates)
            {
                certificates[certificate.Thumbprint] = new X509Certificate2(certificate.RawData);
            }
        }
    }
}
