// Stand-in for IM.Xades.XadesCreator: makes an enveloped XAdES-BES signature with the framework's SignedXml (SignedProperties
// holding the SigningTime and the signer certificate's digest, referenced from SignedInfo), and extends it to XAdES-T with
// a timestamp from the TimestampProvider.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using IM.Xades.Internal;
using IM.Xades.TSA;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;

namespace IM.Xades
{
    public class XadesCreator
    {
        private readonly X509Certificate2 _signer;

        public XadesCreator(X509Certificate2 signer)
        {
            _signer = signer;
        }

        public Rfc3161TimestampProvider TimestampProvider { get; set; }

        /// <summary>
        /// Signs the whole document (enveloped) and returns the Signature element.
        /// </summary>
        /// <param name="signatureId">Id of the Signature element; a new one when null.</param>
        /// <param name="attach">Also append the signature to the document's root element.</param>
        public XmlElement CreateXadesBes(XmlDocument doc, string signatureId = null, string hashAlg = "SHA256", bool attach = false)
        {
            var alg = XadesTools.Algorithms(hashAlg);
            bool rsa = _signer.PublicKey.Oid.Value == "1.2.840.113549.1.1.1";
            AsymmetricAlgorithm key = rsa ? (AsymmetricAlgorithm)_signer.GetRSAPrivateKey() : _signer.GetECDsaPrivateKey();
            if (key == null)
                throw new InvalidXadesException("The signer certificate has no private key");
            string id = signatureId ?? "Signature-" + Guid.NewGuid().ToString("N");

            ExtendedSignedXml signedXml = new ExtendedSignedXml(doc) { SigningKey = key };
            signedXml.Signature.Id = id;
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = rsa ? alg.Rsa : alg.Ecdsa;

            Reference document = new Reference("") { DigestMethod = alg.Digest };
            document.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(document);

            XmlElement holder = doc.CreateElement("Object", SignedXml.XmlDsigNamespaceUrl);
            holder.AppendChild(QualifyingProperties(doc, id, alg.Digest));
            signedXml.AddObject(new DataObject { Data = holder.ChildNodes });
            Reference properties = new Reference("#" + id + "-SignedProperties") { Type = XadesTools.SignedPropertiesType, DigestMethod = alg.Digest };
            properties.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(properties);

            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(_signer));
            signedXml.ComputeSignature();
            XmlElement signature = signedXml.GetXml();
            if (attach)
                signature = (XmlElement)doc.DocumentElement.AppendChild(doc.ImportNode(signature, true));
            return signature;
        }

        /// <summary>
        /// Adds a SignatureTimeStamp over the SignatureValue, the timestamp coming from the TimestampProvider.
        /// </summary>
        public void ExtendToXadesT(ref XmlElement signature, string hashAlg)
        {
            if (TimestampProvider == null)
                throw new InvalidOperationException("No TimestampProvider is set");
            XmlNamespaceManager ns = XadesTools.Namespaces(signature.OwnerDocument);
            XmlElement properties = signature.SelectSingleNode("ds:Object/xades:QualifyingProperties", ns) as XmlElement;
            XmlElement value = signature.SelectSingleNode("ds:SignatureValue", ns) as XmlElement;
            if (properties == null || value == null)
                throw new InvalidXadesException("The signature is not a XAdES-BES signature");

            var alg = XadesTools.Algorithms(hashAlg);
            byte[] imprint;
            using (HashAlgorithm hash = XadesTools.CreateHash(alg.Digest))
            {
                imprint = hash.ComputeHash(XadesTools.Canonicalize(value, SignedXml.XmlDsigExcC14NTransformUrl));
            }
            byte[] token = TimestampProvider.GetTimestamp(imprint, alg.Name);
            if (token == null)
                throw new XadesValidationException("The TSA " + TimestampProvider.TsaUrl + " gave no timestamp");

            XmlElement unsigned = XadesTools.Add(XadesTools.Add(properties, "UnsignedProperties"), "UnsignedSignatureProperties");
            XmlElement stamp = XadesTools.Add(unsigned, "SignatureTimeStamp");
            XadesTools.AddDs(stamp, "CanonicalizationMethod").SetAttribute("Algorithm", SignedXml.XmlDsigExcC14NTransformUrl);
            XadesTools.Add(stamp, "EncapsulatedTimeStamp").InnerText = Convert.ToBase64String(token);
        }

        private XmlElement QualifyingProperties(XmlDocument doc, string id, string digestMethod)
        {
            XmlElement qualifying = doc.CreateElement("xades", "QualifyingProperties", XadesTools.XadesNamespace);
            qualifying.SetAttribute("Target", "#" + id);
            XmlElement signed = XadesTools.Add(qualifying, "SignedProperties");
            signed.SetAttribute("Id", id + "-SignedProperties");
            XmlElement properties = XadesTools.Add(signed, "SignedSignatureProperties");
            XadesTools.Add(properties, "SigningTime").InnerText = XmlConvert.ToString(DateTimeOffset.Now, "yyyy-MM-ddTHH:mm:sszzz");

            XmlElement cert = XadesTools.Add(XadesTools.Add(properties, "SigningCertificate"), "Cert");
            XmlElement digest = XadesTools.Add(cert, "CertDigest");
            XadesTools.AddDs(digest, "DigestMethod").SetAttribute("Algorithm", digestMethod);
            using (HashAlgorithm hash = XadesTools.CreateHash(digestMethod))
            {
                XadesTools.AddDs(digest, "DigestValue").InnerText = Convert.ToBase64String(hash.ComputeHash(_signer.RawData));
            }
            XmlElement issuerSerial = XadesTools.Add(cert, "IssuerSerial");
            XadesTools.AddDs(issuerSerial, "X509IssuerName").InnerText = new X509CertificateParser().ReadCertificate(_signer.RawData)
                .IssuerDN.ToString(true, X509Name.DefaultSymbols);
            XadesTools.AddDs(issuerSerial, "X509SerialNumber").InnerText = new BigInteger(_signer.SerialNumber, 16).ToString();
            return qualifying;
        }
    }
}
