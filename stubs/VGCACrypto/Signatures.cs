// Stand-in for VGCACrypto's signature classes: they hash a message with the named digest and sign it with the
// certificate's private key (RSA PKCS#1 v1.5, RSA-PSS or ECDSA), for the project's own CMS and for PDF signing.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Security;

namespace VGCACrypto.pdf
{
    public interface ISignatureHash
    {
        byte[] Sign(byte[] message);

        string GetEncryptionAlgorithm();
    }
}

namespace VGCACrypto
{
    public class RSASignature : pdf.ISignatureHash, iText.Signatures.IExternalSignature
    {
        protected readonly X509Certificate2 cert;
        protected readonly string hashAlg;

        public RSASignature(X509Certificate2 cert, string hashAlg)
        {
            this.cert = cert;
            this.hashAlg = hashAlg.Replace("-", "").ToUpperInvariant();
        }

        public virtual byte[] Sign(byte[] message)
        {
            return cert.GetRSAPrivateKey().SignData(message, new HashAlgorithmName(hashAlg), RSASignaturePadding.Pkcs1);
        }

        public virtual string GetEncryptionAlgorithm()
        {
            return "RSA";
        }
    }

    public class RSAPSSSignature : RSASignature
    {
        public RSAPSSSignature(X509Certificate2 cert, string hashAlg) : base(cert, hashAlg)
        {
        }

        public override byte[] Sign(byte[] message)
        {
            var signer = SignerUtilities.GetSigner(hashAlg + "withRSAandMGF1");
            signer.Init(true, DotNetUtilities.GetRsaKeyPair(cert.GetRSAPrivateKey()).Private);
            signer.BlockUpdate(message, 0, message.Length);
            return signer.GenerateSignature();
        }

        public override string GetEncryptionAlgorithm()
        {
            return "RSASSA-PSS";
        }
    }

    public class ECDSASignature : pdf.ISignatureHash, iText.Signatures.IExternalSignature
    {
        private readonly X509Certificate2 cert;
        private readonly string hashAlg;

        public ECDSASignature(X509Certificate2 cert, string hashAlg)
        {
            this.cert = cert;
            this.hashAlg = hashAlg.Replace("-", "").ToUpperInvariant();
        }

        public byte[] Sign(byte[] message)
        {
            return cert.GetECDsaPrivateKey().SignData(message, new HashAlgorithmName(hashAlg));
        }

        public string GetEncryptionAlgorithm()
        {
            return "ECDSA";
        }
    }
}
