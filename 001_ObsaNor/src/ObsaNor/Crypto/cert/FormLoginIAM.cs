/*
 * A WinForms dialog that lists certificates from a Windows certificate store, checks the chosen
 * one on a background worker, and then signs a Base64 hash supplied by the caller. When the form
 * is shown, or the drop-down opens, LoadCerts fills the combo box. Choosing an entry fills the
 * detail labels and starts VerifyCert, whose DoWork runs CertChecker and reports the outcome
 * through ReportProgress. ProgressChanged updates the UI on the UI thread and calls ConfigUI,
 * which decides whether OK is enabled. The OK, Cancel, error and closing paths all store an
 * RSAResult in rr, so SignResult holds a result once the form has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using VGCACrypto;
using ObsaNor.Services;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto;
using iText.Signatures;
using PdfSigning;

namespace ObsaNor.Crypto.cert
{
    /// <summary>
    /// The modal signing dialog. A caller builds it with an RSAParameter, shows it, and reads
    /// SignResult afterwards.
    /// </summary>
    public class FormLoginIAM : Form
    {
        /// <summary>
        /// A single worker is reused for every verification run. Its handlers are attached in
        /// VerifyCert and detached again in RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker bgWorker;
        bool verified = false;
        /// <summary>
        /// The certificate picked in the combo box. DoWork and btnOK_Click read it, and both treat
        /// null as "nothing chosen".
        /// </summary>
        private CertInfo selCert;
        /// <summary>
        /// Crypto settings that control online, OCSP and CRL checking, PSS padding and
        /// timestamping.
        /// </summary>
        private VELTARA.Config.CryptoConfig crypto;

        /// <summary>
        /// The caller's request: the Base64 hash, the hash algorithm and the encoding selector that
        /// btnOK_Click reads.
        /// </summary>
        private ObsaNor.Services.RSAParameter rsaPara;
        /// <summary>
        /// The result handed back through SignResult. Every exit path fills it, and FormClosing
        /// fills it only if nothing else has.
        /// </summary>
        private ObsaNor.Services.RSAResult rr;

        private IContainer components;
        private ComboBox cboSignCerts;
        private Label label1;
        private GroupBox grpCert;
        private Button btnOK;
        private Button btnCancel;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label lblMessage;
        private Label lblDateend;
        private Label lblDatebegin;
        private Label lblIssuer;
        private Label lblSeerial;
        private Label lblInfo;
        private Label label2;
        private Label picLoading;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private PictureBox picVerify;
        private ToolTip tip;
        private Timer timerCheckResult;

        /// <summary>
        /// The worker flags and the combo's enabled state are read from looked-up integers, where
        /// non-zero means true.
        /// </summary>
        public FormLoginIAM(ObsaNor.Services.RSAParameter prms)
        {
            bgWorker = new BackgroundWorker();
            rsaPara = new ObsaNor.Services.RSAParameter();
            // Controls are created here, so cboSignCerts must not be touched before this call. The
            // title set afterwards replaces the one InitializeComponent assigns.
            InitializeComponent();
            this.Text = StringLookup.GetString(50821);
            crypto = new VELTARA.Config.CryptoConfig();
            // The caller's object replaces the placeholder created above, so later reads see the
            // caller's hash and options.
            rsaPara = prms;
            bgWorker.WorkerReportsProgress = Numbers.GetInt(41232) != 0;
            bgWorker.WorkerSupportsCancellation = Numbers.GetInt(41236) != 0;
            cboSignCerts.Enabled = Numbers.GetInt(41240) != 0;
        }
        public CertInfo SelectedCert
        {
            get
            {
                return selCert;
            }
        }

        /// <summary>
        /// Read by the caller after the dialog closes.
        /// </summary>
        public ObsaNor.Services.RSAResult SignResult
        {
            get
            {
                return rr;
            }
        }

        /// <summary>
        /// Runs off the UI thread, so it never touches controls directly. Each outcome, success or
        /// failure, is passed to ProgressChanged as the ReportProgress user state.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // A cancellation requested before the check starts ends the run with a string message
            // and no verification.
            if (bgWorker.CancellationPending)
            {
                e.Cancel = Numbers.GetInt(40472) != 0;
                bgWorker.ReportProgress(Numbers.GetInt(40476), (object)StringLookup.GetString(30018));
                return;
            }
            try
            {
                if (selCert == null)
                {
                    throw new Exception(StringLookup.GetString(25226));
                }
                // The Windows certificate is parsed into a BouncyCastle certificate from its raw
                // DER bytes and checked against the current local time. The two flags and the
                // crypto settings decide whether online, OCSP and extra CRL checks are allowed.
                CertChecker certChecker = new CertChecker(new X509CertificateParser().ReadCertificate(selCert.X509.RawData), DateTime.Now, Numbers.GetInt(40480) != 0, Numbers.GetInt(40484) != 0)
                {
                    OnlineCheckingAllowed = crypto.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = crypto.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = crypto.AdditionalCrls
                };
                // The verify code is shifted by a looked-up offset before the switch. Most results
                // throw a looked-up message that the catch below reports as an Exception. Result 6
                // reports a string, and any unlisted result reports no user state at all.
                switch (certChecker.Verify() - Numbers.GetInt(40488))
                {
                    case 7:
                        throw new Exception(StringLookup.GetString(9504));
                    case 0:
                        throw new Exception(StringLookup.GetString(9557));
                    case 1:
                        throw new Exception(StringLookup.GetString(9620));
                    case 5:
                        throw new Exception(StringLookup.GetString(9679));
                    case 8:
                        throw new Exception(StringLookup.GetString(9756));
                    case 2:
                        throw new Exception(StringLookup.GetString(9815));
                    case 9:
                        throw new Exception(StringLookup.GetString(9882));
                    case 4:
                        throw new Exception(StringLookup.GetString(9957));
                    case 10:
                        throw new Exception(StringLookup.GetString(10091));
                    case 3:
                        throw new Exception(StringLookup.GetString(10162));
                    case 6:
                        bgWorker.ReportProgress(Numbers.GetInt(40492), StringLookup.GetString(10215));
                        break;
                    default:
                        bgWorker.ReportProgress(Numbers.GetInt(40496));
                        break;
                }
            }
            catch (Exception e2)
            {
                // Thrown messages from the switch, and parser or checker failures, reach the UI as
                // an Exception user state, which ProgressChanged shows in red.
                bgWorker.ReportProgress(Numbers.GetInt(40500), e2);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Reports whose percentage differs from the looked-up value are
        /// ignored. The user state then picks the branch: null shows a fixed success text, a string
        /// is shown as given, and an Exception shows its message in red with the alert icon.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage != Numbers.GetInt(40504))
            {
                return;
            }
            if (e.UserState == null)
            {
                lblMessage.Text = StringLookup.GetString(10302);
                lblMessage.ForeColor = System.Drawing.Color.Black;
                tip.SetToolTip(picVerify, StringLookup.GetString(30083));
                tip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(40508);
                btnOK.Enabled = Numbers.GetInt(40512) != 0;
                lblStatus.Text = StringLookup.GetString(32194);
                picVerify.Image = ObsaNor.Properties.Resources.ok16;
                // ConfigUI runs only on the null and string branches, so the OK and timer gating
                // it applies never follows a failed check.
                ConfigUI();
                verified = Numbers.GetInt(40516) != 0;
            }
            else if (e.UserState is string)
            {
                lblMessage.Text = (string)e.UserState;
                lblMessage.ForeColor = System.Drawing.Color.Black;
                tip.SetToolTip(picVerify, e.UserState as string);
                tip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(40520);
                btnOK.Enabled = Numbers.GetInt(40524) != 0;
                lblStatus.Text = (string)e.UserState;
                picVerify.Image = ObsaNor.Properties.Resources.ok16;
                ConfigUI();
                verified = Numbers.GetInt(40528) != 0;
            }
            else if (e.UserState is Exception)
            {
                Exception ex = e.UserState as Exception;
                lblMessage.Text = ex.Message;
                lblMessage.ForeColor = System.Drawing.Color.Red;
                tip.SetToolTip(picVerify, ex.Message);
                tip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(40532);
                btnOK.Enabled = Numbers.GetInt(40536) != 0;
                // The status bar gets a looked-up prefix before the message, while the label and
                // tooltip show the bare message.
                lblStatus.Text = StringLookup.GetString(30131) + ex.Message;
                picVerify.Image = ObsaNor.Properties.Resources.alert2;
                verified = Numbers.GetInt(40540) != 0;
            }
        }

        /// <summary>
        /// Detaching all three handlers matters because VerifyCert attaches them again on each run.
        /// Without this, a second selection would fire every handler twice.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cboSignCerts.Enabled = Numbers.GetInt(40544) != 0;
            bgWorker.DoWork -= new DoWorkEventHandler(backgroundWorker1_DoWork);
            bgWorker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            bgWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
        }

        /// <summary>
        /// Starts one asynchronous check of selCert. The icon, status text, OK button and combo box
        /// are set right after the worker starts.
        /// </summary>
        private void VerifyCert()
        {
            // While a check is still running, a new selection does not start a second one. Its
            // labels are updated, but the running check's result is what gets shown.
            if (bgWorker.IsBusy)
            {
                return;
            }
            // Processes pending window messages first, so the labels filled by the selection
            // handler are painted before the worker starts.
            Application.DoEvents();
            bgWorker.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            bgWorker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            bgWorker.RunWorkerAsync();
            picVerify.Image = ObsaNor.Properties.Resources.loading2;
            lblStatus.Text = StringLookup.GetString(25165);
            btnOK.Enabled = Numbers.GetInt(40548) != 0;
            cboSignCerts.Enabled = Numbers.GetInt(40552) != 0;
        }

        /// <summary>
        /// Rebuilds the combo list from one certificate store. The store name, location and open
        /// flags are looked-up values. A certificate is listed only if its key usages share a bit
        /// with a looked-up mask.
        /// </summary>
        private void LoadCerts()
        {
            // The list is cleared first because this runs on every drop-down as well as on Shown,
            // and entries would otherwise repeat.
            cboSignCerts.Items.Clear();
            X509Store x509Store = new X509Store((StoreName)Numbers.GetInt(40556), (StoreLocation)Numbers.GetInt(40560));
            x509Store.Open((OpenFlags)Numbers.GetInt(40564));
            foreach (X509Certificate2 certificate in x509Store.Certificates)
            {
                try
                {
                    CertInfo value = new CertInfo(certificate);
                    if (((int)value.KeyUsages & Numbers.GetInt(40568)) != 0)
                    {
                        int num = cboSignCerts.Items.Add(value);
                    }
                }
                catch (Exception e)
                {
                    // A certificate that CertInfo cannot wrap is logged and skipped, so one bad
                    // entry does not stop the rest of the list.
                    SupportHelpers.LogException(e, Numbers.GetInt(40572) != 0);
                }
            }
            x509Store.Close();
        }

        /// <summary>
        /// Resets every detail label to the same placeholder text and shows the "nothing selected"
        /// message.
        /// </summary>
        private void InvalidCert()
        {
            lblIssuer.Text = StringLookup.GetString(33094);
            lblInfo.Text = StringLookup.GetString(33094);
            lblSeerial.Text = StringLookup.GetString(33094);
            lblDatebegin.Text = StringLookup.GetString(33094);
            lblDateend.Text = StringLookup.GetString(33094);
            lblMessage.Text = StringLookup.GetString(33101);
        }

        /// <summary>
        /// Records a cancelled result that still carries the caller's hash before closing. Because
        /// rr is then non-null, FormClosing leaves it unchanged.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            rr = new ObsaNor.Services.RSAResult
            {
                Status = Numbers.GetInt(40576),
                Message = StringLookup.GetString(50591),
                HashValue = rsaPara.HashValue,
                Signature = ""
            };
            Close();
        }

        /// <summary>
        /// A null selection clears the details and brings the placeholder label to the front. A
        /// real selection fills the labels from the certificate and starts verification.
        /// </summary>
        private void cboSignCerts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSignCerts.SelectedItem == null)
            {
                InvalidCert();
                picLoading.Visible = Numbers.GetInt(40580) != 0;
                picLoading.BringToFront();
                return;
            }
            selCert = cboSignCerts.SelectedItem as CertInfo;
            lblIssuer.Text = selCert.IssuerName;
            lblInfo.Text = selCert.ToString();
            lblSeerial.Text = selCert.X509.SerialNumber.Trim();
            // Both validity dates are formatted with the same looked-up format string.
            lblDatebegin.Text = selCert.X509.NotBefore.ToString(StringLookup.GetString(25485));
            lblDateend.Text = selCert.X509.NotAfter.ToString(StringLookup.GetString(25485));
            lblMessage.Text = StringLookup.GetString(33172);
            picLoading.Visible = Numbers.GetInt(40584) != 0;
            picVerify.Image = ObsaNor.Properties.Resources.loading2;
            VerifyCert();
        }

        private void cboSignCerts_DropDown(object sender, EventArgs e) {
            LoadCerts();
        }

        /// <summary>
        /// Loads the list as soon as the form appears. If there are more entries than the looked-up
        /// threshold, the looked-up index is selected, which starts verification through
        /// SelectedIndexChanged.
        /// </summary>
        private void FormLoginIAM_Shown(object sender, EventArgs e)
        {
            cboSignCerts.Enabled = Numbers.GetInt(40588) != 0;
            LoadCerts();
            if (cboSignCerts.Items.Count > Numbers.GetInt(40592))
            {
                cboSignCerts.SelectedIndex = Numbers.GetInt(40596);
            }
        }

        /// <summary>
        /// Signs the caller's hash with the selected certificate's key. The signer is RSA (PSS or
        /// not, per crypto.IsPSS) or ECDSA, chosen by comparing the public key algorithm OID with
        /// two looked-up strings. Any other algorithm throws, which lands in the catch and produces
        /// a failure result.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (selCert != null)
            {
                try
                {
                    IExternalSignature signature = null;
                    if (selCert.X509.PublicKey.Oid.Value == StringLookup.GetString(27436))
                    {
                        signature = ((!crypto.IsPSS) ? ((IExternalSignature)new RSASignature(selCert.X509, rsaPara.HashAlg)) : ((IExternalSignature)new RSAPSSSignature(selCert.X509, rsaPara.HashAlg)));
                    }
                    else
                    {
                        if (!(selCert.X509.PublicKey.Oid.Value == StringLookup.GetString(27477)))
                        {
                            throw new Exception(StringLookup.GetString(27512));
                        }
                        signature = new ECDSASignature(selCert.X509, rsaPara.HashAlg);
                    }
                    // The hash arrives as Base64. A malformed value throws here and becomes a
                    // failure result.
                    byte[] hash = Convert.FromBase64String(rsaPara.HashValue);
                    X509CertificateParser x509CertificateParser = new X509CertificateParser();

                    // The chain array's length and the slot for the signer certificate come from
                    // lookups. Only the selected certificate is placed in it.
                    Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[Numbers.GetInt(40600)];
                    chain[Numbers.GetInt(40604)] = x509CertificateParser.ReadCertificate(selCert.X509.RawData);
                    ITSAClient tsaClient = null;
                    if (crypto.UsedTsa)
                    {
                        // A timestamp client is built only when timestamping is configured.
                        // Otherwise null is passed to GetEncodedPKCS7.
                        tsaClient = new TSAClientBouncyCastle(crypto.TsaAddress, null, null, Numbers.GetInt(40608), StringLookup.GetString(3348));
                    }
                    byte[] signedBytes = null;
                    // If Encode matches the looked-up value, the raw signature over the hash is
                    // returned. Any other value produces an encoded PKCS#7 container.
                    if (rsaPara.Encode == StringLookup.GetString(2654))
                    {
                        signedBytes = signature.Sign(hash);
                    }
                    else
                    {
                        // The container is built without a private key, so the signature is
                        // computed externally over the authenticated attribute bytes and then
                        // injected with SetExternalDigest.
                        PKCS7SignedData pdfPKCS = new PKCS7SignedData((ICipherParameters)null, chain, StringLookup.GetString(3348), Numbers.GetInt(40612) != 0);
                        DateTime dateTime = DateTime.UtcNow;
                        // The same dateTime is passed here and to GetEncodedPKCS7. The attribute
                        // bytes that were signed and those encoded later are therefore built from
                        // one time value.
                        byte[] authenticatedAttributeBytes = pdfPKCS.getAuthenticatedAttributeBytes(hash, dateTime, null, null);
                        byte[] extSignature = signature.Sign(authenticatedAttributeBytes);
                        pdfPKCS.SetExternalDigest(extSignature, null, signature.GetEncryptionAlgorithm());
                        signedBytes = pdfPKCS.GetEncodedPKCS7(null, hash, dateTime, tsaClient, null, null);
                    }
                    // On success the signed bytes are returned as Base64 alongside the original
                    // hash, and DialogResult is set, which closes the modal dialog.
                    rr = new ObsaNor.Services.RSAResult
                    {
                        Status = Numbers.GetInt(40616),
                        Message = "",
                        HashValue = rsaPara.HashValue,
                        Signature = Convert.ToBase64String(signedBytes)
                    };
                    base.DialogResult = (DialogResult)Numbers.GetInt(40620);
                }
                catch (Exception ex)
                {
                    // On failure the dialog stays open with rr set to an error result, so the user
                    // can choose another certificate or cancel.
                    rr = new ObsaNor.Services.RSAResult
                    {
                        Status = Numbers.GetInt(40624),
                        Message = ex.Message,
                        HashValue = rsaPara.HashValue,
                        Signature = ""
                    };
                    DialogResult dialogResult = MessageBox.Show(StringLookup.GetString(4182) + ex.Message, SupportHelpers.SettingTwo);
                }
            }
            else
            {
                // Pressing OK with no certificate records a failure and keeps the form open.
                rr = new ObsaNor.Services.RSAResult
                {
                    Status = Numbers.GetInt(40628),
                    Message = StringLookup.GetString(50638),
                    HashValue = rsaPara.HashValue,
                    Signature = ""
                };
                DialogResult dialogResult = MessageBox.Show(StringLookup.GetString(33101), SupportHelpers.SettingTwo);
            }
        }

        /// <summary>
        /// Guarantees SignResult is never null after the dialog closes, even when it is closed from
        /// the title bar. An existing result is kept.
        /// </summary>
        private void FormSelectSignCert_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (rr == null)
            {
                rr = new ObsaNor.Services.RSAResult
                {
                    Status = Numbers.GetInt(40632),
                    Message = StringLookup.GetString(50591),
                    HashValue = rsaPara.HashValue,
                    Signature = ""
                };
            }
        }

        /// <summary>
        /// Fired by the timer that ConfigUI may start. Sets OK's enabled state and the timer's own
        /// enabled state from looked-up flags.
        /// </summary>
        private void timerCheckResult_Tick(object sender, EventArgs e)
        {
            btnOK.Enabled = Numbers.GetInt(40636) != 0;
            timerCheckResult.Enabled = Numbers.GetInt(40640) != 0;
        }
        
        /// <summary>
        /// Compares SupportHelpers.SettingTwo with a looked-up string to choose one of two pairs of
        /// OK-button and timer states.
        /// </summary>
        private void ConfigUI(){
            if(SupportHelpers.SettingTwo == StringLookup.GetString(50447))
            {
                timerCheckResult.Enabled = Numbers.GetInt(40644) != 0;
                btnOK.Enabled = Numbers.GetInt(40648) != 0;
            }
            else
            {
                btnOK.Enabled = Numbers.GetInt(40652) != 0;
                timerCheckResult.Enabled = Numbers.GetInt(40656) != 0;
            }
        }

        /// <summary>
        /// components owns the tooltip and the timer, so disposing it releases both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls, with sizes, positions and texts taken from lookups. It
        /// also wires the event handlers, including Shown and FormClosing. AcceptButton makes Enter
        /// trigger btnOK_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLoginIAM));
            cboSignCerts = new ComboBox();
            label1 = new Label();
            grpCert = new GroupBox();
            picLoading = new Label();
            lblMessage = new Label();
            lblDateend = new Label();
            lblDatebegin = new Label();
            lblIssuer = new Label();
            lblSeerial = new Label();
            lblInfo = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label5 = new Label();
            label6 = new Label();
            label7 = new Label();
            btnOK = new Button();
            btnCancel = new Button();
            statusStrip = new StatusStrip();
            lblStatus = new ToolStripStatusLabel();
            picVerify = new PictureBox();
            tip = new ToolTip(components);
            timerCheckResult = new Timer(components);
            grpCert.SuspendLayout();
            statusStrip.SuspendLayout();
            ((ISupportInitialize)picVerify).BeginInit();
            this.SuspendLayout();
            cboSignCerts.DropDownStyle = (ComboBoxStyle)Numbers.GetInt(40660);
            cboSignCerts.FormattingEnabled = Numbers.GetInt(40664) != 0;
            cboSignCerts.Location = new Point(Numbers.GetInt(40668), Numbers.GetInt(40672));
            cboSignCerts.Name = StringLookup.GetString(50492);
            cboSignCerts.Size = new Size(Numbers.GetInt(40676), Numbers.GetInt(40680));
            cboSignCerts.TabIndex = Numbers.GetInt(40684);
            cboSignCerts.DropDown += new EventHandler(cboSignCerts_DropDown);
            cboSignCerts.SelectedIndexChanged += new EventHandler(cboSignCerts_SelectedIndexChanged);
            label1.AutoSize = Numbers.GetInt(40688) != 0;
            label1.Location = new Point(Numbers.GetInt(40692), Numbers.GetInt(40696));
            label1.Name = StringLookup.GetString(2507);
            label1.Size = new Size(Numbers.GetInt(40700), Numbers.GetInt(40704));
            label1.TabIndex = Numbers.GetInt(40708);
            label1.Text = StringLookup.GetString(42865);
            grpCert.Controls.Add(picLoading);
            grpCert.Controls.Add(lblMessage);
            grpCert.Controls.Add(lblDateend);
            grpCert.Controls.Add(lblDatebegin);
            grpCert.Controls.Add(lblIssuer);
            grpCert.Controls.Add(lblSeerial);
            grpCert.Controls.Add(lblInfo);
            grpCert.Controls.Add(label2);
            grpCert.Controls.Add(label3);
            grpCert.Controls.Add(label4);
            grpCert.Controls.Add(label5);
            grpCert.Controls.Add(label6);
            grpCert.Controls.Add(label7);
            grpCert.Location = new Point(Numbers.GetInt(40712), Numbers.GetInt(40716));
            grpCert.Name = StringLookup.GetString(5853);
            grpCert.Size = new Size(Numbers.GetInt(40720), Numbers.GetInt(40724));
            grpCert.TabIndex = Numbers.GetInt(40728);
            grpCert.TabStop = Numbers.GetInt(40732) != 0;
            grpCert.Text = StringLookup.GetString(33319);
            picLoading.Dock = (DockStyle)Numbers.GetInt(40736);
            picLoading.Location = new Point(Numbers.GetInt(40740), Numbers.GetInt(40744));
            picLoading.Name = StringLookup.GetString(33364);
            picLoading.Size = new Size(Numbers.GetInt(40748), Numbers.GetInt(40752));
            picLoading.TabIndex = Numbers.GetInt(40756);
            picLoading.Text = StringLookup.GetString(33101);
            picLoading.TextAlign = (ContentAlignment)Numbers.GetInt(40760);
            lblMessage.AutoSize = Numbers.GetInt(40764) != 0;
            lblMessage.Location = new Point(Numbers.GetInt(40768), Numbers.GetInt(40772));
            lblMessage.Name = StringLookup.GetString(33383);
            lblMessage.Size = new Size(Numbers.GetInt(40776), Numbers.GetInt(40780));
            lblMessage.TabIndex = Numbers.GetInt(40784);
            lblMessage.Text = StringLookup.GetString(33101);
            lblDateend.AutoSize = Numbers.GetInt(40788) != 0;
            lblDateend.Location = new Point(Numbers.GetInt(40792), Numbers.GetInt(40796));
            lblDateend.Name = StringLookup.GetString(33408);
            lblDateend.Size = new Size(Numbers.GetInt(40800), Numbers.GetInt(40804));
            lblDateend.TabIndex = Numbers.GetInt(40808);
            lblDateend.Text = StringLookup.GetString(33094);
            lblDatebegin.AutoSize = Numbers.GetInt(40812) != 0;
            lblDatebegin.Location = new Point(Numbers.GetInt(40816), Numbers.GetInt(40820));
            lblDatebegin.Name = StringLookup.GetString(33435);
            lblDatebegin.Size = new Size(Numbers.GetInt(40824), Numbers.GetInt(40828));
            lblDatebegin.TabIndex = Numbers.GetInt(40832);
            lblDatebegin.Text = StringLookup.GetString(33094);
            lblIssuer.AutoSize = Numbers.GetInt(40836) != 0;
            lblIssuer.Location = new Point(Numbers.GetInt(40840), Numbers.GetInt(40844));
            lblIssuer.Name = StringLookup.GetString(33466);
            lblIssuer.Size = new Size(Numbers.GetInt(40848), Numbers.GetInt(40852));
            lblIssuer.TabIndex = Numbers.GetInt(40856);
            lblIssuer.Text = StringLookup.GetString(33094);
            lblSeerial.AutoSize = Numbers.GetInt(40860) != 0;
            lblSeerial.Location = new Point(Numbers.GetInt(40864), Numbers.GetInt(40868));
            lblSeerial.Name = StringLookup.GetString(33491);
            lblSeerial.Size = new Size(Numbers.GetInt(40872), Numbers.GetInt(40876));
            lblSeerial.TabIndex = Numbers.GetInt(40880);
            lblSeerial.Text = StringLookup.GetString(33094);
            lblInfo.AutoSize = Numbers.GetInt(40884) != 0;
            lblInfo.Location = new Point(Numbers.GetInt(40888), Numbers.GetInt(40892));
            lblInfo.Name = StringLookup.GetString(33516);
            lblInfo.Size = new Size(Numbers.GetInt(40896), Numbers.GetInt(40900));
            lblInfo.TabIndex = Numbers.GetInt(40904);
            lblInfo.Text = StringLookup.GetString(33094);
            label2.AutoSize = Numbers.GetInt(40908) != 0;
            label2.Location = new Point(Numbers.GetInt(40912), Numbers.GetInt(40916));
            label2.Name = StringLookup.GetString(5995);
            label2.Size = new Size(Numbers.GetInt(40920), Numbers.GetInt(40924));
            label2.TabIndex = Numbers.GetInt(40928);
            label2.Text = StringLookup.GetString(33537);
            label3.AutoSize = Numbers.GetInt(40932) != 0;
            label3.Location = new Point(Numbers.GetInt(40936), Numbers.GetInt(40940));
            label3.Name = StringLookup.GetString(6049);
            label3.Size = new Size(Numbers.GetInt(40944), Numbers.GetInt(40948));
            label3.TabIndex = Numbers.GetInt(40952);
            label3.Text = StringLookup.GetString(33560);
            label4.AutoSize = Numbers.GetInt(40956) != 0;
            label4.Location = new Point(Numbers.GetInt(40960), Numbers.GetInt(40964));
            label4.Name = StringLookup.GetString(6097);
            label4.Size = new Size(Numbers.GetInt(40968), Numbers.GetInt(40972));
            label4.TabIndex = Numbers.GetInt(40976);
            label4.Text = StringLookup.GetString(33581);
            label5.AutoSize = Numbers.GetInt(40980) != 0;
            label5.Location = new Point(Numbers.GetInt(40984), Numbers.GetInt(40988));
            label5.Name = StringLookup.GetString(6159);
            label5.Size = new Size(Numbers.GetInt(40992), Numbers.GetInt(40996));
            label5.TabIndex = Numbers.GetInt(41000);
            label5.Text = StringLookup.GetString(33608);
            label6.AutoSize = Numbers.GetInt(41004) != 0;
            label6.Location = new Point(Numbers.GetInt(41008), Numbers.GetInt(41012));
            label6.Name = StringLookup.GetString(6269);
            label6.Size = new Size(Numbers.GetInt(41016), Numbers.GetInt(41020));
            label6.TabIndex = Numbers.GetInt(41024);
            label6.Text = StringLookup.GetString(33643);
            label7.AutoSize = Numbers.GetInt(41028) != 0;
            label7.Location = new Point(Numbers.GetInt(41032), Numbers.GetInt(41036));
            label7.Name = StringLookup.GetString(5608);
            label7.Size = new Size(Numbers.GetInt(41040), Numbers.GetInt(41044));
            label7.TabIndex = Numbers.GetInt(41048);
            label7.Text = StringLookup.GetString(33680);
            btnOK.Location = new Point(Numbers.GetInt(41052), Numbers.GetInt(41056));
            btnOK.Name = StringLookup.GetString(2549);
            btnOK.Size = new Size(Numbers.GetInt(41060), Numbers.GetInt(41064));
            btnOK.TabIndex = Numbers.GetInt(41068);
            btnOK.Text = StringLookup.GetString(50777);
            btnOK.UseVisualStyleBackColor = Numbers.GetInt(41072) != 0;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Location = new Point(Numbers.GetInt(41076), Numbers.GetInt(41080));
            btnCancel.Name = StringLookup.GetString(2575);
            btnCancel.Size = new Size(Numbers.GetInt(41084), Numbers.GetInt(41088));
            btnCancel.TabIndex = Numbers.GetInt(41092);
            btnCancel.Text = StringLookup.GetString(2594);
            btnCancel.UseVisualStyleBackColor = Numbers.GetInt(41096) != 0;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            ToolStripItem[] statusItems = new ToolStripItem[Numbers.GetInt(41100)];
            statusItems[Numbers.GetInt(41104)] = lblStatus;
            statusStrip.Items.AddRange(statusItems);
            statusStrip.Location = new Point(Numbers.GetInt(41108), Numbers.GetInt(41112));
            statusStrip.Name = StringLookup.GetString(24371);
            statusStrip.Size = new Size(Numbers.GetInt(41116), Numbers.GetInt(41120));
            statusStrip.TabIndex = Numbers.GetInt(41124);
            statusStrip.Text = StringLookup.GetString(24371);
            lblStatus.Name = StringLookup.GetString(29513);
            lblStatus.Size = new Size(Numbers.GetInt(41128), Numbers.GetInt(41132));
            lblStatus.Text = StringLookup.GetString(24456);
            picVerify.Anchor = (AnchorStyles)Numbers.GetInt(41136);
            picVerify.Image = ObsaNor.Properties.Resources.alert2;
            picVerify.Location = new Point(Numbers.GetInt(41140), Numbers.GetInt(41144));
            picVerify.Name = StringLookup.GetString(28878);
            picVerify.Size = new Size(Numbers.GetInt(41148), Numbers.GetInt(41152));
            picVerify.SizeMode = (PictureBoxSizeMode)Numbers.GetInt(41156);
            picVerify.TabIndex = Numbers.GetInt(41160);
            picVerify.TabStop = Numbers.GetInt(41164) != 0;
            timerCheckResult.Interval = Numbers.GetInt(41168);
            timerCheckResult.Tick += new EventHandler(timerCheckResult_Tick);
            AcceptButton = btnOK;
            this.AutoScaleDimensions = new SizeF(Numbers.GetFloat(41172), Numbers.GetFloat(41176));
            this.AutoScaleMode = (AutoScaleMode)Numbers.GetInt(41180);
            ClientSize = new Size(Numbers.GetInt(41184), Numbers.GetInt(41188));
            this.Controls.Add(picVerify);
            this.Controls.Add(statusStrip);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnOK);
            this.Controls.Add(grpCert);
            this.Controls.Add(label1);
            this.Controls.Add(cboSignCerts);
            Icon = (Icon)resources.GetObject(StringLookup.GetString(2601));
            MaximizeBox = Numbers.GetInt(41192) != 0;
            this.MaximumSize = new Size(Numbers.GetInt(41196), Numbers.GetInt(41200));
            MinimizeBox = Numbers.GetInt(41204) != 0;
            this.MinimumSize = new Size(Numbers.GetInt(41208), Numbers.GetInt(41212));
            this.Name = StringLookup.GetString(50796);
            StartPosition = (FormStartPosition)Numbers.GetInt(41216);
            this.Text = StringLookup.GetString(4546);
            FormClosing += new FormClosingEventHandler(FormSelectSignCert_FormClosing);
            Shown += new EventHandler(FormLoginIAM_Shown);
            grpCert.ResumeLayout(Numbers.GetInt(41220) != 0);
            grpCert.PerformLayout();
            statusStrip.ResumeLayout(Numbers.GetInt(41224) != 0);
            statusStrip.PerformLayout();
            ((ISupportInitialize)picVerify).EndInit();
            this.ResumeLayout(Numbers.GetInt(41228) != 0);
            this.PerformLayout();
        }
    }
}
