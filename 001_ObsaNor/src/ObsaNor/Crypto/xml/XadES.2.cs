/*
 * Creates and checks whole-document XML signatures, either as plain enveloped XML-DSig or through
 * the XAdES creator and verifier. Sign copies the stored document, strips any existing
 * ds:Signature elements, and builds one of two signatures: an enveloped RSA or ECDSA signature in
 * SignDoc, or a XAdES-BES one that is extended to XAdES-T when a TSA URL is given. VerifyAll,
 * VerifyAlltmp and Verify copy each signature into its own document to look for
 * QualifyingProperties. When it is found they use XadesVerifier; otherwise they use SignedXml with
 * the embedded certificate. VerifyAll also turns each outcome into a status record and checks
 * certificates through SigeInfoVerify.
 */
using IM.Xades;
using IM.Xades.Extra;
using IM.Xades.Internal;
using IM.Xades.TSA;
using Org.BouncyCastle.X509;
using PdfSigning;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using VGCACrypto;
using ObsaNor.Services;
using SignatureInfo = IM.Xades.SignatureInfo;

namespace ObsaNor.Crypto.xml
{
    /// <summary>
    /// Holds one document, signer certificate and form for Sign; the verification members take
    /// their document as an argument instead.
    /// </summary>
    public class XadES
    {


        /// <summary>
        /// Registers the signature and canonicalization URIs once for the process, so that
        /// SignedXml can resolve them when signing and verifying.
        /// </summary>
        static XadES()
        {

            // The two ECDSA descriptions are mapped to the exact URIs that SignDoc writes into
            // SignatureMethod for EC keys, so SignedXml can create them by name.
            CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA256SignatureDescription), new string[1] { "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256" });
            CryptoConfig.AddAlgorithm(typeof(XmlDsigC14NTransform), new string[1] { "http://www.w3.org/TR/2001/REC-xml-c14n-20010315" });
            CryptoConfig.AddAlgorithm(typeof(XmlDsigExcC14NTransform), new string[1] { "http://www.w3.org/2001/10/xml-exc-c14n#" });
            CryptoConfig.AddAlgorithm(typeof(Ecdsa256SignatureDescription), new string[1] { "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256" });
            CryptoConfig.AddAlgorithm(typeof(Ecdsa384SignatureDescription), new string[1] { "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384" });
        }
        /// <summary>
        /// Source document for Sign, which reads it only through InnerXml, so this instance never
        /// modifies it.
        /// </summary>
        private XmlDocument _unSignedDoc;

        private X509Certificate2 _signer;
        /// <summary>
        /// Selects the signing path in Sign: ENVELOPED goes to SignDoc and every other value goes
        /// through XadesCreator. VerifyAll and the static methods never read it.
        /// </summary>
        private XadesForm _form = XadesForm.XadesA;
        public XadES(XmlDocument doc, X509Certificate2 signer, XadesForm xadesForm = XadesForm.XadesA)
        {
            _unSignedDoc = doc;
            _signer = signer;
            _form = xadesForm;
        }
        /// <summary>
        /// Leaves _signer null and _form at its XadesA default. VerifyAll and the static methods do
        /// not read _signer, while Sign hands it straight to SignDoc or XadesCreator.
        /// </summary>
        public XadES(XmlDocument doc)
        {
            _unSignedDoc = doc;
            _signer = null;
        }

        private static RSACryptoServiceProvider GetKeyFix(RSACryptoServiceProvider rsa)
        {
            CspKeyContainerInfo cspKeyContainerInfo = rsa.CspKeyContainerInfo;
            if (cspKeyContainerInfo.HardwareDevice)
            {
                return rsa;
            }
            CspParameters cspParameters = new CspParameters(24)
            {
                KeyContainerName = cspKeyContainerInfo.KeyContainerName,
                KeyNumber = (int)cspKeyContainerInfo.KeyNumber,
                Flags = CspProviderFlags.UseExistingKey
            };
            if (cspKeyContainerInfo.MachineKeyStore)
            {
                cspParameters.Flags |= CspProviderFlags.UseMachineKeyStore;
            }
            if (cspKeyContainerInfo.ProviderType == 24)
            {
                cspParameters.ProviderName = cspKeyContainerInfo.ProviderName;
            }
            return new RSACryptoServiceProvider(cspParameters);
        }

        /// <summary>
        /// Enveloped signature
        /// </summary>
        /// <param name="xmlDoc">Document XML unsigned</param>
        /// <param name="certificate">certificate for sign</param>
        /// <param name="hashAlgorithm">hash algorithm for signing</param>
        private static XmlElement SignDoc(XmlDocument xmlDoc, X509Certificate2 certificate, string hashAlgorithm)
        {
            // The check is case-insensitive through ToUpper, so "sha256" and "Sha-256" pass, while
            // anything else, such as "SHA384", is rejected before any key is read.
            if (hashAlgorithm.ToUpper() != "SHA256" && hashAlgorithm.ToUpper() != "SHA-256")
            {
                throw new ArgumentException("Hash Algorithm is not valid", "hashAlgorithm");
            }

            // ExtendedSignedXml is built on the document being signed, so the empty-URI reference
            // below resolves to xmlDoc as a whole.
            ExtendedSignedXml signedXml = new ExtendedSignedXml(xmlDoc);

            // Đinh nghĩa thuật toán hashing và chữ ký
            string DigestMethod = "";
            AsymmetricAlgorithm privatekey = null;

            // Start value only: both key branches below assign it, and an unsupported key type
            // throws before it is used.
            string SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            // The key type comes from the certificate's public-key OID. These two OIDs take the
            // RSA branch, the EC public-key OID takes the ECDSA branch, and any other throws the
            // Y8101 error.
            if (certificate.PublicKey.Oid.Value == "1.2.840.113549.1.1.1" || certificate.PublicKey.Oid.Value == "1.2.840.113549.1.1.7")
            {
                // GetRSAPrivateKey needs the certificate to carry an accessible private key; the
                // key object goes directly into SigningKey.
                privatekey = certificate.GetRSAPrivateKey();
                signedXml.SigningKey = privatekey;
                if (hashAlgorithm.ToUpper() == "SHA256")
                {
                    DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                    SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                }
                else
                {
                    DigestMethod = "http://www.w3.org/2001/04/xmldsig-more#sha384";
                    SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                }
            }
            else if (certificate.PublicKey.Oid.Value == "1.2.840.10045.2.1")
            {
                // For SHA256 this branch selects the ecdsa-sha256 URI that the static constructor
                // maps to Ecdsa256SignatureDescription.
                privatekey = certificate.GetECDsaPrivateKey();
                signedXml.SigningKey = privatekey;
                if (hashAlgorithm.ToUpper() == "SHA256")
                {
                    DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                    SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256";
                }
                else
                {
                    DigestMethod = "http://www.w3.org/2001/04/xmldsig-more#sha384";
                    SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384";
                }
            }
            else
            {
                throw new Exception("Y8101|Algorithm of private key is not supported");
            }
            // Inclusive C14N 1.0 is used for SignedInfo; its URI is one of those registered in the
            // static constructor.
            signedXml.SignedInfo.CanonicalizationMethod = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";
            signedXml.SignedInfo.SignatureMethod = SignatureMethod;

            // Tham chiếu đến file cần ký
            Reference reference = new Reference("");
            reference.DigestMethod = DigestMethod;
            // The enveloped transform drops the Signature element from the digested content, so
            // inserting the finished signature into the document afterwards does not change the
            // digest of the empty-URI reference.
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());

            signedXml.AddReference(reference);

            // Thông tin về chứng thư số mà ý
            // gửi cho đối tác
            KeyInfoX509Data keyInfo = new KeyInfoX509Data(certificate, X509IncludeOption.EndCertOnly);
            // The subject name is added next to the certificate embedded with EndCertOnly, which
            // carries no chain. The verifiers in this file read that ds:X509Certificate back when
            // checking plain signatures.
            keyInfo.AddSubjectName(certificate.Subject);
            signedXml.KeyInfo.AddClause(keyInfo);

            // ComputeSignature digests the reference, signs SignedInfo with SigningKey and builds
            // the Signature element. GetXml then returns that element without inserting it into
            // xmlDoc.
            signedXml.ComputeSignature();
            // Thực hiện việc ký trên file xml

            return signedXml.GetXml();
        }

        /// <summary>
        /// Signs a fresh copy of _unSignedDoc and returns only the signature element; nothing here
        /// appends it to a document, so the caller decides where it goes. An empty tsaUrl gives
        /// XAdES-BES, and a non-empty one adds a timestamp provider and extends the result to
        /// XAdES-T.
        /// </summary>
        public XmlElement Sign(string tsaUrl = "", string hashAlg = "SHA256")
        {
            XmlElement sign;
            // Reloading through InnerXml with PreserveWhitespace leaves the caller's document
            // untouched and keeps the whitespace present in that markup, which the digest covers.
            XmlDocument xDoc = new XmlDocument();
            xDoc.PreserveWhitespace = true;
            xDoc.LoadXml(_unSignedDoc.InnerXml);
            // Earlier ds:Signature elements are removed so the new signature covers only the
            // content, not previous signatures.
            RemoveSignatureNode(xDoc);
            if (_form == XadesForm.ENVELOPED)          // Nếu như người nói không yêu cầu chuẩn XADES thì ký theo kiểu NORMAL
                sign = SignDoc(xDoc, _signer, hashAlg);
            else
            {
                XadesCreator xCreator = new XadesCreator(_signer);
                // The provider is attached before CreateXadesBes and the same condition is tested
                // again afterwards, so both steps depend on tsaUrl being non-empty. new Uri throws
                // for a string that is not an absolute URI.
                if (!string.IsNullOrEmpty(tsaUrl))
                {
                    xCreator.TimestampProvider = new Rfc3161TimestampProvider(new Uri(tsaUrl));
                }
                sign = xCreator.CreateXadesBes(xDoc, null, hashAlg, false);
                if (!string.IsNullOrEmpty(tsaUrl))
                {
                    // The timestamp hash is fixed to SHA256 here, independent of hashAlg.
                    xCreator.ExtendToXadesT(ref sign, "SHA256");  // Nếu như cấp T thì phải ký T bằng mức BES
                }
            }
            return sign;
        }

        /// <summary>
        /// Loại bỏ các phần chữ ký cũ đi
        /// </summary>
        private static void RemoveSignatureNode(XmlDocument _doc, XmlElement signNode = null)
        {
            // The descendant query matches ds:Signature at any depth, and each match is detached
            // from its own parent, not only from the root. The xades prefix is registered, but
            // only ds is used in the query.
            XmlNamespaceManager _nsMan = new XmlNamespaceManager(_doc.NameTable);
            _nsMan.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            _nsMan.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");
            XmlNodeList signatureNodeList = _doc.SelectNodes("//ds:Signature", _nsMan);
            if (signatureNodeList != null && signatureNodeList.Count > 0)
            {
                foreach (XmlNode signature in signatureNodeList)
                {
                    XmlNode _nr = signature.ParentNode.RemoveChild(signature);
                }
            }
            // signNode is appended under the document element after all removals, so the loop
            // above never removes it.
            if (signNode != null)
            {
                _doc.DocumentElement.AppendChild(signNode);
            }
        }

        /// <summary>
        /// Builds a status report for every ds:Signature in doc instead of throwing. A document
        /// without signatures gets status 2, and each signature gets exactly one SignatureStatus
        /// entry whether it verifies, fails or raises. doc is changed in place: the signatures are
        /// detached and then appended back under the root one by one.
        /// </summary>
        public XmlVerificationResult VerifyAll(XmlDocument doc)
        {
            #region Support Algorithms
            CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA256SignatureDescription), new string[1] { "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256" });
            CryptoConfig.AddAlgorithm(typeof(XmlDsigC14NTransform), new string[1] { "http://www.w3.org/TR/2001/REC-xml-c14n-20010315" });
            CryptoConfig.AddAlgorithm(typeof(XmlDsigExcC14NTransform), new string[1] { "http://www.w3.org/2001/10/xml-exc-c14n#" });
            #endregion Support Algorithms

            string DOC_TYPE_NAME = "";

            XmlNamespaceManager _nsMan = new XmlNamespaceManager(doc.NameTable);
            _nsMan.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            _nsMan.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");
            // The node list is taken before RemoveSignatureNode runs, so the loop below still
            // holds every signature element after they are detached.
            XmlNodeList rootNodes = doc.SelectNodes("//ds:Signature", _nsMan);


            // CheckingTime uses local time; SignatureDetails starts empty and gains one entry per
            // signature node.
            XmlVerificationResult documentStatus = new XmlVerificationResult()
            {
                DocumentStatus = new StatusDescription(),
                CheckingTime = DateTime.Now,
                SignatureDetails = new List<SignatureStatus>()
            };

            // Document ko chứa chữ phát hành hoặc bị rỗng. Trả về Unsigned
            if (rootNodes == null || rootNodes.Count == 0)
            {
                documentStatus.DocumentStatus.Description = "Document chưa được ký";
                documentStatus.DocumentStatus.Status = 2;
                return documentStatus;
            }

            // Loại bỏ các chữ ký hiện tại khỏi file. Nếu ko nó sẽ bị trùng gây lỗi duplicated SignerInfo
            RemoveSignatureNode(doc);

            System.Security.Cryptography.Xml.SignedXml signedXml;
            // Duyệt qua các SignatureNode
            foreach (XmlElement rootNode in rootNodes)
            {

                try
                {
                    //Lỗi: https://stackoverflow.com/questions/5464105/retrieving-a-namespace-declaration-from-a-subelement-with-c-sharp
                    XmlNode node = doc.DocumentElement.AppendChild(rootNode);
                    // Each signature is moved under the document element before it is checked and
                    // stays there for later iterations. Writing it out and reloading it into
                    // tmpDoc gives a standalone copy for FindXadesProperties, while verification
                    // itself runs against doc.
                    using (MemoryStream mis = new MemoryStream())
                    {
                        using (XmlWriter xw = XmlWriter.Create(mis))
                        {
                            rootNode.WriteTo(xw);
                        }

                        // The stream is rewound after the writer is disposed, so tmpDoc reads the
                        // complete, flushed copy from the start.
                        mis.Seek(0, SeekOrigin.Begin);

                        XmlDocument tmpDoc = new XmlDocument();
                        tmpDoc.PreserveWhitespace = true;
                        tmpDoc.Load(mis);
                        SignatureStatus signatureStatus = new SignatureStatus();
                        XmlElement xmlNode = null;
                        // Stays null while the checks pass. Each catch below replaces it with a
                        // status-2 description holding the error text, and it later becomes the
                        // Integrity or ValidationStatus entry.
                        StatusDescription QualifyingPropertiesCheckingStatusDescription = null;
                        try
                        {
                            // Only the first QualifyingProperties element is used. When the lookup
                            // fails, the signature is treated as plain XML-DSig below.
                            xmlNode = (XmlElement)XadesTools.FindXadesProperties(tmpDoc)[0];
                        }
                        catch (Exception)
                        {
                            QualifyingPropertiesCheckingStatusDescription = new StatusDescription()
                            {
                                Description = "Không tìm thấy QualifyingProperties",
                                Status = 2
                            };
                        }

                        SignatureInfo info = null;
                        if (xmlNode != null)
                        {
                            try
                            {
                                // XAdES path: XadesVerifier checks the signature against the full
                                // doc using the properties element from the copy, with manifest
                                // checking on.
                                var sig = (new XadesVerifier()
                                {
                                    VerifyManifest = true
                                }).Verify(doc, xmlNode);

                                info = sig;

                            }
                            catch (Exception e)
                            {
                                QualifyingPropertiesCheckingStatusDescription = new StatusDescription()
                                {
                                    Description = e.Message,
                                    Status = 2
                                };
                            }

                        }
                        else
                        {
                            try
                            {
                                // Form CAdES marks results from this plain path; SigeInfoVerify
                                // reports them as CMS and skips the timestamp checks.
                                var xadesFormat = XadesForm.CAdES;
                                // SignedXml is created on doc so references resolve against the
                                // document. The certificate is taken from the first
                                // ds:KeyInfo/ds:X509Data/ds:X509Certificate under this signature,
                                // and without one the signature is reported as not signed.
                                signedXml = new System.Security.Cryptography.Xml.SignedXml(doc);
                                XmlElement signElem = (XmlElement)rootNode.SelectSingleNode("ds:KeyInfo/ds:X509Data/ds:X509Certificate", _nsMan);
                                if (signElem == null)
                                {
                                    throw new InvalidXadesException("VBKM017 - Xml was not signed.");
                                }
                                X509Certificate2 signingCertificate = new X509Certificate2(Convert.FromBase64String(signElem.InnerText));
                                signedXml.LoadXml(rootNode);
                                // Passing true checks only the signature value against the
                                // certificate's key; the certificate itself is checked later in
                                // SigeInfoVerify.
                                bool signatureVerified = signedXml.CheckSignature(signingCertificate, true);
                                if (!signatureVerified)
                                {
                                    throw new XadesValidationException("Signature can not be verified.");
                                }
                                else
                                {
                                    // cấu trúc chữ ký CA khác
                                    info = new SignatureInfo()
                                    {
                                        Form = xadesFormat,
                                        Certificate = signingCertificate,
                                        Time = null,
                                        TSACertificate = null,
                                        TspValue = null,
                                        ManifestResult = null,
                                        SignatureMethod = null
                                    };
                                };
                            }
                            catch (Exception e)
                            {
                                QualifyingPropertiesCheckingStatusDescription = new StatusDescription()
                                {
                                    Description = e.Message,
                                    Status = 2
                                };
                            }
                        }
                        // Full details are reported only when one of the two paths produced a
                        // SignatureInfo; otherwise the entry carries just the captured error
                        // status.
                        if (info != null)
                        {
                            signatureStatus.SignatureName = "";
                            // SigningTime starts as the raw Time text, which is empty when Time is
                            // null, and SigeInfoVerify overwrites it with the formatted time.
                            signatureStatus.SigInfo = new Services.SignatureInfo()
                            {
                                SigningTime = info.Time.ToString(),
                                SignerCert = null,
                                TspValue = "",
                                TSACert = null
                            };
                            signatureStatus.ValidationDetails = new SignatureStatusDetails();
                            signatureStatus.ValidationStatus = new StatusDescription();
                            // Kiểm tra tính toàn vẹn nội dung
                            if (QualifyingPropertiesCheckingStatusDescription != null)
                            {
                                signatureStatus.ValidationDetails.Integrity = QualifyingPropertiesCheckingStatusDescription;
                            }
                            else
                            {
                                // Status 0 with an empty description is the value this file uses
                                // for a passed check.
                                signatureStatus.ValidationDetails.Integrity = new StatusDescription()
                                {
                                    Description = "",
                                    Status = 0
                                };
                            }

                            // SigeInfoVerify fills the certificate, form and timestamp fields of
                            // the same object through ref and returns it, so the assignment keeps
                            // that instance.
                            signatureStatus = SigeInfoVerify(info, DOC_TYPE_NAME, ref signatureStatus);
                            documentStatus.SignatureDetails.Add(signatureStatus);
                        }
                        else
                        {
                            documentStatus.SignatureDetails.Add(new SignatureStatus()
                            {
                                ValidationStatus = QualifyingPropertiesCheckingStatusDescription
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure not caught inside, such as moving or reloading the node, is
                    // logged and recorded as a status-2 entry, and the loop continues with the
                    // next signature.
                    ServiceHelper.LogException(e, true);
                    documentStatus.SignatureDetails.Add(new SignatureStatus()
                    {
                        ValidationStatus = new StatusDescription()
                        {
                            Description = string.Format("Vấn đề phát sinh: {0}", e.Message),
                            Status = 2
                        }
                    });
                }


            }

            return documentStatus;
        }

        /// <summary>
        /// Completes a SignatureStatus from a verified SignatureInfo. It picks the signing time,
        /// summarises the signer certificate and checks it with CertChecker at the current time.
        /// For non-CAdES forms it also summarises the TSA certificate and checks it at the signing
        /// time. Check results 0 and 7 count as passed, and the listed failure codes become
        /// exceptions whose messages end up in status-2 entries.
        /// </summary>
        private SignatureStatus SigeInfoVerify(SignatureInfo info, string docType,
        ref SignatureStatus status)
        {
            // This configuration decides, for both certificate checks, whether online checking and
            // OCSP are allowed and which extra CRL URLs are used.
            VELTARA.Config.CryptoConfig config = new VELTARA.Config.CryptoConfig();

            // With TspValue set, the timestamp wins even if Time is present. With both null, the
            // current time is used and shown as the signing time.
            DateTime signTime = info.TspValue != null ? info.TspValue.Value.ToLocalTime()
                                : (info.Time == null ? DateTime.Now : info.Time.Value.LocalDateTime);
            status.SigInfo.SigningTime = signTime.ToString("dd/MM/yyyy HH:mm:ss");
            // CertInfo is built from the raw certificate bytes and supplies the display fields;
            // dates are written as dd/MM/yyyy.
            CertInfo certInfo = new CertInfo(info.Certificate.RawData);
            status.SigInfo.SignerCert = new JsonCertInfo()
            {
                Subject = certInfo.CommonName,
                Email = certInfo.Email,
                Issuer = certInfo.IssuerName,
                SerialNumber = certInfo.X509.SerialNumber.ToString(),
                ValidFrom = certInfo.X509.NotBefore.ToString("dd/MM/yyyy"),
                ValidTo = certInfo.X509.NotAfter.ToString("dd/MM/yyyy"),
                Base64Data = Convert.ToBase64String(info.Certificate.RawData),
                Thumbprint = certInfo.Thumbprint
            };

            try
            {
                // The certificate is reparsed into the BouncyCastle type that CertChecker takes.
                // The check runs at DateTime.Now, so a certificate that expired after signing
                // yields code 8 and the expired message.
                var cert = new X509CertificateParser().ReadCertificate(certInfo.X509.RawData);
                CertChecker checker = new CertChecker(cert, DateTime.Now, allowCheckingOnline: true, allowDownloadIssuerCert: true)
                {
                    OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = config.AdditionalCrls
                };
                int checkRes = checker.Verify();
                // Codes 0 and 7 both count as success. The switch turns each listed failure code
                // into an exception so that the catch below records its message with status 2.
                if (checkRes != 0 && checkRes != 7)
                {
                    switch (checkRes)
                    {
                        case 8:
                            throw new XadesValidationException("Chứng thư số đã hết hạn");
                        case 9:
                            throw new XadesValidationException("Chứng thư số chưa có hiệu lực");
                        case 1:
                            throw new XadesValidationException("Chứng thư số bị thu hồi");
                        case 2:
                            throw new XadesValidationException("Cannot find signing certificate issuer");
                        case 3:
                            throw new XadesValidationException("Lỗi xảy ra trong quá trình kiểm tra chữ ký (CRL)");
                        case 6:
                            throw new Exception("Lỗi xảy ra trong quá trình kiểm tra chữ ký (OCSP)");
                        case 10:
                            throw new Exception("Không tìm thấy CRL");
                        case 5:
                            throw new Exception("Something went wrong with the checking process");
                    }
                }
                else
                {
                    status.ValidationDetails.SignerCertStatus = new StatusDescription()
                    {
                        Description = "",
                        Status = 0
                    };
                }
            }
            catch (Exception e)
            {
                // Both the thrown validation errors and any error raised by CertChecker itself
                // land here as status 2.
                status.ValidationDetails.SignerCertStatus = new StatusDescription()
                {
                    Description = e.Message,
                    Status = 2
                };
            }

            // Only non-CAdES forms, which in this file come from XadesVerifier, get SignForm CA
            // and a TSA check. The plain XML-DSig path sets CAdES and is reported as CMS.
            if (info.Form != XadesForm.CAdES)
            {
                status.SignForm = "CA";
                // The TSA certificate is checked only when both the TSA certificate and the
                // timestamp value are present; otherwise the TSA status is set to 1.
                if (info.TSACertificate != null && info.TspValue != null)
                {
                    var tsaCert = new CertInfo(info.TSACertificate.RawData);
                    status.SigInfo.TSACert = new JsonCertInfo()
                    {
                        Subject = tsaCert.CommonName,
                        Email = tsaCert.Email,
                        Issuer = tsaCert.IssuerName,
                        SerialNumber = tsaCert.X509.SerialNumber.ToString(),
                        ValidFrom = tsaCert.X509.NotBefore.ToString("dd/MM/yyyy"),
                        ValidTo = tsaCert.X509.NotAfter.ToString("dd/MM/yyyy"),
                        Base64Data = Convert.ToBase64String(info.TSACertificate.RawData),
                        Thumbprint = tsaCert.Thumbprint
                    };
                    status.SigInfo.TspValue = info.TspValue.Value.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss");

                    // Unlike the signer check, this one runs at signTime, which here equals the
                    // timestamp time because TspValue is present.
                    CertChecker checker = new CertChecker(new X509CertificateParser().ReadCertificate(tsaCert.X509.RawData),
                                                        signTime, allowCheckingOnline: true, allowDownloadIssuerCert: true)
                    {
                        OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = config.AdditionalCrls
                    };
                    try
                    {
                        int checkRes = checker.Verify();
                        // Same code mapping as the signer check, with TSA-specific messages; the
                        // result goes to TSACertStatus.
                        if (checkRes != 0 && checkRes != 7)
                        {
                            switch (checkRes)
                            {
                                case 8:
                                    throw new XadesValidationException("Chứng thư số TSA đã hết hạn");
                                case 9:
                                    throw new XadesValidationException("Alarm TSA Cert not valid yet");
                                case 1:
                                    throw new XadesValidationException("Chứng thư số TSA bị thu hồi");
                                case 2:
                                    throw new XadesValidationException("Cannot find TSA certificate issuer");
                                case 3:
                                    throw new XadesValidationException("Lỗi xảy ra trong quá trình kiểm tra TSA (CRL)");
                                case 6:
                                    throw new Exception("Lỗi xảy ra trong quá trình kiểm tra TSA (OCSP)");
                                case 10:
                                    throw new Exception("Không tìm thấy CRL của TSA");
                                case 5:
                                    throw new Exception("Something went wrong with the checking process");
                            }
                        }
                        else
                        {
                            status.ValidationDetails.TSACertStatus = new StatusDescription()
                            {
                                Description = "",
                                Status = 0
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        status.ValidationDetails.TSACertStatus = new StatusDescription()
                        {
                            Description = e.Message,
                            Status = 2
                        };
                    }
                }
                else
                {
                    // Status 1 is used only here, for an XAdES result that lacks timestamp data.
                    status.ValidationDetails.TSACertStatus = new StatusDescription()
                    {
                        Description = "Chữ ký Hoang vu",
                        Status = 1
                    };
                }

            }
            else
            {
                status.SignForm = "CMS";
            }
            return status;
        }
        /// <summary>
        /// Static variant of VerifyAll that returns the raw SignatureInfo list and throws instead
        /// of reporting, so no signatures, a failed XadesVerifier check or a failed plain check
        /// each stops the whole call. It changes _doc in place the same way, detaching all
        /// signatures and appending each one back under the root before checking it.
        /// </summary>
        public static List<SignatureInfo> VerifyAlltmp(XmlDocument _doc)
        {
            XmlNamespaceManager _nsMan = new XmlNamespaceManager(_doc.NameTable);
            _nsMan.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            _nsMan.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");
            XmlNodeList rootNodes = _doc.SelectNodes("//ds:Signature", _nsMan);
            if (rootNodes == null || rootNodes.Count == 0)
            {
                throw new Exception("Xml was not signed");
            }
            RemoveSignatureNode(_doc);
            List<SignatureInfo> sList = new List<SignatureInfo>();
            foreach (XmlElement rootNode in rootNodes)
            {
                //Lỗi: https://stackoverflow.com/questions/5464105/retrieving-a-namespace-declaration-from-a-subelement-with-c-sharp
                XmlNode node = _doc.DocumentElement.AppendChild((XmlNode)rootNode);
                using (MemoryStream mis = new MemoryStream())
                {
                    using (XmlWriter xw = XmlWriter.Create(mis))
                    {
                        rootNode.WriteTo(xw);
                    }

                    mis.Seek(0, SeekOrigin.Begin);

                    XmlDocument tmpDoc = new XmlDocument();
                    tmpDoc.PreserveWhitespace = true;
                    tmpDoc.Load(mis);

                    XmlElement xmlNode = null;
                    try
                    {
                        // Lookup errors are swallowed so that a missing QualifyingProperties
                        // element sends the signature to the plain XML-DSig check.
                        xmlNode = (XmlElement)XadesTools.FindXadesProperties(tmpDoc)[0];
                    }
                    catch (Exception) { }

                    if (xmlNode != null)
                    {
                        var sig = (new XadesVerifier()
                        {
                            VerifyManifest = true
                        }).Verify(_doc, xmlNode);

                        SignatureInfo info = sig;
                        sList.Add(info);
                    }
                    else
                    {
                        // xử lý chữ ký verify chữ ký được tạo theo style load từ file xml
                        var xadesFormat = XadesForm.CAdES;
                        // Plain signatures are verified against _doc with the embedded
                        // certificate, and only the signature value is checked, not the
                        // certificate's status.
                        System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(_doc);
                        XmlElement signElem = (XmlElement)rootNode.SelectSingleNode("ds:KeyInfo/ds:X509Data/ds:X509Certificate", _nsMan);

                        if (signElem == null)
                        {
                            throw new InvalidXadesException("VBKM017 - Xml was not signed.");
                        }
                        X509Certificate2 signingCertificate = new X509Certificate2(Convert.FromBase64String(signElem.InnerText));

                        signedXml.LoadXml(rootNode);

                        bool signatureVerified = signedXml.CheckSignature(signingCertificate, true);
                        if (!signatureVerified)
                        {
                            throw new XadesValidationException("Signature can not be verified.");
                        }
                        else
                        {
                            // Only Form and Certificate are filled; the timestamp, manifest and
                            // method fields stay null.
                            SignatureInfo info = new SignatureInfo() { Form = xadesFormat, Certificate = signingCertificate, Time = null, TSACertificate = null, TspValue = null, ManifestResult = null, SignatureMethod = null };
                            sList.Add(info);
                        };
                    }
                }

            }

            return sList;
        }
        /// <summary>
        /// Checks one given signature element against doc without removing or moving anything,
        /// returning SignatureInfo or throwing. The element is copied into its own document only to
        /// find QualifyingProperties, and both the XadesVerifier path and the plain SignedXml path
        /// verify against doc itself.
        /// </summary>
        public static SignatureInfo Verify(XmlDocument doc, XmlElement signature)
        {
            // Shortcuts.
            XmlNamespaceManager _nsMan = new XmlNamespaceManager(doc.NameTable);
            _nsMan.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            _nsMan.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");

            // Make copy.
            using (MemoryStream mis = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(mis))
                {
                    signature.WriteTo(xw);
                }

                mis.Seek(0, SeekOrigin.Begin);

                XmlDocument tmpDoc = new XmlDocument();
                tmpDoc.PreserveWhitespace = true;
                tmpDoc.Load(mis);

                // Find QualifyingProperties
                XmlElement xmlNode = null;
                try
                {
                    // When several QualifyingProperties exist, only the first is used, and a
                    // failed lookup falls through to the plain path.
                    xmlNode = (XmlElement)XadesTools.FindXadesProperties(tmpDoc)[0];
                }
                catch (Exception) { }

                if (xmlNode != null)
                {
                    var sig = (new XadesVerifier()
                    {
                        VerifyManifest = true
                    }).Verify(doc, xmlNode);

                    return sig;
                }
                else
                {
                    // xử lý chữ ký verify chữ ký được tạo theo style load từ file xml
                    var xadesFormat = XadesForm.CAdES;
                    System.Security.Cryptography.Xml.SignedXml signedXml = new System.Security.Cryptography.Xml.SignedXml(doc);
                    XmlElement signElem = (XmlElement)signature.SelectSingleNode("ds:KeyInfo/ds:X509Data/ds:X509Certificate", _nsMan);

                    if (signElem == null)
                    {
                        throw new InvalidXadesException("VBKM017 - Xml was not signed.");
                    }
                    X509Certificate2 signingCertificate = new X509Certificate2(Convert.FromBase64String(signElem.InnerText));

                    signedXml.LoadXml(signature);

                    // true limits the check to the signature value; this method performs no
                    // certificate status check.
                    bool signatureVerified = signedXml.CheckSignature(signingCertificate, true);
                    if (!signatureVerified)
                    {
                        throw new XadesValidationException("Signature can not be verified.");
                    }
                    else
                    {
                        // The plain result carries Form CAdES, which lets callers tell it apart
                        // from XadesVerifier results.
                        SignatureInfo signatureInfo = new SignatureInfo() { Form = xadesFormat, Certificate = signingCertificate, Time = null, TSACertificate = null, TspValue = null, ManifestResult = null, SignatureMethod = null };
                        return signatureInfo;
                    };
                }
            }
        }

    }
}
