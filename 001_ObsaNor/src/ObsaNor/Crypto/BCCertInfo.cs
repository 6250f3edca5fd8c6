using System;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// The names and dates of a DER certificate, read with BouncyCastle.
    /// </summary>
    public class BCCertInfo
    {
        private readonly X509Certificate cert;

        public BCCertInfo(byte[] rawData)
        {
            cert = new X509CertificateParser().ReadCertificate(rawData);
            RawData = rawData;
        }

        public string CommonName => First(X509Name.CN);

        public string Email => First(X509Name.EmailAddress) ?? First(PkcsObjectIdentifiers.Pkcs9AtEmailAddress);

        public string SerialNumber => cert.SerialNumber.ToString(16).ToUpperInvariant();

        public DateTime ValidFrom => cert.NotBefore.ToLocalTime();

        public DateTime ValidTo => cert.NotAfter.ToLocalTime();

        public byte[] RawData { get; }

        private string First(Org.BouncyCastle.Asn1.DerObjectIdentifier oid)
        {
            var values = cert.SubjectDN.GetValueList(oid);
            return values.Count > 0 ? (string)values[0] : null;
        }
    }
}
