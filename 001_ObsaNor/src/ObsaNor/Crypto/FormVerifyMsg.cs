/*
 * Verifies a detached CMS signature over supplied content and shows the outcome in a Windows Forms
 * dialog. The constructor stores a JSON payload holding base64 content and signature. When the
 * form is first shown it starts a BackgroundWorker whose DoWork decodes the payload, checks the
 * CMS signature, checks the first signer's certificate and any embedded timestamp token, and sends
 * each step's state through ReportProgress. The progress handler turns those reports into icons
 * and messages on three rows. The completion handler reads the fields DoWork filled (certificates,
 * dates, and the m_isError and m_isRevoke flags) to set the summary, except that early failures
 * set e.Result and close the dialog after a message box.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using ObsaNor;
using VGCACrypto;
using ObsaNor.Properties;
using Newtonsoft.Json;
namespace ObsaNor.Crypto
{
    /// <summary>
    /// State in the m_ fields is written by DoWork on the worker thread and read on the UI thread
    /// by the completion handler, which runs only after DoWork has returned.
    /// </summary>
    public class FormVerifyMsg : Form
    {
        /// <summary>
        /// Set in three cases: by the certificate-check codes mapped to it, by any failed
        /// timestamp-certificate check, and when no timestamp certificate is found. The completion
        /// handler shows the revoked-or-expired status only when m_isError is false.
        /// </summary>
        private bool m_isRevoke = false;

        /// <summary>
        /// Set by any failed step and takes precedence over m_isRevoke in the final status; DoWork
        /// clears both flags when it starts.
        /// </summary>
        private bool m_isError = false;

        /// <summary>
        /// Detached content decoded from Base64Content; SignedCms verifies the signature against
        /// these bytes.
        /// </summary>
        private byte[] m_content;

        /// <summary>
        /// DER-encoded CMS SignedData decoded from the Signature field.
        /// </summary>
        private byte[] m_cms_signature;

        /// <summary>
        /// Certificate of the first signer, matched in the CMS certificate set by issuer and serial
        /// number.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 m_cer;

        /// <summary>
        /// Signer certificate of the timestamp token; null when the signature carries no token,
        /// which DoWork reports as a missing timestamp.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 m_timestamp_cer;
        /// <summary>
        /// Signing-time attribute of the first signer, converted to local time.
        /// </summary>
        private DateTime m_signDate;
        /// <summary>
        /// Generation time of the timestamp token in local time; DateTime.MinValue means no token,
        /// and then the signing time is used and shown instead.
        /// </summary>
        private DateTime m_timestampDate;
        /// <summary>
        /// JSON text deserialized into CMS_VERIFY_PRMS at the start of DoWork.
        /// </summary>
        private string m_json_prms;
        /// <summary>
        /// Step codes sent as the first element of each progress report. The progress handler also
        /// compares the status element against C_CORE (0, step started) and C_SIGNER (1, step
        /// finished).
        /// </summary>
        private const int C_CORE = 0;

        private const int C_SIGNER = 1;

        private const int C_TIMESTAMP = 2;

        /// <summary>
        /// Marks a fatal report; the progress handler ignores it because the completion handler
        /// draws the error from e.Result.
        /// </summary>
        private const int C_FINISH = 3;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.GroupBox grpTimestamp;
        private System.Windows.Forms.LinkLabel lblTimestamptInfo_Timestamp;
        private System.Windows.Forms.Label lblTimestampCertTitle;
        private System.Windows.Forms.Label lblStatusDetailMsg2;
        private System.Windows.Forms.GroupBox grpVerify;
        private System.Windows.Forms.PictureBox picstVerifyResult;
        private System.Windows.Forms.PictureBox picstHideSinger;
        private System.Windows.Forms.PictureBox picstSignCert;
        private System.Windows.Forms.Label lblTimestamp;
        private System.Windows.Forms.Label lblMsgVerifyResult;
        private System.Windows.Forms.Label lblMsgHideSigner;
        private System.Windows.Forms.Label lblMsgCMS;
        private System.Windows.Forms.GroupBox grpStatus;
        private System.Windows.Forms.LinkLabel lblSignerCertificateInfo;
        private System.Windows.Forms.PictureBox picstStatusIcon;
        private System.Windows.Forms.Label lblSignerCertificateTitle;
        private System.Windows.Forms.Label lblSigTime;
        private System.Windows.Forms.Label lblStatusMsg;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblTimestamptInfo_NoTimestamp;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblHeaderDescription;
        private System.Windows.Forms.TextBox txtHeaderInfo;
        private System.Windows.Forms.Label lblHeaderTitle;
        /// <summary>
        /// Created with the form; the constructor wires its events and the Shown handler starts it.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwVefifyCMS = new System.ComponentModel.BackgroundWorker();

        /// <summary>
        /// Shape of the JSON payload; both fields hold base64 text.
        /// </summary>
        public class CMS_VERIFY_PRMS
        {
            public string Base64Content;
            public string Signature;
        }
        /// <summary>
        /// InitializeComponent runs first so the controls exist before any worker event can reach
        /// them. No work starts here; verification begins when the form is first shown.
        /// </summary>
        public FormVerifyMsg(string json_prms)
        {
            InitializeComponent();
            m_json_prms = json_prms;

            // Khởi tạo BackGW
            bwVefifyCMS.WorkerReportsProgress = true;
            bwVefifyCMS.WorkerSupportsCancellation = true;
            // BackgroundWorker raises ProgressChanged and RunWorkerCompleted on the thread that
            // called RunWorkerAsync, here the UI thread, so only those handlers update controls.
            bwVefifyCMS.ProgressChanged += new ProgressChangedEventHandler(bwVefifyCMS_ProgressChanged);
            bwVefifyCMS.DoWork += new DoWorkEventHandler(bwVefifyCMS_DoWork);
            bwVefifyCMS.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwVefifyCMS_DoComplete);
        }

        /// <summary>
        /// Builds a selector from the issuer and serial number in the signer's SignerID and returns
        /// the first matching certificate, or null when the store holds none. Callers call
        /// GetEncoded on the result, so a null surfaces as an exception in their catch blocks.
        /// </summary>
        private Org.BouncyCastle.X509.X509Certificate GetSigner(SignerInformation signer, IX509Store certs)
        {
            Org.BouncyCastle.X509.X509Certificate result = null;
            X509CertStoreSelector x509CertStoreSelector = new X509CertStoreSelector();
            x509CertStoreSelector.Issuer = ((X509CertStoreSelector)signer.SignerID).Issuer;
            x509CertStoreSelector.SerialNumber = ((X509CertStoreSelector)signer.SignerID).SerialNumber;
            IList list = new ArrayList(certs.GetMatches(x509CertStoreSelector));
            if (list.Count > 0)
            {
                result = (Org.BouncyCastle.X509.X509Certificate)list[0];
            }
            return result;
        }
        /// <summary>
        /// Reads an ASN.1 time that may be UTCTime or GeneralizedTime, trying each in turn and
        /// returning DateTime.MinValue when neither parses. UTCTime carries a two-digit year, which
        /// ToAdjustedDateTime widens to four digits.
        /// </summary>
        private DateTime GetTime(Asn1Encodable obj)
        {
            try
            {
                return DerUtcTime.GetInstance(obj).ToAdjustedDateTime();
            }
            catch
            {
            }
            try
            {
                return DerGeneralizedTime.GetInstance(obj).ToDateTime();
            }
            catch
            {
            }
            return DateTime.MinValue;
        }
        /// <summary>
        /// Returns the token held in the signer's unsigned signature-time-stamp-token attribute, or
        /// null when there are no unsigned attributes or no such attribute. Only the first
        /// attribute value is read; it is re-encoded and parsed as CMS SignedData, and a parse
        /// failure becomes a generic exception that DoWork's surrounding catch turns into an
        /// invalid-signature result.
        /// </summary>
        private Org.BouncyCastle.Tsp.TimeStampToken GetTimestampFromSigner(SignerInformation signer)
        {
            Org.BouncyCastle.Asn1.Cms.AttributeTable unsignedAttributes = signer.UnsignedAttributes;
            if (unsignedAttributes == null)
            {
                return null;
            }
            Org.BouncyCastle.Asn1.Cms.Attribute attribute = unsignedAttributes[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
            if (attribute == null)
            {
                return null;
            }
            else
            {
                try
                {
                    return new Org.BouncyCastle.Tsp.TimeStampToken(new CmsSignedData(((Asn1Encodable)attribute.AttrValues[0].ToAsn1Object()).GetEncoded()));
                }
                catch
                {

                    throw new Exception("An error occurred while extract timestamp token");
                }
            }
        }
        /// <summary>
        /// Runs off the UI thread and never touches controls; every visible change goes through
        /// ReportProgress with an object[] of step, status and message. Input and parsing failures
        /// end the method early with e.Result set, while later failures only set flags and report a
        /// message, so the remaining steps still run.
        /// </summary>
        private void bwVefifyCMS_DoWork(object sender, DoWorkEventArgs e)
        {
            VELTARA.Config.CryptoConfig CRYPTO_CONFIG = new VELTARA.Config.CryptoConfig();
            // Cleared first so the flags reflect this run only.
            m_isRevoke = m_isError = false;
            // Step C_CORE with status 0 puts the first row into its loading state.
            bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_CORE, C_CORE, "" });

            CmsSignedData cmsSign = null;
            Org.BouncyCastle.Tsp.TimeStampToken timestamp = null;
            byte[] signTime = null;

            try
            {
                // A null payload, a missing field or invalid base64 throws inside this block and
                // lands in the catch below as invalid data.
                var prms = JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>(m_json_prms);
                string base64Content = prms.Base64Content;
                // Turns an escaped slash back into a slash and strips every double quote before
                // decoding, so a value read as "a\/b" becomes a/b.
                base64Content = base64Content.Replace("\\/", "/");
                base64Content = base64Content.Replace("\"", "");
                string base64signature = prms.Signature;
                base64signature = base64signature.Replace("\\/", "/");
                base64signature = base64signature.Replace("\"", "");
                m_content = Convert.FromBase64String(base64Content);
                m_cms_signature = Convert.FromBase64String(base64signature);
            }
            catch (Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);

                m_isError = true;
                // The progress handler ignores C_FINISH reports; the message reaches the screen
                // through e.Result.
                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_FINISH, 1, "Invalid DATA" });
                e.Result = "Invalid DATA";
                return;
            }

            try
            {
                // BouncyCastle view of the signature, used below for signer, certificate and
                // attribute lookup.
                cmsSign = new CmsSignedData(m_cms_signature);
            }
            catch
            {
                m_isError = true;
                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_FINISH, 1, "Tham số chữ ký không hợp lệ" });
                e.Result = "Tham số chữ ký không hợp lệ";
                return;
            }
            try
            {
                // The second argument marks the signature as detached, so verification hashes
                // m_content rather than content inside the CMS.
                System.Security.Cryptography.Pkcs.SignedCms SignedCms_1 = new System.Security.Cryptography.Pkcs.SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(m_content), true);
                byte[] arrCMS = cmsSign.GetEncoded();

                SignedCms_1.Decode(arrCMS);
                // Check Signature
                try
                {
                    // Passing true checks only the signature value, not the certificate chain;
                    // chain and revocation are left to CertChecker below. A failure is shown on
                    // the first row but does not stop the later steps.
                    SignedCms_1.CheckSignature(true);
                    bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_CORE, 1, "" });
                }
                catch (Exception ex)
                {
                    m_isError = true;
                    PdfSigning.ServiceHelper.LogException(ex, false);
                    bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_CORE, 1, "Chữ ký không hợp lệ." });
                }

                SignerInformationStore signerInformationStore = cmsSign.GetSignerInfos();
                IX509Store certificates = cmsSign.GetCertificates("Collection");
                // Only the first signer is examined; the break leaves the loop after it.
                foreach (SignerInformation signer in signerInformationStore.GetSigners())
                {
                    Org.BouncyCastle.X509.X509Certificate certificate = null;
                    certificate = this.GetSigner(signer, certificates);
                    // If GetSigner found no certificate this throws, and the catch below reports
                    // invalid signature parameters.
                    m_cer = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate.GetEncoded());
                    // A missing signed-attribute set or signing-time attribute also throws and
                    // takes the same path.
                    Org.BouncyCastle.Asn1.Cms.Attribute attribute = signer.SignedAttributes[CmsAttributes.SigningTime];
                    m_signDate = this.GetTime(attribute.AttrValues[0]).ToLocalTime();
                    timestamp = this.GetTimestampFromSigner(signer);
                    // signTime receives the signer's raw signature bytes; the timestamp step
                    // hashes them to compare with the token's message imprint.
                    signTime = signer.GetSignature();
                    break;
                }
            }
            catch (Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);
                m_isError = true;

                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_FINISH, 1, "Tham số chữ ký không hợp lệ" });
                e.Result = "Tham số chữ ký không hợp lệ";
                return;
            }
            // Uses the timestamp time when one is held and otherwise the signing time. Both
            // certificate checks below evaluate validity at this moment. m_timestampDate is
            // taken from this run's token, or cleared when there is none.
            m_timestampDate = timestamp != null ? timestamp.TimeStampInfo.GenTime.ToLocalTime() : DateTime.MinValue;
            DateTime thisTime = m_timestampDate == DateTime.MinValue ? m_signDate : m_timestampDate;

            // Moves the second row into its loading state before the certificate check.
            bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_SIGNER, C_CORE, "" });

            // Checks the signer certificate as of thisTime; the configuration supplies whether
            // online checking is allowed and any additional CRLs.
            CertChecker signCertChecker = new CertChecker(m_cer, thisTime
                , CRYPTO_CONFIG.AllowedOnlineCheckingCert, false
                , CRYPTO_CONFIG.AdditionalCrls);
            // With auto-detect, the system proxy becomes WebRequest.DefaultWebProxy for the whole
            // process, gaining default network credentials when it has none; otherwise the
            // configured proxy is set on this checker only.
            if (CRYPTO_CONFIG.UsedProxy)
            {
                if (CRYPTO_CONFIG.AutoDetectProxy)
                {
                    IWebProxy proxy = WebRequest.GetSystemWebProxy();
                    if (proxy.Credentials == null)
                    {
                        proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                    }
                    WebRequest.DefaultWebProxy = proxy;
                }
                else
                {
                    signCertChecker.Proxy = CRYPTO_CONFIG.Proxy;
                }
            }
            // Zero means the certificate passed. Nonzero codes are mapped below to a message and
            // one flag: 6, 7 and 10 set m_isRevoke, the other listed codes set m_isError.
            int intCheckSignerResult = signCertChecker.Check();
            if (intCheckSignerResult != 0)
            {
                string errorMes = "";
                switch (intCheckSignerResult)
                {
                    case 8:
                        m_isError = true;
                        errorMes = "Chứng thư không có điểm phân phối thu hồi";
                        break;
                    case 9:
                        m_isError = true;
                        errorMes = "Chứng thư không có usage phù hợp để ký thu hồi";
                        break;
                    case 1:
                        m_isError = true;
                        errorMes = "Không thể kiểm tra hoặc download CRL";
                        break;
                    case 2:
                        m_isError = true;
                        errorMes = "Chữ ký không sử dụng chứng thư phù hợp";
                        break;
                    case 6:
                        m_isRevoke = true;
                        errorMes = "CRL có định dạng XML không hợp lệ";
                        break;
                    case 3:
                        m_isError = true;
                        errorMes = "Chứng thư đã bị thu hồi";
                        break;
                    case 10:
                        m_isRevoke = true;
                        errorMes = "Encoding của CRL LDAP không hợp lệ";
                        break;
                    case 5:
                        m_isError = true;
                        errorMes = "CRL không hợp lệ";
                        break;
                    case 7:
                        m_isRevoke = true;
                        errorMes = "Chữ ký đã hết hiệu lực";
                        break;
                }
                // Status 1 with a message shows the alert icon and that message on the second row;
                // an empty message shows the OK icon.
                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_SIGNER, 1, errorMes });
            }
            else
            {
                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_SIGNER, 1, "" });
            }
            //////////////////////////////////////////////////////////////////
            //			Verify Timestamp
            //
            ////////////////////////////////////////////////////////////////
            try
            {
                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_TIMESTAMP, C_CORE, "" });
                // Without a token this block is skipped and the missing-certificate branch below
                // runs.
                if (timestamp != null)
                {
                    byte[] digest1 = timestamp.TimeStampInfo.GetMessageImprintDigest();
                    // The token's message imprint is compared to a hash of the raw signature
                    // value, computed with the imprint's own hash algorithm.
                    byte[] digest2 = Org.BouncyCastle.Security.DigestUtilities.CalculateDigest(timestamp.TimeStampInfo.MessageImprintAlgOid, signTime);
                    // A mismatch throws, and the catch at the end shows its message on the third
                    // row and sets m_isError.
                    if (!Org.BouncyCastle.Utilities.Arrays.AreEqual(digest1, digest2))
                    {
                        throw new Exception("Chữ ký không khớp với dấu thời gian");
                    }
                    // The token is itself CMS signed data; its first signer is looked up in the
                    // token's own certificate set.
                    ICollection timestampSigners = timestamp.ToCmsSignedData().GetSignerInfos().GetSigners();
                    IX509Store tsCertificateIndex = timestamp.GetCertificates("Collection");
                    Org.BouncyCastle.X509.X509Certificate signerCert = null;
                    foreach (SignerInformation timestampSigner in timestampSigners)
                    {
                        signerCert = this.GetSigner(timestampSigner, tsCertificateIndex);
                        m_timestamp_cer = new System.Security.Cryptography.X509Certificates.X509Certificate2(signerCert.GetEncoded());
                        m_timestampDate = timestamp.TimeStampInfo.GenTime.ToLocalTime();
                        // Verifies the token signer's signature with that certificate; a failure
                        // throws to the same catch.
                        if (!timestampSigner.Verify(signerCert))
                        {
                            throw new Exception("Chữ ký không khớp dấu thời gian");
                        }
                        break;
                    }
                }
                // Also reached when there was no token at all. Setting m_isRevoke here means a
                // signature without a timestamp never ends with the success status.
                if (m_timestamp_cer == null)
                {
                    m_isRevoke = true;
                    bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_TIMESTAMP, 1, "Không có chữ ký thời gian" });
                }
                else
                {
                    // The timestamp certificate is checked at the same moment as the signer
                    // certificate, and proxy handling repeats the steps used for the signer.
                    CertChecker tsCertChecker = new CertChecker(m_timestamp_cer, thisTime
                        , CRYPTO_CONFIG.AllowedOnlineCheckingCert, false
                        , CRYPTO_CONFIG.AdditionalCrls);
                    if (CRYPTO_CONFIG.UsedProxy)
                    {
                        if (CRYPTO_CONFIG.AutoDetectProxy)
                        {
                            IWebProxy proxy = WebRequest.GetSystemWebProxy();
                            if (proxy.Credentials == null)
                            {
                                proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                            }
                            WebRequest.DefaultWebProxy = proxy;
                        }
                        else
                        {
                            tsCertChecker.Proxy = CRYPTO_CONFIG.Proxy;
                        }
                    }
                    int intChecktsResult = tsCertChecker.Check();
                    if (intChecktsResult != 0)
                    {
                        // Both flags are set before the switch, so any nonzero code marks the run
                        // as an error whatever its message.
                        m_isRevoke = m_isError = true;
                        string errorMes = "";
                        switch (intChecktsResult)
                        {
                            case 8:
                                m_isError = true;
                                errorMes = "Chứng thư không có điểm phân phối thu hồi";
                                break;
                            case 9:
                                m_isError = true;
                                errorMes = "Chứng thư không có usage phù hợp để ký thu hồi";
                                break;
                            case 1:
                                m_isError = true;
                                errorMes = "Không thể kiểm tra hoặc download CRL";
                                break;
                            case 2:
                                m_isError = true;
                                errorMes = "Chữ ký không sử dụng chứng thư phù hợp";
                                break;
                            case 6:
                                m_isRevoke = true;
                                errorMes = "CRL có định dạng XML không hợp lệ";
                                break;
                            case 3:
                                m_isError = true;
                                errorMes = "Chứng thư đã bị thu hồi";
                                break;
                            case 10:
                                m_isRevoke = true;
                                errorMes = "Encoding của CRL LDAP không hợp lệ";
                                break;
                            case 5:
                                m_isError = true;
                                errorMes = "CRL không hợp lệ";
                                break;
                            case 7:
                                m_isRevoke = true;
                                errorMes = "Chữ ký đã hết hiệu lực";
                                break;
                        }
                        bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_TIMESTAMP, 1, errorMes });
                    }
                    else
                    {
                        bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_TIMESTAMP, 1, "" });
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches the imprint and token-signature mismatches thrown above, a missing token
                // certificate and any failure inside the checker, showing ex.Message on the third
                // row.
                m_isError = true;
                bwVefifyCMS.ReportProgress(C_CORE, new object[] { C_TIMESTAMP, 1, ex.Message });
            }
            // ReportProgress with only a percentage passes a null UserState, which the progress
            // handler ignores; e.Result stays null, telling the completion handler the run reached
            // the end.
            bwVefifyCMS.ReportProgress(100);
        }

        /// <summary>
        /// Runs on the UI thread. The user state is object[] { step, status, message }: status 0
        /// with an empty message shows that step's row loading, status 1 with an empty message
        /// shows it passed, and status 1 with a message shows an alert and the message. Any other
        /// combination changes nothing.
        /// </summary>
        private void bwVefifyCMS_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                object[] arrPrgInfo = (object[])e.UserState;
                int pr_step = (int)arrPrgInfo[0];
                int pr_status = (int)arrPrgInfo[1];
                string pr_message = (string)arrPrgInfo[2];
                // Fatal reports are drawn by the completion handler instead.
                if (pr_step == C_FINISH)
                {
                    return;
                }
                //////////////////////////////////////////////////
                //					Yet Progress
                ////////////////////////////////////////////////
                if (pr_step == C_CORE && pr_status == C_CORE)  // Check 
                {
                    // A status-0 first-row report carrying a message matches no branch and is
                    // dropped.
                    if (pr_message == "")
                    {
                        picstSignCert.Visible = true;
                        picstSignCert.Image = Resources.loading2;
                        lblMsgCMS.Text = "Đang kiểm tra định dạng Masterdata...";
                        lblMsgCMS.Visible = true;
                        return;
                    }
                }
                if (pr_step == C_SIGNER && pr_status == C_CORE && pr_message == "")  // Check Sign Cert
                {
                    picstHideSinger.Image = Resources.loading2;
                    picstHideSinger.Visible = true;
                    lblMsgHideSigner.Text = "Đang kiểm tra chữ ký...";
                    lblMsgHideSigner.Visible = true;
                    return;
                }

                if ((pr_step == C_TIMESTAMP && pr_status == C_CORE && pr_message == ""))  // Check Timesamp
                {
                    picstVerifyResult.Visible = true;
                    lblMsgVerifyResult.Visible = true;
                    picstVerifyResult.Image = Resources.loading2;
                    lblMsgVerifyResult.Text = "Đang kiểm tra dấu thời gian...";
                    return;
                }
                ////////////////////////////////////////////////////
                //			Check OKe
                ///////////////////////////////////////////////////
                if (pr_step == C_CORE && pr_status == C_SIGNER && pr_message == "")  // Check Contain
                {
                    // First row passed: the CMS parsed and its signature value verified.
                    picstSignCert.Visible = true;
                    picstSignCert.Image = Resources.ok16;
                    lblMsgCMS.Text = "Định dạng Masterdata hợp lệ.";
                    return;
                }

                if (pr_step == C_SIGNER && pr_status == C_SIGNER && pr_message == "")  // Check Sign Crt
                {
                    picstHideSinger.Visible = true;
                    picstHideSinger.Image = Resources.ok16;
                    lblMsgHideSigner.Text = "Chữ ký hợp lệ";
                    return;
                }

                if (pr_step == C_TIMESTAMP && pr_status == C_SIGNER && pr_message == "") // Check Time stamp
                {
                    picstVerifyResult.Visible = true;
                    picstVerifyResult.Image = Resources.ok16;
                    lblMsgVerifyResult.Text = "Dấu thời gian hợp lệ";
                    return;
                }
                /////////////////////////////////////////////////////
                //			If Error
                /////////////////////////////////////////////////////
                if (pr_step == C_CORE && pr_status == C_SIGNER && pr_message != "")
                {
                    // Shown when CheckSignature failed; DoWork carries on to the certificate and
                    // timestamp steps.
                    picstSignCert.Visible = true;
                    picstSignCert.Image = Resources.alert2;
                    lblMsgCMS.Text = pr_message;
                    return;
                }
                if (pr_step == C_SIGNER && pr_status == C_SIGNER && pr_message != "")
                {
                    picstHideSinger.Visible = true;
                    picstHideSinger.Image = Resources.alert2;
                    lblMsgHideSigner.Text = pr_message;
                    return;
                }
                if (pr_step == C_TIMESTAMP && pr_status == C_SIGNER && pr_message != "")
                {
                    picstVerifyResult.Visible = true;
                    picstVerifyResult.Image = Resources.alert2;
                    lblMsgVerifyResult.Text = pr_message;
                    return;
                }

            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Resets the summary to its loading state, then starts verification once the window is
        /// visible so each step's report can be drawn as it arrives.
        /// </summary>
        private void FormVerifyMsg_Shown(object sender, EventArgs e)
        {
            picstStatusIcon.Image = Resources.loading2;
            lblStatusMsg.Text = "Đang xác thực...";
            lblSigTime.Text = "";
            lblSignerCertificateInfo.Text = "";
            bwVefifyCMS.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the UI thread after DoWork finishes. If DoWork threw instead of returning,
        /// reading e.Result throws, the catch below logs it, and the summary stays in its loading
        /// state.
        /// </summary>
        private void bwVefifyCMS_DoComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                //ko duoc xac thuc o 1 trong 3 buoc tren
                if (e.Result != null)
                {
                    // A non-null result means DoWork stopped before the certificate checks, so no
                    // certificate or date is available; every row shows the message and the dialog
                    // closes after the message box.
                    picstSignCert.Visible = true;
                    picstSignCert.Image = Resources.alert2;
                    lblMsgCMS.Text = (string)e.Result;

                    picstHideSinger.Visible = true;
                    picstHideSinger.Image = Resources.alert2;
                    lblMsgHideSigner.Text = (string)e.Result;
                    lblMsgHideSigner.Visible = true;

                    picstVerifyResult.Visible = true;
                    picstVerifyResult.Image = Resources.alert2;
                    lblMsgVerifyResult.Text = (string)e.Result;
                    lblMsgVerifyResult.Visible = true;

                    picstStatusIcon.Image = Resources.alert2;
                    lblStatusMsg.Text = (string)e.Result;
                    lblStatusMsg.Visible = true;

                    lblSigTime.Text = "Không thể kiểm tra do lỗi";
                    lblSignerCertificateInfo.Text = "Không thể kiểm tra do lỗi";
                    lblTimestamp.Text = "Không thể kiểm tra do lỗi";
                    MessageBox.Show((string)e.Result, "Thông báo", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    return;
                }

                // Same rule as in DoWork: the timestamp time when present, otherwise the signing
                // time.
                DateTime thisTime = m_timestampDate == DateTime.MinValue ? m_signDate : m_timestampDate;

                lblSigTime.Text = string.Format("Ngày ký:{0} (Giờ địa phương)", thisTime.ToString("yyyy/MM/dd HH:mm"));
                // SignerCert
                var signerCertInfo = new CertInfo(m_cer);
                // The CertInfo stored in Tag is what the link click handlers open.
                lblSignerCertificateInfo.Tag = signerCertInfo;
                lblSignerCertificateInfo.Text = signerCertInfo.ToString();

                // The timestamp panel is filled only when both a token certificate and its time
                // were obtained.
                if (m_timestamp_cer != null && m_timestampDate != DateTime.MinValue)
                {
                    lblTimestamp.Text = string.Format("Ngày có dấu thời gian:{0}", m_timestampDate.ToString("yyyy/MM/dd HH:mm"));
                    lblTimestamptInfo_NoTimestamp.Visible = false;
                    lblTimestamptInfo_Timestamp.Visible = true;
                    lblStatusDetailMsg2.Visible = true;
                    lblStatusDetailMsg2.Text = string.Format("Ngày gắn dấu thời gian:{0}", m_timestampDate.ToString("yyyy/MM/dd HH:mm"));
                    var timestampCertInfo = new CertInfo(m_timestamp_cer);
                    lblTimestamptInfo_Timestamp.Text = timestampCertInfo.ToString();
                    lblTimestamptInfo_Timestamp.Tag = timestampCertInfo;
                }
                else
                {
                    // Without a timestamp, the timestamp-date label shows the signing time.
                    lblTimestamp.Text = string.Format("Ngày có dấu thời gian:{0}", m_signDate.ToString("yyyy/MM/dd HH:mm"));
                    lblTimestamptInfo_NoTimestamp.Visible = true;
                    lblTimestamptInfo_NoTimestamp.Text = "Không có dấu thờigian";
                    lblStatusDetailMsg2.Visible = false;
                    lblTimestamptInfo_Timestamp.Visible = false;
                }
                // Evaluate result
                if (m_isError)
                {
                    // m_isError is tested first, so a run with both flags set shows the general
                    // failure message.
                    picstStatusIcon.Image = Resources.alert2;
                    lblStatusMsg.Text = "Không thể xác thực được tất cả nội dung.";
                }
                else if (m_isRevoke)
                {
                    picstStatusIcon.Image = Resources.alert2;
                    lblStatusMsg.Text = "Chứng thư ký đã bị thu hồi hoặc hết hiệu lực.";

                }
                else
                {
                    picstStatusIcon.Image = Resources.ok16;
                    lblStatusMsg.Text = "Xác nhận toàn vẹn dữ liệu thành công.";
                }
            }
            catch (Exception ex)
            {
                // Exceptions here, including one raised by reading e.Result, are logged and
                // otherwise not shown.
                PdfSigning.ServiceHelper.LogException(ex, false);
            }
            finally
            {
                // Runs on every path, including the early close above.
                this.Cursor = Cursors.Default;
            }
        }
        /////////////////////////////////////////
        //			Click Link
        ///////////////////////////////////////
        private void linkCertSigner_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Until the completion handler sets Tag it is null, and the resulting exception is
                // swallowed, so a click does nothing.
                CertInfo tag = (sender as LinkLabel).Tag as CertInfo;
                System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(tag.X509, this.Handle);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Wired to the timestamp certificate link; behaves like the signer link handler.
        /// </summary>
        private void linkCertContent_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                CertInfo tag = (sender as LinkLabel).Tag as CertInfo;
                System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(tag.X509, this.Handle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the designer container when disposing, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header, a summary group with status icon, date and signer link, a
        /// details group whose three icon-and-message rows start hidden until progress reports
        /// reveal them, and a timestamp group. It also wires the close button, both certificate
        /// links and the Shown event that starts verification.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVerifyMsg));
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblHeaderDescription = new System.Windows.Forms.Label();
            this.txtHeaderInfo = new System.Windows.Forms.TextBox();
            this.lblHeaderTitle = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpTimestamp = new System.Windows.Forms.GroupBox();
            this.lblTimestamptInfo_NoTimestamp = new System.Windows.Forms.Label();
            this.lblTimestamptInfo_Timestamp = new System.Windows.Forms.LinkLabel();
            this.lblTimestampCertTitle = new System.Windows.Forms.Label();
            this.lblStatusDetailMsg2 = new System.Windows.Forms.Label();
            this.grpVerify = new System.Windows.Forms.GroupBox();
            this.picstVerifyResult = new System.Windows.Forms.PictureBox();
            this.picstHideSinger = new System.Windows.Forms.PictureBox();
            this.picstSignCert = new System.Windows.Forms.PictureBox();
            this.lblTimestamp = new System.Windows.Forms.Label();
            this.lblMsgVerifyResult = new System.Windows.Forms.Label();
            this.lblMsgHideSigner = new System.Windows.Forms.Label();
            this.lblMsgCMS = new System.Windows.Forms.Label();
            this.grpStatus = new System.Windows.Forms.GroupBox();
            this.lblSignerCertificateInfo = new System.Windows.Forms.LinkLabel();
            this.picstStatusIcon = new System.Windows.Forms.PictureBox();
            this.lblSignerCertificateTitle = new System.Windows.Forms.Label();
            this.lblSigTime = new System.Windows.Forms.Label();
            this.lblStatusMsg = new System.Windows.Forms.Label();
            this.pnlMain.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.grpTimestamp.SuspendLayout();
            this.grpVerify.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picstVerifyResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picstHideSinger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picstSignCert)).BeginInit();
            this.grpStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picstStatusIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlMain.BackColor = System.Drawing.SystemColors.Control;
            this.pnlMain.Controls.Add(this.pnlHeader);
            this.pnlMain.Controls.Add(this.btnClose);
            this.pnlMain.Controls.Add(this.grpTimestamp);
            this.pnlMain.Controls.Add(this.grpVerify);
            this.pnlMain.Controls.Add(this.grpStatus);
            this.pnlMain.Location = new System.Drawing.Point(12, 12);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(587, 505);
            this.pnlMain.TabIndex = 0;
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlHeader.Controls.Add(this.lblHeaderDescription);
            this.pnlHeader.Controls.Add(this.txtHeaderInfo);
            this.pnlHeader.Controls.Add(this.lblHeaderTitle);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(587, 55);
            this.pnlHeader.TabIndex = 26;
            // 
            // lblHeaderDescription
            // 
            this.lblHeaderDescription.AutoSize = true;
            this.lblHeaderDescription.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblHeaderDescription.Location = new System.Drawing.Point(13, 35);
            this.lblHeaderDescription.Name = "lblHeaderDescription";
            this.lblHeaderDescription.Size = new System.Drawing.Size(310, 13);
            this.lblHeaderDescription.TabIndex = 3;
            this.lblHeaderDescription.Text = "Kiểm tra tính toàn vẹn của dữ liệu đã ký số";
            // 
            // txtHeaderInfo
            // 
            this.txtHeaderInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHeaderInfo.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtHeaderInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtHeaderInfo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.txtHeaderInfo.Location = new System.Drawing.Point(16, 35);
            this.txtHeaderInfo.Name = "txtHeaderInfo";
            this.txtHeaderInfo.ReadOnly = true;
            this.txtHeaderInfo.Size = new System.Drawing.Size(566, 13);
            this.txtHeaderInfo.TabIndex = 2;
            // 
            // lblHeaderTitle
            // 
            this.lblHeaderTitle.AutoSize = true;
            this.lblHeaderTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblHeaderTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblHeaderTitle.Location = new System.Drawing.Point(12, 8);
            this.lblHeaderTitle.Name = "lblHeaderTitle";
            this.lblHeaderTitle.Size = new System.Drawing.Size(193, 20);
            this.lblHeaderTitle.TabIndex = 0;
            this.lblHeaderTitle.Text = "Xác thực chữ ký số";
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnClose.Location = new System.Drawing.Point(465, 458);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(105, 30);
            this.btnClose.TabIndex = 11;
            this.btnClose.Text = "Đóng";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grpTimestamp
            // 
            this.grpTimestamp.Controls.Add(this.lblTimestamptInfo_NoTimestamp);
            this.grpTimestamp.Controls.Add(this.lblTimestamptInfo_Timestamp);
            this.grpTimestamp.Controls.Add(this.lblTimestampCertTitle);
            this.grpTimestamp.Controls.Add(this.lblStatusDetailMsg2);
            this.grpTimestamp.Location = new System.Drawing.Point(15, 341);
            this.grpTimestamp.Name = "grpTimestamp";
            this.grpTimestamp.Size = new System.Drawing.Size(555, 100);
            this.grpTimestamp.TabIndex = 10;
            this.grpTimestamp.TabStop = false;
            this.grpTimestamp.Text = "Dấu thời gian";
            // 
            // lblTimestamptInfo_NoTimestamp
            // 
            this.lblTimestamptInfo_NoTimestamp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTimestamptInfo_NoTimestamp.Location = new System.Drawing.Point(3, 16);
            this.lblTimestamptInfo_NoTimestamp.Name = "lblTimestamptInfo_NoTimestamp";
            this.lblTimestamptInfo_NoTimestamp.Size = new System.Drawing.Size(549, 81);
            this.lblTimestamptInfo_NoTimestamp.TabIndex = 2;
            this.lblTimestamptInfo_NoTimestamp.Text = "Không có dấu thời gian";
            this.lblTimestamptInfo_NoTimestamp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTimestamptInfo_Timestamp
            // 
            this.lblTimestamptInfo_Timestamp.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblTimestamptInfo_Timestamp.AutoSize = true;
            this.lblTimestamptInfo_Timestamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimestamptInfo_Timestamp.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblTimestamptInfo_Timestamp.Location = new System.Drawing.Point(87, 70);
            this.lblTimestamptInfo_Timestamp.Name = "lblTimestamptInfo_Timestamp";
            this.lblTimestamptInfo_Timestamp.Size = new System.Drawing.Size(175, 15);
            this.lblTimestamptInfo_Timestamp.TabIndex = 1;
            this.lblTimestamptInfo_Timestamp.TabStop = true;
            this.lblTimestamptInfo_Timestamp.Text = "Chứng thư dấu thời gian";
            this.lblTimestamptInfo_Timestamp.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblTimestamptInfo_Timestamp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCertContent_LinkClicked);
            // 
            // lblTimestampCertTitle
            // 
            this.lblTimestampCertTitle.AutoSize = true;
            this.lblTimestampCertTitle.Location = new System.Drawing.Point(53, 52);
            this.lblTimestampCertTitle.Name = "lblTimestampCertTitle";
            this.lblTimestampCertTitle.Size = new System.Drawing.Size(201, 13);
            this.lblTimestampCertTitle.TabIndex = 0;
            this.lblTimestampCertTitle.Text = "Chứng thư của máy chủ dấu thời gian:";
            // 
            // lblStatusDetailMsg2
            // 
            this.lblStatusDetailMsg2.AutoSize = true;
            this.lblStatusDetailMsg2.Location = new System.Drawing.Point(53, 25);
            this.lblStatusDetailMsg2.Name = "lblStatusDetailMsg2";
            this.lblStatusDetailMsg2.Size = new System.Drawing.Size(228, 13);
            this.lblStatusDetailMsg2.TabIndex = 0;
            this.lblStatusDetailMsg2.Text = "Ngày gắn dấu thời gian:";
            // 
            // grpVerify
            // 
            this.grpVerify.Controls.Add(this.picstVerifyResult);
            this.grpVerify.Controls.Add(this.picstHideSinger);
            this.grpVerify.Controls.Add(this.picstSignCert);
            this.grpVerify.Controls.Add(this.lblTimestamp);
            this.grpVerify.Controls.Add(this.lblMsgVerifyResult);
            this.grpVerify.Controls.Add(this.lblMsgHideSigner);
            this.grpVerify.Controls.Add(this.lblMsgCMS);
            this.grpVerify.Location = new System.Drawing.Point(15, 179);
            this.grpVerify.Name = "grpVerify";
            this.grpVerify.Size = new System.Drawing.Size(555, 143);
            this.grpVerify.TabIndex = 9;
            this.grpVerify.TabStop = false;
            this.grpVerify.Text = "Chi tiết xác thực";
            // 
            // picstVerifyResult
            // 
            this.picstVerifyResult.Location = new System.Drawing.Point(13, 86);
            this.picstVerifyResult.Name = "picstVerifyResult";
            this.picstVerifyResult.Size = new System.Drawing.Size(24, 23);
            this.picstVerifyResult.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picstVerifyResult.TabIndex = 1;
            this.picstVerifyResult.TabStop = false;
            this.picstVerifyResult.Visible = false;
            // 
            // picstHideSinger
            // 
            this.picstHideSinger.Location = new System.Drawing.Point(13, 54);
            this.picstHideSinger.Name = "picstHideSinger";
            this.picstHideSinger.Size = new System.Drawing.Size(24, 23);
            this.picstHideSinger.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picstHideSinger.TabIndex = 1;
            this.picstHideSinger.TabStop = false;
            this.picstHideSinger.Visible = false;
            // 
            // picstSignCert
            // 
            this.picstSignCert.Location = new System.Drawing.Point(13, 22);
            this.picstSignCert.Name = "picstSignCert";
            this.picstSignCert.Size = new System.Drawing.Size(24, 23);
            this.picstSignCert.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picstSignCert.TabIndex = 1;
            this.picstSignCert.TabStop = false;
            this.picstSignCert.Visible = false;
            // 
            // lblTimestamp
            // 
            this.lblTimestamp.AutoSize = true;
            this.lblTimestamp.Location = new System.Drawing.Point(53, 119);
            this.lblTimestamp.Name = "lblTimestamp";
            this.lblTimestamp.Size = new System.Drawing.Size(177, 13);
            this.lblTimestamp.TabIndex = 0;
            this.lblTimestamp.Text = "Ngày có dấu thời gian:";
            // 
            // lblMsgVerifyResult
            // 
            this.lblMsgVerifyResult.Location = new System.Drawing.Point(53, 88);
            this.lblMsgVerifyResult.Name = "lblMsgVerifyResult";
            this.lblMsgVerifyResult.Size = new System.Drawing.Size(483, 28);
            this.lblMsgVerifyResult.TabIndex = 0;
            this.lblMsgVerifyResult.Text = "Kiểm tra dấu thời gian";
            this.lblMsgVerifyResult.Visible = false;
            // 
            // lblMsgHideSigner
            // 
            this.lblMsgHideSigner.Location = new System.Drawing.Point(53, 58);
            this.lblMsgHideSigner.Name = "lblMsgHideSigner";
            this.lblMsgHideSigner.Size = new System.Drawing.Size(483, 28);
            this.lblMsgHideSigner.TabIndex = 0;
            this.lblMsgHideSigner.Text = "Kiểm tra chữ ký";
            this.lblMsgHideSigner.Visible = false;
            // 
            // lblMsgCMS
            // 
            this.lblMsgCMS.Location = new System.Drawing.Point(53, 26);
            this.lblMsgCMS.Name = "lblMsgCMS";
            this.lblMsgCMS.Size = new System.Drawing.Size(483, 28);
            this.lblMsgCMS.TabIndex = 0;
            this.lblMsgCMS.Text = "Kiểm tra định dạng";
            this.lblMsgCMS.Visible = false;
            // 
            // grpStatus
            // 
            this.grpStatus.Controls.Add(this.lblSignerCertificateInfo);
            this.grpStatus.Controls.Add(this.picstStatusIcon);
            this.grpStatus.Controls.Add(this.lblSignerCertificateTitle);
            this.grpStatus.Controls.Add(this.lblSigTime);
            this.grpStatus.Controls.Add(this.lblStatusMsg);
            this.grpStatus.Location = new System.Drawing.Point(15, 66);
            this.grpStatus.Name = "grpStatus";
            this.grpStatus.Size = new System.Drawing.Size(555, 104);
            this.grpStatus.TabIndex = 7;
            this.grpStatus.TabStop = false;
            this.grpStatus.Text = "Kết quả xác thực";
            // 
            // lblSignerCertificateInfo
            // 
            this.lblSignerCertificateInfo.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblSignerCertificateInfo.AutoEllipsis = true;
            this.lblSignerCertificateInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSignerCertificateInfo.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblSignerCertificateInfo.Location = new System.Drawing.Point(135, 77);
            this.lblSignerCertificateInfo.Name = "lblSignerCertificateInfo";
            this.lblSignerCertificateInfo.Size = new System.Drawing.Size(401, 13);
            this.lblSignerCertificateInfo.TabIndex = 1;
            this.lblSignerCertificateInfo.TabStop = true;
            this.lblSignerCertificateInfo.Text = "";
            this.lblSignerCertificateInfo.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblSignerCertificateInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkCertSigner_LinkClicked);
            // 
            // picstStatusIcon
            // 
            this.picstStatusIcon.Image = Resources.loading2;
            this.picstStatusIcon.Location = new System.Drawing.Point(13, 19);
            this.picstStatusIcon.Name = "picstStatusIcon";
            this.picstStatusIcon.Size = new System.Drawing.Size(45, 45);
            this.picstStatusIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picstStatusIcon.TabIndex = 1;
            this.picstStatusIcon.TabStop = false;
            // 
            // lblSignerCertificateTitle
            // 
            this.lblSignerCertificateTitle.AutoSize = true;
            this.lblSignerCertificateTitle.Location = new System.Drawing.Point(75, 77);
            this.lblSignerCertificateTitle.Name = "lblSignerCertificateTitle";
            this.lblSignerCertificateTitle.Size = new System.Drawing.Size(67, 13);
            this.lblSignerCertificateTitle.TabIndex = 0;
            this.lblSignerCertificateTitle.Text = "Chứng thư ký:";
            // 
            // lblSigTime
            // 
            this.lblSigTime.AutoSize = true;
            this.lblSigTime.Location = new System.Drawing.Point(75, 50);
            this.lblSigTime.Name = "lblSigTime";
            this.lblSigTime.Size = new System.Drawing.Size(151, 13);
            this.lblSigTime.TabIndex = 0;
            this.lblSigTime.Text = "";
            // 
            // lblStatusMsg
            // 
            this.lblStatusMsg.Location = new System.Drawing.Point(75, 19);
            this.lblStatusMsg.Name = "lblStatusMsg";
            this.lblStatusMsg.Size = new System.Drawing.Size(461, 28);
            this.lblStatusMsg.TabIndex = 0;
            this.lblStatusMsg.Text = "Đang xác thực...";
            // 
            // FormVerifyMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(611, 530);
            this.Controls.Add(this.pnlMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormVerifyMsg";
            this.Text = "Xác thực chữ ký số";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.FormVerifyMsg_Shown);
            this.pnlMain.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.grpTimestamp.ResumeLayout(false);
            this.grpTimestamp.PerformLayout();
            this.grpVerify.ResumeLayout(false);
            this.grpVerify.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picstVerifyResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picstHideSinger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picstSignCert)).EndInit();
            this.grpStatus.ResumeLayout(false);
            this.grpStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picstStatusIcon)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
