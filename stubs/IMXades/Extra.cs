// Stand-in for IM.Xades.Extra: the signature descriptions SignedXml looks up by URI, for RSA PKCS#1 with SHA-256 and for
// ECDSA with SHA-256 and SHA-384 (the XML-DSig r||s form, which ECDsa.SignHash gives).
using System.Security.Cryptography;

namespace IM.Xades.Extra
{
    public class RSAPKCS1SHA256SignatureDescription : SignatureDescription
    {
        public RSAPKCS1SHA256SignatureDescription()
        {
            KeyAlgorithm = typeof(RSA).FullName;
            DigestAlgorithm = typeof(SHA256Managed).FullName;
            FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
            DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            RSAPKCS1SignatureFormatter formatter = new RSAPKCS1SignatureFormatter(key);
            formatter.SetHashAlgorithm("SHA256");
            return formatter;
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(key);
            deformatter.SetHashAlgorithm("SHA256");
            return deformatter;
        }
    }

    public class Ecdsa256SignatureDescription : SignatureDescription
    {
        public Ecdsa256SignatureDescription()
        {
            KeyAlgorithm = typeof(ECDsa).FullName;
            DigestAlgorithm = typeof(SHA256Managed).FullName;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            return new EcdsaSignatureFormatter(key);
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            return new EcdsaSignatureDeformatter(key);
        }
    }

    public class Ecdsa384SignatureDescription : SignatureDescription
    {
        public Ecdsa384SignatureDescription()
        {
            KeyAlgorithm = typeof(ECDsa).FullName;
            DigestAlgorithm = typeof(SHA384Managed).FullName;
        }

        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            return new EcdsaSignatureFormatter(key);
        }

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            return new EcdsaSignatureDeformatter(key);
        }
    }

    internal class EcdsaSignatureFormatter : AsymmetricSignatureFormatter
    {
        private ECDsa _key;

        public EcdsaSignatureFormatter(AsymmetricAlgorithm key)
        {
            SetKey(key);
        }

        public override void SetKey(AsymmetricAlgorithm key)
        {
            _key = (ECDsa)key;
        }

        public override void SetHashAlgorithm(string strName)
        {
        }

        public override byte[] CreateSignature(byte[] rgbHash)
        {
            return _key.SignHash(rgbHash);
        }
    }

    internal class EcdsaSignatureDeformatter : AsymmetricSignatureDeformatter
    {
        private ECDsa _key;

        public EcdsaSignatureDeformatter(AsymmetricAlgorithm key)
        {
            SetKey(key);
        }

        public override void SetKey(AsymmetricAlgorithm key)
        {
            _key = (ECDsa)key;
        }

        public override void SetHashAlgorithm(string strName)
        {
        }

        public override bool VerifySignature(byte[] rgbHash, byte[] rgbSignature)
        {
            return _key.VerifyHash(rgbHash, rgbSignature);
        }
    }
}
