// Stand-in for System.IO.Packaging.PackageDigitalSignatureManager and PackageDigitalSignature (WindowsBase), whose every
// member throws NotImplementedException under Mono. Signs and checks the parts of an Office Open XML package as an XML
// signature in the package (ECMA-376 Part 2: a signature origin part, one signature part each, a Manifest of the parts'
// digests signed through an Object), on the framework's SignedXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace PackageSignatures
{
    /// <summary>The package's signatures, and signing its parts with a certificate.</summary>
    public class PackageDigitalSignatureManager
    {
        internal const string OriginRelationshipType = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin";
        internal const string SignatureRelationshipType = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/signature";
        internal const string PackageSignatureNamespace = "http://schemas.openxmlformats.org/package/2006/digital-signature";
        internal const string RelationshipTransformUrl = "http://schemas.openxmlformats.org/package/2006/RelationshipTransform";
        internal const string RelationshipsNamespace = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const string PackageObjectId = "idPackageObject";
        private readonly Package package;

        public PackageDigitalSignatureManager(Package package)
        {
            this.package = package;
        }

        /// <summary>The signature origin part, or null when the package has none.</summary>
        private PackagePart Origin
        {
            get
            {
                PackageRelationship origin = package.GetRelationshipsByType(OriginRelationshipType).FirstOrDefault();
                return origin == null ? null : package.GetPart(PackUriHelper.ResolvePartUri(new Uri("/", UriKind.Relative), origin.TargetUri));
            }
        }

        public IList<PackageDigitalSignature> Signatures
        {
            get
            {
                PackagePart origin = Origin;
                if (origin == null)
                    return new List<PackageDigitalSignature>();
                return origin.GetRelationshipsByType(SignatureRelationshipType)
                    .Select(r => new PackageDigitalSignature(package, package.GetPart(PackUriHelper.ResolvePartUri(origin.Uri, r.TargetUri))))
                    .ToList();
            }
        }

        public bool IsSigned
        {
            get { return Signatures.Count > 0; }
        }

        /// <summary>
        /// Signs the given parts with the certificate's RSA key (RSA-SHA256, SHA-256 digests). A relationships part is
        /// signed through the relationship transform, over its relationships other than the signature origin's, so that
        /// the signature parts added after it leave it valid.
        /// </summary>
        public PackageDigitalSignature Sign(IEnumerable<Uri> parts, X509Certificate certificate)
        {
            X509Certificate2 signer = new X509Certificate2(certificate);
            PackagePart origin = Origin;
            if (origin == null)
            {
                origin = package.CreatePart(new Uri("/_xmlsignatures/origin.sigs", UriKind.Relative), "application/vnd.openxmlformats-package.digital-signature-origin");
                package.CreateRelationship(origin.Uri, TargetMode.Internal, OriginRelationshipType);
            }

            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            XmlElement holder = doc.CreateElement("Object", SignedXml.XmlDsigNamespaceUrl);
            XmlElement manifest = (XmlElement)holder.AppendChild(doc.CreateElement("Manifest", SignedXml.XmlDsigNamespaceUrl));
            foreach (Uri uri in parts)
            {
                PackagePart part = package.GetPart(uri);
                XmlElement reference = (XmlElement)manifest.AppendChild(doc.CreateElement("Reference", SignedXml.XmlDsigNamespaceUrl));
                reference.SetAttribute("URI", part.Uri.OriginalString + "?ContentType=" + part.ContentType);
                if (PackUriHelper.IsRelationshipPartUri(part.Uri))
                {
                    XmlElement transforms = (XmlElement)reference.AppendChild(doc.CreateElement("Transforms", SignedXml.XmlDsigNamespaceUrl));
                    XmlElement selection = (XmlElement)transforms.AppendChild(doc.CreateElement("Transform", SignedXml.XmlDsigNamespaceUrl));
                    selection.SetAttribute("Algorithm", RelationshipTransformUrl);
                    foreach (XmlElement relationship in Relationships(part))
                    {
                        if (relationship.GetAttribute("Type") == OriginRelationshipType)
                            continue;
                        XmlElement select = (XmlElement)selection.AppendChild(doc.CreateElement("mdssi", "RelationshipReference", PackageSignatureNamespace));
                        select.SetAttribute("SourceId", relationship.GetAttribute("Id"));
                    }
                    ((XmlElement)transforms.AppendChild(doc.CreateElement("Transform", SignedXml.XmlDsigNamespaceUrl))).SetAttribute("Algorithm", SignedXml.XmlDsigC14NTransformUrl);
                }
                ((XmlElement)reference.AppendChild(doc.CreateElement("DigestMethod", SignedXml.XmlDsigNamespaceUrl))).SetAttribute("Algorithm", SignedXml.XmlDsigSHA256Url);
                reference.AppendChild(doc.CreateElement("DigestValue", SignedXml.XmlDsigNamespaceUrl)).InnerText = Convert.ToBase64String(Digest(package, reference));
            }

            DateTime signingTime = DateTime.UtcNow;
            XmlElement properties = (XmlElement)holder.AppendChild(doc.CreateElement("SignatureProperties", SignedXml.XmlDsigNamespaceUrl));
            XmlElement property = (XmlElement)properties.AppendChild(doc.CreateElement("SignatureProperty", SignedXml.XmlDsigNamespaceUrl));
            property.SetAttribute("Id", "idSignatureTime");
            property.SetAttribute("Target", "#SignatureIdValue");
            XmlElement time = (XmlElement)property.AppendChild(doc.CreateElement("mdssi", "SignatureTime", PackageSignatureNamespace));
            time.AppendChild(doc.CreateElement("mdssi", "Format", PackageSignatureNamespace)).InnerText = "YYYY-MM-DDThh:mm:ssTZD";
            time.AppendChild(doc.CreateElement("mdssi", "Value", PackageSignatureNamespace)).InnerText = signingTime.ToString("yyyy-MM-ddTHH:mm:ssZ");

            PackageSignedXml signedXml = new PackageSignedXml(doc) { SigningKey = signer.GetRSAPrivateKey() };
            signedXml.Signature.Id = "SignatureIdValue";
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            signedXml.AddObject(new DataObject { Id = PackageObjectId, Data = holder.ChildNodes });
            Reference packageObject = new Reference("#" + PackageObjectId) { Type = "http://www.w3.org/2000/09/xmldsig#Object", DigestMethod = SignedXml.XmlDsigSHA256Url };
            signedXml.AddReference(packageObject);
            signedXml.KeyInfo.AddClause(new KeyInfoX509Data(signer));
            signedXml.ComputeSignature();
            doc.AppendChild(doc.ImportNode(signedXml.GetXml(), true));

            int n = 1;
            while (package.PartExists(new Uri("/_xmlsignatures/sig" + n + ".xml", UriKind.Relative)))
                n++;
            PackagePart signaturePart = package.CreatePart(new Uri("/_xmlsignatures/sig" + n + ".xml", UriKind.Relative), "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml");
            using (Stream stream = signaturePart.GetStream(FileMode.Create))
                doc.Save(stream);
            origin.CreateRelationship(signaturePart.Uri, TargetMode.Internal, SignatureRelationshipType);
            return new PackageDigitalSignature(package, signaturePart);
        }

        /// <summary>The Relationship elements of a relationships part.</summary>
        internal static IEnumerable<XmlElement> Relationships(PackagePart part)
        {
            XmlDocument rels = new XmlDocument();
            using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                rels.Load(stream);
            return rels.DocumentElement.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Relationship").ToList();
        }

        /// <summary>
        /// The digest of the part a Manifest reference names ("/part?ContentType=..."), through its relationship transform
        /// when it has one. Null when the package has no such part or its content type differs.
        /// </summary>
        internal static byte[] Digest(Package package, XmlElement reference)
        {
            string[] target = reference.GetAttribute("URI").Split(new[] { "?ContentType=" }, 2, StringSplitOptions.None);
            Uri uri = new Uri(target[0], UriKind.Relative);
            if (target.Length != 2 || !package.PartExists(uri) || package.GetPart(uri).ContentType != target[1])
                return null;
            PackagePart part = package.GetPart(uri);
            XmlElement selection = reference.GetElementsByTagName("Transform", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>()
                .FirstOrDefault(t => t.GetAttribute("Algorithm") == RelationshipTransformUrl);
            using (SHA256 sha = SHA256.Create())
            {
                if (selection == null)
                {
                    using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                        return sha.ComputeHash(stream);
                }

                // The relationship transform: the selected relationships alone, in Id order, TargetMode written out, then C14N.
                HashSet<string> ids = new HashSet<string>(selection.GetElementsByTagName("RelationshipReference", PackageSignatureNamespace)
                    .OfType<XmlElement>().Select(e => e.GetAttribute("SourceId")));
                XmlDocument selected = new XmlDocument();
                XmlElement root = (XmlElement)selected.AppendChild(selected.CreateElement("Relationships", RelationshipsNamespace));
                foreach (XmlElement relationship in Relationships(part).Where(r => ids.Contains(r.GetAttribute("Id"))).OrderBy(r => r.GetAttribute("Id"), StringComparer.Ordinal))
                {
                    XmlElement copy = (XmlElement)root.AppendChild(selected.CreateElement("Relationship", RelationshipsNamespace));
                    copy.SetAttribute("Id", relationship.GetAttribute("Id"));
                    copy.SetAttribute("Target", relationship.GetAttribute("Target"));
                    copy.SetAttribute("TargetMode", relationship.HasAttribute("TargetMode") ? relationship.GetAttribute("TargetMode") : "Internal");
                    copy.SetAttribute("Type", relationship.GetAttribute("Type"));
                }
                XmlDsigC14NTransform c14n = new XmlDsigC14NTransform();
                c14n.LoadInput(selected);
                return sha.ComputeHash((Stream)c14n.GetOutput(typeof(Stream)));
            }
        }
    }

    /// <summary>One signature of the package.</summary>
    public class PackageDigitalSignature
    {
        private readonly Package package;
        private readonly XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
        private readonly XmlElement signature;

        internal PackageDigitalSignature(Package package, PackagePart part)
        {
            this.package = package;
            SignaturePart = part;
            using (Stream stream = part.GetStream(FileMode.Open, FileAccess.Read))
                doc.Load(stream);
            signature = doc.DocumentElement;
            XmlElement certificate = doc.GetElementsByTagName("X509Certificate", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
            if (certificate != null)
                Signer = new X509Certificate2(Convert.FromBase64String(certificate.InnerText));
            XmlElement time = doc.GetElementsByTagName("Value", PackageDigitalSignatureManager.PackageSignatureNamespace).OfType<XmlElement>().FirstOrDefault();
            if (time != null)
                SigningTime = DateTime.Parse(time.InnerText, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
        }

        public PackagePart SignaturePart { get; }

        /// <summary>The certificate the signature carries (null when it carries none).</summary>
        public X509Certificate Signer { get; }

        public DateTime SigningTime { get; }

        /// <summary>
        /// Checks the signature value over the package object with the signer's key, then each part's digest in the
        /// Manifest against the package as it is now.
        /// </summary>
        public VerifyResult Verify()
        {
            if (Signer == null)
                return VerifyResult.CertificateRequired;
            PackageSignedXml signedXml = new PackageSignedXml(doc);
            signedXml.LoadXml(signature);
            if (signedXml.SignedInfo.References.Count != 1 || ((Reference)signedXml.SignedInfo.References[0]).Uri != "#" + PackageDigitalSignatureManager.PackageObjectId
                || !signedXml.CheckSignature(new X509Certificate2(Signer), true))
                return VerifyResult.InvalidSignature;
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            foreach (XmlElement reference in signature.SelectNodes("ds:Object[@Id='" + PackageDigitalSignatureManager.PackageObjectId + "']/ds:Manifest/ds:Reference", ns))
            {
                byte[] digest = PackageDigitalSignatureManager.Digest(package, reference);
                if (digest == null)
                    return VerifyResult.ReferenceNotFound;
                if (Convert.ToBase64String(digest) != reference.SelectSingleNode("ds:DigestValue", ns).InnerText.Trim())
                    return VerifyResult.InvalidSignature;
            }
            return VerifyResult.Success;
        }
    }

    /// <summary>SignedXml that finds the package object among the signature's own Objects while it signs.</summary>
    internal class PackageSignedXml : SignedXml
    {
        public PackageSignedXml(XmlDocument document) : base(document)
        {
        }

        public override XmlElement GetIdElement(XmlDocument document, string idValue)
        {
            XmlElement element = base.GetIdElement(document, idValue);
            if (element != null)
                return element;
            foreach (DataObject data in Signature.ObjectList)
            {
                if (data.Id == idValue)
                    return data.GetXml();
            }
            return null;
        }
    }
}
