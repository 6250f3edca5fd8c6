/*
 * Lists the current user's personal certificates that carry the non-repudiation key usage,
 * verifies the chosen one on a background worker, and signs a caller-supplied Base64 hash with it.
 * The constructor stores the request parameters. Form_Shown fills the combo box and selects the
 * first entry, and the selection handler shows the certificate details and starts VerifyCert.
 * Results come back through ProcessChanged_Verify, which enables the sign button on success.
 * btn_login_Click returns a raw signature or a PKCS#7 envelope. Each button path sets an RSAResult
 * in _SignResult, and the closing handler fills in a cancel result if none is set yet.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using iText.Signatures;
using Org.BouncyCastle.X509;
using PdfSigning;
using VELTARA.Config;
using VGCACrypto;
using VGCACrypto.Pkcs7;
using ObsaNor.Services;
using WebServiceSoapClient;
using CryptoConfig = VELTARA.Config.CryptoConfig;

namespace ObsaNor.Crypto.cert
{
    public class FormLoginIAM : Form
    {
        /// <summary>
        /// Set true when verification succeeds and false when it fails or the selection is emptied,
        /// always alongside changes to btn_login.Enabled.
        /// </summary>
        private bool _canSign;
        /// <summary>
        /// Currently selected certificate, or null when nothing is selected; read on the worker
        /// thread by DoWork_Verify and on the UI thread when signing.
        /// </summary>
        private CertInfo _certInfo;
        private CryptoConfig _CryptoConfig;
        /// <summary>
        /// Outcome exposed through SignResult; null until a button handler or FormClosingEvent
        /// assigns it.
        /// </summary>
        private RSAResult _SignResult;
        private IContainer components;
        private ComboBox cbtokens;
        private Label lblChooseCert;
        private GroupBox grpCertInfo;
        private Button btn_login;
        private Button btnBack;
        private Label lblSerialCaption;
        private Label lblNotAfterCaption;
        private Label lblNotBeforeCaption;
        private Label lblIssuerCaption;
        private Label lblSubjectCaption;
        private Label lbl_message;
        private Label lblNotAfter;
        private Label lblNotBefor;
        private Label lblIssuer;
        private Label lblSerial;
        private Label lblSubjectDN;
        private Label lblMessageCaption;
        private Label lblCannotFind;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lbStatus;
        private PictureBox picStatusCheck;
        private ToolTip toolTip1;
        /// <summary>
        /// Ten-second timer (Interval 10000) that MonitoringToken uses to keep the sign button
        /// disabled for a while after verification.
        /// </summary>
        private System.Windows.Forms.Timer monitoringTokenTimer;
        /// <summary>
        /// One worker reused across verifications; VerifyCert attaches its handlers for each run
        /// and Completed_Verify detaches them, so each run fires each handler once.
        /// </summary>
        private BackgroundWorker _worker = new BackgroundWorker();
        /// <summary>
        /// Caller's request: HashValue as Base64, HashAlg for the signer, and Encode, which chooses
        /// raw or PKCS#7 output.
        /// </summary>
        private RSAParameter _RsaParameter = new RSAParameter();

        /// <summary>
        /// Replaces the default parameter object with prms; the combo box stays disabled until
        /// Form_Shown enables it.
        /// </summary>
        public FormLoginIAM(RSAParameter prms)
        {
            InitializeComponent();
            this.Text = TitleKeys.Product;

            this._CryptoConfig = new CryptoConfig();
            _RsaParameter = prms;
            // Progress reporting must be on because every verification outcome is delivered
            // through ReportProgress rather than through the completion result.
            this._worker.WorkerReportsProgress = true;
            this._worker.WorkerSupportsCancellation = true;
            cbtokens.Enabled = false;
        }

        public CertInfo SelectedCert
        {
            get { return this._certInfo; }
        }

        public RSAResult SignResult
        {
            get { return this._SignResult; }
        }
        /// <summary>
        /// Runs on the worker thread and reports each outcome as progress 100 with a user state of
        /// null, a string or an Exception; a cancelled run reports 0, which ProcessChanged_Verify
        /// ignores.
        /// </summary>
        private void DoWork_Verify(object sender, DoWorkEventArgs e)
        {
            if (this._worker.CancellationPending)
            {
                e.Cancel = true;
                this._worker.ReportProgress(0, "Cancel");

                return;
            }
            else
            {
                try
                {
                    if (this._certInfo == null)
                    {
                        throw new Exception(TitleKeys.NotChooseCert);
                    }

                    // Re-parses the raw certificate bytes for CertChecker and checks them against
                    // the current local time; online checking, OCSP and extra CRL URLs come from
                    // the crypto config.
                    var cert = new CertChecker(new X509CertificateParser().ReadCertificate(this._certInfo.X509.RawData), DateTime.Now, true, true)
                    {
                        OnlineCheckingAllowed = _CryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = _CryptoConfig.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = _CryptoConfig.AdditionalCrls
                    };

                    int verifyStatus = cert.Verify();

                    // Only status 7 and values outside the listed cases count as success: 7
                    // reports the Verified text as a string and unlisted values report null. Every
                    // other listed status throws its message text, which the catch below turns
                    // into an Exception user state; for example, status 1 throws Expired, which
                    // shows in red and disables signing.
                    switch (verifyStatus)
                    {
                        case 8:
                            throw new Exception(TitleKeys.Unknown);
                        case 1:
                            throw new Exception(TitleKeys.Expired);
                        case 2:
                            throw new Exception(TitleKeys.NotYetValid);
                        case 6:
                            throw new Exception(TitleKeys.IssuerCertNotFound);
                        case 9:
                            throw new Exception(TitleKeys.NotValid);
                        case 3:
                            throw new Exception(TitleKeys.PathError);
                        case 10:
                            throw new Exception(TitleKeys.CrlUrlNotFound);
                        case 5:
                            throw new Exception(TitleKeys.Revoked);
                        case 11:
                            throw new Exception(TitleKeys.CheckOnlineNotAllowed);
                        case 4:
                            throw new Exception(StringResources.DecodeString(10009));
                        case 7:
                            this._worker.ReportProgress(100, TitleKeys.Verified);
                            break;
                        default:
                            this._worker.ReportProgress(100);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Reporting the exception, rather than letting it escape, keeps the error in
                    // the progress path that updates the labels; Completed_Verify does not look at
                    // errors.
                    this._worker.ReportProgress(100, ex);
                }
            }

        }

        /// <summary>
        /// Runs on the UI thread and acts only at 100 percent. A null or string state both mark the
        /// certificate as usable and differ only in the text shown; an Exception state shows its
        /// message and disables signing.
        /// </summary>
        private void ProcessChanged_Verify(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                if (e.UserState == null)
                {
                    lbl_message.Text = TitleKeys.VerifiedLocal;
                    lbl_message.ForeColor = Color.Black;

                    toolTip1.SetToolTip(picStatusCheck, TitleKeys.ClickSign);
                    toolTip1.ToolTipIcon = ToolTipIcon.Info;

                    btn_login.Enabled = true;
                    lbStatus.Text = TitleKeys.DoneVerify;
                    this.picStatusCheck.Image = Properties.Resources.ok16;
                    // MonitoringToken runs after btn_login was enabled above and may disable it
                    // again, depending on the application id.
                    MonitoringToken();
                    _canSign = true;

                }
                else if (e.UserState is string)
                {
                    lbl_message.Text = (string)e.UserState;
                    lbl_message.ForeColor = Color.Black;
                    toolTip1.SetToolTip(picStatusCheck, (string)e.UserState);

                    toolTip1.ToolTipIcon = ToolTipIcon.Info;

                    btn_login.Enabled = true;
                    lbStatus.Text = (string)e.UserState;
                    this.picStatusCheck.Image = Properties.Resources.ok16;
                    MonitoringToken();
                    _canSign = true;

                }
                else if (e.UserState is Exception)
                {
                    Exception ex = e.UserState as Exception;
                    lbl_message.ForeColor = Color.Red;
                    lbl_message.Text = ex.Message;

                    toolTip1.SetToolTip(picStatusCheck, ex.Message);

                    toolTip1.ToolTipIcon = ToolTipIcon.Warning;

                    btn_login.Enabled = false;
                    lbStatus.Text = TitleKeys.Error + ex.Message;
                    this.picStatusCheck.Image = Properties.Resources.alert2;
                    _canSign = false;
                }
            }
        }
        
        /// <summary>
        /// Re-enables the combo box and detaches the three handlers that VerifyCert attached, so
        /// the next run does not fire them twice.
        /// </summary>
        private void Completed_Verify(object sender, RunWorkerCompletedEventArgs e)
        {
            cbtokens.Enabled = true;
            this._worker.DoWork -= this.DoWork_Verify;
            this._worker.ProgressChanged -= this.ProcessChanged_Verify;
            this._worker.RunWorkerCompleted -= this.Completed_Verify;

        }

        /// <summary>
        /// Returns without doing anything if a verification is already running. Otherwise it starts
        /// the worker and puts the UI into a busy state: loading icon shown, timer stopped, sign
        /// button and combo box disabled until the handlers restore them.
        /// </summary>
        private void VerifyCert()
        {
            if (this._worker.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            this._worker.DoWork += this.DoWork_Verify;
            this._worker.ProgressChanged += this.ProcessChanged_Verify;
            this._worker.RunWorkerCompleted += this.Completed_Verify;
            this._worker.RunWorkerAsync();

            this.picStatusCheck.Image = Properties.Resources.loading2;
            lbStatus.Text = TitleKeys.Verify;
            monitoringTokenTimer.Enabled = false;
            btn_login.Enabled = false;
            cbtokens.Enabled = false;
        }
        /// <summary>
        /// Rebuilds the combo list from the CurrentUser personal store and keeps only certificates
        /// whose key usage includes NonRepudiation. A certificate whose CertInfo construction
        /// throws is logged and skipped. Runs when the form is shown and each time the list drops
        /// down.
        /// </summary>
        private void GetCert()
        {
            this.cbtokens.Items.Clear();
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            var certs = store.Certificates.GetEnumerator();
            while (certs.MoveNext())
            {
                var cert = certs.Current as X509Certificate2;
                try
                {
                    var certInfo = new CertInfo(cert);
                    if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                    {
                        this.cbtokens.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                }
            }
            store.Close();
        }
        /// <summary>
        /// Resets all detail labels to N_A and the message to the select-certificate warning.
        /// </summary>
        private void ClearWarningAndError()
        {
            this.lblIssuer.Text = TitleKeys.N_A;
            this.lblSubjectDN.Text = TitleKeys.N_A;
            this.lblSerial.Text = TitleKeys.N_A;
            this.lblNotBefor.Text = TitleKeys.N_A;
            this.lblNotAfter.Text = TitleKeys.N_A;
            this.lbl_message.Text = TitleKeys.WarningSelectCert;
        }
        /// <summary>
        /// Records status 503 "Cancel", echoing the request hash, before closing; FormClosingEvent
        /// keeps this result because it is no longer null.
        /// </summary>
        private void bntBack_Click(object sender, EventArgs e)
        {
            var ret = new RSAResult
            {
                Status = 503,
                Message = "Cancel",
                HashValue = _RsaParameter.HashValue,
                Signature = "",
            };

            this._SignResult = ret;
            Close();
        }

        /// <summary>
        /// With no selection, clears the state and shows lblCannotFind, which is docked to fill the
        /// group box and is brought in front of the detail labels.
        /// </summary>
        private void cboIsuseBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbtokens.SelectedItem == null)
            {
                this.ClearWarningAndError();
                this._certInfo = null;
                this._canSign = false;
                this.monitoringTokenTimer.Enabled = false;
                this.btn_login.Enabled = false;
                this.lblCannotFind.Visible = true;
                this.lblCannotFind.BringToFront();

                return;
            }
            // Shows the selected certificate's details, with validity dates in the current
            // culture's RFC1123 pattern, and then starts verification.
            this._certInfo = this.cbtokens.SelectedItem as CertInfo;
            this.lblIssuer.Text = this._certInfo.IssuerName;
            this.lblSubjectDN.Text = this._certInfo.ToString();
            this.lblSerial.Text = this._certInfo.X509.SerialNumber.Trim();
            this.lblNotBefor.Text = this._certInfo.X509.NotBefore.ToString(DateTimeFormatInfo.CurrentInfo.RFC1123Pattern);
            this.lblNotAfter.Text = this._certInfo.X509.NotAfter.ToString(DateTimeFormatInfo.CurrentInfo.RFC1123Pattern);
            this.lbl_message.Text = StringResources.DecodeString(32984);

            this.lblCannotFind.Visible = false;
            this.picStatusCheck.Image = Properties.Resources.loading2;
            this.VerifyCert();

        }

        private void getCert_Click(object sender, EventArgs e)
        {
            this.GetCert();
        }

        /// <summary>
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, so the first certificate is
        /// verified without user action; an empty list leaves nothing selected.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            this.cbtokens.Enabled = true;
            this.GetCert();

            if (this.cbtokens.Items.Count > 0)
            {
                this.cbtokens.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Chooses the signer from the public key algorithm OID: RSA, using PSS when IsPSS is set,
        /// or EC; any other key throws, and the catch turns this into status 501.
        /// </summary>
        private void btn_login_Click(object sender, EventArgs e)
        {
            if (this._certInfo != null)
            {
                try
                {
                    IExternalSignature signature = null;
                    if (this._certInfo.X509.PublicKey.Oid.Value == VGCAOIDs.OID_RSA)
                    {
                        if (this._CryptoConfig.IsPSS)
                        {
                            signature = new RSAPSSSignature(this._certInfo.X509, _RsaParameter.HashAlg);
                        }
                        else
                        {
                            signature = new RSASignature(this._certInfo.X509, _RsaParameter.HashAlg);
                        }
                    }
                    else if (this._certInfo.X509.PublicKey.Oid.Value == VGCAOIDs.OID_ECPublicKey)
                    {
                        signature = new ECDSASignature(this._certInfo.X509, _RsaParameter.HashAlg);
                    }
                    else
                    {
                        throw new Exception("PublicKey is not RSA or ECDSA");
                    }

                    // HashValue must be valid Base64; if it is not, the FormatException becomes a
                    // 501 result.
                    byte[] data = Convert.FromBase64String(this._RsaParameter.HashValue);
                    var parser = new X509CertificateParser();
                    Org.BouncyCastle.X509.X509Certificate[] certs = new Org.BouncyCastle.X509.X509Certificate[]
                    {
                    parser.ReadCertificate(this._certInfo.X509.RawData)
                    };
                    TSAClientBouncyCastle tsaClient = null;

                    // The timestamp client is created only when UsedTsa is set and is used only in
                    // the PKCS#7 branch.
                    if (this._CryptoConfig.UsedTsa)
                    {
                        tsaClient = new TSAClientBouncyCastle(_CryptoConfig.TsaAddress, null, null, 4096, "SHA-256");
                    }

                    byte[] signed;
                    // Only an Encode value of exactly "Raw" signs the decoded bytes directly. Any
                    // other value builds PKCS#7: the authenticated attributes are computed over
                    // the data and a signing time, those attribute bytes are signed, and the
                    // signature is inserted before encoding.
                    if (this._RsaParameter.Encode == "Raw")
                    {
                        signed = signature.Sign(data);
                    }
                    else
                    {
                        PKCS7SignedData signedData = new PKCS7SignedData(null, certs, this._RsaParameter.HashAlg, false);
                        // The same timestamp is passed to getAuthenticatedAttributeBytes and to
                        // GetEncodedPKCS7, so the encoded attributes match the bytes that were
                        // signed.
                        DateTime selectedTime = DateTime.UtcNow;
                        byte[] hashRaw = signedData.getAuthenticatedAttributeBytes(data, selectedTime, null, null);
                        byte[] signatureHashed = signature.Sign(hashRaw);

                        signedData.SetExternalDigest(signatureHashed, null, signature.GetEncryptionAlgorithm());
                        signed = signedData.GetEncodedPKCS7(null, data, selectedTime,
                                        tsaClient, null, null);

                    }


                    // Success is status 0 with the Base64 signature; setting DialogResult closes
                    // the modal dialog.
                    var ret = new RSAResult
                    {
                        Status = 0,
                        Message = "",
                        HashValue = _RsaParameter.HashValue,
                        Signature = System.Convert.ToBase64String(signed),
                    };

                    this._SignResult = ret;
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    // The dialog stays open so the user can retry; this 501 result is kept unless
                    // a later attempt replaces it.
                    var ret = new RSAResult
                    {
                        Status = 501,
                        Message = ex.Message,
                        HashValue = _RsaParameter.HashValue,
                        Signature = "",
                    };

                    this._SignResult = ret;
                    MessageBox.Show(TitleKeys.ProccessError + ex.Message, ServiceHelper.SecondaryLabel);
                }

            }
            else
            {
                // With no certificate selected, the result is 502 and the dialog stays open after
                // the warning.
                var ret = new RSAResult
                {
                    Status = 502,
                    Message = TitleKeys.NotChooseCert,
                    HashValue = _RsaParameter.HashValue,
                    Signature = "",
                };

                this._SignResult = ret;

                DialogResult dlg = MessageBox.Show(TitleKeys.WarningSelectCert, ServiceHelper.SecondaryLabel);


            }
        }

        /// <summary>
        /// Fills in 503 "Cancel" only when no result exists yet, so an earlier 0, 501 or 502 result
        /// survives closing.
        /// </summary>
        private void FormClosingEvent(object sender, FormClosingEventArgs e)
        {
            if (this._SignResult == null)
            {
                var ret = new RSAResult
                {
                    Status = 503,
                    Message = "Cancel",
                    HashValue = _RsaParameter.HashValue,
                    Signature = "",
                };

                this._SignResult = ret;
            }
        }
        /// <summary>
        /// Acts once per start: it enables the sign button and stops the timer, so with the 10000
        /// ms interval the button becomes usable ten seconds after MonitoringToken started it.
        /// </summary>
        private void monitoringTokenTimer_Tick(object sender, EventArgs e)
        {
            btn_login.Enabled = true;
            monitoringTokenTimer.Enabled = false;

        }
        /// <summary>
        /// When SecondaryLabel equals APPID_CCBU, the sign button is disabled and the timer is
        /// started; for any other value, the button is enabled immediately and the timer is
        /// stopped.
        /// </summary>
        private void MonitoringToken()
        {
            if (ServiceHelper.SecondaryLabel == ConstantsIdentify.APPID_CCBU)
            {
                monitoringTokenTimer.Enabled = true;
                btn_login.Enabled = false;
            }
            else
            {
                btn_login.Enabled = true;
                monitoringTokenTimer.Enabled = false;
            }

        }

        /// <summary>
        /// Disposing components also releases toolTip1 and monitoringTokenTimer, which were created
        /// with that container.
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
        /// Builds the fixed-size layout, 574 by 450 because the minimum and maximum sizes are
        /// equal. It wires DropDown to reload the certificate list, selection changes to
        /// verification, the two buttons, FormClosing and Shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLoginIAM));
            this.cbtokens = new ComboBox();
            this.lblChooseCert = new Label();
            this.grpCertInfo = new GroupBox();
            this.lblCannotFind = new Label();
            this.lbl_message = new Label();
            this.lblNotAfter = new Label();
            this.lblNotBefor = new Label();
            this.lblIssuer = new Label();
            this.lblSerial = new Label();
            this.lblSubjectDN = new Label();
            this.lblMessageCaption = new Label();
            this.lblSerialCaption = new Label();
            this.lblNotAfterCaption = new Label();
            this.lblNotBeforeCaption = new Label();
            this.lblIssuerCaption = new Label();
            this.lblSubjectCaption = new Label();
            this.btn_login = new Button();
            this.btnBack = new Button();
            this.statusStrip1 = new StatusStrip();
            this.lbStatus = new ToolStripStatusLabel();
            this.picStatusCheck = new PictureBox();
            this.toolTip1 = new ToolTip(this.components);
            this.monitoringTokenTimer = new System.Windows.Forms.Timer(this.components);
            this.grpCertInfo.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((ISupportInitialize)this.picStatusCheck).BeginInit();
            this.SuspendLayout();
            // 
            // cbtokens
            // 
            this.cbtokens.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbtokens.FormattingEnabled = true;
            this.cbtokens.Location = new Point(26, 41);
            this.cbtokens.Name = StringResources.DecodeString(49539);
            this.cbtokens.Size = new Size(457, 21);
            this.cbtokens.TabIndex = 0;
            this.cbtokens.DropDown += new EventHandler(this.getCert_Click);
            this.cbtokens.SelectedIndexChanged += new EventHandler(this.cboIsuseBy_SelectedIndexChanged);
            // 
            // lblChooseCert
            // 
            this.lblChooseCert.AutoSize = true;
            this.lblChooseCert.Location = new Point(25, 22);
            this.lblChooseCert.Name = StringResources.DecodeString(2404);
            this.lblChooseCert.Size = new Size(165, 13);
            this.lblChooseCert.TabIndex = 2;
            this.lblChooseCert.Text = StringResources.DecodeString(41909);
            // 
            // grpCertInfo
            // 
            this.grpCertInfo.Controls.Add(this.lblCannotFind);
            this.grpCertInfo.Controls.Add(this.lbl_message);
            this.grpCertInfo.Controls.Add(this.lblNotAfter);
            this.grpCertInfo.Controls.Add(this.lblNotBefor);
            this.grpCertInfo.Controls.Add(this.lblIssuer);
            this.grpCertInfo.Controls.Add(this.lblSerial);
            this.grpCertInfo.Controls.Add(this.lblSubjectDN);
            this.grpCertInfo.Controls.Add(this.lblMessageCaption);
            this.grpCertInfo.Controls.Add(this.lblSerialCaption);
            this.grpCertInfo.Controls.Add(this.lblNotAfterCaption);
            this.grpCertInfo.Controls.Add(this.lblNotBeforeCaption);
            this.grpCertInfo.Controls.Add(this.lblIssuerCaption);
            this.grpCertInfo.Controls.Add(this.lblSubjectCaption);
            this.grpCertInfo.Location = new Point(28, 69);
            this.grpCertInfo.Name = StringResources.DecodeString(5700);
            this.grpCertInfo.Size = new Size(500, 249);
            this.grpCertInfo.TabIndex = 3;
            this.grpCertInfo.TabStop = false;
            this.grpCertInfo.Text = StringResources.DecodeString(33131);
            // 
            // lblCannotFind
            // 
            this.lblCannotFind.Dock = DockStyle.Fill;
            this.lblCannotFind.Location = new Point(3, 16);
            this.lblCannotFind.Name = StringResources.DecodeString(33176);
            this.lblCannotFind.Size = new Size(494, 230);
            this.lblCannotFind.TabIndex = 3;
            this.lblCannotFind.Text = TitleKeys.WarningSelectCert;
            this.lblCannotFind.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_message
            // 
            this.lbl_message.AutoSize = true;
            this.lbl_message.Location = new Point(126, 214);
            this.lbl_message.Name = StringResources.DecodeString(33195);
            this.lbl_message.Size = new Size(191, 13);
            this.lbl_message.TabIndex = 2;
            this.lbl_message.Text = TitleKeys.WarningSelectCert;
            // 
            // lblNotAfter
            // 
            this.lblNotAfter.AutoSize = true;
            this.lblNotAfter.Location = new Point(126, 177);
            this.lblNotAfter.Name = StringResources.DecodeString(33220);
            this.lblNotAfter.Size = new Size(27, 13);
            this.lblNotAfter.TabIndex = 2;
            this.lblNotAfter.Text = TitleKeys.N_A;
            // 
            // lblNotBefor
            // 
            this.lblNotBefor.AutoSize = true;
            this.lblNotBefor.Location = new Point(126, 140);
            this.lblNotBefor.Name = StringResources.DecodeString(33247);
            this.lblNotBefor.Size = new Size(27, 13);
            this.lblNotBefor.TabIndex = 2;
            this.lblNotBefor.Text = TitleKeys.N_A;
            // 
            // lblIssuer
            // 
            this.lblIssuer.AutoSize = true;
            this.lblIssuer.Location = new Point(126, 103);
            this.lblIssuer.Name = StringResources.DecodeString(33278);
            this.lblIssuer.Size = new Size(27, 13);
            this.lblIssuer.TabIndex = 2;
            this.lblIssuer.Text = TitleKeys.N_A;
            // 
            // lblSerial
            // 
            this.lblSerial.AutoSize = true;
            this.lblSerial.Location = new Point(126, 66);
            this.lblSerial.Name = StringResources.DecodeString(33303);
            this.lblSerial.Size = new Size(27, 13);
            this.lblSerial.TabIndex = 2;
            this.lblSerial.Text = TitleKeys.N_A;
            // 
            // lblSubjectDN
            // 
            this.lblSubjectDN.AutoSize = true;
            this.lblSubjectDN.Location = new Point(126, 29);
            this.lblSubjectDN.Name = StringResources.DecodeString(33328);
            this.lblSubjectDN.Size = new Size(27, 13);
            this.lblSubjectDN.TabIndex = 2;
            this.lblSubjectDN.Text = TitleKeys.N_A;
            // 
            // lblMessageCaption
            // 
            this.lblMessageCaption.AutoSize = true;
            this.lblMessageCaption.Location = new Point(62, 214);
            this.lblMessageCaption.Name = StringResources.DecodeString(5842);
            this.lblMessageCaption.Size = new Size(58, 13);
            this.lblMessageCaption.TabIndex = 1;
            this.lblMessageCaption.Text = StringResources.DecodeString(33349);
            // 
            // lblSerialCaption
            // 
            this.lblSerialCaption.AutoSize = true;
            this.lblSerialCaption.Location = new Point(68, 66);
            this.lblSerialCaption.Name = StringResources.DecodeString(5896);
            this.lblSerialCaption.Size = new Size(52, 13);
            this.lblSerialCaption.TabIndex = 0;
            this.lblSerialCaption.Text = StringResources.DecodeString(33372);
            // 
            // lblNotAfterCaption
            // 
            this.lblNotAfterCaption.AutoSize = true;
            this.lblNotAfterCaption.Location = new Point(46, 177);
            this.lblNotAfterCaption.Name = StringResources.DecodeString(5944);
            this.lblNotAfterCaption.Size = new Size(74, 13);
            this.lblNotAfterCaption.TabIndex = 0;
            this.lblNotAfterCaption.Text = StringResources.DecodeString(33393);
            // 
            // lblNotBeforeCaption
            // 
            this.lblNotBeforeCaption.AutoSize = true;
            this.lblNotBeforeCaption.Location = new Point(30, 140);
            this.lblNotBeforeCaption.Name = StringResources.DecodeString(6006);
            this.lblNotBeforeCaption.Size = new Size(90, 13);
            this.lblNotBeforeCaption.TabIndex = 0;
            this.lblNotBeforeCaption.Text = StringResources.DecodeString(33420);
            // 
            // lblIssuerCaption
            // 
            this.lblIssuerCaption.AutoSize = true;
            this.lblIssuerCaption.Location = new Point(19, 103);
            this.lblIssuerCaption.Name = StringResources.DecodeString(6116);
            this.lblIssuerCaption.Size = new Size(101, 13);
            this.lblIssuerCaption.TabIndex = 0;
            this.lblIssuerCaption.Text = StringResources.DecodeString(33455);
            // 
            // lblSubjectCaption
            // 
            this.lblSubjectCaption.AutoSize = true;
            this.lblSubjectCaption.Location = new Point(56, 29);
            this.lblSubjectCaption.Name = StringResources.DecodeString(5455);
            this.lblSubjectCaption.Size = new Size(64, 13);
            this.lblSubjectCaption.TabIndex = 0;
            this.lblSubjectCaption.Text = StringResources.DecodeString(33492);
            // 
            // btn_login
            // 
            this.btn_login.Location = new Point(307, 339);
            this.btn_login.Name = StringResources.DecodeString(2446);
            this.btn_login.Size = new Size(102, 28);
            this.btn_login.TabIndex = 4;
            this.btn_login.Text = StringResources.DecodeString(49824);
            this.btn_login.UseVisualStyleBackColor = true;
            this.btn_login.Click += new EventHandler(this.btn_login_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new Point(440, 339);
            this.btnBack.Name = StringResources.DecodeString(2472);
            this.btnBack.Size = new Size(88, 28);
            this.btnBack.TabIndex = 4;
            this.btnBack.Text = StringResources.DecodeString(2491);
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new EventHandler(this.bntBack_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.lbStatus });
            this.statusStrip1.Location = new Point(0, 389);
            this.statusStrip1.Name = StringResources.DecodeString(24208);
            this.statusStrip1.Size = new Size(558, 22);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = StringResources.DecodeString(24208);
            // 
            // lbStatus
            // 
            this.lbStatus.Name = StringResources.DecodeString(29259);
            this.lbStatus.Size = new Size(16, 17);
            this.lbStatus.Text = StringResources.DecodeString(24293);
            // 
            // picStatusCheck
            // 
            this.picStatusCheck.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picStatusCheck.Image = Properties.Resources.alert2;
            this.picStatusCheck.Location = new Point(495, 38);
            this.picStatusCheck.Name = StringResources.DecodeString(28624);
            this.picStatusCheck.Size = new Size(24, 24);
            this.picStatusCheck.SizeMode = PictureBoxSizeMode.Zoom;
            this.picStatusCheck.TabIndex = 6;
            this.picStatusCheck.TabStop = false;
            // 
            // monitoringTokenTimer
            // 
            this.monitoringTokenTimer.Interval = 10000;
            this.monitoringTokenTimer.Tick += new EventHandler(this.monitoringTokenTimer_Tick);
            // 
            // FormLoginIAM
            // 
            this.AcceptButton = this.btn_login;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(558, 411);
            this.Controls.Add(this.picStatusCheck);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btn_login);
            this.Controls.Add(this.grpCertInfo);
            this.Controls.Add(this.lblChooseCert);
            this.Controls.Add(this.cbtokens);
            this.Icon = (Icon)resources.GetObject(StringResources.DecodeString(2498));
            this.MaximizeBox = false;
            this.MaximumSize = new Size(574, 450);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(574, 450);
            this.Name = StringResources.DecodeString(49843);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(4393);
            this.FormClosing += new FormClosingEventHandler(this.FormClosingEvent);
            this.Shown += new EventHandler(this.Form_Shown);
            this.grpCertInfo.ResumeLayout(false);
            this.grpCertInfo.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((ISupportInitialize)this.picStatusCheck).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
