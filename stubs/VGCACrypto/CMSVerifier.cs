// Stand-in for VGCACrypto.CMSVerifier: verifies a detached CMS signature (or, with encode "Raw", a bare signature
// over the content) on BouncyCastle, and reads the signer, the signing time and the timestamp token if any.
using System;
using System.Linq;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace VGCACrypto
{
    public class CMSVerificationException : Exception
    {
        public CMSVerificationException(string msg) : base(msg)
        {
        }
    }

    public class CMSVerifier
    {
        private readonly byte[] content;
        private readonly byte[] signature;
        private readonly string encode;
        private readonly string hashAlg;

        public CMSVerifier(byte[] content, byte[] signature, string encode, string hashAlg)
        {
            this.content = content;
            this.signature = signature;
            this.encode = encode ?? "";
            this.hashAlg = string.IsNullOrEmpty(hashAlg) ? "SHA256" : hashAlg;
        }

        public BcCertificate SignerCert { get; set; }

        public BcCertificate TsaCert { get; private set; }

        public DateTime SigningTime { get; private set; } = DateTime.MaxValue;

        public DateTime TspValue { get; private set; } = DateTime.MaxValue;

        public void Verify2()
        {
            if (encode.Equals("Raw", StringComparison.OrdinalIgnoreCase))
            {
                if (SignerCert == null)
                    throw new Exception("No signer certificate given for a raw signature");
                SigningTime = DateTime.Now;
                var key = SignerCert.GetPublicKey();
                var signer = SignerUtilities.GetSigner(hashAlg.Replace("-", "") + (key is ECPublicKeyParameters ? "withECDSA" : "withRSA"));
                signer.Init(false, key);
                signer.BlockUpdate(content, 0, content.Length);
                if (!signer.VerifySignature(signature))
                    throw new CMSVerificationException("Signature is not valid");
                return;
            }
            var cms = new CmsSignedData(new CmsProcessableByteArray(content), signature);
            var certs = cms.GetCertificates("Collection");
            foreach (SignerInformation si in cms.GetSignerInfos().GetSigners())
            {
                var found = certs.GetMatches(si.SignerID).Cast<BcCertificate>().FirstOrDefault() ?? SignerCert;
                if (found == null)
                    throw new CMSVerificationException("Signer certificate not found");
                SignerCert = found;
                bool valid;
                try
                {
                    valid = si.Verify(found);
                }
                catch (CmsException e)
                {
                    throw new CMSVerificationException(e.Message);
                }
                if (!valid)
                    throw new CMSVerificationException("Signature is not valid");
                var time = si.SignedAttributes?[Org.BouncyCastle.Asn1.Cms.CmsAttributes.SigningTime];
                if (time == null)
                    throw new CMSVerificationException("Signing time not found");
                SigningTime = Time.GetInstance(time.AttrValues[0]).ToDateTime().ToLocalTime();
                var tst = si.UnsignedAttributes?[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
                if (tst != null)
                {
                    var token = new TimeStampToken(new CmsSignedData(tst.AttrValues[0].GetEncoded()));
                    TsaCert = token.GetCertificates("Collection").GetMatches(token.SignerID).Cast<BcCertificate>().FirstOrDefault();
                    if (TsaCert == null)
                        throw new CMSVerificationException("Timestamp certificate not found");
                    token.Validate(TsaCert);
                    TspValue = token.TimeStampInfo.GenTime.ToLocalTime();
                }
                return;
            }
            throw new CMSVerificationException("No signer found");
        }
    }
}
