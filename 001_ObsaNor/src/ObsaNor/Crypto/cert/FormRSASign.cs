/*
 * Lets the user pick a non-repudiation certificate from the current user's personal store, checks
 * its status on a background worker, and then RSA-signs a precomputed hash passed in through
 * RSAParameter. When the form is shown, the store is loaded and the first match is selected, which
 * triggers the status check. The check's outcome enables or disables the sign button, with a
 * 10-second delay in one configuration. Every exit path leaves an RSAResult in signResult for the
 * caller: status 0 on success, 501 when signing throws, 502 when no certificate is chosen, and 503
 * on cancel or close.
 */
namespace ObsaNor.Crypto.cert
{
    using System;
    using System.ComponentModel;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using Org.BouncyCastle.X509;
    using PdfSigning;
    using VELTARA.Config;
    using VGCACrypto;
    using ObsaNor;
    using ObsaNor.Properties;
    using ObsaNor.Services;

    public class FormRSASign : Form
    {
        /// <summary>
        /// Reused for every status check. Its handlers are attached in CheckStatusCert and detached
        /// when the run completes, so each run has exactly one subscriber of each kind.
        /// </summary>
        private readonly BackgroundWorker worker_check_cert = new BackgroundWorker();

        /// <summary>
        /// Replaced by the constructor argument. Supplies the base64 hash, the hash algorithm, and
        /// the optional SignerInfo filter used by LoadCertificate.
        /// </summary>
        private RSAParameter rsa_params = new RSAParameter();

        /// <summary>
        /// The certificate currently selected in the combo box. The worker thread reads it during
        /// the check, and the sign button uses it.
        /// </summary>
        private VGCACrypto.CertInfo signerCert;

        private CryptoConfig cfg;
        /// <summary>
        /// The result handed back to the caller. It stays null until a button handler or
        /// FormClosing assigns it.
        /// </summary>
        private RSAResult signResult;
        private IContainer components;
        private ComboBox cboSignCert;
        private Label label2;
        private GroupBox groupInformation;
        private Label lblX509Expired;
        private Label lblX509Eff;
        private Label lblX509SN;
        private Label lblX509IssuerName;
        private Label lblX509SubjectName;
        private Label lblNameInfo;
        private Label lblSerialInfo;
        private Label lblIssuerInfo;
        private Label lblEffectiveInfo;
        private Label lblExpiredInfo;
        private Label lblStatusInfo;
        private Label lblX509Status;
        private Button btnPdfSign;
        private Button btnCancel;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        private PictureBox picStatus;
        private ToolTip toolTip1;
        /// <summary>
        /// True after a check passes (with or without an OCSP warning), false after it fails.
        /// </summary>
        private bool cert_status;
        /// <summary>
        /// Its 10000 ms interval delays re-enabling the sign button in ResetOnlineCheckTimer.
        /// </summary>
        private Timer timer1;
        private Label lx509NoSelected;

#pragma warning disable IDE1006 // Naming Styles
        #region " Khai báo biến "

#pragma warning restore IDE1006 // Naming Styles
        public FormRSASign(RSAParameter prms)
        {
            // Must run first because it creates the controls that the following lines use.
            this.InitializeComponent();
            this.Text = string.Format(Language.signng_key_su_dung_chu_ky_so_cua_ng, ServiceHelper.SecondaryLabel);
            this.cfg = new CryptoConfig();
            this.rsa_params = prms;

            this.worker_check_cert.WorkerReportsProgress = true;
            this.worker_check_cert.WorkerSupportsCancellation = true;
            // The combo stays disabled until the Shown handler enables it.
            this.cboSignCert.Enabled = false;
        }

        public CertInfo SelectedCert
        {
            get
            {
                return this.signerCert;
            }
        }

        /// <summary>
        /// After the form closes this is never null, because FormClosing fills in a 503 result if
        /// nothing else was set.
        /// </summary>
        public RSAResult SignResult
        {
            get
            {
                return this.signResult;
            }
        }

        #endregion " Khai báo biến "

        #region " Hàm nội bộ "

        /// <summary>
        /// Runs on the worker thread. It reports only through ReportProgress, and the UI thread
        /// applies the result in worker_check_cert_ProgressChanged. Each status that should block
        /// signing becomes an exception, and the catch forwards it as progress 100 with the
        /// exception as UserState.
        /// </summary>
        private void worker_check_cert_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.worker_check_cert.CancellationPending)
            {
                e.Cancel = true;
                // Progress 0 is ignored by the ProgressChanged handler, so a cancellation changes
                // nothing on screen.
                this.worker_check_cert.ReportProgress(0, Language.user_cancel);
            }
            else
            {
                try
                {
                    if (this.signerCert == null)
                    {
                        throw new Exception(Language.cert_invalid);
                    }

                    // Step 1 - Check online
                    var rootCertBytes = this.signerCert.X509.RawData;
                    // The certificate is re-parsed into a BouncyCastle object because CertChecker
                    // takes that type rather than the .NET X509Certificate2.
                    var parser = new X509CertificateParser();
                    var x509Cert = parser.ReadCertificate(rootCertBytes);
                    // The online, OCSP and extra-CRL options all come from CryptoConfig, so what
                    // gets checked depends on that configuration.
                    var status = new CertChecker(x509Cert, DateTime.Now, true, true)
                    {
                        OnlineCheckingAllowed = this.cfg.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = this.cfg.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = this.cfg.AdditionalCrls,
                    }.Verify();

                    switch (status)
                    {
                        case CertStatus.CertStatusRevoked:
                            {
                                throw new Exception(Language.cert_revoked);
                            }

                        case CertStatus.CertStatusRevokedCA:
                            {
                                throw new Exception(Language.cert_ca_revoked);
                            }

                        case CertStatus.CertStatusExpired:
                            {
                                throw new Exception(Language.cert_expired);
                            }

                        case CertStatus.CertStatusNotYetValid:
                            {
                                throw new Exception(Language.cert_future);
                            }

                        case CertStatus.CertStatusChainEmpty:
                            {
                                throw new Exception(Language.cert_empty);
                            }

                        case CertStatus.CertStatusInvalidChain:
                            {
                                throw new Exception(Language.cert_chain_invalid);
                            }

                        case CertStatus.CertStatusUntrusted:
                            {
                                throw new Exception(Language.cert_not_trusted);
                            }

                        case CertStatus.CertStatusInvalidSignature:
                            {
                                throw new Exception(Language.cert_sign_invalid);
                            }

                        case CertStatus.CertStatusTimeInvalid:
                            {
                                throw new Exception(Language.cert_time_invalid);
                            }

                        case CertStatus.CertStatusGeneral:
                            {
                                throw new Exception(Language.cert_unknown_error);
                            }

                        // An OCSP failure only produces a warning string, so signing is still
                        // allowed.
                        case CertStatus.CertStatusOCSPFailed:
                            {
                                this.worker_check_cert.ReportProgress(100, Language.cert_warn_ocsp);
                                break;
                            }

                        default:
                            // Progress 100 with no UserState is the plain success case in the
                            // ProgressChanged handler.
                            this.worker_check_cert.ReportProgress(100);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    this.worker_check_cert.ReportProgress(100, ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Reads the outcome from the type of UserState. Null means passed, a string means passed
        /// with a warning shown as the text, and an Exception means failed, which disables signing
        /// and shows the message in red. Any progress value other than 100 is ignored.
        /// </summary>
        private void worker_check_cert_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                if (e.UserState == null)
                {
                    this.lblX509Status.Text = Language.x509_dang_kiem_tra;
                    this.lblX509Status.ForeColor = System.Drawing.Color.Black;
                    this.toolTip1.SetToolTip(this.picStatus, Language.cert_dang_kiem_tra);
                    this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
                    this.btnPdfSign.Enabled = true;
                    this.lblStatus.Text = Language.cert_context;
                    this.picStatus.Image = Resources.ok16;
                    // This may disable the button again right after the line above enables it,
                    // depending on the online-test mode.
                    this.ResetOnlineCheckTimer();
                    this.cert_status = true;
                }
                else if (e.UserState is string)
                {
                    this.lblX509Status.Text = (string)e.UserState;
                    this.lblX509Status.ForeColor = System.Drawing.Color.Black;
                    this.toolTip1.SetToolTip(this.picStatus, (string)e.UserState);
                    this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
                    this.btnPdfSign.Enabled = true;
                    this.lblStatus.Text = (string)e.UserState;
                    this.picStatus.Image = Resources.ok16;
                    this.ResetOnlineCheckTimer();
                    this.cert_status = true;
                }
                else if (e.UserState is Exception)
                {
                    var err = e.UserState as Exception;

                    this.lblX509Status.Text = err.Message;
                    this.lblX509Status.ForeColor = System.Drawing.Color.Red;
                    this.toolTip1.SetToolTip(this.picStatus, err.Message);
                    this.toolTip1.ToolTipIcon = ToolTipIcon.Warning;
                    this.btnPdfSign.Enabled = false;
                    this.lblStatus.Text = Language.cert_invalid + err.Message;
                    this.picStatus.Image = Resources.alert2;
                    this.cert_status = false;
                }
            }
        }

        /// <summary>
        /// Re-enables certificate selection and unhooks the three handlers. Without the unhooking,
        /// the next CheckStatusCert would add a second set, and each event would be handled twice.
        /// </summary>
        private void worker_check_cert_OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.cboSignCert.Enabled = true;
            this.worker_check_cert.DoWork -= this.worker_check_cert_DoWork;
            this.worker_check_cert.ProgressChanged -= this.worker_check_cert_ProgressChanged;
            this.worker_check_cert.RunWorkerCompleted -= this.worker_check_cert_OnRunWorkerCompleted;
        }

        /// <summary>
        /// Starts a status check unless one is already running. In that case it returns at once,
        /// and the selection that triggered it gets no check of its own.
        /// </summary>
        private void CheckStatusCert()
        {
            // add event code
            if (this.worker_check_cert.IsBusy)
            {
                return;
            }

            // Lets pending UI messages be processed before the worker starts.
            Application.DoEvents();
            this.worker_check_cert.DoWork += this.worker_check_cert_DoWork;
            this.worker_check_cert.ProgressChanged += this.worker_check_cert_ProgressChanged;
            this.worker_check_cert.RunWorkerCompleted += this.worker_check_cert_OnRunWorkerCompleted;
            this.worker_check_cert.RunWorkerAsync();
            this.picStatus.Image = Resources.loading2;
            this.lblStatus.Text = Language.kiem_tra_trang_thai_bao_mat_chung_thu_so;
            // Signing and selection stay disabled while the check runs; the ProgressChanged and
            // completion handlers turn them back on.
            this.btnPdfSign.Enabled = false;
            this.timer1.Enabled = false;
            this.cboSignCert.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the list on every drop-down. Only certificates whose key usage includes
        /// NonRepudiation are listed. When SignerInfo is set, a certificate must also match it,
        /// case-insensitively, against either its serial number or its email.
        /// </summary>
        private void LoadCertificate()
        {
            this.cboSignCert.Items.Clear();
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            // The store is opened read-only and closed after the loop.
            foreach (var cert in store.Certificates)
            {
                var info = new CertInfo(cert);

                if ((info.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(this.rsa_params.SignerInfo))
                        {
                            this.cboSignCert.Items.Add(info);
                        }
                        else if (this.rsa_params.SignerInfo.Equals(cert.SerialNumber, StringComparison.InvariantCultureIgnoreCase)
                            || this.rsa_params.SignerInfo.Equals(info.Email, StringComparison.InvariantCultureIgnoreCase))
                        {
                            var idx = this.cboSignCert.Items.Add(info);
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
            }

            store.Close();
        }

        private void ResetInfoUI()
        {
            this.lblX509IssuerName.Text = Language.s_null_;
            this.lblX509SubjectName.Text = Language.s_null_;
            this.lblX509SN.Text = Language.s_null_;
            this.lblX509Eff.Text = Language.s_null_;
            this.lblX509Expired.Text = Language.s_null_;
            this.lblX509Status.Text = Language.x509_no_selected;
        }

        /// <summary>
        /// Wired to the cancel button. It records a 503 user-cancel result before closing, so
        /// FormClosing leaves that result unchanged.
        /// </summary>
        private void btn_KyDoiTuong_ok_Click(object sender, EventArgs e)
        {
            var sig = new RSAResult
            {
                Status = 503,
                Message = Language.user_cancel,
                HashValue = this.rsa_params.HashValue,
                Signature = string.Empty,
            };

            this.signResult = sig;

            this.Close();
        }

        /// <summary>
        /// With no selection, it clears the detail labels and shows the overlay label that fills
        /// the group box. With a selection, it fills the labels from the certificate and starts the
        /// status check.
        /// </summary>
        private void cboSignCert_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboSignCert.SelectedItem == null)
            {
                this.ResetInfoUI();

                this.lx509NoSelected.Visible = true;
                this.lx509NoSelected.BringToFront();
                return;
            }

            // signerCert is updated even if the check below returns early because the worker is
            // busy.
            this.signerCert = this.cboSignCert.SelectedItem as CertInfo;
            this.lblX509IssuerName.Text = this.signerCert.IssuerName;
            this.lblX509SubjectName.Text = this.signerCert.ToString();

            this.lblX509SN.Text = this.signerCert.X509.SerialNumber.Trim();
            this.lblX509Eff.Text = this.signerCert.X509.NotBefore.ToString(Language.dinh_dang_ngay_gio);
            this.lblX509Expired.Text = this.signerCert.X509.NotAfter.ToString(Language.dinh_dang_ngay_gio);

            this.lblX509Status.Text = Language.kiem_tra_trang_thai_chung_thu_so;
            this.lx509NoSelected.Visible = false;
            this.picStatus.Image = Resources.loading2;
            this.CheckStatusCert();
        }

        private void cboCertList_DropDown(object sender, EventArgs e)
        {
            this.LoadCertificate();
        }

        /// <summary>
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, which runs the first status
        /// check without any user action.
        /// </summary>
        private void FormSignCrypto_Shown(object sender, EventArgs e)
        {
            this.cboSignCert.Enabled = true;

            this.LoadCertificate();

            if (this.cboSignCert.Items.Count > 0)
            {
                this.cboSignCert.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Signs the caller's hash with the selected certificate's key. Success sets DialogResult
        /// to OK, which closes the form when it is shown as a dialog. A failure stores a 501
        /// result, shows a message, and keeps the form open so another certificate can be tried.
        /// </summary>
        private void btn_SigningDoc_Click(object sender, EventArgs e)
        {
            if (this.signerCert != null)
            {
                try
                {
                    var signer = new RSASignature(this.signerCert.X509, this.rsa_params.HashAlg);
                    // HashValue must be base64. A malformed value throws here and is reported
                    // through the 501 path, like a signing error.
                    var bs_hash = Convert.FromBase64String(this.rsa_params.HashValue);
                    var bs_sign = signer.Sign(bs_hash);
                    // On success the signature and the certificate's DER bytes are returned as
                    // base64 next to the original hash.
                    var sig = new RSAResult
                    {
                        Status = 0,
                        Message = string.Empty,
                        HashValue = this.rsa_params.HashValue,
                        Signature = Convert.ToBase64String(bs_sign),
                        CertBase64 = Convert.ToBase64String(this.signerCert.X509.RawData),
                    };

                    this.signResult = sig;

                    this.DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    var sig = new RSAResult
                    {
                        Status = 501,
                        Message = ex.Message,
                        HashValue = this.rsa_params.HashValue,
                        Signature = string.Empty,
                    };

                    this.signResult = sig;

                    MessageBox.Show(Language.khong_the_ky_du_lieu_co_huong_dan_khac + ex.Message, ServiceHelper.SecondaryLabel);
                }
            }
            else
            {
                // Reached with no certificate chosen. It stores a 502 result but does not close
                // the form.
                var sig = new RSAResult
                {
                    Status = 502,
                    Message = Language.ban_chua_chon_chung_thu_so,
                    HashValue = this.rsa_params.HashValue,
                    Signature = string.Empty,
                };

                this.signResult = sig;
                var ret = MessageBox.Show(Language.x509_no_selected, ServiceHelper.SecondaryLabel);
            }
        }

        /// <summary>
        /// Supplies the default 503 result only when no handler has stored one, so an earlier 501
        /// or 502 survives a later close.
        /// </summary>
        private void FormSign_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.signResult == null)
            {
                // Giá trị mặc định trả về
                var sig = new RSAResult
                {
                    Status = 503,
                    Message = Language.user_cancel,
                    HashValue = this.rsa_params.HashValue,
                    Signature = string.Empty,
                };

                this.signResult = sig;
            }
        }

        #endregion " Hàm nội bộ "

        #region "** Online check timmer **"

        /// <summary>
        /// Fires once after the 10-second delay, re-enables signing, and stops itself.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.btnPdfSign.Enabled = true;
            this.timer1.Enabled = false;
        }

        /// <summary>
        /// When SecondaryLabel equals the pdf_sig_online_test resource string, signing stays
        /// disabled until timer1 ticks. In any other case it is enabled immediately and the timer
        /// is stopped.
        /// </summary>
        private void ResetOnlineCheckTimer()
        {
            if (ServiceHelper.SecondaryLabel == Language.pdf_sig_online_test)
            {
                this.timer1.Enabled = true;
                this.btnPdfSign.Enabled = false;
            }
            else
            {
                this.btnPdfSign.Enabled = true;
                this.timer1.Enabled = false;
            }
        }

        #endregion "** Online check timmer **"

        #region " Component Designer generated code "

        /// <summary>
        /// Disposes the designer container, which owns toolTip1 and timer1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event handler used above. The designer labels sit at
        /// fixed positions inside a fixed-size, non-resizable window, and the sign button is the
        /// form's AcceptButton, so Enter triggers signing when it is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRSASign));
            this.cboSignCert = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupInformation = new System.Windows.Forms.GroupBox();
            this.lblX509Expired = new System.Windows.Forms.Label();
            this.lblX509Eff = new System.Windows.Forms.Label();
            this.lblX509SN = new System.Windows.Forms.Label();
            this.lblX509IssuerName = new System.Windows.Forms.Label();
            this.lblX509SubjectName = new System.Windows.Forms.Label();
            this.lx509NoSelected = new System.Windows.Forms.Label();
            this.lblX509Status = new System.Windows.Forms.Label();
            this.lblStatusInfo = new System.Windows.Forms.Label();
            this.lblExpiredInfo = new System.Windows.Forms.Label();
            this.lblEffectiveInfo = new System.Windows.Forms.Label();
            this.lblIssuerInfo = new System.Windows.Forms.Label();
            this.lblSerialInfo = new System.Windows.Forms.Label();
            this.lblNameInfo = new System.Windows.Forms.Label();
            this.btnPdfSign = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.groupInformation.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.SuspendLayout();
            this.cboSignCert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSignCert.FormattingEnabled = true;
            this.cboSignCert.Location = new System.Drawing.Point(26, 41);
            this.cboSignCert.Name = "cboSignCert";
            this.cboSignCert.Size = new System.Drawing.Size(457, 21);
            this.cboSignCert.TabIndex = 0;
            this.cboSignCert.DropDown += new System.EventHandler(this.cboCertList_DropDown);
            this.cboSignCert.SelectedIndexChanged += new System.EventHandler(this.cboSignCert_SelectedIndexChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(165, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Chọn chứng thư số của bạn: ";
            this.groupInformation.Controls.Add(this.lx509NoSelected);
            this.groupInformation.Controls.Add(this.lblX509Status);
            this.groupInformation.Controls.Add(this.lblX509Expired);
            this.groupInformation.Controls.Add(this.lblX509Eff);
            this.groupInformation.Controls.Add(this.lblX509IssuerName);
            this.groupInformation.Controls.Add(this.lblX509SN);
            this.groupInformation.Controls.Add(this.lblX509SubjectName);
            this.groupInformation.Controls.Add(this.lblStatusInfo);
            this.groupInformation.Controls.Add(this.lblExpiredInfo);
            this.groupInformation.Controls.Add(this.lblEffectiveInfo);
            this.groupInformation.Controls.Add(this.lblIssuerInfo);
            this.groupInformation.Controls.Add(this.lblSerialInfo);
            this.groupInformation.Controls.Add(this.lblNameInfo);
            this.groupInformation.Location = new System.Drawing.Point(28, 69);
            this.groupInformation.Name = "groupInformation";
            this.groupInformation.Size = new System.Drawing.Size(500, 249);
            this.groupInformation.TabIndex = 3;
            this.groupInformation.TabStop = false;
            this.groupInformation.Text = "Thông tin chữ ký số:";
            this.lx509NoSelected.Dock = DockStyle.Fill;
            this.lx509NoSelected.Location = new System.Drawing.Point(3, 16);
            this.lx509NoSelected.Name = "lx509NoSelected";
            this.lx509NoSelected.Size = new System.Drawing.Size(494, 230);
            this.lx509NoSelected.TabIndex = 3;
            this.lx509NoSelected.Text = Language.x509_no_selected;
            this.lx509NoSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblX509Status.AutoSize = true;
            this.lblX509Status.Location = new System.Drawing.Point(126, 214);
            this.lblX509Status.Name = "lblX509Status";
            this.lblX509Status.Size = new System.Drawing.Size(191, 13);
            this.lblX509Status.TabIndex = 2;
            this.lblX509Status.Text = Language.x509_no_selected;
            this.lblX509Expired.AutoSize = true;
            this.lblX509Expired.Location = new System.Drawing.Point(126, 177);
            this.lblX509Expired.Name = "lblX509Expired";
            this.lblX509Expired.Size = new System.Drawing.Size(27, 13);
            this.lblX509Expired.TabIndex = 2;
            this.lblX509Expired.Text = Language.s_null_;
            this.lblX509Eff.AutoSize = true;
            this.lblX509Eff.Location = new System.Drawing.Point(126, 140);
            this.lblX509Eff.Name = "lblX509Eff";
            this.lblX509Eff.Size = new System.Drawing.Size(27, 13);
            this.lblX509Eff.TabIndex = 2;
            this.lblX509Eff.Text = Language.s_null_;
            this.lblX509IssuerName.AutoSize = true;
            this.lblX509IssuerName.Location = new System.Drawing.Point(126, 103);
            this.lblX509IssuerName.Name = "lblX509IssuerName";
            this.lblX509IssuerName.Size = new System.Drawing.Size(27, 13);
            this.lblX509IssuerName.TabIndex = 2;
            this.lblX509IssuerName.Text = Language.s_null_;
            this.lblX509SN.AutoSize = true;
            this.lblX509SN.Location = new System.Drawing.Point(126, 66);
            this.lblX509SN.Name = "lblX509SN";
            this.lblX509SN.Size = new System.Drawing.Size(27, 13);
            this.lblX509SN.TabIndex = 2;
            this.lblX509SN.Text = Language.s_null_;
            this.lblX509SubjectName.AutoSize = true;
            this.lblX509SubjectName.Location = new System.Drawing.Point(126, 29);
            this.lblX509SubjectName.Name = "lblX509SubjectName";
            this.lblX509SubjectName.Size = new System.Drawing.Size(27, 13);
            this.lblX509SubjectName.TabIndex = 2;
            this.lblX509SubjectName.Text = Language.s_null_;
            this.lblStatusInfo.AutoSize = true;
            this.lblStatusInfo.Location = new System.Drawing.Point(62, 214);
            this.lblStatusInfo.Name = "lblStatusInfo";
            this.lblStatusInfo.Size = new System.Drawing.Size(58, 13);
            this.lblStatusInfo.TabIndex = 1;
            this.lblStatusInfo.Text = Language.x509_status;
            this.lblExpiredInfo.AutoSize = true;
            this.lblExpiredInfo.Location = new System.Drawing.Point(68, 66);
            this.lblExpiredInfo.Name = "lblExpiredInfo";
            this.lblExpiredInfo.Size = new System.Drawing.Size(52, 13);
            this.lblExpiredInfo.TabIndex = 0;
            this.lblExpiredInfo.Text = Language.x509_expired_stt;
            this.lblEffectiveInfo.AutoSize = true;
            this.lblEffectiveInfo.Location = new System.Drawing.Point(46, 177);
            this.lblEffectiveInfo.Name = "lblEffectiveInfo";
            this.lblEffectiveInfo.Size = new System.Drawing.Size(74, 13);
            this.lblEffectiveInfo.TabIndex = 0;
            this.lblEffectiveInfo.Text = Language.x509_eff_start;
            this.lblIssuerInfo.AutoSize = true;
            this.lblIssuerInfo.Location = new System.Drawing.Point(30, 140);
            this.lblIssuerInfo.Name = "lblIssuerInfo";
            this.lblIssuerInfo.Size = new System.Drawing.Size(90, 13);
            this.lblIssuerInfo.TabIndex = 0;
            this.lblIssuerInfo.Text = Language.x509_serial_number;
            this.lblSerialInfo.AutoSize = true;
            this.lblSerialInfo.Location = new System.Drawing.Point(19, 103);
            this.lblSerialInfo.Name = "lblSerialInfo";
            this.lblSerialInfo.Size = new System.Drawing.Size(101, 13);
            this.lblSerialInfo.TabIndex = 0;
            this.lblSerialInfo.Text = Language.x509_issuer_name;
            this.lblNameInfo.AutoSize = true;
            this.lblNameInfo.Location = new System.Drawing.Point(56, 29);
            this.lblNameInfo.Name = "lblNameInfo";
            this.lblNameInfo.Size = new System.Drawing.Size(64, 13);
            this.lblNameInfo.TabIndex = 0;
            this.lblNameInfo.Text = Language.x509_subject_name;
            this.btnPdfSign.Location = new System.Drawing.Point(307, 339);
            this.btnPdfSign.Name = "btnPdfSign";
            this.btnPdfSign.Size = new System.Drawing.Size(102, 28);
            this.btnPdfSign.TabIndex = 4;
            this.btnPdfSign.Text = "Ký dữ liệu";
            this.btnPdfSign.UseVisualStyleBackColor = true;
            this.btnPdfSign.Click += new System.EventHandler(this.btn_SigningDoc_Click);
            this.btnCancel.Location = new System.Drawing.Point(440, 339);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Bỏ qua";
            this.btnCancel.UseVisualStyleBackColor = true;

            this.btnCancel.Click += new System.EventHandler(this.btn_KyDoiTuong_ok_Click);

            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});

            this.statusStrip1.Location = new System.Drawing.Point(0, 389);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(558, 22);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(16, 17);
            this.lblStatus.Text = "...";

            this.picStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picStatus.Image = global::ObsaNor.Properties.Resources.alert2;
            this.picStatus.Location = new System.Drawing.Point(495, 38);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(24, 24);
            this.picStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picStatus.TabIndex = 6;
            this.picStatus.TabStop = false;

            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);

            this.AcceptButton = this.btnPdfSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(558, 411);
            this.Controls.Add(this.picStatus);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPdfSign);
            this.Controls.Add(this.groupInformation);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboSignCert);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(574, 450);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(574, 450);
            this.Name = "FormSignCrypto";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form ký số";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSign_FormClosing);
            this.Shown += new System.EventHandler(this.FormSignCrypto_Shown);
            this.groupInformation.ResumeLayout(false);
            this.groupInformation.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion " Component Designer generated code "
    }
}
