// Stand-in for IM.Xades.XadesVerifier: checks one XAdES signature of a document with the framework's SignedXml (every
// reference, the SignedProperties among them), the SigningCertificate digest, the Manifests when asked, and reads a
// SignatureTimeStamp's RFC 3161 token with BouncyCastle.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using IM.Xades.Internal;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;

namespace IM.Xades
{
    public class XadesVerifier
    {
        /// <summary>Also check the digest of every reference in the signature's Manifests.</summary>
        public bool VerifyManifest { get; set; }

        /// <summary>
        /// Verifies the signature of doc that the QualifyingProperties belong to (named by their Target, so they may come
        /// from a copy of the signature), and throws when it does not hold.
        /// </summary>
        public SignatureInfo Verify(XmlDocument doc, XmlElement qualifyingProperties)
        {
            XmlNamespaceManager ns = XadesTools.Namespaces(doc);
            ExtendedSignedXml signedXml = new ExtendedSignedXml(doc);
            string target = qualifyingProperties.GetAttribute("Target");
            XmlElement signature = target.StartsWith("#") ? signedXml.GetIdElement(doc, target.Substring(1)) : null;
            if (signature == null && qualifyingProperties.OwnerDocument == doc)
                signature = qualifyingProperties.SelectSingleNode("ancestor::ds:Signature[1]", ns) as XmlElement;
            if (signature == null || signature.LocalName != "Signature" || signature.NamespaceURI != SignedXml.XmlDsigNamespaceUrl)
                throw new InvalidXadesException("The document holds no signature for these QualifyingProperties");

            XmlElement properties = signature.SelectSingleNode("ds:Object/xades:QualifyingProperties", ns) as XmlElement;
            XmlElement signedProperties = properties?.SelectSingleNode("xades:SignedProperties", ns) as XmlElement;
            if (signedProperties == null)
                throw new InvalidXadesException("The signature has no SignedProperties");
            signedXml.LoadXml(signature);
            string id = signedProperties.GetAttribute("Id");
            if (id == "" || !signedXml.SignedInfo.References.Cast<Reference>().Any(r => r.Uri == "#" + id))
                throw new InvalidXadesException("The SignedProperties are not referenced from SignedInfo");

            X509Certificate2 certificate = SigningCertificate(signature, signedProperties, ns);
            if (!signedXml.CheckSignature(certificate, true))
                throw new XadesValidationException("The signature does not verify");

            XmlNode time = signedProperties.SelectSingleNode("xades:SignedSignatureProperties/xades:SigningTime", ns);
            SignatureInfo info = new SignatureInfo
            {
                Form = XadesForm.XADES_BES,
                Certificate = certificate,
                Time = time == null ? (DateTimeOffset?)null : XmlConvert.ToDateTimeOffset(time.InnerText.Trim()),
                SignatureMethod = signedXml.SignedInfo.SignatureMethod,
                ManifestResult = VerifyManifest ? VerifyManifests(signedXml, doc, signature, ns) : null
            };
            XmlElement stamp = properties.SelectSingleNode(
                "xades:UnsignedProperties/xades:UnsignedSignatureProperties/xades:SignatureTimeStamp", ns) as XmlElement;
            if (stamp != null)
                ReadTimestamp(stamp, (XmlElement)signature.SelectSingleNode("ds:SignatureValue", ns), ns, info);
            return info;
        }

        /// <summary>The KeyInfo certificate whose digest the SigningCertificate holds.</summary>
        private static X509Certificate2 SigningCertificate(XmlElement signature, XmlElement signedProperties, XmlNamespaceManager ns)
        {
            XmlElement digest = signedProperties.SelectSingleNode(
                "xades:SignedSignatureProperties/xades:SigningCertificate/xades:Cert/xades:CertDigest", ns) as XmlElement;
            if (digest == null)
                throw new InvalidXadesException("The SignedProperties have no SigningCertificate");
            byte[] expected = Convert.FromBase64String(digest.SelectSingleNode("ds:DigestValue", ns).InnerText.Trim());
            using (HashAlgorithm hash = XadesTools.CreateHash(digest.SelectSingleNode("ds:DigestMethod/@Algorithm", ns)?.Value))
            {
                foreach (XmlNode node in signature.SelectNodes("ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns))
                {
                    X509Certificate2 certificate = new X509Certificate2(Convert.FromBase64String(node.InnerText.Trim()));
                    if (hash.ComputeHash(certificate.RawData).SequenceEqual(expected))
                        return certificate;
                }
            }
            throw new XadesValidationException("No certificate in KeyInfo matches the SigningCertificate digest");
        }

        /// <summary>Checks each Manifest reference; null when the signature has no Manifest.</summary>
        private static bool? VerifyManifests(SignedXml signedXml, XmlDocument doc, XmlElement signature, XmlNamespaceManager ns)
        {
            XmlNodeList references = signature.SelectNodes("ds:Object/ds:Manifest/ds:Reference", ns);
            if (references.Count == 0)
                return null;
            foreach (XmlElement element in references)
            {
                Reference reference = new Reference();
                reference.LoadXml(element);
                XmlElement target = reference.Uri.StartsWith("#") ? signedXml.GetIdElement(doc, reference.Uri.Substring(1)) : null;
                if (target == null && reference.Uri != "")
                    throw new XadesValidationException("Manifest reference " + reference.Uri + " is not in the document");
                object data = target == null ? doc.CloneNode(true) : XadesTools.Isolate(target);
                for (int i = 0; i < reference.TransformChain.Count; i++)
                {
                    reference.TransformChain[i].LoadInput(data);
                    data = reference.TransformChain[i].GetOutput();
                }
                if (!(data is Stream))
                {
                    XmlDsigC14NTransform c14n = new XmlDsigC14NTransform();
                    c14n.LoadInput(data);
                    data = c14n.GetOutput(typeof(Stream));
                }
                using (HashAlgorithm hash = XadesTools.CreateHash(reference.DigestMethod))
                {
                    if (!hash.ComputeHash((Stream)data).SequenceEqual(reference.DigestValue))
                        throw new XadesValidationException("Manifest reference " + reference.Uri + " does not match its digest");
                }
            }
            return true;
        }

        /// <summary>Checks that the token is over this SignatureValue and signed by its TSA, and records both.</summary>
        private static void ReadTimestamp(XmlElement stamp, XmlElement signatureValue, XmlNamespaceManager ns, SignatureInfo info)
        {
            XmlNode encapsulated = stamp.SelectSingleNode("xades:EncapsulatedTimeStamp", ns);
            if (encapsulated == null)
                throw new InvalidXadesException("The SignatureTimeStamp holds no EncapsulatedTimeStamp");
            TimeStampToken token = new TimeStampToken(new CmsSignedData(Convert.FromBase64String(encapsulated.InnerText.Trim())));
            byte[] stamped = XadesTools.Canonicalize(signatureValue, stamp.SelectSingleNode("ds:CanonicalizationMethod/@Algorithm", ns)?.Value);
            if (!DigestUtilities.CalculateDigest(token.TimeStampInfo.MessageImprintAlgOid, stamped)
                    .SequenceEqual(token.TimeStampInfo.GetMessageImprintDigest()))
                throw new XadesValidationException("The timestamp is not over this signature");
            Org.BouncyCastle.X509.X509Certificate tsa = token.GetCertificates("Collection").GetMatches(token.SignerID)
                .Cast<Org.BouncyCastle.X509.X509Certificate>().FirstOrDefault();
            if (tsa == null)
                throw new XadesValidationException("The timestamp carries no TSA certificate");
            token.Validate(tsa);
            info.Form = XadesForm.XADES_T;
            info.TSACertificate = new X509Certificate2(tsa.GetEncoded());
            info.TspValue = token.TimeStampInfo.GenTime;
        }
    }
}
