/*
 * Signs one PDF with a certificate picked from the current user's personal store. When the form is
 * shown, it lists the store's certificates whose KeyUsages value has the bit with value 4 set,
 * then selects the first one. That selection starts a status check on checkWorker, whose result
 * comes back through ReportProgress and decides whether the sign button is enabled. Clicking sign
 * runs signWorker, which writes a signed copy of InputPath to a new temporary file and exposes
 * that file as OutputPath. The fields selectedCert, certificateChecked and outputPath are shared
 * between the UI thread and the two workers, and each worker gets its handlers attached when it
 * starts and detached when it completes.
 */
namespace PdfSigning
{
    using iText.Signatures;
    using Org.BouncyCastle.X509;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using VELTARA.Config;
    using VGCACrypto;
    using Properties = ObsaNor.Properties;
    
    /// <summary>
    /// Dialog that takes the PDF path plus the page and point where the visible signature is
    /// centred, and exposes OutputPath and StatusMessage so callers can read the outcome.
    /// </summary>
    internal class SigningForm : Form
    {
        private IContainer components;
        /// <summary>
        /// Runs the certificate check and is reused for every check, so StartCertificateCheck
        /// ignores a new request while a check is still running.
        /// </summary>
        public BackgroundWorker checkWorker = new BackgroundWorker();
        private GroupBox grpCertificate;
        private ComboBox cboCertificates;
        private Button btnSign;
        private Button btnCancel;
        private PictureBox picStatus;
        private ToolTip toolTip;
        private Button btnConfig;
        private Panel pnlHeader;
        private PictureBox picLogo;
        private Label lblTitle;
        private GroupBox grpInfo;
        private GroupBox grpTime;
        private Label lblTimeCaption;
        private Label lblTime;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private Label lblExpiry;
        private string inputPath;
        private string outputPath;
        private string statusMessage;
        private const string DateFormat = "dd/MM/yyyy HH:mm:ss \"GMT\"z";
        private CryptoConfig cryptoConfig;
        private List<string> tempFiles;
        /// <summary>
        /// Page and point that SignPdf centres the signature box on; the page defaults to 1 and
        /// both coordinates to 0.
        /// </summary>
        private int pageNumber = 1;
        private int positionX;
        private int positionY;
        private int mode;
        /// <summary>
        /// Becomes true once a check has reported back through CheckWorker_ProgressChanged,
        /// whatever the outcome; BtnSign_Click refuses to sign until then.
        /// </summary>
        private bool certificateChecked;
        public BackgroundWorker signWorker = new BackgroundWorker();
        /// <summary>
        /// Certificate chosen in the combo box; both workers read it, and the combo box is disabled
        /// while either worker runs.
        /// </summary>
        private VGCACrypto.CertInfo selectedCert;

        #region Windows Form Designer generated code

        /// <summary>
        /// Stores the signing target, where x and y are the centre of the signature box rather than
        /// its corner (see SignPdf). Both workers must allow progress reports, because every result
        /// in this form travels through ReportProgress, which throws when that flag is off.
        /// </summary>
        public SigningForm(string inputPath, int page = 1, int x = 0, int y = 0, int mode = 0)
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();

            this.checkWorker.WorkerReportsProgress = true;
            this.checkWorker.WorkerSupportsCancellation = true;

            this.signWorker.WorkerReportsProgress = true;
            this.signWorker.WorkerSupportsCancellation = true;

            this.inputPath = inputPath;

            this.toolTip.SetToolTip(picStatus,
                StringLookup.Get(29643));
            this.toolTip.ToolTipIcon = ToolTipIcon.Warning;

            this.tempFiles = new List<string>();
            this.cryptoConfig = new CryptoConfig();

            this.pageNumber = page;
            this.positionX = x;
            this.positionY = y;
            this.mode = mode;

            // Runs after InitializeComponent, so this title replaces the one the designer code
            // sets.
            this.Text = SupportHelpers.SettingTwo;
        }

        public string InputPath
        {
            get
            {
                return this.inputPath;
            }
            set
            {
                this.inputPath = value;
            }
        }

        /// <summary>
        /// Path of the temporary file holding the signed PDF; set to empty, with the file deleted,
        /// when signing fails.
        /// </summary>
        public string OutputPath
        {
            get
            {
                return this.outputPath;
            }
            set
            {
                this.outputPath = value;
            }
        }

        /// <summary>
        /// Text explaining why no signature was produced: set on cancel, on a failed signing, and
        /// when signing is tried before the check has reported. It is cleared at each sign click.
        /// </summary>
        public string StatusMessage
        {
            get
            {
                return this.statusMessage;
            }
            set
            {
                this.statusMessage = value;
            }
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls. It passes its verdict to
        /// CheckWorker_ProgressChanged as the UserState of a 0% report: a string for a valid
        /// certificate, an Exception for a failed or impossible check, and null for any status not
        /// listed in the switch. Cancellation is looked at only once, before the check begins.
        /// </summary>
        private void CheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.checkWorker.CancellationPending)
            {
                e.Cancel = true;
                this.checkWorker.ReportProgress(0,
                    StringLookup.Get(30018));
                return;
            }

            try
            {
                if (this.selectedCert == null)
                {
                    throw new Exception(StringLookup.Get(25226));
                }                

                // The .NET certificate is re-parsed from its raw DER bytes into a BouncyCastle
                // certificate and checked against the current time; online checking, OCSP and
                // extra CRL URLs come from the current CryptoConfig.
                CertChecker.CheckStatus certStatus = new CertChecker(new X509CertificateParser().ReadCertificate((this.selectedCert.X509.RawData)), DateTime.Now,
                    false,
                    false) { OnlineCheckingAllowed = this.cryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = this.cryptoConfig.AllowedOCSPForCheckingSigningCert, CrlURLs = this.cryptoConfig.AdditionalCrls
                }.Verify();
                
                // Each failure status becomes an exception, so the catch below reports every
                // failure the same way.
                switch (certStatus)
                {
                    case CertChecker.CheckStatus.CHECK_VERIFY_ISSUER_SIGNATURE_ERROR:
                        throw new Exception(StringLookup.Get(9504));
                    case CertChecker.CheckStatus.CHECK_VERIFY_TIME:
                        throw new Exception(StringLookup.Get(9557));
                    case CertChecker.CheckStatus.CHECK_GET_CRL_URLS_ERROR:
                        throw new Exception(StringLookup.Get(9620));
                    case CertChecker.CheckStatus.CHECK_VERIFY_CERT_ERROR:
                        throw new Exception(StringLookup.Get(9679));
                    case CertChecker.CheckStatus.CHECK_VERIFY_REGISTERED_OID_ERROR:
                        throw new Exception(StringLookup.Get(9756));
                    case CertChecker.CheckStatus.CHECK_VERIFY_KEY_USAGE_ERROR:
                        throw new Exception(StringLookup.Get(9815));
                    case CertChecker.CheckStatus.CHECK_VERIFY_CERT_ROOT_CERTIFICATE_NOT_EXIST_ERROR:
                        throw new Exception(StringLookup.Get(9882));
                    case CertChecker.CheckStatus.CHECK_VERIFY_CERT_CHAIN_ERROR:
                        throw new Exception(StringLookup.Get(9957));
                    case CertChecker.CheckStatus.CHECK_VERIFY_USE_COMMONALITY_FOR_LEVEL:
                        throw new Exception(StringLookup.Get(10091));
                    case CertChecker.CheckStatus.CHECK_VERIFY_STATUS_PRIVATE_KEY_FLAG:
                        throw new Exception(StringLookup.Get(10162));
                    case CertChecker.CheckStatus.CHECK_VERIFY_VALID:
                        this.checkWorker.ReportProgress(0, StringLookup.Get(10215));
                        break;
                    default:
                        this.checkWorker.ReportProgress(0);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is sent as UserState instead of failing the worker, so the form
                // shows the message itself while RunWorkerCompleted sees no error.
                this.checkWorker.ReportProgress(0, ex);
                return;
            }         
        }

        /// <summary>
        /// Runs on the UI thread. Every report from the check uses 0%, so the outer test admits all
        /// of them, and the expiry label is cleared first so a warning left from an earlier
        /// certificate does not linger.
        /// </summary>
        private void CheckWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                this.lblExpiry.Text = "";
                this.lblExpiry.BackColor = Color.White;

                // A null state comes from an unlisted status, and signing is enabled. If the
                // certificate expires within three days, a warning is added: for example, NotAfter
                // 2.5 days ahead gives TotalDays 2.5, which is at most 3, so the label turns
                // yellow and shows the expiry time.
                if (e.UserState == null)
                {
                    this.toolTip.SetToolTip(this.picStatus,
                        StringLookup.Get(30083));
                    this.toolTip.ToolTipIcon = ToolTipIcon.Info;
                    this.btnSign.Enabled = false;

                    this.lblStatus.Text = StringLookup.Get(32194);
                    this.picStatus.Image = Properties.Resources.ok16;
                    this.btnSign.Enabled = true;
                    this.certificateChecked = true;

                    if ((this.selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 3.0)
                    {
                        this.lblExpiry.Text = string.Format(StringLookup.Get(25362), this.selectedCert.X509.NotAfter.ToString(StringLookup.Get(25485)));
                        this.lblExpiry.BackColor = Color.Yellow;
                    }

                }
                else if (e.UserState is string)
                {
                    // A string state comes from a valid certificate; its text goes to the tooltip
                    // and status bar and signing is enabled.
                    this.toolTip.SetToolTip(this.picStatus, (string)e.UserState);
                    this.toolTip.ToolTipIcon = ToolTipIcon.Error;
                    this.btnSign.Enabled = false;

                    this.lblStatus.Text = (string)e.UserState;
                    this.picStatus.Image = Properties.Resources.ok16;
                    this.btnSign.Enabled = true;
                    this.certificateChecked = true;

                }
                else if (e.UserState is Exception)
                {
                    // An exception state keeps the sign button disabled and shows the alert icon
                    // with the failure message.
                    Exception ex = e.UserState as Exception;

                    this.toolTip.SetToolTip(this.picStatus,
                        ex.Message);
                    this.toolTip.ToolTipIcon = ToolTipIcon.Error;
                    this.btnSign.Enabled = false;

                    this.lblStatus.Text = StringLookup.Get(30131) + ex.Message;
                    this.picStatus.Image = Properties.Resources.alert2;
                    this.certificateChecked = true;

                }
            }
        }

        /// <summary>
        /// Re-enables the combo box and detaches the three handlers that StartCertificateCheck
        /// attached, so the next check subscribes them once rather than twice.
        /// </summary>
        private void CheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.cboCertificates.Enabled = true;
            this.checkWorker.DoWork -= new DoWorkEventHandler(this.CheckWorker_DoWork);
            this.checkWorker.ProgressChanged -= new ProgressChangedEventHandler(this.CheckWorker_ProgressChanged);
            this.checkWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.CheckWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Attaches the handlers before each run, matching the detach in
        /// CheckWorker_RunWorkerCompleted. While a check is busy the call returns at once, so a
        /// selection made then is not checked. The sign button and combo box stay disabled until
        /// the check reports back.
        /// </summary>
        private void StartCertificateCheck()
        {
            if (this.checkWorker.IsBusy)
            {
                return;
            }

            // Processes pending window messages so the form repaints before the check starts.
            Application.DoEvents();

            this.checkWorker.DoWork += new DoWorkEventHandler(this.CheckWorker_DoWork);
            this.checkWorker.ProgressChanged += new ProgressChangedEventHandler(this.CheckWorker_ProgressChanged);
            this.checkWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CheckWorker_RunWorkerCompleted);
            this.checkWorker.RunWorkerAsync();

            this.picStatus.Image = Properties.Resources.loading2;
            this.btnSign.Enabled = false;
            this.cboCertificates.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the combo box from scratch on every call, so repeated calls do not duplicate
        /// entries. A certificate whose CertInfo cannot be built is logged and skipped rather than
        /// stopping the whole load.
        /// </summary>
        private void LoadCertificates()
        {
            this.cboCertificates.Items.Clear();

            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.ReadOnly);

            foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 x509Certificate2 in x509Store.Certificates)
            {
                try
                {
                    VGCACrypto.CertInfo info = new CertInfo(x509Certificate2);

                    // Only certificates whose KeyUsages value has the bit with value 4 set are
                    // offered.
                    if (((int)info.KeyUsages & 4) != 0)
                    {
                        this.cboCertificates.Items.Add(info);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                }
            }

            x509Store.Close();
        }

        /// <summary>
        /// Ignores a cleared selection. Otherwise the chosen certificate is stored in selectedCert
        /// before the check starts, because the worker reads that field.
        /// </summary>
        private void CboCertificates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboCertificates.SelectedItem == null)
            {
                return;
            }

            this.selectedCert = (this.cboCertificates.SelectedItem as CertInfo);
            this.picStatus.Image = Properties.Resources.loading2;
            this.StartCertificateCheck();
        }         

        private void CboCertificates_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.cboCertificates.Text))
            {
                this.selectedCert = null;
                this.picStatus.Image = Properties.Resources.alert2;
                this.toolTip.SetToolTip(this.picStatus, 
                    StringLookup.Get(26993));
                this.toolTip.ToolTipIcon = ToolTipIcon.Warning;
                this.lblStatus.Text = StringLookup.Get(26993);
            }
        }

        /// <summary>
        /// Making the form topmost for a moment lifts it above other windows, and DoEvents lets it
        /// paint before the store is read. Setting SelectedIndex to 0 raises SelectedIndexChanged,
        /// which checks the first certificate without any user action; with an empty list nothing
        /// is selected.
        /// </summary>
        private void SigningForm_Shown(object sender, EventArgs e)
        {
            this.TopMost = true;
            Application.DoEvents();
            this.lblTime.Text = DateTime.Now.ToString(StringLookup.Get(32020));

            this.LoadCertificates();

            if (this.cboCertificates.Items.Count > 0)
            {
                this.cboCertificates.SelectedIndex = 0;
            }
            this.TopMost = false;
        }

        /// <summary>
        /// Uses the same attach-then-run pattern as StartCertificateCheck and is ignored while a
        /// previous run is busy. The button, combo box and cursor changed here are restored in
        /// SignWorker_RunWorkerCompleted.
        /// </summary>
        private void StartSigning()
        {
            if (this.signWorker.IsBusy)
            {
                return;
            }

            Application.DoEvents();
            
            this.signWorker.DoWork += new DoWorkEventHandler(this.SignWorker_DoWork);
            this.signWorker.ProgressChanged += new ProgressChangedEventHandler(this.SignWorker_ProgressChanged);
            this.signWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.SignWorker_RunWorkerCompleted);
            this.signWorker.RunWorkerAsync();
            
            this.btnSign.Enabled = false;
            this.cboCertificates.Enabled = false;
            this.lblStatus.Text = StringLookup.Get(27283);
            this.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Undoes StartSigning's UI changes and handler attachments. SignWorker_DoWork sets Result
        /// only on failure, so a null Result means the signed file was written and the DialogResult
        /// becomes OK; after a failure the form stays open for another try.
        /// </summary>
        private void SignWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            this.btnSign.Enabled = true;
            this.cboCertificates.Enabled = true;
            this.signWorker.DoWork -= new DoWorkEventHandler(this.SignWorker_DoWork);
            this.signWorker.ProgressChanged -= new ProgressChangedEventHandler(this.SignWorker_ProgressChanged);
            this.signWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.SignWorker_RunWorkerCompleted);

            if (e.Result == null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// On failure, deletes the partly written output file and empties outputPath so no
        /// incomplete PDF is handed on. String states are progress text for the status bar, and the
        /// null report sent after success changes nothing.
        /// </summary>
        private void SignWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception)
            {
                Exception ex = e.UserState as Exception;                
                this.statusMessage = string.Format(StringLookup.Get(32199), ex.Message);
                this.lblStatus.Text = this.statusMessage;
                SupportHelpers.LogException(ex, true);

                if (File.Exists(this.outputPath))
                {
                    File.Delete(this.outputPath);
                }

                this.outputPath = "";
            }
            else if (e.UserState != null)
            {
                string text = (string)e.UserState;
                this.lblStatus.Text = text;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// GetTempFileName creates an empty file and returns its path, which SignPdf then fills
        /// with the signed PDF. An error is stored in Result, which SignWorker_RunWorkerCompleted
        /// uses to decide success, and is also sent as a progress report, which shows it and
        /// removes the file.
        /// </summary>
        private void SignWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.signWorker.ReportProgress(0,
                    StringLookup.Get(32216));
                string inputFile = this.inputPath;
                this.outputPath = Path.GetTempFileName();
                this.SignPdf(inputFile, this.outputPath);
                this.signWorker.ReportProgress(0);
            }
            catch (Exception ex)
            {
                e.Result = ex;
                this.signWorker.ReportProgress(0, ex);
            }
        }

        /// <summary>
        /// Sizes the visible signature box from the text it holds and centres it on the stored
        /// point. The width is 230 plus the width of the current time string at 10 points, and the
        /// height is three line heights of the signer text. Any failure is rethrown wrapped in a
        /// new exception, with the original kept as the inner exception.
        /// </summary>
        private void SignPdf(string inputFile, string outputFile)
        {
            float llx = 0f;
            float lly = 0f;

            try
            {
                string signerText = StringLookup.Get(31979);
                string text = DateTime.Now.ToString(StringLookup.Get(32020));                
                llx = 230f + PdfTextFinder.GetTextWidth(10f, text);
                lly = PdfTextFinder.GetLineHeight(10f, signerText) * 3f;
                VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(inputFile, outputFile, this.selectedCert.X509);
                pdfSigner.Reason = string.Format(StringLookup.Get(27826), this.selectedCert.ToString());
                pdfSigner.Location = this.selectedCert.Location;
                pdfSigner.Contact = SupportHelpers.SettingFour;
                pdfSigner.RenderingMode = PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                pdfSigner.SignatureDescription = string.Format(StringLookup.Get(32073), signerText, text); 
                pdfSigner.DescriptionFontSize = 10;
                pdfSigner.DescriptionStyleItalic = false;
                pdfSigner.RSAPSSMode = this.cryptoConfig.IsPss;

                TSAClientBouncyCastle tsaClientBouncyCastle = null;
                // A timestamp client is created only when the configuration asks for one;
                // otherwise Sign receives null. Its arguments are the server address, no user name
                // or password, a 4096-byte token size estimate and a digest name from the string
                // table.
                if (cryptoConfig.UsedTsa)
                {
                    tsaClientBouncyCastle = new TSAClientBouncyCastle(this.cryptoConfig.TsaAddress, null, null, 4096, StringLookup.Get(3348));
                }

                // The configuration chooses between a CAdES and a plain CMS signature container.
                if (cryptoConfig.UsedCAdES)
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                // Moves from centre to lower-left corner by subtracting half the box size: with
                // positionX 300 and a width of 330, posX is 300 - 165 = 135. The int casts
                // truncate toward zero.
                int posX = (int)((float)this.positionX - llx / 2f);
                int posY = (int)((float)this.positionY - lly / 2f);
                pdfSigner.Sign((int)this.pageNumber, posX, posY, (int)llx, (int)lly, tsaClientBouncyCastle, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringLookup.Get(28716), ex.Message), ex);
            }
        }

        /// <summary>
        /// Checks preconditions in order and reports the first one that fails: a running check, a
        /// running signing, an empty list, no selection, or a check that has not reported yet.
        /// statusMessage is cleared first so only the latest refusal remains.
        /// </summary>
        private void BtnSign_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            this.statusMessage = "";

            if (this.checkWorker.IsBusy)
            {
                this.lblStatus.Text = StringLookup.Get(32299);
                return;
            }

            if (this.signWorker.IsBusy)
            {
                this.lblStatus.Text = StringLookup.Get(32404);
                return;
            }

            if (this.cboCertificates.Items.Count <= 0)
            {
                this.lblStatus.Text = StringLookup.Get(30273);
                return;
            }

            if (this.cboCertificates.SelectedItem == null)
            {
                this.lblStatus.Text = StringLookup.Get(30342);
                return;
            }

            if (!this.certificateChecked)
            {
                this.statusMessage = StringLookup.Get(32497);
                this.lblStatus.Text = StringLookup.Get(30447);
                return;
            }

            this.StartSigning();
        }

        /// <summary>
        /// Keeps an earlier failure message if one exists; otherwise it records a cancellation
        /// message before closing.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.statusMessage))
            {
                this.statusMessage = StringLookup.Get(8419);
            }
            
            this.Close();
        }

        /// <summary>
        /// Deletes the listed temporary files, then collects, waits for finalizers and collects
        /// again, so objects released by those finalizers are reclaimed too. Any exception here is
        /// swallowed and does not stop the close.
        /// </summary>
        private void SigningForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                using (List<string>.Enumerator enumerator = this.tempFiles.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        string current = enumerator.Current;
                        File.Delete(current);
                    }
                }

                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rereads the store each time the drop-down opens, so certificates added while the dialog
        /// is open appear in the list.
        /// </summary>
        private void CboCertificates_DropDown(object sender, EventArgs e)
        {
            this.LoadCertificates();
        }

        /// <summary>
        /// After the settings dialog closes, a new CryptoConfig replaces the old one, and the next
        /// check and signing read that one.
        /// </summary>
        private void BtnConfig_Click(object sender, EventArgs e)
        {
            ObsaNor.Crypto.FormConfig formConfig = new ObsaNor.Crypto.FormConfig();
            formConfig.ShowDialog(this);
            this.cryptoConfig = new CryptoConfig();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls, taking their names and texts from StringLookup. It
        /// wires the combo box's SelectedIndexChanged and DropDown events, the three button clicks,
        /// Shown and FormClosing. AcceptButton makes Enter press sign, and CancelButton makes
        /// Escape press cancel, whose DialogResult is Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigningForm));
            this.grpCertificate = new System.Windows.Forms.GroupBox();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.cboCertificates = new System.Windows.Forms.ComboBox();
            this.btnSign = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnConfig = new System.Windows.Forms.Button();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.grpInfo = new System.Windows.Forms.GroupBox();
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.lblTimeCaption = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblExpiry = new System.Windows.Forms.Label();
            this.grpCertificate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.grpInfo.SuspendLayout();
            this.grpTime.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();

            this.grpCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));

            this.grpCertificate.Controls.Add(this.lblExpiry);
            this.grpCertificate.Controls.Add(this.picStatus);
            this.grpCertificate.Controls.Add(this.cboCertificates);
            this.grpCertificate.Font = new System.Drawing.Font(StringLookup.Get(5532), 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpCertificate.Location = new System.Drawing.Point(8, 80);
            this.grpCertificate.Name = StringLookup.Get(5853);
            this.grpCertificate.Size = new System.Drawing.Size(336, 88);
            this.grpCertificate.TabIndex = 70;
            this.grpCertificate.TabStop = false;
            this.grpCertificate.Text = StringLookup.Get(28809);

            this.picStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.picStatus.Image = Properties.Resources.alert2;
            this.picStatus.Location = new System.Drawing.Point(304, 56);
            this.picStatus.Name = StringLookup.Get(28878);
            this.picStatus.Size = new System.Drawing.Size(24, 24);
            this.picStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picStatus.TabIndex = 44;
            this.picStatus.TabStop = false;
            this.toolTip.SetToolTip(this.picStatus, StringLookup.Get(28903));

            this.cboCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            this.cboCertificates.BackColor = System.Drawing.SystemColors.Control;
            this.cboCertificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCertificates.FormattingEnabled = true;
            this.cboCertificates.Location = new System.Drawing.Point(8, 24);
            this.cboCertificates.Name = StringLookup.Get(28952);
            this.cboCertificates.Size = new System.Drawing.Size(320, 21);
            this.cboCertificates.TabIndex = 118;
            this.cboCertificates.SelectedIndexChanged += new System.EventHandler(this.CboCertificates_SelectedIndexChanged);
            this.cboCertificates.DropDown += new System.EventHandler(this.CboCertificates_DropDown);

            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSign.Font = new System.Drawing.Font(StringLookup.Get(5532), 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSign.Location = new System.Drawing.Point(8, 176);
            this.btnSign.Name = StringLookup.Get(24518);
            this.btnSign.Size = new System.Drawing.Size(88, 24);
            this.btnSign.TabIndex = 80;
            this.btnSign.Text = StringLookup.Get(29331);
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.BtnSign_Click);

            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font(StringLookup.Get(5532), 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(262, 176);
            this.btnCancel.Name = StringLookup.Get(6405);
            this.btnCancel.Size = new System.Drawing.Size(88, 24);
            this.btnCancel.TabIndex = 40;
            this.btnCancel.Text = StringLookup.Get(5500);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);

            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;

            this.btnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConfig.Font = new System.Drawing.Font(StringLookup.Get(5532), 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnConfig.Location = new System.Drawing.Point(8, 120);
            this.btnConfig.Name = StringLookup.Get(29342);
            this.btnConfig.Size = new System.Drawing.Size(88, 24);
            this.btnConfig.TabIndex = 119;
            this.btnConfig.Text = StringLookup.Get(29361);
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.BtnConfig_Click);

            this.pnlHeader.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.pnlHeader.Controls.Add(this.picLogo);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = StringLookup.Get(29378);
            this.pnlHeader.Size = new System.Drawing.Size(360, 48);
            this.pnlHeader.TabIndex = 78;

            this.picLogo.Image = Properties.Resources.vgca;
            this.picLogo.Location = new System.Drawing.Point(8, 8);
            this.picLogo.Name = StringLookup.Get(5509);
            this.picLogo.Size = new System.Drawing.Size(80, 30);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picLogo.TabIndex = 16;
            this.picLogo.TabStop = false;

            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(StringLookup.Get(5532), 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblTitle.Location = new System.Drawing.Point(104, 8);
            this.lblTitle.Name = StringLookup.Get(2507);
            this.lblTitle.Size = new System.Drawing.Size(140, 24);
            this.lblTitle.TabIndex = 6;
            this.lblTitle.Text = StringLookup.Get(32568);

            this.grpInfo.Controls.Add(this.grpTime);
            this.grpInfo.Location = new System.Drawing.Point(8, 56);
            this.grpInfo.Name = StringLookup.Get(19518);
            this.grpInfo.Size = new System.Drawing.Size(336, 24);
            this.grpInfo.TabIndex = 71;
            this.grpInfo.TabStop = false;
            this.grpInfo.Text = StringLookup.Get(32611);

            this.grpTime.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right))));
            this.grpTime.Controls.Add(this.lblTimeCaption);
            this.grpTime.Controls.Add(this.lblTime);
            this.grpTime.Font = new System.Drawing.Font(StringLookup.Get(5532), 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpTime.Location = new System.Drawing.Point(8, 8);
            this.grpTime.Name = StringLookup.Get(19382);
            this.grpTime.Size = new System.Drawing.Size(320, 8);
            this.grpTime.TabIndex = 2;
            this.grpTime.TabStop = false;

            this.lblTimeCaption.Font = new System.Drawing.Font(StringLookup.Get(29017), 9.29091F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTimeCaption.Location = new System.Drawing.Point(8, 8);
            this.lblTimeCaption.Name = StringLookup.Get(5608);
            this.lblTimeCaption.Size = new System.Drawing.Size(80, 8);
            this.lblTimeCaption.TabIndex = 0;
            this.lblTimeCaption.Text = StringLookup.Get(32656);
            this.lblTimeCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lblTime.Font = new System.Drawing.Font(StringLookup.Get(29017), 9.29091F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTime.Location = new System.Drawing.Point(184, 8);
            this.lblTime.Name = StringLookup.Get(17877);
            this.lblTime.Size = new System.Drawing.Size(128, 8);
            this.lblTime.TabIndex = 1;
            this.lblTime.Text = StringLookup.Get(32687);
            this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.lblStatus});
            this.statusStrip.Location = new System.Drawing.Point(23, 293);
            this.statusStrip.Name = StringLookup.Get(24371);
            this.statusStrip.Size = new System.Drawing.Size(312, 24);
            this.statusStrip.TabIndex = 115;
            this.statusStrip.Text = StringLookup.Get(24371);

            this.lblStatus.Name = StringLookup.Get(29513);
            this.lblStatus.Size = new System.Drawing.Size(38, 24);
            this.lblStatus.Text = StringLookup.Get(20764);

            this.lblExpiry.AutoSize = true;
            this.lblExpiry.Location = new System.Drawing.Point(8, 59);
            this.lblExpiry.Name = StringLookup.Get(29532);
            this.lblExpiry.Size = new System.Drawing.Size(15, 14);
            this.lblExpiry.TabIndex = 49;

            this.AcceptButton = this.btnSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(359, 207);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.grpInfo);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.grpCertificate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringLookup.Get(2601))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(375, 195);
            this.Name = StringLookup.Get(32738);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringLookup.Get(29588);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SigningForm_FormClosing);
            this.Shown += new System.EventHandler(this.SigningForm_Shown);
            this.grpCertificate.ResumeLayout(false);
            this.grpCertificate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.grpInfo.ResumeLayout(false);
            this.grpTime.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }        

        #endregion
    }
}
