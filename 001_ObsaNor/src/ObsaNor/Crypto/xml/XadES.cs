/*
 * Signs XML documents and checks the signatures already in them. Sign copies the held document,
 * strips every existing ds:Signature, and then either builds a plain enveloped XMLDSig through
 * SignXML or a XAdES-BES through XadesCreator, which it extends to XAdES-T when a timestamp URL is
 * given. VerifyAll detaches every signature from the caller's document, then reattaches them one
 * at a time so the document holds exactly the signature under test. Each signature is tried as
 * XAdES first and as plain XMLDSig otherwise, and certificate trust is added by
 * UpdateCertificateStatus. VerifyAlltmp and Verify run the same two-way check but return the raw
 * SignatureInfo and let exceptions escape instead of recording statuses. A static constructor
 * registers algorithm URIs before any of this runs.
 */
using System;
using System.Xml;
using System.IO;
using IM.Xades;
using IM.Xades.Extra;
using System.Collections.Generic;
using VELTARA.Config;
using VGCACrypto;
using Org.BouncyCastle.X509;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using ObsaNor.Services;
using IM.Xades.Internal;
using IM.Xades.TSA;
using ObsaNor.Util;
using PdfSigning;
using CryptoConfig = System.Security.Cryptography.CryptoConfig;
using SignatureInfo = IM.Xades.SignatureInfo;

namespace ObsaNor.Crypto.xml
{
    /// <summary>
    /// Only Sign uses the state held by an instance; the verification methods take the document to
    /// check as an argument.
    /// </summary>
    public class XadES
    {
        /// <summary>
        /// Sign reads only this document's InnerXml into a fresh copy, so the caller's document is
        /// never changed by signing.
        /// </summary>
        private XmlDocument _doc;
        /// <summary>
        /// Left null by the one-argument constructor; Sign passes it straight to SignXML or
        /// XadesCreator, so a signer must be set before Sign is called.
        /// </summary>
        private X509Certificate2 _signer;
        /// <summary>
        /// In Sign, XadesForm.Invalid selects the plain XMLDSig path and every other value goes
        /// through XadesCreator.
        /// </summary>
        XadesForm _xadesForm;

        /// <summary>
        /// Runs once, before the class is first used, and maps these URIs to types in CryptoConfig
        /// so that SignedXml can resolve SignatureMethod and transform URIs by name while signing
        /// and verifying.
        /// </summary>
        static XadES()
        {
            CryptoConfig.AddAlgorithm(typeof (RSAPKCS1SHA256SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
            CryptoConfig.AddAlgorithm(typeof (XmlDsigC14NTransform), "http://www.w3.org/TR/2001/REC-xml-c14n-20010315");
            CryptoConfig.AddAlgorithm(typeof(XmlDsigExcC14NTransform), "http://www.w3.org/2001/10/xml-exc-c14n#");
            
            CryptoConfig.AddAlgorithm(typeof (Ecdsa256SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256");
            CryptoConfig.AddAlgorithm(typeof (Ecdsa384SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha384");

            CryptoConfig.AddAlgorithm(typeof(Ecdsa256SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512");
            CryptoConfig.AddAlgorithm(typeof(Ecdsa384SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512");
        }
        /// <summary>
        /// Khởi tạo mới một đối tượng dùng để ký dạng xmldsig-enveloped với thông tin đầu vào là tài liệu XML cần ký và chứng thư số của người ký
        /// </summary>
        /// <param name="doc">Tài liệu XML chứa thông tin cần ký</param>
        /// <param name="signer">Chứng thư số của người ký</param> 
        public XadES(XmlDocument doc, X509Certificate2 signer, XadesForm xadesForm = XadesForm.XADES_T)
        {
            // The form defaults to XADES_T, but Sign adds the timestamp only when it is given a
            // TSA URL, so without one the result is XAdES-BES.
            _doc = doc;
            _signer = signer;
            _xadesForm = xadesForm;
        }

        /// <summary>
        /// Khởi tạo mới một đối tượng dùng để ký xác thực dạng xmldsig-enveloped với thông tin đầu vào là tài liệu XML
        /// </summary>
        /// <param name="doc">Tài liệu XML chứa thông tin cần ký</param>
        public XadES(XmlDocument doc)
        {
            // Sets up the verification use of the class; the form is fixed and no signer is set.
            _xadesForm = XadesForm.XADES_T;
            _doc = doc;
            _signer = null;
        }
        /// <summary>
        /// Hàm sử dụng khi ký file VGCA Mobile dùng thẻ HSM. Vì bản chất thẻ HSM là thẻ CSP nên ta phải tạo bản sao key container trên bộ nhớ máy tính
        /// </summary>
        /// <param name="rsaServiceProvider"></param>
        /// <returns></returns>
        private static RSACryptoServiceProvider ExportSoftwareKey(RSACryptoServiceProvider rsaServiceProvider)
        {
            // Returns the provider unchanged for hardware-backed containers; otherwise it opens a
            // new provider on the same container.
            CspKeyContainerInfo keyContainer = rsaServiceProvider.CspKeyContainerInfo;

            if (keyContainer.HardwareDevice) return rsaServiceProvider;

            CspParameters cspParams = new CspParameters(1)
            {
                KeyContainerName = keyContainer.KeyContainerName,
                KeyNumber = (int)keyContainer.KeyNumber,
                Flags = CspProviderFlags.UseExistingKey
            };

            // Copies the machine-store flag so the lookup searches the same key store that holds
            // the container; without it the user store would be searched.
            if (keyContainer.MachineKeyStore)
            {
                cspParams.Flags = cspParams.Flags | CspProviderFlags.UseMachineKeyStore;
            }

            // The provider name is copied only when the container's provider type matches the type
            // passed to CspParameters above.
            if (keyContainer.ProviderType == 1)
            {
                cspParams.ProviderName = keyContainer.ProviderName; //Tên nhà cung cấp dịch vụ
            }
            return new RSACryptoServiceProvider(cspParams);
        }

        /// <summary>
        /// Hàm ký XML với thông tin đầu vào là tài liệu XML cần ký, chứng thư số và thuật toán.
        /// </summary>
        /// <param name="doc">Tài liệu XML cần ký.</param>
        /// <param name="xCert">Chứng thư số dùng để ký tài liệu</param>
        /// <param name="algorithm">Thuật toán được chọn để tạo chữ ký</param>
        /// <returns></returns>
        private static XmlElement SignXML(XmlDocument doc, X509Certificate2 xCert, string algorithm)
        {
            // Accepts only SHA1 or SHA256, compared without regard to case, so "sha256" passes and
            // "SHA384" throws ArgumentException before any key is touched. A null algorithm throws
            // NullReferenceException at ToUpper.
            if (algorithm.ToUpper() != "SHA1")
            {
                if (algorithm.ToUpper() != "SHA256")
                {
                    throw new ArgumentException("Not support algorithm", "algorithm");
                }
            }

            SignedXml sXML = new ExtendedSignedXml(doc);
            string strDigestMethod;
            AsymmetricAlgorithm privateKey = null;
            // This default is overwritten in both key branches, and the remaining branch throws,
            // so the value that reaches SignatureMethod always comes from a branch.
            string strHashSigning = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
            // These key OIDs take the RSA path: the private key comes from GetRSAPrivateKey, so
            // the certificate must carry an accessible RSA private key.
            if (xCert.PublicKey.Oid.Value == "1.2.840.113549.1.1.1" || xCert.PublicKey.Oid.Value == "1.2.840.113549.1.1.3")
            {
                privateKey = xCert.GetRSAPrivateKey();
                sXML.SigningKey = privateKey;
                if (algorithm.ToUpper() == "SHA1")
                {
                    strDigestMethod = "http://www.w3.org/2000/09/xmldsig#sha1";
                    strHashSigning = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
                }
                else
                {
                    strDigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                    strHashSigning = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                }
            }
            else if (xCert.PublicKey.Oid.Value == "1.2.840.10045.2.1")
            {
                privateKey = xCert.GetECDsaPrivateKey();
                sXML.SigningKey = privateKey;
                if (algorithm.ToUpper() == "SHA1")
                {
                    strDigestMethod = "http://www.w3.org/2000/09/xmldsig#sha1";
                    strHashSigning = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha512";
                }
                else
                {
                    strDigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                    strHashSigning = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256";
                }
            }
            else
            {
                // Any other key type is rejected before a reference or KeyInfo is built.
                throw new Exception("Chứng thư số không được sử dụng để ký XML");
            }
            // Uses inclusive C14N without comments for SignedInfo, one of the transforms the
            // static constructor registers.
            sXML.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;
            sXML.SignedInfo.SignatureMethod = strHashSigning;

            // An empty Uri references the whole document that contains the signature.
            Reference reference = new Reference
            {
                Uri = "",
                DigestMethod = strDigestMethod
            };

            // The enveloped transform removes the Signature element from the digest input, so the
            // signature can sit inside the document it signs and still verify.
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);

            sXML.AddReference(reference);

            // KeyInfo carries the certificate chain and the subject name; the plain verify paths
            // later read a ds:X509Certificate from this KeyInfo to check the signature.
            KeyInfoX509Data kdata = new KeyInfoX509Data(xCert, X509IncludeOption.WholeChain); // chu y them tham so 
            kdata.AddSubjectName(xCert.Subject);

            sXML.KeyInfo.AddClause(kdata);
            // The digest covers doc as it stands at this moment, which is why Sign strips old
            // signatures before calling here.
            sXML.ComputeSignature();
            // The returned element is not inserted into doc; the caller decides where it goes.
            return sXML.GetXml();
        }

        /// <summary>
        /// Returns only the signature element. The digest covers a signature-free copy of _doc, so
        /// a verifier needs the document content plus this one signature in enveloped position.
        /// </summary>
        public XmlElement Sign(string tsaUrl = "", string hashAlg = "SHA256")
        {
            XmlElement signature;
            // Reparsing InnerXml with PreserveWhitespace false drops insignificant whitespace, so
            // the signed bytes can differ in formatting from _doc.
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = false;
            doc.LoadXml(_doc.InnerXml);
            // Clears every existing signature so the new one covers only the content; this method
            // therefore cannot add a second signature that covers an earlier one.
            RemoveSignatures(doc);

            if (_xadesForm == XadesForm.Invalid)
            {
                signature = SignXML(doc, _signer, hashAlg);
            }
            else
            {
                XadesCreator creator = new XadesCreator(_signer);
                // A timestamp provider is attached only when a URL is given; the same test gates
                // the XAdES-T extension below.
                if (!string.IsNullOrEmpty(tsaUrl))
                    creator.TimestampProvider = new Rfc3161TimestampProvider(new Uri(tsaUrl));

                signature = creator.CreateXadesBes(doc, hashAlg: hashAlg);

                // The timestamp digest is always SHA256, whatever hashAlg was used for the
                // signature itself.
                if (!string.IsNullOrEmpty(tsaUrl))
                    creator.ExtendToXadesT(ref signature, "SHA256");
            }
            return signature;
        }
        /// <summary>
        /// Removes every ds:Signature at any depth. If a signature is passed, it is then appended
        /// as the root's last child, which leaves that element as the document's only signature.
        /// </summary>
        private static void RemoveSignatures(XmlDocument doc, XmlElement signature = null)
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(doc.NameTable);
            xmlnsManager.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            xmlnsManager.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");
            // The query matches Signature elements by the XMLDSig namespace, whatever prefix the
            // document itself uses.
            XmlNodeList signatures = doc.SelectNodes("//ds:Signature", xmlnsManager);

            if (signatures != null && signatures.Count > 0)
                foreach (XmlNode node in signatures)
                    node.ParentNode.RemoveChild(node);
            if (signature != null)
                doc.DocumentElement.AppendChild(signature);
        }
        /// <summary>
        /// Returns one SignatureStatus per ds:Signature found, in document order. It changes the
        /// caller's document: after the loop, only the last signature processed is attached, as the
        /// root's last child.
        /// </summary>
        public XmlVerificationResult VerifyAll(XmlDocument doc)
        {
            // Repeats the registrations from the static constructor for rsa-sha256 and the two
            // C14N transforms before SignedXml runs.
            CryptoConfig.AddAlgorithm(typeof(RSAPKCS1SHA256SignatureDescription), "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256");
            CryptoConfig.AddAlgorithm(typeof(XmlDsigC14NTransform), "http://www.w3.org/TR/2001/REC-xml-c14n-20010315");
            CryptoConfig.AddAlgorithm(typeof(XmlDsigExcC14NTransform), "http://www.w3.org/2001/10/xml-exc-c14n#");

            // This value is passed to UpdateCertificateStatus with every verified signature.
            string signatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(doc.NameTable);
            xmlnsManager.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            xmlnsManager.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");

            XmlNodeList signatures = doc.SelectNodes("//ds:Signature", xmlnsManager);

            // CheckingTime is local time. Status values used throughout are -1 for failure, 0 for
            // undetermined and 1 for passed.
            XmlVerificationResult result = new XmlVerificationResult
            {
                DocumentStatus = new StatusDescription(),
                CheckingTime = DateTime.Now,
                SignatureDetails = new List<SignatureStatus>()
            };

            // A document with no signature returns Status -1 with an empty SignatureDetails list.
            if (signatures == null || signatures.Count == 0)
            {
                // there is no signature
                result.DocumentStatus.Description = "Tài liệu chưa được ký";
                result.DocumentStatus.Status = -1;
                return result;
            }

            // Every signature is detached up front; the loop reattaches them one at a time.
            RemoveSignatures(doc);

            foreach (XmlElement signature in signatures)
            {

                try
                {
                    // Clears the signature attached on the previous pass, then appends the current
                    // one, so the enveloped digest is recomputed over the content plus only this
                    // signature.
                    RemoveSignatures(doc);
                    XmlNode verifyNode = doc.DocumentElement.AppendChild(signature);
                    // Serializes the signature into a separate document, oldDoc, so the XAdES
                    // property lookup sees this signature alone and no others.
                    using (MemoryStream stream = new MemoryStream())
                    {
                        using (XmlWriter wr = XmlWriter.Create(stream))
                        {
                            signature.WriteTo(wr);
                        }

                        stream.Seek(0, SeekOrigin.Begin);
                        XmlDocument oldDoc = new XmlDocument();
                        oldDoc.PreserveWhitespace = false;
                        oldDoc.Load(stream);

                        // statusDescription stays null unless a step fails; its value later
                        // decides the Integrity status.
                        SignatureStatus signatureResultMix = new SignatureStatus();
                        XmlElement xadesSignedProperties = null;
                        StatusDescription statusDescription = null;
                        
                        SignatureInfo verifyResult = null;

                        try
                        {
                            // If no XAdES properties are found, the catch records a format error
                            // and control moves to the plain XMLDSig branch. Verification itself
                            // runs against doc, because references resolve against the full
                            // document.
                            xadesSignedProperties = (XmlElement)oldDoc.FindXadesProperties()[0];
                        }
                        catch (Exception)
                        {
                            statusDescription = new StatusDescription
                            {
                                Description = "Chữ ký không đúng định dạng",
                                Status = -1
                            };
                        }

                        if (xadesSignedProperties != null)
                        {
                            try
                            {
                                // VerifyManifest false means manifest references inside the
                                // signature are not checked.
                                verifyResult = new XadesVerifier
                                {
                                    VerifyManifest = false
                                }.Verify(doc, xadesSignedProperties);
                            }
                            catch (Exception ex)
                            {
                                statusDescription = new StatusDescription
                                {
                                    Description = ex.Message,
                                    Status = -1
                                };
                            }
                        }
                        else // no xades type 2
                        {
                            try
                            {
                                XadesForm form = XadesForm.Invalid;

                                SignedXml verifier = new SignedXml(doc);
                                // The relative path confines the search to this signature element
                                // and takes the first ds:X509Certificate found there.
                                XmlElement keyNode = (XmlElement)signature.SelectSingleNode(".//ds:X509Certificate", xmlnsManager);
                                // A signature with no embedded certificate throws here, and the
                                // catch below turns it into a -1 status.
                                if (keyNode == null)
                                {
                                    throw new InvalidXadesException();
                                }

                                X509Certificate2 eSignCert = new X509Certificate2(Convert.FromBase64String(keyNode.InnerText));
                                verifier.LoadXml(signature);
                                // Passing true checks only the signature value and references;
                                // trust, validity period and revocation are left to
                                // UpdateCertificateStatus.
                                bool check = verifier.CheckSignature(eSignCert, true);
                                if (!check)
                                {
                                    throw new XadesValidationException("Chữ ký không hợp lệ");
                                }
                                // Form Invalid marks the result as plain XMLDSig, which
                                // UpdateCertificateStatus reports as "Type 1"; all timestamp
                                // fields stay null.
                                verifyResult = new SignatureInfo
                                {
                                    Form = form,
                                    Certificate = eSignCert,
                                    Time = null,
                                    TSACertificate = null,
                                    TspValue = null,
                                    ManifestResult = null,
                                    SignatureMethod = null
                                };
                            }
                            catch (Exception ex)
                            {
                                statusDescription = new StatusDescription
                                {
                                    Description = ex.Message,
                                    Status = -1
                                };
                            }
                        }

                        // Only a signature whose verification returned a result gets certificate
                        // and timestamp details.
                        if (verifyResult != null)
                        {
                            signatureResultMix.SignatureName = "";
                            // A null Time gives an empty string here; UpdateCertificateStatus
                            // overwrites SigningTime with the resolved time in any case.
                            signatureResultMix.SigInfo = new ObsaNor.Services.SignatureInfo
                            {
                                SigningTime = verifyResult.Time.ToString(),
                                SignerCert = null,
                                TspValue = "",
                                TSACert = null
                            };

                            signatureResultMix.ValidationDetails = new SignatureStatusDetails();
                            signatureResultMix.ValidationStatus = new StatusDescription();

                            // Integrity takes whatever status was recorded along the way; only
                            // when none was recorded is it marked unchanged with Status 1.
                            if (statusDescription != null)
                            {
                                signatureResultMix.ValidationDetails.Integrity = statusDescription;
                            }
                            else
                            {
                                signatureResultMix.ValidationDetails.Integrity = new StatusDescription
                                {
                                    Description = "Tài liệu chưa bị thay đổi",
                                    Status = 1
                                };
                            }

                            // The status object is passed by ref and also returned, so this
                            // assignment keeps the same instance.
                            signatureResultMix = UpdateCertificateStatus(verifyResult, signatureMethod, ref signatureResultMix);

                            result.SignatureDetails.Add(signatureResultMix);
                        }
                        else
                        {
                            // A failed signature's entry carries only ValidationStatus; SigInfo
                            // and ValidationDetails stay null.
                            result.SignatureDetails.Add(new SignatureStatus { ValidationStatus = statusDescription });
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Any exception outside the inner handlers is logged and recorded as a -1
                    // entry, so one bad signature does not stop the check of the rest.
                    SupportHelpers.LogException(ex, true);
                    result.SignatureDetails.Add(new SignatureStatus { ValidationStatus = new StatusDescription
                    {
                        Description = string.Format("Chữ ký không đúng định dạng ({0})",ex.Message),
                        Status = -1
                    }
                });
                }
            }
            return result;
        }
        /// <summary>
        /// Fills in the signing time, the signer certificate details and status, and the signature
        /// form, plus TSA details for XAdES results.
        /// </summary>
        private SignatureStatus UpdateCertificateStatus(SignatureInfo verifyResult, string signatureMethod, ref SignatureStatus signatureResultMix)
        {

            // The online, OCSP and extra CRL settings read from this config drive both certificate
            // checks below.
            VELTARA.Config.CryptoConfig cryptoConfig = new VELTARA.Config.CryptoConfig();
            // A timestamp time wins over the claimed time, and DateTime.Now is used only when both
            // are missing. For example, a TspValue of 08:00 UTC on a UTC+7 host gives 15:00 local.
            DateTime signingTime = verifyResult.TspValue == null
                ?
                    (verifyResult.Time == null
                        ? DateTime.Now
                        : ((DateTimeOffset)verifyResult.Time).LocalDateTime)
                : ((DateTime)verifyResult.TspValue).ToLocalTime();
            signatureResultMix.SigInfo.SigningTime = signingTime.ToString(Constants.JsonDateTimeFormat);

            // CertInfo is built from the certificate's raw DER bytes and supplies the display
            // fields below.
            CertInfo certInfo = new CertInfo(verifyResult.Certificate.RawData);

            signatureResultMix.SigInfo.SignerCert = new JsonCertInfo
            {
                Subject = certInfo.CommonName,
                Email = certInfo.Email,
                Issuer = certInfo.IssuerName,
                SerialNumber = certInfo.X509.SerialNumber.ToString(),
                ValidFrom = certInfo.X509.NotBefore.ToString(Constants.JsonDateTimeFormat),
                ValidTo = certInfo.X509.NotAfter.ToString(Constants.JsonDateTimeFormat),
                Base64Data = Convert.ToBase64String(verifyResult.Certificate.RawData),
                Thumbprint = certInfo.Thumbprint,
            };


            {
                // The signer certificate is checked at the current time, not at the signing time.
                // Failure codes are turned into exceptions so a single catch records them as
                // Status -1 with the message.
                try
                {
                    // kiem tra chung thu co duoc tin cay, hieu luc, thu hoi?
                    CertChecker certChecker = new CertChecker(new X509CertificateParser().ReadCertificate(certInfo.X509.RawData), DateTime.Now, true, true)
                    {
                        OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = cryptoConfig.AdditionalCrls
                    };
                    int err = certChecker.Verify();
                    if (err != CertChecker.Success)
                    {
                        switch (err)
                        {
                            case CertChecker.CertIsRevoked:
                                throw new XadesValidationException("Certificate Has Been Revoked");
                            case CertChecker.UnknowIssuerCA:
                                throw new XadesValidationException("Certificate Has Been Issued From Unknown Issuer");
                            case CertChecker.CertIsNotValidYet:
                                throw new XadesValidationException("Certificate Is Not Valid Yet");
                            case CertChecker.CertIsExpired:
                                throw new XadesValidationException("Certificate Is Expired");
                            case CertChecker.CertIsNotTrusted:
                                throw new XadesValidationException("Certificate Is Not Trusted");
                            case CertChecker.Exception:
                                throw new Exception("Check certificate throws an error");
                            case CertChecker.Timeout:
                                throw new Exception("Check certificate timeout");

                            case CertChecker.NetworkError:
                                throw new Exception("Can't reach the destination to check certificate");

                            // Unknown is the only failure code that does not throw; it records
                            // Status 0, meaning the check could not be done.
                            case CertChecker.Unknown:
                                signatureResultMix.ValidationDetails.SignerCertStatus = new StatusDescription { Description = "Không thể kiểm tra", Status = 0 };
                                break;

                            // Any other code leaves SignerCertStatus unset, so it stays null.
                            default:
                                break;
                        }
                    }
                    else
                    {
                        signatureResultMix.ValidationDetails.SignerCertStatus = new StatusDescription { Description = "Chung thu so dung", Status = 1 };
                    }
                }
                catch (Exception ex)
                {
                    signatureResultMix.ValidationDetails.SignerCertStatus = new StatusDescription { Description = ex.Message, Status = -1 };
                }
            }
            // Anything other than XadesForm.Invalid came through the XAdES verifier and is
            // labelled "Type 2".
            if (verifyResult.Form != XadesForm.Invalid)
            {
                signatureResultMix.SignForm = "Type 2";
                // TSA details are filled in only when both the TSA certificate and the timestamp
                // time are present.
                if (verifyResult.TSACertificate != null && verifyResult.TspValue != null)
                {
                    CertInfo certInfoTSA = new CertInfo(verifyResult.TSACertificate.RawData);

                    signatureResultMix.SigInfo.TSACert = new JsonCertInfo
                    {
                        Subject = certInfoTSA.CommonName,
                        Email = certInfoTSA.Email,
                        Issuer = certInfoTSA.IssuerName,
                        SerialNumber = certInfoTSA.X509.SerialNumber.ToString(),
                        ValidFrom = certInfoTSA.X509.NotBefore.ToString(Constants.JsonDateTimeFormat),
                        ValidTo = certInfoTSA.X509.NotAfter.ToString(Constants.JsonDateTimeFormat),
                        Base64Data = Convert.ToBase64String(verifyResult.TSACertificate.RawData),
                        Thumbprint = certInfoTSA.Thumbprint,
                    };
                    // Uses the same UTC-to-local conversion as signingTime, so the two strings
                    // match when the timestamp sets the signing time.
                    signatureResultMix.SigInfo.TspValue = ((DateTime)verifyResult.TspValue).ToLocalTime().ToString(Constants.JsonDateTimeFormat);

                    // The TSA certificate is checked at signingTime. Parsing and building the
                    // checker happen outside the try below, so an exception here reaches
                    // VerifyAll's outer catch.
                    CertChecker certTSAChecker = new CertChecker(new X509CertificateParser().ReadCertificate(certInfoTSA.X509.RawData), signingTime, true, true)
                    {
                        OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = cryptoConfig.AdditionalCrls
                    };
                    try
                    {
                        int err = certTSAChecker.Verify();
                        if (err != CertChecker.Success)
                        {
                            switch (err)
                            {
                                case CertChecker.CertIsRevoked:
                                    throw new XadesValidationException("Certificate Has Been Revoked");
                                case CertChecker.UnknowIssuerCA:
                                    throw new XadesValidationException("Certificate Has Been Issued From Unknown Issuer");
                                case CertChecker.CertIsNotValidYet:
                                    throw new XadesValidationException("Certificate Is Not Valid Yet");
                                case CertChecker.CertIsExpired:
                                    throw new XadesValidationException("Certificate Is Expired");
                                case CertChecker.CertIsNotTrusted:
                                    throw new XadesValidationException("Certificate Is Not Trusted");
                                case CertChecker.Exception:
                                    throw new Exception("Check certificate throws an error");
                                case CertChecker.Timeout:
                                    throw new Exception("Check certificate timeout");

                                case CertChecker.NetworkError:
                                    throw new Exception("Can't reach the destination to check certificate");

                                // As with the signer check, Unknown records Status 0 instead of
                                // throwing.
                                case CertChecker.Unknown:
                                    signatureResultMix.ValidationDetails.TSACertStatus = new StatusDescription { Description = "Chung thu so dung", Status = 0 };
                                    break;

                                default:
                                    break;
                            }
                        }
                        else
                        {
                            signatureResultMix.ValidationDetails.TSACertStatus = new StatusDescription { Description = "Chung thu so dung", Status = 1 };
                        }
                    }
                    catch (Exception ex)
                    {
                        signatureResultMix.ValidationDetails.TSACertStatus = new StatusDescription { Description = ex.Message, Status = -1 };
                    }
                }
                else
                {
                    // A XAdES signature without a timestamp gets TSA status 0.
                    signatureResultMix.ValidationDetails.TSACertStatus = new StatusDescription { Description = "Chữ ký không có TSA", Status = 0 };
                }
            }
            else
            {
                // For plain XMLDSig, TSACertStatus is left unset and stays null.
                signatureResultMix.SignForm = "Type 1";
            }

            return signatureResultMix;
        }
        /// <summary>
        /// Returns the raw SignatureInfo list and throws on the first failure instead of recording
        /// a status; a document with no signature also throws. It detaches all signatures from
        /// _doc, then reattaches each in turn as the root's last child, without clearing the ones
        /// attached before it.
        /// </summary>
        public static List<SignatureInfo> VerifyAlltmp(XmlDocument _doc)
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_doc.NameTable);
            xmlnsManager.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            xmlnsManager.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");


            XmlNodeList signatures = _doc.SelectNodes("//ds:Signature", xmlnsManager);

            if (signatures == null || signatures.Count == 0)
            {
                throw new Exception("this document does not contain any signature");
            }
            RemoveSignatures(_doc);

            XmlDocument oldDoc = null;

            List<SignatureInfo> result = new List<SignatureInfo>();
            foreach (XmlElement signature in signatures)
            {
                // The signature is reattached before it is verified, because verification runs
                // against _doc.
                XmlNode verifyNode = _doc.DocumentElement.AppendChild(signature);


                using (MemoryStream stream = new MemoryStream())
                {

                    using (XmlWriter wr = XmlWriter.Create(stream))
                    {
                        signature.WriteTo(wr);
                    }

                    stream.Seek(0, SeekOrigin.Begin);


                    oldDoc = new XmlDocument();
                    oldDoc.PreserveWhitespace = false;
                    oldDoc.Load(stream);

                    XmlElement xadesSignedProperties = null;
                    try
                    {
                        // Missing XAdES properties are swallowed here, which sends the signature
                        // to the plain XMLDSig branch.
                        xadesSignedProperties = (XmlElement)oldDoc.FindXadesProperties()[0];

                    }
                    catch (Exception)
                    {
                    }
                    if (xadesSignedProperties != null)
                    {

                        // Verifier exceptions leave this method, so no result is returned for any
                        // signature.
                        SignatureInfo verifyResult = new XadesVerifier()
                        {
                            VerifyManifest = false
                        }.Verify(_doc, xadesSignedProperties);
                        result.Add(verifyResult);
                    }
                    else // no xades type 
                    {
                        XadesForm form = XadesForm.Invalid;

                        SignedXml verifier = new SignedXml(_doc);
                        XmlElement keyNode = (XmlElement)signature.SelectSingleNode("//ds:X509Certificate", xmlnsManager);
                        if (keyNode == null)
                        {
                            throw new InvalidXadesException();
                        }

                        X509Certificate2 eSignCert = new X509Certificate2(Convert.FromBase64String(keyNode.InnerText));
                        verifier.LoadXml(signature);
                        // Checks only the signature value and references; no certificate trust
                        // check is done here.
                        bool check = verifier.CheckSignature(eSignCert, true);
                        if (!check)
                        {
                            throw new XadesValidationException("Chữ ký không hợp lệ");
                        }
                        SignatureInfo info = new SignatureInfo
                        {
                            Form = form,
                            Certificate = eSignCert,
                            Time = null,
                            TSACertificate = null,
                            TspValue = null,
                            ManifestResult = null,
                            SignatureMethod = null
                        };

                        result.Add(info);

                    }
                }

            }
            return result;

        }
        /// <summary>
        /// Checks one signature against doc exactly as given and removes nothing, so the caller
        /// must arrange doc as the enveloped digest expects. Failures throw.
        /// </summary>
        public static SignatureInfo Verify(XmlDocument doc, XmlElement signature)
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(doc.NameTable);
            xmlnsManager.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            xmlnsManager.AddNamespace("xades", "http://uri.etsi.org/01903/v1.3.2#");



            // Copies the signature into a standalone document so the XAdES property lookup is
            // limited to this signature.
            using (MemoryStream stream = new MemoryStream())
            {

                using (XmlWriter wr = XmlWriter.Create(stream))
                {
                    signature.WriteTo(wr);
                }

                stream.Seek(0, SeekOrigin.Begin);


                XmlDocument oldDoc = new XmlDocument();
                oldDoc.PreserveWhitespace = false;
                oldDoc.Load(stream);

                XmlElement xadesSignedProperties = null;
                try
                {
                    // When this lookup fails, the empty catch leaves the properties null and the
                    // plain XMLDSig branch runs.
                    xadesSignedProperties = (XmlElement)oldDoc.FindXadesProperties()[0];

                }
                catch (Exception)
                {
                }
                if (xadesSignedProperties != null)
                {

                    SignatureInfo verifyResult = new XadesVerifier()
                    {
                        VerifyManifest = false
                    }.Verify(doc, xadesSignedProperties);
                    // The result is returned as the XAdES verifier produced it, including its form
                    // and timestamp fields.
                    return verifyResult;
                }

                else // no xades type 2
                {
                    XadesForm form = XadesForm.Invalid;
                    SignedXml verifier = new SignedXml(doc);
                    XmlElement keyNode = (XmlElement)signature.SelectSingleNode("//ds:X509Certificate", xmlnsManager);
                    if (keyNode == null)
                    {
                        throw new InvalidXadesException();
                    }

                    // The first certificate that the query finds is the one used to check the
                    // signature value.
                    X509Certificate2 eSignCert = new X509Certificate2(Convert.FromBase64String(keyNode.InnerText));
                    verifier.LoadXml(signature);
                    // Passing true checks only the signature value and references, not certificate
                    // trust.
                    bool check = verifier.CheckSignature(eSignCert, true);
                    if (!check)
                    {
                        throw new XadesValidationException("Chữ ký không hợp lệ");
                    }

                    // Form Invalid marks the result as plain XMLDSig, and the fields it leaves
                    // null mark it as having no timestamp.
                    SignatureInfo info = new SignatureInfo
                    {
                        Form = form,
                        Certificate = eSignCert,
                        Time = null,
                        TSACertificate = null,
                        TspValue = null,
                        ManifestResult = null,
                        SignatureMethod = null
                    };

                    return info;

                }
            }
        }
    }
}
