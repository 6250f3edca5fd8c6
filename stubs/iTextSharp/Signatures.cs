// Stand-in for iTextSharp 5's external signatures (iTextSharp.text.pdf.security): the certificate's private key signs
// a message with RSA (PKCS#1 v1.5 or PSS) or ECDSA. A time-stamp server can't be had here, so TSAClientBouncyCastle
// says that no timestamp was given when one is asked for.
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace iTextSharp.text.pdf.security
{
    public enum CryptoStandard
    {
        CMS
    }

    public interface IExternalSignature
    {
        string GetHashAlgorithm();

        /// <summary>"RSA", "RSASSA-PSS" or "ECDSA".</summary>
        string GetEncryptionAlgorithm();

        byte[] Sign(byte[] message);
    }

    /// <summary>RSA with PKCS#1 v1.5 padding.</summary>
    public class X509Certificate2Signature : IExternalSignature
    {
        protected readonly X509Certificate2 certificate;
        private readonly string hashAlgorithm;

        public X509Certificate2Signature(X509Certificate2 certificate, string hashAlgorithm)
        {
            this.certificate = certificate;
            // "SHA-256" and "SHA256" both become "SHA256", a name both .NET and BouncyCastle know.
            this.hashAlgorithm = hashAlgorithm.Replace("-", string.Empty).ToUpperInvariant();
        }

        public string GetHashAlgorithm()
        {
            return hashAlgorithm;
        }

        public virtual string GetEncryptionAlgorithm()
        {
            return "RSA";
        }

        public virtual byte[] Sign(byte[] message)
        {
            return certificate.GetRSAPrivateKey().SignData(message, new HashAlgorithmName(hashAlgorithm), RSASignaturePadding.Pkcs1);
        }
    }

    public class X509Signature : X509Certificate2Signature
    {
        public X509Signature(X509Certificate2 certificate, string hashAlgorithm) : base(certificate, hashAlgorithm)
        {
        }
    }

    /// <summary>RSASSA-PSS with MGF1 on the same digest and a salt as long as the digest.</summary>
    public class X509PSSSignature : X509Certificate2Signature
    {
        public X509PSSSignature(X509Certificate2 certificate, string hashAlgorithm) : base(certificate, hashAlgorithm)
        {
        }

        public override string GetEncryptionAlgorithm()
        {
            return "RSASSA-PSS";
        }

        public override byte[] Sign(byte[] message)
        {
            ISigner signer = SignerUtilities.GetSigner(GetHashAlgorithm() + "withRSAandMGF1");
            signer.Init(true, DotNetUtilities.GetRsaKeyPair(certificate.GetRSAPrivateKey()).Private);
            signer.BlockUpdate(message, 0, message.Length);
            return signer.GenerateSignature();
        }
    }

    public class ECDSA_Signature : X509Certificate2Signature
    {
        public ECDSA_Signature(X509Certificate2 certificate, string hashAlgorithm) : base(certificate, hashAlgorithm)
        {
        }

        public override string GetEncryptionAlgorithm()
        {
            return "ECDSA";
        }

        /// <summary>The key gives r and s side by side; CMS wants them as a DER sequence.</summary>
        public override byte[] Sign(byte[] message)
        {
            byte[] rs = certificate.GetECDsaPrivateKey().SignData(message, new HashAlgorithmName(GetHashAlgorithm()));
            int half = rs.Length / 2;
            return new DerSequence(new DerInteger(new BigInteger(1, rs, 0, half)), new DerInteger(new BigInteger(1, rs, half, half))).GetDerEncoded();
        }
    }

    public static class DigestAlgorithms
    {
        public static byte[] Digest(IDigest digest, byte[] data, int offset, int length)
        {
            digest.BlockUpdate(data, offset, length);
            byte[] result = new byte[digest.GetDigestSize()];
            digest.DoFinal(result, 0);
            return result;
        }
    }

    public interface ITSAClient
    {
        int GetTokenSizeEstimate();

        /// <summary>The digest whose value over the signature is sent as the imprint.</summary>
        IDigest GetMessageDigest();

        byte[] GetTimeStampToken(byte[] imprint);
    }

    public class TSAClientBouncyCastle : ITSAClient
    {
        private readonly string url;
        private readonly int tokenSizeEstimate;
        private readonly string digestAlgorithm;

        public TSAClientBouncyCastle(string url, string username, string password, int tokSzEstimate, string digestAlgorithm)
        {
            this.url = url;
            tokenSizeEstimate = tokSzEstimate;
            this.digestAlgorithm = digestAlgorithm;
        }

        public int GetTokenSizeEstimate()
        {
            return tokenSizeEstimate;
        }

        public IDigest GetMessageDigest()
        {
            return DigestUtilities.GetDigest(digestAlgorithm);
        }

        public byte[] GetTimeStampToken(byte[] imprint)
        {
            throw new IOException(string.Format("No timestamp was given: the time-stamp server {0} can't be had here.", url));
        }
    }
}
