// Stand-in for iTextSharp 5's PdfPKCS7 (iTextSharp.text.pdf.security): a detached CMS SignedData over a message
// digest, whose signature over the signed attributes is made outside and handed in with SetExternalDigest.
using System;
using System.Collections.Generic;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Attribute = Org.BouncyCastle.Asn1.Cms.Attribute;
using ContentInfo = Org.BouncyCastle.Asn1.Cms.ContentInfo;
using IssuerAndSerialNumber = Org.BouncyCastle.Asn1.Cms.IssuerAndSerialNumber;
using SignedData = Org.BouncyCastle.Asn1.Cms.SignedData;
using SignerInfo = Org.BouncyCastle.Asn1.Cms.SignerInfo;
using Time = Org.BouncyCastle.Asn1.Cms.Time;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace iTextSharp.text.pdf.security
{
    public class PdfPKCS7
    {
        private readonly X509Certificate[] chain;
        private readonly AlgorithmIdentifier digestAlgorithm;
        private byte[] signature;
        private AlgorithmIdentifier signatureAlgorithm;

        /// <summary>The signature always comes from SetExternalDigest, so the key is not used.</summary>
        public PdfPKCS7(ICipherParameters privKey, X509Certificate[] certChain, string hashAlgorithm, bool hasRSAdata)
        {
            chain = certChain;
            digestAlgorithm = new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(hashAlgorithm), DerNull.Instance);
        }

        /// <summary>The DER of the signed attributes (content type, signing time, message digest): the bytes to sign.</summary>
        public byte[] getAuthenticatedAttributeBytes(byte[] secondDigest, DateTime signingTime, byte[] ocsp, ICollection<byte[]> crlBytes, CryptoStandard sigtype)
        {
            return SignedAttributes(secondDigest, signingTime).GetEncoded(Asn1Encodable.Der);
        }

        public void SetExternalDigest(byte[] digest, byte[] rsaData, string digestEncryptionAlgorithm)
        {
            signature = digest;
            switch (digestEncryptionAlgorithm)
            {
                case "RSA":
                    signatureAlgorithm = new AlgorithmIdentifier(PkcsObjectIdentifiers.RsaEncryption, DerNull.Instance);
                    break;
                case "RSASSA-PSS":
                    var mgf = new AlgorithmIdentifier(PkcsObjectIdentifiers.IdMgf1, digestAlgorithm);
                    int saltLength = DigestUtilities.GetDigest(digestAlgorithm.Algorithm).GetDigestSize();
                    signatureAlgorithm = new AlgorithmIdentifier(PkcsObjectIdentifiers.IdRsassaPss,
                        new RsassaPssParameters(digestAlgorithm, mgf, new DerInteger(saltLength), new DerInteger(1)));
                    break;
                case "ECDSA":
                    signatureAlgorithm = new AlgorithmIdentifier(X9ObjectIdentifiers.IdECPublicKey);
                    break;
                default:
                    throw new ArgumentException("Unknown key algorithm: " + digestEncryptionAlgorithm);
            }
        }

        /// <summary>
        /// The ContentInfo of the SignedData, DER. The digest and signing time must be the ones the signed attributes
        /// were made with. With a TSA client, its token over the signature goes in as an unsigned attribute.
        /// </summary>
        public byte[] GetEncodedPKCS7(byte[] secondDigest, DateTime signingTime, ITSAClient tsaClient, byte[] ocsp, ICollection<byte[]> crlBytes, CryptoStandard sigtype)
        {
            Asn1Set unsignedAttributes = null;
            if (tsaClient != null)
            {
                byte[] imprint = DigestAlgorithms.Digest(tsaClient.GetMessageDigest(), signature, 0, signature.Length);
                byte[] token = tsaClient.GetTimeStampToken(imprint);
                unsignedAttributes = new DerSet(new Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken, new DerSet(Asn1Object.FromByteArray(token))));
            }
            X509Certificate signer = chain[0];
            var signerInfo = new SignerInfo(new SignerIdentifier(new IssuerAndSerialNumber(signer.IssuerDN, signer.SerialNumber)),
                digestAlgorithm, SignedAttributes(secondDigest, signingTime), signatureAlgorithm, new DerOctetString(signature), unsignedAttributes);
            var certificates = new Asn1EncodableVector();
            foreach (X509Certificate certificate in chain)
            {
                certificates.Add(Asn1Object.FromByteArray(certificate.GetEncoded()));
            }
            var signedData = new SignedData(new DerSet(digestAlgorithm), new ContentInfo(CmsObjectIdentifiers.Data, null),
                new DerSet(certificates), null, new DerSet(signerInfo));
            return new ContentInfo(CmsObjectIdentifiers.SignedData, signedData).GetEncoded(Asn1Encodable.Der);
        }

        private static Asn1Set SignedAttributes(byte[] secondDigest, DateTime signingTime)
        {
            return new DerSet(
                new Attribute(CmsAttributes.ContentType, new DerSet(CmsObjectIdentifiers.Data)),
                new Attribute(CmsAttributes.SigningTime, new DerSet(new Time(signingTime))),
                new Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(secondDigest))));
        }
    }
}
