// Stand-in for IM.Xades.Internal: the framework's SignedXml made to find XAdES' SignedProperties, and the XML helpers
// the creator and the verifier share.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace IM.Xades.Internal
{
    /// <summary>
    /// SignedXml that also finds an element by Id inside the signature's own Object elements, where the
    /// SignedProperties stay while the signature is made and is not yet part of any document.
    /// </summary>
    public class ExtendedSignedXml : SignedXml
    {
        public ExtendedSignedXml(XmlDocument document) : base(document)
        {
        }

        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            XmlElement element = base.GetIdElement(document, idValue);
            if (element != null)
                return element;
            foreach (DataObject data in Signature.ObjectList)
            {
                foreach (XmlNode node in data.Data)
                {
                    if (!(node is XmlElement part))
                        continue;
                    foreach (XmlElement candidate in part.SelectNodes("descendant-or-self::*[@Id]"))
                    {
                        if (candidate.GetAttribute("Id") == idValue)
                            return candidate;
                    }
                }
            }
            return null;
        }
    }

    public static class XadesTools
    {
        internal const string XadesNamespace = "http://uri.etsi.org/01903/v1.3.2#";
        internal const string SignedPropertiesType = "http://uri.etsi.org/01903#SignedProperties";

        /// <summary>The xades:QualifyingProperties elements of the document.</summary>
        public static XmlNodeList FindXadesProperties(this XmlDocument doc)
        {
            return doc.GetElementsByTagName("QualifyingProperties", XadesNamespace);
        }

        internal static XmlNamespaceManager Namespaces(XmlDocument doc)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            ns.AddNamespace("xades", XadesNamespace);
            return ns;
        }

        /// <summary>The hash name and the digest and signature method URIs for a hash algorithm name.</summary>
        internal static (string Name, string Digest, string Rsa, string Ecdsa) Algorithms(string hashAlg)
        {
            switch ((hashAlg ?? "").Replace("-", "").ToUpperInvariant())
            {
                case "SHA1":
                    return ("SHA1", SignedXml.XmlDsigSHA1Url, SignedXml.XmlDsigRSASHA1Url, "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha1");
                case "SHA256":
                    return ("SHA256", SignedXml.XmlDsigSHA256Url, SignedXml.XmlDsigRSASHA256Url, "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256");
                default:
                    throw new ArgumentException("Hash algorithm " + hashAlg + " is not supported", "hashAlg");
            }
        }

        /// <summary>The hash for a DigestMethod URI.</summary>
        internal static HashAlgorithm CreateHash(string digestMethod)
        {
            switch (digestMethod)
            {
                case SignedXml.XmlDsigSHA1Url:
                    return SHA1.Create();
                case SignedXml.XmlDsigSHA256Url:
                    return SHA256.Create();
                case SignedXml.XmlDsigSHA384Url:
                    return SHA384.Create();
                case SignedXml.XmlDsigSHA512Url:
                    return SHA512.Create();
            }
            return CryptoConfig.CreateFromName(digestMethod) as HashAlgorithm
                ?? throw new InvalidXadesException("Digest method " + digestMethod + " is not supported");
        }

        /// <summary>A document of the element alone, with the namespaces declared above it in scope (as SignedXml takes it).</summary>
        internal static XmlDocument Isolate(XmlElement element)
        {
            XmlDocument part = new XmlDocument { PreserveWhitespace = true };
            part.LoadXml(element.OuterXml);
            for (XmlElement parent = element.ParentNode as XmlElement; parent != null; parent = parent.ParentNode as XmlElement)
            {
                foreach (XmlAttribute attribute in parent.Attributes)
                {
                    if (attribute.NamespaceURI == "http://www.w3.org/2000/xmlns/" && !part.DocumentElement.HasAttribute(attribute.Name))
                        part.DocumentElement.SetAttributeNode((XmlAttribute)part.ImportNode(attribute, true));
                }
            }
            return part;
        }

        /// <summary>The element canonicalized on its own, with the namespaces declared above it in scope.</summary>
        internal static byte[] Canonicalize(XmlElement element, string method)
        {
            XmlDocument part = Isolate(element);
            Transform transform = method == SignedXml.XmlDsigExcC14NTransformUrl ? new XmlDsigExcC14NTransform()
                : method == null || method == SignedXml.XmlDsigC14NTransformUrl ? new XmlDsigC14NTransform()
                : CryptoConfig.CreateFromName(method) as Transform
                ?? throw new InvalidXadesException("Canonicalization method " + method + " is not supported");
            transform.LoadInput(part);
            using (MemoryStream output = new MemoryStream())
            {
                ((Stream)transform.GetOutput(typeof(Stream))).CopyTo(output);
                return output.ToArray();
            }
        }

        internal static XmlElement Add(XmlElement parent, string name)
        {
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("xades", name, XadesNamespace));
        }

        internal static XmlElement AddDs(XmlElement parent, string name)
        {
            // Unprefixed, as SignedXml writes the Signature element: the XML-DSig namespace is the default one there.
            return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name, SignedXml.XmlDsigNamespaceUrl));
        }
    }
}
