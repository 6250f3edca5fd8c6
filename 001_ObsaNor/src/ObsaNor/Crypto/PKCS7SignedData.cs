using System;
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities;
using Attribute = Org.BouncyCastle.Asn1.Cms.Attribute;
using ContentInfo = Org.BouncyCastle.Asn1.Cms.ContentInfo;
using IssuerAndSerialNumber = Org.BouncyCastle.Asn1.Cms.IssuerAndSerialNumber;
using SignedData = Org.BouncyCastle.Asn1.Cms.SignedData;
using SignerInfo = Org.BouncyCastle.Asn1.Cms.SignerInfo;
using Time = Org.BouncyCastle.Asn1.Cms.Time;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// A PKCS#7 (CMS) signature whose value is computed outside (by the certificate's key): it
    /// builds the signed attributes to be signed and the container around the external signature,
    /// and reads and verifies an encoded one.
    /// </summary>
    public class PKCS7SignedData
    {
        private readonly X509Certificate[] certs;
        private readonly string hashAlgorithm;
        private byte[] externalSignature;
        private string encryptionAlgorithm;
        private readonly SignerInformation signer;
        private readonly IDigest contentDigest;

        public PKCS7SignedData(ICipherParameters privKey, X509Certificate[] certChain, string hashAlgorithm, bool hasRSAdata)
        {
            certs = certChain;
            this.hashAlgorithm = hashAlgorithm;
        }

        public PKCS7SignedData(byte[] encoded)
        {
            var cms = new CmsSignedData(encoded);
            signer = cms.GetSignerInfos().GetSigners().Cast<SignerInformation>().First();
            SigningCertificate = cms.GetCertificates("Collection").GetMatches(signer.SignerID).Cast<X509Certificate>().FirstOrDefault();
            hashAlgorithm = DigestUtilities.GetAlgorithmName(new DerObjectIdentifier(signer.DigestAlgOid));
            contentDigest = DigestUtilities.GetDigest(hashAlgorithm);
            var content = cms.SignedContent?.GetContent() as byte[];
            if (content != null)
                Update(content, 0, content.Length);
            var time = signer.SignedAttributes?[CmsAttributes.SigningTime];
            SignDate = time == null ? DateTime.MinValue : Time.GetInstance(time.AttrValues[0]).Date.ToLocalTime();
            var tst = signer.UnsignedAttributes?[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
            if (tst != null)
                TimeStampToken = new TimeStampToken(new CmsSignedData(tst.AttrValues[0].GetEncoded()));
        }

        public X509Certificate SigningCertificate { get; }

        public DateTime SignDate { get; }

        public TimeStampToken TimeStampToken { get; }

        public DateTime TimeStampDate => TimeStampToken == null ? DateTime.MaxValue : TimeStampToken.TimeStampInfo.GenTime.ToLocalTime();

        /// <summary>The timestamp authority's certificate, among the token's own; null without a timestamp.</summary>
        public X509Certificate TimeStampCertificate => TimeStampToken?.GetCertificates("Collection").GetMatches(TimeStampToken.SignerID).Cast<X509Certificate>().FirstOrDefault();

        /// <summary>The DER of the signed attributes over the content digest: the bytes the key signs.</summary>
        public byte[] getAuthenticatedAttributeBytes(byte[] secondDigest, DateTime signingTime, byte[] ocsp, ICollection<byte[]> crls)
        {
            return Attributes(secondDigest, signingTime).GetEncoded(Asn1Encodable.Der);
        }

        public void SetExternalDigest(byte[] digest, byte[] rsaData, string digestEncryptionAlgorithm)
        {
            externalSignature = digest;
            encryptionAlgorithm = digestEncryptionAlgorithm;
        }

        /// <summary>The encoded container; content is embedded when given, else it is detached.</summary>
        public byte[] GetEncodedPKCS7(byte[] content, byte[] secondDigest, DateTime signingTime, iText.Signatures.ITSAClient tsaClient, byte[] ocsp, ICollection<byte[]> crls)
        {
            var digestAlg = new AlgorithmIdentifier(new DerObjectIdentifier(DigestUtilities.GetObjectIdentifier(hashAlgorithm).Id), DerNull.Instance);
            Asn1Set unsigned = null;
            if (tsaClient != null)
            {
                byte[] token = tsaClient.GetTimeStampToken(tsaClient.GetMessageDigest().ComputeHash(externalSignature));
                unsigned = new DerSet(new Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken, new DerSet(Asn1Object.FromByteArray(token))));
            }
            var cert = certs[0];
            var info = new SignerInfo(new SignerIdentifier(new IssuerAndSerialNumber(cert.IssuerDN, cert.SerialNumber)), digestAlg,
                Attributes(secondDigest, signingTime), EncryptionAlgorithm(), new DerOctetString(externalSignature), unsigned);
            var data = new SignedData(new DerSet(digestAlg),
                new ContentInfo(PkcsObjectIdentifiers.Data, content == null ? null : new DerOctetString(content)),
                new DerSet(certs.Select(c => (Asn1Encodable)c.CertificateStructure).ToArray()), null, new DerSet(info));
            return new ContentInfo(CmsObjectIdentifiers.SignedData, data).GetEncoded(Asn1Encodable.Der);
        }

        /// <summary>Feeds the signed content, for a detached signature, before Verify.</summary>
        public void Update(byte[] buf, int off, int len)
        {
            contentDigest.BlockUpdate(buf, off, len);
        }

        /// <summary>True when the signature over the signed attributes holds and their digest is the content's.</summary>
        public bool Verify()
        {
            var messageDigest = signer.SignedAttributes[CmsAttributes.MessageDigest];
            byte[] digest = DigestUtilities.DoFinal(contentDigest);
            if (messageDigest == null || !Arrays.AreEqual(((Asn1OctetString)messageDigest.AttrValues[0]).GetOctets(), digest))
                return false;
            string encOid = signer.EncryptionAlgOid;
            string name = encOid == PkcsObjectIdentifiers.RsaEncryption.Id
                ? hashAlgorithm.Replace("-", "") + "withRSA"
                : encOid == PkcsObjectIdentifiers.IdRsassaPss.Id ? hashAlgorithm.Replace("-", "") + "withRSAandMGF1" : encOid;
            ISigner verifier = SignerUtilities.GetSigner(name);
            verifier.Init(false, SigningCertificate.GetPublicKey());
            byte[] attributes = signer.GetEncodedSignedAttributes();
            verifier.BlockUpdate(attributes, 0, attributes.Length);
            return verifier.VerifySignature(signer.GetSignature());
        }

        private static Asn1Set Attributes(byte[] secondDigest, DateTime signingTime)
        {
            return new DerSet(
                new Attribute(CmsAttributes.ContentType, new DerSet(PkcsObjectIdentifiers.Data)),
                new Attribute(CmsAttributes.SigningTime, new DerSet(new Time(signingTime.ToUniversalTime()))),
                new Attribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(secondDigest))));
        }

        private AlgorithmIdentifier EncryptionAlgorithm()
        {
            if ("ECDSA".Equals(encryptionAlgorithm, StringComparison.OrdinalIgnoreCase))
                return new AlgorithmIdentifier(new DerObjectIdentifier(SignerUtilities.GetObjectIdentifier(hashAlgorithm.Replace("-", "") + "withECDSA").Id));
            if (encryptionAlgorithm != null && encryptionAlgorithm.IndexOf("PSS", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                var hash = new AlgorithmIdentifier(DigestUtilities.GetObjectIdentifier(hashAlgorithm), DerNull.Instance);
                return new AlgorithmIdentifier(PkcsObjectIdentifiers.IdRsassaPss, new RsassaPssParameters(hash,
                    new AlgorithmIdentifier(PkcsObjectIdentifiers.IdMgf1, hash), new DerInteger(DigestUtilities.GetDigest(hashAlgorithm).GetDigestSize()), new DerInteger(1)));
            }
            return new AlgorithmIdentifier(PkcsObjectIdentifiers.RsaEncryption, DerNull.Instance);
        }
    }
}
