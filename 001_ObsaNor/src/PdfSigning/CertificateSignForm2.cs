/*
 * Lets the user choose a signing certificate from the current user's personal certificate store,
 * checks it, and signs a PDF with it. Choosing a certificate starts checkCertProfileWorker, and
 * its progress handler sets certValid, the status icon and the status text. SignBtn_Click starts
 * signPdfWorker only when certValid is true; that worker calls SignPdf on the UI thread, which
 * writes the signed output to a new temporary file. On success the form closes with
 * DialogResult.OK, and callers read TempOutputPath and StatusMessage. Each worker attaches its
 * handlers just before it runs and removes them when it completes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using VELTARA.Config;
using VGCACrypto;
using System.Linq;

namespace PdfSigning
{
    /// <summary>
    /// Both worker flows share selectedCert, certValid and cryptoConfig. They run only while the
    /// form is open.
    /// </summary>
    internal class CertificateSignForm2 : Form
    {
        // Backgroup workers
        private BackgroundWorker checkCertProfileWorker;
        private BackgroundWorker signPdfWorker;

        /// <summary>
        /// Formats day/month/year and 24-hour time, then the literal text GMT, then the offset in
        /// whole hours, such as "GMT+7". The same pattern is used for the expiry warning, the
        /// on-form clock label and the signing date stamped into the PDF.
        /// </summary>
        private const string DateStampFormat = "dd/MM/yyyy HH:mm:ss \"GMT\"z";

        private CryptoConfig cryptoConfig;

        /// <summary>
        /// Written only by checkCertProfileWorker_ProgressChanged, and read by SignBtn_Click as the
        /// last gate before signing.
        /// </summary>
        private bool certValid = false;
        private CertInfo selectedCert = null;

        private List<string> tmpList;
        private string outputPdfFile;
        /// <summary>
        /// Holds the path of the temporary signed file. It is set in signPdfWorker_DoWork, and
        /// cleared to an empty string after a reported signing failure has deleted that file.
        /// </summary>
        private string inputDownloadFile;
        /// <summary>
        /// Holds an empty string while a sign attempt is pending, and holds an error message after
        /// a failure or a cancel. It is exposed through StatusMessage.
        /// </summary>
        private string result;

        private IContainer components = null;
        private GroupBox grpSignatureCerticate;
        private ComboBox certCbx;
        private Button signBtn;
        private Button btnClose;
        private PictureBox pictureBoxStatus;
        private GroupBox signOptionsGroup;
        private ToolTip tp;
        private Button configBtn;
        private Panel topPanel;
        private Label label29;
        private GroupBox imgConfigGroup;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private PictureBox picLogo;
        private Label currentDateLbl;
        private Label selectedCertLocationLbl;
        private Label validFromLbl;


        /// <summary>
        /// The workers are created before InitializeComponent and their flags are set after it. The
        /// title set here replaces the one assigned in InitializeComponent, because it runs later.
        /// location is the PDF to be signed and is later read back through InputPath.
        /// </summary>
        public CertificateSignForm2(string location)
        {
            this.checkCertProfileWorker = new System.ComponentModel.BackgroundWorker();
            this.signPdfWorker = new System.ComponentModel.BackgroundWorker();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            this.checkCertProfileWorker.WorkerReportsProgress = true;
            this.checkCertProfileWorker.WorkerSupportsCancellation = true;
            this.signPdfWorker.WorkerReportsProgress = true;
            this.signPdfWorker.WorkerSupportsCancellation = true;
            this.outputPdfFile = location;
            this.tp.SetToolTip(this.pictureBoxStatus, "Valid or Invalid signing certificate");
            this.tp.ToolTipIcon = ToolTipIcon.Error;
            tmpList = new List<string>();
            cryptoConfig = new CryptoConfig();
            this.Text = SupportHelpers.SettingTwo;
        }

        /// <summary>
        /// PDF file input
        /// </summary>
        public string InputPath
        {
            // Returns the field that signPdfWorker_DoWork reads as the source PDF.
            get => this.outputPdfFile;
            set => this.outputPdfFile = value;
        }

        /// <summary>
        /// PDF file output
        /// </summary>
        public string TempOutputPath
        {
            // Holds the output path only after signing has started. After a reported failure it
            // holds an empty string.
            get => this.inputDownloadFile;
            set => this.inputDownloadFile = value;
        }

        /// <summary>
        /// PDF sign result
        /// </summary>
        public string StatusMessage
        {
            get => result;
            set => result = value;
        }

        #region thread checking cert validity

        /// <summary>
        /// Cancellation is checked only once, on entry. The progress value 0 in that branch is
        /// ignored by the progress handler, which reacts only to -1.
        /// </summary>
        private void checkCertProfileWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.checkCertProfileWorker.CancellationPending)
            {
                e.Cancel = true;
                this.checkCertProfileWorker.ReportProgress(0, "Nguoi dung huy ky.");
            }
            else
            {
                try
                {
                    // Throwing here sends the missing certificate down the same catch path as a
                    // failed check, so the UI shows it as a warning.
                    if (selectedCert == null) throw new Exception("ERROR: Signer certificate is invalid.");

                    // The certificate's raw DER bytes are parsed into a BouncyCastle certificate
                    // and checked as of the current time. The online, OCSP and extra-CRL settings
                    // come from the current cryptoConfig.
                    CertChecker certChecker = new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCert.X509.RawData), DateTime.Now, false, true)
                    {
                        OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = cryptoConfig.AdditionalCrls
                    };

                    int validity = certChecker.Verify();
                    // Each known error code is turned into an exception so the catch below reports
                    // it with its message. CertChecker.OK reports a string, which the UI treats as
                    // valid. Any other code reports no state, which the UI treats as invalid but
                    // does not show as a warning.
                    switch (validity)
                    {
                        case CertChecker.Error400:
                            throw new Exception("Client error (400).");
                        case CertChecker.Error101:
                            throw new Exception("Invalid timestamp.");
                        case CertChecker.Error102:
                            throw new Exception("Server error (500).");
                        case CertChecker.Error103:
                            throw new Exception("Error: exceeded connection attempts.");
                        case CertChecker.Error104:
                            throw new Exception("Hash mismatched between local hash and TSA server hash.");
                        case CertChecker.Error105:
                            throw new Exception("Failed to verify certificate from VGCA TSA.");
                        case CertChecker.Error106:
                            throw new Exception("A certificate chain could not be built to a trusted root authority.");
                        case CertChecker.Error107:
                            throw new Exception("Public key certificate is invalid.");
                        case CertChecker.Error108:
                            throw new Exception("The signature algorithm is unknown or unavailable.");
                        case CertChecker.Error109:
                            throw new Exception("Client could not get the OCSP response.");
                        case CertChecker.OK:
                            this.checkCertProfileWorker.ReportProgress(-1, "Sign certificate is valid.");
                            break;
                        default:
                            this.checkCertProfileWorker.ReportProgress(-1);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, whether raised by the switch or thrown by the checker itself,
                    // reaches the UI as an Exception carried in UserState.
                    this.checkCertProfileWorker.ReportProgress(-1, ex);
                }
            }
        }

        private void checkCertProfileWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only progress -1 carries a result. The cancel report with 0 makes no change to the
            // UI.
            if (e.ProgressPercentage == -1)
            {
                currentDateLbl.Text = "";
                currentDateLbl.BackColor = Color.White;

                // A null state comes from an unlisted checker code: certValid becomes false, so
                // signing is refused, while the button stays enabled.
                if (e.UserState == null)
                {
                    this.tp.SetToolTip(this.pictureBoxStatus, "Verifying certificate...");
                    this.tp.ToolTipIcon = ToolTipIcon.Error;
                    signBtn.Enabled = false;
                    toolStripStatusLabel1.Text = "ERROR: Verifying certificate.";
                    pictureBoxStatus.Image = ObsaNor.Properties.Resources.ok16;
                    signBtn.Enabled = true;
                    certValid = false;

                    // The warning appears when the expiry is 30 days away or less, and also when
                    // it has already passed. For example, a certificate expiring in 10 days gives
                    // 10 <= 30 and a yellow label.
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 30)
                    {
                        string warning = string.Format("The certificate will expire on {0}.", selectedCert.X509.NotAfter.ToString(DateStampFormat));
                        currentDateLbl.Text = warning;
                        currentDateLbl.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    // A string state is only ever the OK message, so this branch is the only place
                    // where certValid becomes true.
                    if (e.UserState is string)
                    {
                        this.tp.SetToolTip(this.pictureBoxStatus, e.UserState as string);
                        this.tp.ToolTipIcon = ToolTipIcon.Info;
                        signBtn.Enabled = true;
                        toolStripStatusLabel1.Text = e.UserState as string;
                        pictureBoxStatus.Image = ObsaNor.Properties.Resources.ok16;
                        signBtn.Enabled = true;
                        certValid = true;
                    }
                    else if (e.UserState is Exception)
                    {
                        Exception ex = e.UserState as Exception;
                        this.tp.SetToolTip(this.pictureBoxStatus, ex.Message);
                        this.tp.ToolTipIcon = ToolTipIcon.Warning;
                        signBtn.Enabled = true;
                        toolStripStatusLabel1.Text = "ERROR: " + ex.Message;
                        pictureBoxStatus.Image = ObsaNor.Properties.Resources.alert2;
                        certValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Detaching the handlers keeps the next LoadCertProfileWorker call from attaching them
        /// twice. With exactly one certificate listed, signing starts at once, and it still passes
        /// through the certValid check in SignBtn_Click.
        /// </summary>
        private void checkCertProfileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.certCbx.Enabled = true;
            this.checkCertProfileWorker.DoWork -= new DoWorkEventHandler(this.checkCertProfileWorker_DoWork);
            this.checkCertProfileWorker.ProgressChanged -= new ProgressChangedEventHandler(this.checkCertProfileWorker_ProgressChanged);
            this.checkCertProfileWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.checkCertProfileWorker_RunWorkerCompleted);
            if (this.certCbx.Items.Count == 1)
            {
                SignBtn_Click(null, null);
            }
        }

        /// <summary>
        /// When a check is already running the call does nothing, so a selection made meanwhile is
        /// not checked again. Handlers are attached before RunWorkerAsync so that no event is
        /// missed. DoEvents lets the loading icon and the disabled controls paint straight away.
        /// </summary>
        private void LoadCertProfileWorker()
        {
            if (!this.checkCertProfileWorker.IsBusy)
            {
                this.checkCertProfileWorker.DoWork += new DoWorkEventHandler(this.checkCertProfileWorker_DoWork);
                this.checkCertProfileWorker.ProgressChanged += new ProgressChangedEventHandler(this.checkCertProfileWorker_ProgressChanged);
                this.checkCertProfileWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.checkCertProfileWorker_RunWorkerCompleted);
                this.checkCertProfileWorker.RunWorkerAsync();
                pictureBoxStatus.Image = ObsaNor.Properties.Resources.loading2;
                signBtn.Enabled = false;
                certCbx.Enabled = false;
                Application.DoEvents();
            }
        }

        #endregion thread

        #region thread loading certificate from token

        /// <summary>
        /// The list is rebuilt every time the drop-down opens. Only certificates whose key-usage
        /// flags include the digital-signature bit are added. If one certificate cannot be wrapped
        /// in a CertInfo, it is logged and skipped, and the rest are still listed.
        /// </summary>
        private void loadingCerts()
        {
            certCbx.Items.Clear();
            System.Security.Cryptography.X509Certificates.X509Store xCertStore = new System.Security.Cryptography.X509Certificates.X509Store(System.Security.Cryptography.X509Certificates.StoreName.My, System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            // OpenExistingOnly stops the store from being created when it does not exist; in that
            // case Open throws and no certificate is listed.
            xCertStore.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly | System.Security.Cryptography.X509Certificates.OpenFlags.OpenExistingOnly);

            foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in xCertStore.Certificates)
            {
                try
                {
                    CertInfo certInfo = new CertInfo(cert);
                    if (((int)certInfo.KeyUsages & (int)System.Security.Cryptography.X509Certificates.X509KeyUsageFlags.DigitalSignature) != 0)
                    {
                        certCbx.Items.Add(certInfo);
                    }

                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                }
            }
            xCertStore.Close();
        }

        private void certCbx_DropDown(object sender, EventArgs e)
        {
            loadingCerts();
        }

        #endregion thread

        #region GUI events

        /// <summary>
        /// Every new selection starts a fresh validity check. A null selection, such as after the
        /// list is cleared, is ignored.
        /// </summary>
        private void certCbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (certCbx.SelectedItem == null) return;
            selectedCert = certCbx.SelectedItem as CertInfo;
            pictureBoxStatus.Image = ObsaNor.Properties.Resources.loading2;
            LoadCertProfileWorker();
        }

        /// <summary>
        /// Empty combo text clears selectedCert and shows the empty-list error. certValid keeps its
        /// last value, but SignBtn_Click rejects a null SelectedItem before it looks at certValid.
        /// </summary>
        private void certCbx_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certCbx.Text))
            {
                selectedCert = null;
                pictureBoxStatus.Image = ObsaNor.Properties.Resources.alert2;
                this.tp.SetToolTip(this.pictureBoxStatus, "ERROR: Certificate list is empty, please insert your USB Token including an installed sign certificate.");
                this.tp.ToolTipIcon = ToolTipIcon.Error;
                toolStripStatusLabel1.Text = "ERROR: Certificate list is empty, please insert your USB Token including an installed sign certificate.";
            }
        }

        /// <summary>
        /// TopMost is turned on and then off to bring the dialog to the front once. Despite its
        /// name, selectedCertLocationLbl shows the time the form opened. Selecting index 0 raises
        /// SelectedIndexChanged, which starts the first check.
        /// </summary>
        private void CertificateSignForm2_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            Application.DoEvents();
            selectedCertLocationLbl.Text = DateTime.Now.ToString(DateStampFormat);
            loadingCerts();
            if (certCbx.Items.Count > 0)
            {
                certCbx.SelectedIndex = 0;
            }
            TopMost = false;
        }

        /// <summary>
        /// Follows the same attach-then-run pattern as LoadCertProfileWorker. Disabling the button
        /// and the combo blocks a second run or a change of certificate while signing is under way.
        /// </summary>
        private void LoadSignPdfWorker()
        {

            if (!this.signPdfWorker.IsBusy)
            {
                this.signPdfWorker.DoWork += new DoWorkEventHandler(this.signPdfWorker_DoWork);
                this.signPdfWorker.ProgressChanged += new ProgressChangedEventHandler(this.signPdfWorker_ProgressChanged);
                this.signPdfWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.signPdfWorker_RunWorkerCompleted);
                this.signPdfWorker.RunWorkerAsync();
                signBtn.Enabled = false;
                certCbx.Enabled = false;
                toolStripStatusLabel1.Text = "Processing...";
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// e.Result is null only when DoWork did not catch an exception. Setting DialogResult then
        /// closes the dialog. On failure the form stays open showing the error.
        /// </summary>
        private void signPdfWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            signBtn.Enabled = true;
            certCbx.Enabled = true;
            signPdfWorker.DoWork -= new DoWorkEventHandler(signPdfWorker_DoWork);
            signPdfWorker.ProgressChanged -= new ProgressChangedEventHandler(signPdfWorker_ProgressChanged);
            signPdfWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(signPdfWorker_RunWorkerCompleted);
            if (e.Result == null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The final ReportProgress(100) carries null, which fails both type tests and so changes
        /// nothing.
        /// </summary>
        private void signPdfWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception)
            {
                Exception ex = e.UserState as Exception;
                // The message gets a second prefix on top of the one from SignPdf, for example
                // "ERROR: Could not sign: ERROR: Signing the file with the reason: ...".
                this.result = string.Format("ERROR: Could not sign: {0}", ex.Message);
                toolStripStatusLabel1.Text = this.result;
                SupportHelpers.LogException(ex, true);
                // Deleting the partial temporary file and clearing the path means a caller never
                // gets an output path for a failed signing.
                if (System.IO.File.Exists(this.inputDownloadFile))
                {
                    System.IO.File.Delete(this.inputDownloadFile);
                }
                inputDownloadFile = "";
            }
            else if (e.UserState is object)
            {
                string message = (string)e.UserState;
                toolStripStatusLabel1.Text = message;
                Application.DoEvents();
            }
        }

        private void signPdfWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.signPdfWorker.ReportProgress(0, "Signing now...");
                // The input path is copied into a local before the lambda captures it.
                // GetTempFileName creates an empty file, which SignPdf then uses as its output.
                string inputPath = this.outputPdfFile;
                this.inputDownloadFile = Path.GetTempFileName();
                // Invoke runs SignPdf on the UI thread and blocks this worker until it returns. An
                // exception thrown there comes back through Invoke into the catch below.
                this.Invoke(new MethodInvoker(() => SignPdf(inputPath, this.inputDownloadFile)));
                this.signPdfWorker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                e.Result = ex;
                this.signPdfWorker.ReportProgress(-1, ex);
            }
        }

        #endregion thread

        /// <summary>
        /// Clearing result first lets btnClose_Click tell whether this attempt left a message
        /// behind. The checks run in order, so a busy worker is reported before an empty list or a
        /// missing selection.
        /// </summary>
        private void SignBtn_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            result = "";
            if (checkCertProfileWorker.IsBusy) toolStripStatusLabel1.Text = "Checking certificate, please wait...";
            else if (signPdfWorker.IsBusy) toolStripStatusLabel1.Text = "Signing is in progress, please wait...";
            else if (certCbx.Items.Count == 0) toolStripStatusLabel1.Text = "ERROR: No hardware found, please insert your USB Token.";
            else if (certCbx.SelectedItem == null) toolStripStatusLabel1.Text = "ERROR: Certificate list is empty, please insert your USB Token including an installed sign certificate.";
            else
            {
                if (!certValid) { result = "ERROR: Sign certificate is invalid."; toolStripStatusLabel1.Text = "ERROR: Sign certificate is invalid."; }
                else
                {
                    LoadSignPdfWorker();
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // An earlier error message is kept, and only an empty result is replaced with the
            // cancel text. The button's DialogResult.Cancel is what the caller sees.
            if (string.IsNullOrEmpty(result))
            {
                result = "ERROR: User cancels signing.";
            }
            Close();
        }

        /// <summary>
        /// Deletes every path in tmpList. The first failed delete, or any other exception, ends the
        /// loop quietly so closing is never blocked. The double collection with finalizers in
        /// between runs after the deletes.
        /// </summary>
        private void CertificateSignForm2_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                foreach (string file in tmpList) { File.Delete(file); };
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A fresh CryptoConfig replaces the old one whatever the dialog returns, so later checks
        /// and signings use it.
        /// </summary>
        private void configBtn_Click(object sender, EventArgs e)
        {
            ObsaNor.Crypto.FormConfig configDlg = new ObsaNor.Crypto.FormConfig();
            DialogResult dr = configDlg.ShowDialog(this);
            cryptoConfig = new CryptoConfig();
        }

        /// <summary>
        /// The signature box sits on page 1, with its left edge 300 units from the page's left edge
        /// and its top 50 units below the top of the page. Its width is the width of the 9-point
        /// date text plus 40, and its height is three 9-point lines. For an 842-high page and an
        /// 11-unit line height, the height is 33 and the bottom is 842 - 33 - 50 = 759. The float
        /// values are truncated to int when they are passed to Sign.
        /// </summary>
        private void SignPdf(string inputFile, string outputFile)
        {
            float signBlockX = 0;
            float signBlockY = 0;
            float signBlockW = 0;
            float signBlockH = 0;

            try
            {
                string desc = "This file is signed by";
                string signDate = DateTime.Now.ToString(DateStampFormat);

                signBlockW = PdfTextFinder.GetTextWidth(9, signDate) + 40;
                signBlockH = PdfTextFinder.GetLineHeight(9, desc) * 3;
                PdfSigner signer = new PdfSigner(inputFile, outputFile, selectedCert.X509);
                iText.Kernel.Geom.Rectangle pageSize = signer.GetPageSize(1);

                signer.Reason = string.Format("Signed by {0}", selectedCert.ToString());
                signer.Location = selectedCert.Location;
                signer.Contact = SupportHelpers.SettingFour;
                signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                signer.SignatureDescription = string.Format("Signed by: {0} on date: {1}", selectedCert.ToString(), signDate);
                signer.DescriptionFontSize = 9;
                signer.DescriptionStyleItalic = false;
                signer.RSAPSSMode = cryptoConfig.IsPss;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                if (cryptoConfig.UsedTsa)
                {
                    // The timestamp client uses no user name or password, an estimated token size
                    // of 8192, and SHA-256.
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 8192, "SHA-256");
                }

                if (cryptoConfig.UsedCAdES) signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                else signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;

                signBlockY = pageSize.GetHeight() - signBlockH - 50;
                signBlockX = 300;
                signer.Sign(1, (int)signBlockX, (int)signBlockY, (int)signBlockW, (int)signBlockH, tsaClient, null);
            }
            catch (Exception e)
            {
                // Wraps any failure with a readable prefix and keeps the original as the inner
                // exception. The rethrow reaches signPdfWorker_DoWork through Invoke.
                throw new Exception(string.Format("ERROR: Signing the file with the reason: {0}", e.Message), e);
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds and places every control and wires the combo box, button, Shown and FormClosing
        /// events. Enter triggers SignBtn_Click through AcceptButton. Escape and the Cancel button
        /// both end with DialogResult.Cancel after btnClose_Click has run.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSignForm2));
            this.grpSignatureCerticate = new System.Windows.Forms.GroupBox();
            this.pictureBoxStatus = new System.Windows.Forms.PictureBox();
            this.certCbx = new System.Windows.Forms.ComboBox();
            this.imgConfigGroup = new System.Windows.Forms.GroupBox();
            this.selectedCertLocationLbl = new System.Windows.Forms.Label();
            this.validFromLbl = new System.Windows.Forms.Label();
            this.signBtn = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tp = new System.Windows.Forms.ToolTip(this.components);
            this.configBtn = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.label29 = new System.Windows.Forms.Label();
            this.signOptionsGroup = new System.Windows.Forms.GroupBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.currentDateLbl = new System.Windows.Forms.Label();
            this.grpSignatureCerticate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).BeginInit();
            this.imgConfigGroup.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.signOptionsGroup.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSignatureCerticate
            // 
            this.grpSignatureCerticate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.grpSignatureCerticate.Controls.Add(this.currentDateLbl);
            this.grpSignatureCerticate.Controls.Add(this.pictureBoxStatus);
            this.grpSignatureCerticate.Controls.Add(this.certCbx);
            this.grpSignatureCerticate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSignatureCerticate.Location = new System.Drawing.Point(16, 88);
            this.grpSignatureCerticate.Name = "grpSignatureCerticate";
            this.grpSignatureCerticate.Size = new System.Drawing.Size(367, 74);
            this.grpSignatureCerticate.TabIndex = 5;
            this.grpSignatureCerticate.TabStop = false;
            this.grpSignatureCerticate.Text = "Select Certificate";
            // 
            // pictureBoxStatus
            // 
            this.pictureBoxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxStatus.Image = ObsaNor.Properties.Resources.alert2;
            this.pictureBoxStatus.Location = new System.Drawing.Point(334, 19);
            this.pictureBoxStatus.Name = "pictureBoxStatus";
            this.pictureBoxStatus.Size = new System.Drawing.Size(22, 18);
            this.pictureBoxStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxStatus.TabIndex = 9;
            this.pictureBoxStatus.TabStop = false;
            this.tp.SetToolTip(this.pictureBoxStatus, "Valid or Invalid signing certificate");
            // 
            // certCbx
            // 
            this.certCbx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.certCbx.BackColor = System.Drawing.SystemColors.Control;
            this.certCbx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.certCbx.FormattingEnabled = true;
            this.certCbx.Location = new System.Drawing.Point(12, 19);
            this.certCbx.Name = "certCbx";
            this.certCbx.Size = new System.Drawing.Size(343, 21);
            this.certCbx.TabIndex = 2;
            this.certCbx.DropDown += new System.EventHandler(this.certCbx_DropDown);
            this.certCbx.SelectedIndexChanged += new System.EventHandler(this.certCbx_SelectedIndexChanged);
            this.certCbx.TextChanged += new System.EventHandler(this.certCbx_TextChanged);
            // 
            // imgConfigGroup
            // 
            this.imgConfigGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.imgConfigGroup.Controls.Add(this.validFromLbl);
            this.imgConfigGroup.Controls.Add(this.selectedCertLocationLbl);
            this.imgConfigGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.imgConfigGroup.Location = new System.Drawing.Point(16, 168);
            this.imgConfigGroup.Name = "imgConfigGroup";
            this.imgConfigGroup.Size = new System.Drawing.Size(382, 87);
            this.imgConfigGroup.TabIndex = 7;
            this.imgConfigGroup.TabStop = false;
            // 
            // selectedCertLocationLbl
            // 
            this.selectedCertLocationLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.selectedCertLocationLbl.Location = new System.Drawing.Point(12, 22);
            this.selectedCertLocationLbl.Name = "selectedCertLocationLbl";
            this.selectedCertLocationLbl.Size = new System.Drawing.Size(364, 18);
            this.selectedCertLocationLbl.TabIndex = 0;
            this.selectedCertLocationLbl.Text = "";
            this.selectedCertLocationLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // validFromLbl
            // 
            this.validFromLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.validFromLbl.Location = new System.Drawing.Point(12, 61);
            this.validFromLbl.Name = "validFromLbl";
            this.validFromLbl.Size = new System.Drawing.Size(364, 16);
            this.validFromLbl.TabIndex = 5;
            this.validFromLbl.Text = "";
            this.validFromLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // signBtn
            // 
            this.signBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.signBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.signBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.signBtn.Location = new System.Drawing.Point(16, 352);
            this.signBtn.Name = "signBtn";
            this.signBtn.Size = new System.Drawing.Size(94, 24);
            this.signBtn.TabIndex = 8;
            this.signBtn.Text = "Sign";
            this.signBtn.UseVisualStyleBackColor = true;
            this.signBtn.Click += new System.EventHandler(this.SignBtn_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(308, 352);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(82, 27);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tp
            // 
            this.tp.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // configBtn
            // 
            this.configBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.configBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configBtn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.configBtn.Location = new System.Drawing.Point(158, 352);
            this.configBtn.Name = "configBtn";
            this.configBtn.Size = new System.Drawing.Size(147, 24);
            this.configBtn.TabIndex = 9;
            this.configBtn.Text = "Advance Setting";
            this.configBtn.UseVisualStyleBackColor = true;
            this.configBtn.Click += new System.EventHandler(this.configBtn_Click);
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.topPanel.Controls.Add(this.picLogo);
            this.topPanel.Controls.Add(this.label29);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(411, 72);
            this.topPanel.TabIndex = 26;
            // 
            // picLogo
            // 
            this.picLogo.Image = ObsaNor.Properties.Resources.vgca;
            this.picLogo.Location = new System.Drawing.Point(13, 13);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(20, 20);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label29.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label29.Location = new System.Drawing.Point(39, 13);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(237, 20);
            this.label29.TabIndex = 7;
            this.label29.Text = "PDF Sign with USB Token";
            // 
            // signOptionsGroup
            // 
            this.signOptionsGroup.Controls.Add(this.imgConfigGroup);
            this.signOptionsGroup.Location = new System.Drawing.Point(12, 84);
            this.signOptionsGroup.Name = "signOptionsGroup";
            this.signOptionsGroup.Size = new System.Drawing.Size(412, 264);
            this.signOptionsGroup.TabIndex = 27;
            this.signOptionsGroup.TabStop = false;
            this.signOptionsGroup.Text = "Signing Config";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 379);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(411, 22);
            this.statusStrip1.TabIndex = 29;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel1.Text = "Ready";
            // 
            // currentDateLbl
            // 
            this.currentDateLbl.AutoSize = true;
            this.currentDateLbl.Location = new System.Drawing.Point(9, 53);
            this.currentDateLbl.Name = "currentDateLbl";
            this.currentDateLbl.Size = new System.Drawing.Size(0, 13);
            this.currentDateLbl.TabIndex = 5;
            // 
            // Form2
            // 
            this.AcceptButton = this.signBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(411, 401);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.signOptionsGroup);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.configBtn);
            this.Controls.Add(this.signBtn);
            this.Controls.Add(this.grpSignatureCerticate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(427, 433);
            this.Name = "Form2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Digital Certificate";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CertificateSignForm2_FormClosing);
            this.Shown += new System.EventHandler(this.CertificateSignForm2_Shown);
            this.grpSignatureCerticate.ResumeLayout(false);
            this.grpSignatureCerticate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxStatus)).EndInit();
            this.imgConfigGroup.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.signOptionsGroup.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
