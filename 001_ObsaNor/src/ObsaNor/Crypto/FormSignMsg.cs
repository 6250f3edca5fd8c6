/*
 * Shows a dialog that lets the user pick a certificate with non-repudiation key usage from the
 * current user's personal store, check it, and sign a base64 payload into a CMS signature exposed
 * through Signature. When the form is shown, a background worker checks the signing license; on
 * completion, failed or not, it fills the certificate list and selects the first entry. Selecting
 * a certificate starts a second worker that runs CertChecker and reports the outcome through
 * ProgressChanged, which sets mCheckCertStatus and enables or disables the sign button. SignPdf
 * refuses to run while that check is busy or after it failed. It builds signed attributes with
 * iTextSharp, signs them with the certificate's private key, optionally adds a timestamp, and
 * stores the base64 result. When exactly one certificate is listed, signing starts by itself once
 * its check ends.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;

using VELTARA.Config;
using VGCACrypto;
using CryptoConfig = VELTARA.Config.CryptoConfig;
using VGCA.LibCoreCA.smartcard;
using System.Drawing;
using VGCA.WSProxyV2.eSign.SignService;
using System.Net;
using VGCA.LibCoreCA.Logging;

using iTextSharp.text.xml.xmp;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using iTextSharp.text.xml.simpleparser;
using System.Security.Cryptography.Xml;
using VGCA.VGCASignHandler;
using System.Xml.Serialization;
using System.Text;

namespace ObsaNor.Crypto
{
    public class FormSignMsg : Form
    {
        /// <summary>
        /// Runs the license check. Its handlers are attached once in the constructor because it is
        /// started only from the Shown event.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerInitLibKey = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Runs the certificate check. Its handlers are attached in CheckCert and detached in its
        /// RunWorkerCompleted, so each run has exactly one set; attaching them twice would run
        /// DoWork twice per start.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheckCert = new System.ComponentModel.BackgroundWorker();
        private string mErrorDescription = "";
        /// <summary>
        /// Gate for SignPdf. It is set only by the certificate check's ProgressChanged handler,
        /// true for a valid result and false for an exception.
        /// </summary>
        private bool mCheckCertStatus;
        private string mSignature = "";
        /// <summary>
        /// The certificate selected in the combo box. The check worker, the signing code and the
        /// export link all read it; TextChanged sets it to null when the selection text becomes
        /// empty.
        /// </summary>
        private CertInfo mCertInfo;
        /// <summary>
        /// Read on the worker thread for checker and proxy settings, and by SignPdf for timestamp
        /// settings. It is replaced after the config dialog closes.
        /// </summary>
        private CryptoConfig mConfig;
        /// <summary>
        /// Payload passed in by the caller. It is decoded from base64 only when signing, so a
        /// malformed value fails at that point rather than in the constructor.
        /// </summary>
        private string base64Content = "";

        public FormSignMsg(string base64Content)
        {
            InitializeComponent();
            this.base64Content = base64Content;
            this.backgroundWorkerCheckCert.WorkerReportsProgress = true;
            this.backgroundWorkerCheckCert.WorkerSupportsCancellation = true;
            this.mConfig = new CryptoConfig();

            this.backgroundWorkerInitLibKey.WorkerReportsProgress = true;
            this.backgroundWorkerInitLibKey.WorkerSupportsCancellation = true;
            this.backgroundWorkerInitLibKey.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerInitLibKey_DoWork);
            this.backgroundWorkerInitLibKey.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerInitLibKey_ProgressChanged);
            this.backgroundWorkerInitLibKey.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerInitLibKey_RunWorkerCompleted);
            // Stays disabled until the license worker's RunWorkerCompleted enables it and fills
            // the list.
            this.mCbbCertificates.Enabled = false;
        }

        public string ErrorDescription
        {
            get { return this.mErrorDescription; }
        }

        /// <summary>
        /// Base64 of the encoded CMS signature after a successful SignPdf. It is reset to empty at
        /// the start of each attempt, so a failed attempt leaves it empty.
        /// </summary>
        public string Signature
        {
            get { return mSignature; }
        }

        /// <summary>
        /// The exception is stored in e.Result instead of being thrown, so RunWorkerCompleted can
        /// read it without reading e.Result turning into a rethrow of e.Error.
        /// </summary>
        private void backgroundWorkerInitLibKey_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                VGCALicense license = null;
                try
                {
                    // A failed load is swallowed and leaves license null, which the next check
                    // turns into the "license not installed" exception.
                    license = VGCALicense.Load(VGCALicenseAuthorization.LICENSE_PATH);
                }
                catch { }
                if (license != null)
                     {  VGCALicenseAuthorization.ValidateLicense(license); } 
                else throw new Exception("Server chưa cài đặt license của VGCA. Vui lòng liên hệ bộ phận hỗ trợ VGCA.");
                    
            }
            catch (Exception ex)
            {
                e.Result = ex;
                PdfSigning.ServiceHelper.LogException(ex, false);
            }
        }

        private void backgroundWorkerInitLibKey_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            
        }

        private void backgroundWorkerInitLibKey_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // A non-null result can only be the exception stored by DoWork. The code after this
            // block runs either way, so a license failure still lets the user pick a certificate.
            if (e.Result != null)
            {
                Exception ex = (Exception)e.Result;
                mStatusMsg.Text = "Lỗi khởi tạo dữ liệu";
                mStatusMsg.Image = global::ObsaNor.Properties.Resources.alert2;
                DialogResult result = MessageBox.Show(string.Format("Lỗi: {0}{1}Quý khách vui lòng cài đặt và sử dụng trình ký PC-Sign của VGCA (http://pki.example/Install) trước khi kí file", ex.Message, Environment.NewLine), "Lỗi khởi tạo dữ liệu!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            this.mCbbCertificates.Enabled = true;
            // Fills the list directly because no DropDown event has fired yet.
            this.mCbbCertificates_DropDown(null,null);
            // With, for example, three listed certificates the index becomes 0, which raises
            // SelectedIndexChanged and starts CheckCert for the first one; with none it stays at
            // -1 and no check starts.
            this.mCbbCertificates.SelectedIndex = this.mCbbCertificates.Items.Count == 0 ? -1 : 0;
        }

        private void InitLibKey()
        {
            if (this.backgroundWorkerInitLibKey.IsBusy)
                return;

            this.backgroundWorkerInitLibKey.RunWorkerAsync();
        }

        /// <summary>
        /// Cancellation is checked only on entry. The progress-0 report carries no weight because
        /// ProgressChanged acts only on 100.
        /// </summary>
        private void backgroundWorkerCheckCert_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (this.backgroundWorkerCheckCert.CancellationPending)
            {
                e.Cancel = true;
                this.backgroundWorkerCheckCert.ReportProgress(0, "Đã hủy");
                return;
            }

            try
            {
                // TextChanged nulls mCertInfo when the selection is cleared. This turns that case
                // into a reported error instead of a null dereference.
                if (this.mCertInfo == null)
                    throw new Exception("Lỗi giải mã thông tin chứng thư (Chưa khởi tạo)");

                CertChecker checker = new CertChecker(this.mCertInfo.X509, DateTime.Now, true, false, null);
                checker.OnlineCheckingAllowed = mConfig.AllowedOnlineCheckingCert;
                checker.CheckingViaOcsp = mConfig.AllowedOCSPForCheckingSigningCert;
                checker.AdditionalCRLs = mConfig.AdditionalCrls;
                // With auto-detect, the system proxy becomes the process-wide WebRequest default,
                // filled with default network credentials when it has none. Otherwise only this
                // checker gets the configured proxy.
                if (mConfig.UsedProxy)
                {
                    if (mConfig.AutoDetectProxy)
                    {
                        IWebProxy proxy = WebRequest.GetSystemWebProxy();
                        if (proxy.Credentials == null)
                            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                        WebRequest.DefaultWebProxy = proxy;
                    }
                    else
                        checker.Proxy = mConfig.Proxy;
                }
                CertCheckResult result = checker.Check();

                // Every rejected result throws a message that the catch below reports as progress
                // 100 with an Exception. ProgressChanged then disables signing.
                switch (result)
                {
                    case CertCheckResult.CERT_INVALID:
                        throw new Exception("Chứng thư không hợp lệ");
                    case CertCheckResult.CERT_NO_MATCH_POLICIES:
                        throw new Exception("Chứng thư không hợp lệ hoặc không được chấp nhận");
                    case CertCheckResult.CERT_NO_MATCH_REQUIREMENTS:
                        throw new Exception("Chứng thư không thỏa mãn yêu cầu");
                    case CertCheckResult.CERT_NOT_DATE_VALID:
                        throw new Exception("Chứng thư chưa có hiệu lực hoặc đã hết hiệu lực");
                    case CertCheckResult.CERT_NOT_FOUND:
                        throw new Exception("Không tìm thấy chứng thư số");
                    case CertCheckResult.CERT_NOT_SUPPORTED_ON_SERVER:
                        throw new Exception("Không hỗ trợ kiểm tra chứng thư số");
                    case CertCheckResult.CERT_OFFLINE:
                        throw new Exception("Chưa kết nối Internet hoặc không thể kết nối đến máy chủ CRL, OCSP");
                    case CertCheckResult.CERT_QUESTIONABLE:
                        throw new Exception("Chứng thư không rõ nguồn gốc");
                    case CertCheckResult.CERT_REVOKED:
                        throw new Exception("Chứng thư đã bị thu hồi");
                    case CertCheckResult.CERT_UNTRUSTED:
                        throw new Exception("Chứng thư không được tin tưởng");
                    case CertCheckResult.CERT_VALID:
                        this.backgroundWorkerCheckCert.ReportProgress(100, "Hoàn tất");
                        break;
                    default:
                        // Any result not listed reports 100 with a null state, which
                        // ProgressChanged handles like a valid certificate.
                        this.backgroundWorkerCheckCert.ReportProgress(100);
                        break;
                }
            }
            catch (Exception ex)
            {
                this.backgroundWorkerCheckCert.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread. State null or a string means the check passed and signing is
        /// enabled; an Exception shows its message in red and keeps signing disabled.
        /// </summary>
        private void backgroundWorkerCheckCert_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                if (e.UserState == null)
                {
                    this.mLbStatusCert.Text = "Kiểm tra chứng thư: Hợp lệ";
                    this.mLbStatusCert.ForeColor = Color.Black;
                    this.mToolTip.SetToolTip(this.mPicStatusCert, "Chứng thư hợp lệ, có thể ký văn bản");
                    this.mToolTip.ToolTipIcon = ToolTipIcon.Info;
                    this.mBtnSign.Enabled = true;
                    this.mStatusMsg.Text = "Sẵn sàng ký văn bản...";
                    this.mPicStatusCert.Image = global::ObsaNor.Properties.Resources.ok16;

                    this.mBtnSign.Enabled = true;
                    this.mCheckCertStatus = true;
                }
                else if (e.UserState is string)
                {
                    this.mLbStatusCert.Text = string.Format("Kiểm tra chứng thư: {0}", (string)e.UserState);
                    this.mLbStatusCert.ForeColor = Color.Black;
                    this.mToolTip.SetToolTip(this.mPicStatusCert, (string)e.UserState);
                    this.mToolTip.ToolTipIcon = ToolTipIcon.Info;
                    this.mBtnSign.Enabled = true;
                    this.mStatusMsg.Text = (string)e.UserState;
                    this.mPicStatusCert.Image = global::ObsaNor.Properties.Resources.ok16;

                    this.mBtnSign.Enabled = true;
                    this.mCheckCertStatus = true;
                }
                else if (e.UserState is Exception)
                {
                    Exception ex = e.UserState as Exception;
                    this.mLbStatusCert.Text = string.Format("Kiểm tra chứng thư: {0}", ex.Message);
                    this.mLbStatusCert.ForeColor = System.Drawing.Color.Red;
                    this.mToolTip.SetToolTip(this.mPicStatusCert, ex.Message);
                    this.mToolTip.ToolTipIcon = ToolTipIcon.Warning;
                    this.mBtnSign.Enabled = false;
                    this.mStatusMsg.Text = "Lỗi: " + ex.Message;
                    this.mToolTip.SetToolTip(this.mStatusMsg, this.mStatusMsg.Text);
                    this.mToolTip.ToolTipIcon = ToolTipIcon.Warning;
                    this.mPicStatusCert.Image = global::ObsaNor.Properties.Resources.alert2;

                    this.mCheckCertStatus = false;
                }
            }
        }

        /// <summary>
        /// Re-enables the list and detaches the handlers that CheckCert attached. This keeps the
        /// next CheckCert from stacking a second set.
        /// </summary>
        private void backgroundWorkerCheckCert_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.mCbbCertificates.Enabled = true;
            this.backgroundWorkerCheckCert.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckCert_DoWork);
            this.backgroundWorkerCheckCert.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerCheckCert_ProgressChanged);
            this.backgroundWorkerCheckCert.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckCert_RunWorkerCompleted);
            // With a single candidate, signing starts automatically. If the check failed, SignPdf
            // stops at its mCheckCertStatus test and shows the error.
            if (this.mCbbCertificates.Items.Count == 1)
                this.mBtnSign_Click(null, null);
        }

        /// <summary>
        /// A second call while a check is running is ignored. The new selection is then not checked
        /// until another selection change.
        /// </summary>
        private void CheckCert()
        {
            if (this.backgroundWorkerCheckCert.IsBusy)
                return;
            Application.DoEvents();
            // Handlers are attached per run; see the completion handler for their removal.
            this.backgroundWorkerCheckCert.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCheckCert_DoWork);
            this.backgroundWorkerCheckCert.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerCheckCert_ProgressChanged);
            this.backgroundWorkerCheckCert.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCheckCert_RunWorkerCompleted);
            this.backgroundWorkerCheckCert.RunWorkerAsync();

            // These UI updates follow RunWorkerAsync but still land before any result. Progress
            // events are posted to this UI thread, which is busy until this method returns.
            this.mPicStatusCert.Image = Properties.Resources.loading2;
            this.mStatusMsg.Text = "Đang kiểm tra chứng thư, vui lòng chờ trong giây lát ...";
            this.mBtnSign.Enabled = false;
            this.mCbbCertificates.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the list from the store each time it is called. Only certificates whose key
        /// usage includes NonRepudiation are added, so signing-only certificates appear and others
        /// are skipped.
        /// </summary>
        private void mCbbCertificates_DropDown(object sender, EventArgs e)
        {
            this.mCbbCertificates.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Enumerator x509Enumerator = store.Certificates.GetEnumerator();
            while (x509Enumerator.MoveNext())
            {
                CertInfo tmpCertInfo = new CertInfo(x509Enumerator.Current);
                if ((tmpCertInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                {
                    int index = this.mCbbCertificates.Items.Add(tmpCertInfo);
                }
            }
            store.Close();
        }

        /// <summary>
        /// Shows the standard certificate viewer for the selected certificate. Any failure is
        /// ignored and leaves the form unchanged.
        /// </summary>
        private void mLbExportCert_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (this.mCertInfo != null)
                {
                    X509Certificate2UI.DisplayCertificate(this.mCertInfo.X509, this.Handle);
                }
            }
            catch
            {
            }
        }

        private void mCbbCertificates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.mCbbCertificates.SelectedItem == null)
                return;
            this.mLbStatusCert.Visible = true;
            this.mLbSubjectName.Visible = true;
            this.mLbIssuerName.Visible = true;
            this.mLbExportCert.Visible = true;
            this.mLbValidateCert.Visible = true;
            this.mLbFailCert.Visible = false;
            // SelectedItem holds the CertInfo objects added by the DropDown handler. Every later
            // step (labels, check, signing) reads this field.
            this.mCertInfo = this.mCbbCertificates.SelectedItem as CertInfo;
            this.mLbIssuerName.Text = string.Format("Tổ chức cấp: {0}", this.mCertInfo.IssuerName);
            this.mLbSubjectName.Text = string.Format("Cá nhân: {0}", this.mCertInfo.ToString());
            this.mLbValidateCert.Text = string.Format("Hiệu lực: Từ {0} đến {1}",this.mCertInfo.X509.NotBefore.ToString("dd/MM/yyyy"),this.mCertInfo.X509.NotAfter.ToString("dd/MM/yyyy"));
            this.mPicStatusCert.Image = global::ObsaNor.Properties.Resources.loading2;
            CheckCert();
        }

        private void mCbbCertificates_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.mCbbCertificates.Text))
            {
                this.mCertInfo = null;
                this.mPicStatusCert.Image = global::ObsaNor.Properties.Resources.alert2;
                this.mToolTip.SetToolTip(this.mPicStatusCert, "Chưa chọn chứng thư");
                this.mToolTip.ToolTipIcon = ToolTipIcon.Warning;
                this.mStatusMsg.Text = "Chưa chọn chứng thư";
            }
        }

        /// <summary>
        /// Wired to the combo box's DropDown event in InitializeComponent; it only forwards to the
        /// list-building handler.
        /// </summary>
        private void mCbbCertificates_DropDown_1(object sender, EventArgs e)
        {
            this.mCbbCertificates_DropDown(null,null);
        }

        private void mBtnConfig_Click(object sender, EventArgs e)
        {
            FormConfig dlg = new FormConfig();
            DialogResult res = dlg.ShowDialog(this);
            // A new CryptoConfig replaces the old one whatever the dialog returned. Later checks
            // and signing read the new instance, but a check already run is not repeated.
            this.mConfig = new CryptoConfig();
        }

        private void mBtnCancelSign_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mBtnSign_Click(object sender, EventArgs e)
        {
            this.SignPdf();
        }

        private void FormSignMsg_Shown(object sender, EventArgs e)
        {
            this.InitLibKey();
        }

        /// <summary>
        /// Builds the CMS signature in several steps. Decode the payload, pass it through
        /// SignUtils.SignMessage, build signed attributes with iTextSharp, sign them with the
        /// certificate's key, then encode the result with an optional timestamp. Each step's
        /// failure is wrapped and shown in the status bar.
        /// </summary>
        private void SignPdf()
        {
            if (this.backgroundWorkerCheckCert.IsBusy)
            {
                mStatusMsg.Text = "Chương trình chưa khởi tạo xong! Vui lòng chờ trong giây lát rồi mới thực hiện bước này...";
                return;
            }
            // TopMost is cleared for the duration of signing and restored in finally, so windows
            // opened while signing are not kept behind this form.
            this.TopMost = false;
            this.mBtnSign.Enabled = false;
            this.mErrorDescription = "";
            this.mSignature = "";
            byte[] byteArray = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                mStatusMsg.Text = "Chọn khóa bí mật để ký...";
                // Blocks signing when the last check failed or never ran. The automatic sign after
                // a single-certificate check reaches this test too.
                if (!this.mCheckCertStatus)
                    throw new Exception("Chứng thư không hợp lệ!");
           
                try
                {
                    byteArray = Convert.FromBase64String(this.base64Content);
                }
                catch (Exception ex)
                {
                    throw new Exception("Nội dung ký không đúng định dạng", ex);
                }

                byte[] cert = null;
                try
                {
                    // The returned bytes are used below as the content digest for the signed
                    // attributes. The same array must be passed to GetEncodedPKCS7 so the encoded
                    // attributes match those that were signed.
                    cert = SignUtils.SignMessage(byteArray);
                }
                catch (Exception ex)
                {
                    throw new Exception("Nội dung ký không đúng định dạng", ex);
                }

                try
                {
                    //iTextSharp
                    var bcParser = new Org.BouncyCastle.X509.X509CertificateParser();
                    // The chain holds only the signer certificate, converted from its DER bytes
                    // into the BouncyCastle type PdfPKCS7 expects.
                    var chain = new Org.BouncyCastle.X509.X509Certificate[] { bcParser.ReadCertificate(this.mCertInfo.X509.RawData) };

                    // No private key is given because the signature value is produced externally
                    // and supplied through SetExternalDigest.
                    PdfPKCS7 sgn = new PdfPKCS7(null, chain, "SHA256", false);

                    // Captured once because the signing time is part of the signed attributes.
                    // GetEncodedPKCS7 must rebuild them with this same value or the signature
                    // would not match.
                    DateTime originerTimeToSigned = DateTime.UtcNow;
                    byte[] sh = sgn.getAuthenticatedAttributeBytes(cert, originerTimeToSigned, null, null, CryptoStandard.CMS);

                    X509Certificate2Signature signature = new X509Certificate2Signature(this.mCertInfo.X509, "SHA-256");

                    // Signs the DER-encoded signed attributes with SHA-256 using the private key
                    // of the selected store certificate.
                    byte[] signed = signature.Sign(sh);

                    // Supplies the signature value and the key's encryption algorithm name, which
                    // PdfPKCS7 cannot learn without a key.
                    sgn.SetExternalDigest(signed, null, signature.GetEncryptionAlgorithm());

                    ITSAClient ch = null;
                    // A timestamp is requested only when timestamping is enabled and an address is
                    // set. Otherwise ch stays null and the signature carries no timestamp.
                    if (mConfig.UsedTsa)
                    {
                        if (!string.IsNullOrEmpty(mConfig.TsaAddress))
                        {
                            // No credentials are passed. The 4096 is the token size estimate and
                            // SHA-256 is the digest sent to the timestamp server.
                            ch = new TSAClientBouncyCastle(mConfig.TsaAddress, null, null, 4096, "SHA-256");
                        }
                    }

                    byte[] encodedSig = sgn.GetEncodedPKCS7(cert, originerTimeToSigned, ch, null, null, CryptoStandard.CMS);

                    //Encoding to Base64
                    mSignature = Convert.ToBase64String(encodedSig);
                    SignerCache.Save(this.mCertInfo.X509);
                }
                catch (Exception ex)
                {
                    throw new Exception("Nội dung ký không đúng định dạng", ex);
                }
                    
                mStatusMsg.Text = "Ký dữ liệu thành công";
                // When the form is shown modally, setting DialogResult closes it and returns OK.
                // The finally block still runs after this return.
                this.DialogResult = DialogResult.OK;
                return;
            }
            catch (Exception ex)
            {
                // Failures leave mSignature empty and the dialog open, so the user can choose
                // another certificate and retry.
                mStatusMsg.Text = string.Format("Lỗi: {0}", ex.Message);
                this.mToolTip.SetToolTip(this.mStatusMsg, this.mStatusMsg.Text);
                this.mToolTip.ToolTipIcon = ToolTipIcon.Warning;
                PdfSigning.ServiceHelper.LogException(ex, false);
                return;
            }
            finally
            {
                // Runs on success and failure alike, so the button is re-enabled even when the
                // form is about to close.
                this.Cursor = Cursors.Default;
                this.mBtnSign.Enabled = true;
                this.TopMost = true;
                this.Activate();
            }
        }

        /// <summary>
        /// Owns mToolTip, which is created with this container, so Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel mPanelMain;
        private System.Windows.Forms.Panel mPanelHeader;
        private System.Windows.Forms.Label mLbHeaderDesc;
        private System.Windows.Forms.TextBox mTxtHeaderInfo;
        private System.Windows.Forms.Label mLbHeaderTitle;
        private System.Windows.Forms.Button mBtnCancelSign;
        private System.Windows.Forms.Button mBtnConfig;
        private System.Windows.Forms.Button mBtnSign;
        private System.Windows.Forms.GroupBox mGrbCertificate;
        private System.Windows.Forms.PictureBox mPicStatusCert;
        private System.Windows.Forms.ToolTip mToolTip;
        private System.Windows.Forms.ComboBox mCbbCertificates;
        private System.Windows.Forms.Panel mPanelStatus;
        private System.Windows.Forms.Label mStatusMsg;
        private System.Windows.Forms.GroupBox mGrbCertInfo;
        private System.Windows.Forms.Label mLbFailCert;
        private System.Windows.Forms.Label mLbStatusCert;
        private System.Windows.Forms.Label mLbValidateCert;
        private System.Windows.Forms.Label mLbIssuerName;
        private System.Windows.Forms.Label mLbSubjectName;
        private System.Windows.Forms.LinkLabel mLbExportCert;

        /// <summary>
        /// Disposes the container (and with it the tooltip) before the base form releases its
        /// controls.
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
        /// Designer layout. The sign button starts disabled and is the AcceptButton, so Enter
        /// triggers signing once a check has passed. The cancel button returns Cancel, and the
        /// Shown event starts the license worker.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSignMsg));
            this.mPanelMain = new System.Windows.Forms.Panel();
            this.mPanelHeader = new System.Windows.Forms.Panel();
            this.mLbHeaderDesc = new System.Windows.Forms.Label();
            this.mTxtHeaderInfo = new System.Windows.Forms.TextBox();
            this.mLbHeaderTitle = new System.Windows.Forms.Label();
            this.mBtnCancelSign = new System.Windows.Forms.Button();
            this.mBtnConfig = new System.Windows.Forms.Button();
            this.mBtnSign = new System.Windows.Forms.Button();
            this.mGrbCertificate = new System.Windows.Forms.GroupBox();
            this.mGrbCertInfo = new System.Windows.Forms.GroupBox();
            this.mLbFailCert = new System.Windows.Forms.Label();
            this.mLbStatusCert = new System.Windows.Forms.Label();
            this.mLbValidateCert = new System.Windows.Forms.Label();
            this.mLbIssuerName = new System.Windows.Forms.Label();
            this.mLbSubjectName = new System.Windows.Forms.Label();
            this.mLbExportCert = new System.Windows.Forms.LinkLabel();
            this.mPicStatusCert = new System.Windows.Forms.PictureBox();
            this.mCbbCertificates = new System.Windows.Forms.ComboBox();
            this.mPanelStatus = new System.Windows.Forms.Panel();
            this.mStatusMsg = new System.Windows.Forms.Label();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mPanelMain.SuspendLayout();
            this.mPanelHeader.SuspendLayout();
            this.mGrbCertificate.SuspendLayout();
            this.mGrbCertInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPicStatusCert)).BeginInit();
            this.mPanelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // mPanelMain
            // 
            this.mPanelMain.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.mPanelMain.BackColor = System.Drawing.SystemColors.Control;
            this.mPanelMain.Controls.Add(this.mPanelHeader);
            this.mPanelMain.Controls.Add(this.mBtnCancelSign);
            this.mPanelMain.Controls.Add(this.mBtnConfig);
            this.mPanelMain.Controls.Add(this.mBtnSign);
            this.mPanelMain.Controls.Add(this.mGrbCertificate);
            this.mPanelMain.Controls.Add(this.mPanelStatus);
            this.mPanelMain.Location = new System.Drawing.Point(12, 12);
            this.mPanelMain.Name = "mPanelMain";
            this.mPanelMain.Size = new System.Drawing.Size(586, 324);
            this.mPanelMain.TabIndex = 0;
            // 
            // mPanelHeader
            // 
            this.mPanelHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.mPanelHeader.Controls.Add(this.mLbHeaderDesc);
            this.mPanelHeader.Controls.Add(this.mTxtHeaderInfo);
            this.mPanelHeader.Controls.Add(this.mLbHeaderTitle);
            this.mPanelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.mPanelHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.mPanelHeader.Location = new System.Drawing.Point(0, 0);
            this.mPanelHeader.Name = "mPanelHeader";
            this.mPanelHeader.Size = new System.Drawing.Size(586, 55);
            this.mPanelHeader.TabIndex = 25;
            // 
            // mLbHeaderDesc
            // 
            this.mLbHeaderDesc.AutoSize = true;
            this.mLbHeaderDesc.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.mLbHeaderDesc.Location = new System.Drawing.Point(13, 35);
            this.mLbHeaderDesc.Name = "mLbHeaderDesc";
            this.mLbHeaderDesc.Size = new System.Drawing.Size(248, 13);
            this.mLbHeaderDesc.TabIndex = 3;
            this.mLbHeaderDesc.Text = "";
            // 
            // mTxtHeaderInfo
            // 
            this.mTxtHeaderInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTxtHeaderInfo.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.mTxtHeaderInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mTxtHeaderInfo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.mTxtHeaderInfo.Location = new System.Drawing.Point(16, 35);
            this.mTxtHeaderInfo.Name = "mTxtHeaderInfo";
            this.mTxtHeaderInfo.ReadOnly = true;
            this.mTxtHeaderInfo.Size = new System.Drawing.Size(565, 13);
            this.mTxtHeaderInfo.TabIndex = 2;
            // 
            // mLbHeaderTitle
            // 
            this.mLbHeaderTitle.AutoSize = true;
            this.mLbHeaderTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.mLbHeaderTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.mLbHeaderTitle.Location = new System.Drawing.Point(12, 8);
            this.mLbHeaderTitle.Name = "mLbHeaderTitle";
            this.mLbHeaderTitle.Size = new System.Drawing.Size(257, 20);
            this.mLbHeaderTitle.TabIndex = 0;
            this.mLbHeaderTitle.Text = "";
            // 
            // mBtnCancelSign
            // 
            this.mBtnCancelSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mBtnCancelSign.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mBtnCancelSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mBtnCancelSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mBtnCancelSign.Location = new System.Drawing.Point(466, 245);
            this.mBtnCancelSign.Name = "mBtnCancelSign";
            this.mBtnCancelSign.Size = new System.Drawing.Size(88, 28);
            this.mBtnCancelSign.TabIndex = 22;
            this.mBtnCancelSign.Text = "";
            this.mBtnCancelSign.UseVisualStyleBackColor = true;
            this.mBtnCancelSign.Click += new System.EventHandler(this.mBtnCancelSign_Click);
            // 
            // mBtnConfig
            // 
            this.mBtnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mBtnConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mBtnConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mBtnConfig.Location = new System.Drawing.Point(16, 245);
            this.mBtnConfig.Name = "mBtnConfig";
            this.mBtnConfig.Size = new System.Drawing.Size(88, 28);
            this.mBtnConfig.TabIndex = 23;
            this.mBtnConfig.Text = "";
            this.mBtnConfig.UseVisualStyleBackColor = true;
            this.mBtnConfig.Click += new System.EventHandler(this.mBtnConfig_Click);
            // 
            // mBtnSign
            // 
            this.mBtnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mBtnSign.Enabled = false;
            this.mBtnSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.mBtnSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.mBtnSign.Location = new System.Drawing.Point(219, 242);
            this.mBtnSign.Name = "mBtnSign";
            this.mBtnSign.Size = new System.Drawing.Size(132, 35);
            this.mBtnSign.TabIndex = 24;
            this.mBtnSign.Text = "";
            this.mBtnSign.UseVisualStyleBackColor = true;
            this.mBtnSign.Click += new System.EventHandler(this.mBtnSign_Click);
            // 
            // mGrbCertificate
            // 
            this.mGrbCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGrbCertificate.Controls.Add(this.mGrbCertInfo);
            this.mGrbCertificate.Controls.Add(this.mPicStatusCert);
            this.mGrbCertificate.Controls.Add(this.mCbbCertificates);
            this.mGrbCertificate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mGrbCertificate.Location = new System.Drawing.Point(16, 60);
            this.mGrbCertificate.Name = "mGrbCertificate";
            this.mGrbCertificate.Size = new System.Drawing.Size(538, 172);
            this.mGrbCertificate.TabIndex = 21;
            this.mGrbCertificate.TabStop = false;
            this.mGrbCertificate.Text = "";
            // 
            // mGrbCertInfo
            // 
            this.mGrbCertInfo.Controls.Add(this.mLbFailCert);
            this.mGrbCertInfo.Controls.Add(this.mLbStatusCert);
            this.mGrbCertInfo.Controls.Add(this.mLbValidateCert);
            this.mGrbCertInfo.Controls.Add(this.mLbIssuerName);
            this.mGrbCertInfo.Controls.Add(this.mLbSubjectName);
            this.mGrbCertInfo.Controls.Add(this.mLbExportCert);
            this.mGrbCertInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mGrbCertInfo.Location = new System.Drawing.Point(11, 56);
            this.mGrbCertInfo.Name = "mGrbCertInfo";
            this.mGrbCertInfo.Size = new System.Drawing.Size(480, 105);
            this.mGrbCertInfo.TabIndex = 4;
            this.mGrbCertInfo.TabStop = false;
            this.mGrbCertInfo.Text = "";
            // 
            // mLbFailCert
            // 
            this.mLbFailCert.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLbFailCert.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mLbFailCert.Location = new System.Drawing.Point(3, 16);
            this.mLbFailCert.Name = "mLbFailCert";
            this.mLbFailCert.Size = new System.Drawing.Size(474, 86);
            this.mLbFailCert.TabIndex = 2;
            this.mLbFailCert.Text = "";
            this.mLbFailCert.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mLbStatusCert
            // 
            this.mLbStatusCert.AutoEllipsis = true;
            this.mLbStatusCert.Location = new System.Drawing.Point(12, 74);
            this.mLbStatusCert.Name = "mLbStatusCert";
            this.mLbStatusCert.Size = new System.Drawing.Size(356, 13);
            this.mLbStatusCert.TabIndex = 1;
            this.mLbStatusCert.Text = "";
            // 
            // mLbValidateCert
            // 
            this.mLbValidateCert.AutoSize = true;
            this.mLbValidateCert.Location = new System.Drawing.Point(12, 55);
            this.mLbValidateCert.Name = "mLbValidateCert";
            this.mLbValidateCert.Size = new System.Drawing.Size(156, 13);
            this.mLbValidateCert.TabIndex = 1;
            this.mLbValidateCert.Text = "";
            // 
            // mLbIssuerName
            // 
            this.mLbIssuerName.AutoEllipsis = true;
            this.mLbIssuerName.Location = new System.Drawing.Point(13, 35);
            this.mLbIssuerName.Name = "mLbIssuerName";
            this.mLbIssuerName.Size = new System.Drawing.Size(355, 13);
            this.mLbIssuerName.TabIndex = 1;
            this.mLbIssuerName.Text = "";
            // 
            // mLbSubjectName
            // 
            this.mLbSubjectName.AutoEllipsis = true;
            this.mLbSubjectName.Location = new System.Drawing.Point(13, 16);
            this.mLbSubjectName.Name = "mLbSubjectName";
            this.mLbSubjectName.Size = new System.Drawing.Size(304, 15);
            this.mLbSubjectName.TabIndex = 1;
            this.mLbSubjectName.Text = "";
            // 
            // mLbExportCert
            // 
            this.mLbExportCert.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mLbExportCert.AutoSize = true;
            this.mLbExportCert.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mLbExportCert.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.mLbExportCert.Location = new System.Drawing.Point(415, 16);
            this.mLbExportCert.Name = "mLbExportCert";
            this.mLbExportCert.Size = new System.Drawing.Size(48, 13);
            this.mLbExportCert.TabIndex = 0;
            this.mLbExportCert.TabStop = true;
            this.mLbExportCert.Text = "";
            this.mLbExportCert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mLbExportCert_LinkClicked);
            // 
            // mPicStatusCert
            // 
            this.mPicStatusCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mPicStatusCert.Image = global::ObsaNor.Properties.Resources.alert2;
            this.mPicStatusCert.Location = new System.Drawing.Point(497, 26);
            this.mPicStatusCert.Name = "mPicStatusCert";
            this.mPicStatusCert.Size = new System.Drawing.Size(24, 24);
            this.mPicStatusCert.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mPicStatusCert.TabIndex = 2;
            this.mPicStatusCert.TabStop = false;
            this.mToolTip.SetToolTip(this.mPicStatusCert, "");
            // 
            // mCbbCertificates
            // 
            this.mCbbCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mCbbCertificates.BackColor = System.Drawing.SystemColors.Control;
            this.mCbbCertificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mCbbCertificates.FormattingEnabled = true;
            this.mCbbCertificates.Location = new System.Drawing.Point(11, 29);
            this.mCbbCertificates.Name = "mCbbCertificates";
            this.mCbbCertificates.Size = new System.Drawing.Size(480, 21);
            this.mCbbCertificates.TabIndex = 0;
            this.mCbbCertificates.DropDown += new System.EventHandler(this.mCbbCertificates_DropDown_1);
            this.mCbbCertificates.SelectedIndexChanged += new System.EventHandler(this.mCbbCertificates_SelectedIndexChanged);
            this.mCbbCertificates.TextChanged += new System.EventHandler(this.mCbbCertificates_TextChanged);
            // 
            // mPanelStatus
            // 
            this.mPanelStatus.BackColor = System.Drawing.SystemColors.Info;
            this.mPanelStatus.Controls.Add(this.mStatusMsg);
            this.mPanelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mPanelStatus.Location = new System.Drawing.Point(0, 295);
            this.mPanelStatus.Name = "mPanelStatus";
            this.mPanelStatus.Size = new System.Drawing.Size(586, 29);
            this.mPanelStatus.TabIndex = 26;
            // 
            // mStatusMsg
            // 
            this.mStatusMsg.AutoEllipsis = true;
            this.mStatusMsg.Location = new System.Drawing.Point(13, 8);
            this.mStatusMsg.Name = "mStatusMsg";
            this.mStatusMsg.Size = new System.Drawing.Size(373, 16);
            this.mStatusMsg.TabIndex = 0;
            this.mStatusMsg.Text = "";
            // 
            // mToolTip
            // 
            this.mToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // FormSignMsg
            // 
            this.AcceptButton = this.mBtnSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(611, 351);
            this.Controls.Add(this.mPanelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(627, 390);
            this.Name = "FormSignMsg";
            this.Text = "";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Shown += new System.EventHandler(this.FormSignMsg_Shown);
            this.mPanelMain.ResumeLayout(false);
            this.mPanelHeader.ResumeLayout(false);
            this.mPanelHeader.PerformLayout();
            this.mGrbCertificate.ResumeLayout(false);
            this.mGrbCertInfo.ResumeLayout(false);
            this.mGrbCertInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPicStatusCert)).EndInit();
            this.mPanelStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
