/*
 * Lets the user pick a signing certificate from the current user's personal store, checks it in
 * the background, and signs a PDF with it into a temporary file. When the form is first shown, it
 * loads certificates that have the NonRepudiation key usage and selects the first one. That
 * selection sets selectedCert and starts checkWorker, whose progress handler enables signing and
 * sets certificateValid only when the check reports no exception. Clicking sign runs signWorker,
 * which writes the signed document to a fresh temp path exposed through TempOutputPath and sets
 * DialogResult to OK on success. Each worker attaches its handlers just before a run and detaches
 * them on completion, and StatusMessage carries error or cancel text back to the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using iText.Signatures;
using Org.BouncyCastle.X509;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.Properties;
namespace PdfSigning
{
    internal class SignerForm : Form
    {
        private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss \"GMT\"z";
        string inputPath;
        string tempOutputPath;
        string statusMessage;
        IContainer components;
        private GroupBox certificateGroupBox;
        private ComboBox certificateComboBox;
        private Button signButton;
        private Button cancelButton;
        private PictureBox statusPictureBox;
        private ToolTip toolTip;
        private Button configButton;
        private Panel headerPanel;
        private Label titleLabel;
        private GroupBox infoGroupBox;
        private PictureBox logoPictureBox;
        private GroupBox detailsGroupBox;
        private Label descriptionLabel;
        private Label timeLabel;
        /// <summary>
        /// Read by both the check and the signing step; ConfigButton_Click replaces it so that
        /// edited settings apply to the next check or signature.
        /// </summary>
        private VELTARA.Config.CryptoConfig cryptoConfig;
        /// <summary>
        /// Written only by CheckWorker_ProgressChanged; SignButton_Click refuses to start signing
        /// while this is false.
        /// </summary>
        bool certificateValid;
        /// <summary>
        /// Set from the combo box selection and cleared when the combo text becomes empty; the
        /// worker threads read it, so it must not change while a worker runs.
        /// </summary>
        CertInfo selectedCert;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        /// <summary>
        /// Every path in this list is deleted when the form closes.
        /// </summary>
        List<string> tempFiles;
        private Label expiryWarningLabel;
        /// <summary>
        /// Page to sign and the point the signature box is centred on; SignPdf converts that point
        /// into the box's lower-left corner.
        /// </summary>
        int pageNumber = 1;
        int signatureX;
        int signatureY;
        int extraOption;
        private System.ComponentModel.BackgroundWorker checkWorker = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker signWorker = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Page defaults to 1 and the centre point to (0, 0). The window title set by
        /// InitializeComponent is overwritten with ServiceHelper.SecondaryLabel at the end of the
        /// constructor.
        /// </summary>
        public SignerForm(string inputPath, int page = 1, int x = 0, int y = 0, int extra = 0)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            // Only the worker flags are set here; event handlers are attached separately at the
            // start of each run.
            checkWorker.WorkerReportsProgress = true;
            checkWorker.WorkerSupportsCancellation = true;
            signWorker.WorkerReportsProgress = true;
            signWorker.WorkerSupportsCancellation = true;
            this.inputPath = inputPath;
            toolTip.SetToolTip(this.statusPictureBox,
                StringResources.DecodeString(29389));
            toolTip.ToolTipIcon = ToolTipIcon.Warning;
            tempFiles = new List<string>();
            cryptoConfig = new CryptoConfig();
            pageNumber = page;
            signatureX = x;
            signatureY = y;
            extraOption = extra;
            this.Text = ServiceHelper.SecondaryLabel;
        }
        public string InputPath
        {
            get { return inputPath; }
            set { inputPath = value; }
        }
        public string TempOutputPath
        {
            get { return tempOutputPath; }
            set { tempOutputPath = value; }
        }
        public string StatusMessage
        {
            get { return statusMessage; }
            set { statusMessage = value; }
        }
        /// <summary>
        /// Runs on the worker thread and reports its outcome only through ReportProgress(100,
        /// state). A null state means the certificate passed, a string means it passed with a note,
        /// and an Exception means it failed. Nothing is placed in e.Result, so the completion
        /// handler never sees the outcome.
        /// </summary>
        private void CheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only before the work starts. Progress 0 is ignored by the
            // progress handler, which acts on 100 alone.
            if (checkWorker.CancellationPending)
            {
                e.Cancel = true;
                checkWorker.ReportProgress(0, StringResources.DecodeString(29830));
                return;
            }
            try
            {
                if (selectedCert == null)
                {
                    throw new Exception(StringResources.DecodeString(24997));
                }
                // The .NET certificate is re-parsed into a BouncyCastle certificate from its raw
                // DER bytes and verified as of the current time. The online, OCSP and extra CRL
                // settings come from cryptoConfig.
                int verifyResult = new CertChecker(
                    new X509CertificateParser().ReadCertificate(selectedCert.X509.RawData),
                    DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                }.Verify();
                // Each listed code becomes an exception with its own message, and code 7 is
                // accepted with a note. Any other value, such as 0, takes the default branch and
                // counts as a pass with no message.
                switch (verifyResult)
                {
                    case 8:
                        throw new Exception(StringResources.DecodeString(9351));
                    case 1:
                        throw new Exception(StringResources.DecodeString(9404));
                    case 2:
                        throw new Exception(StringResources.DecodeString(9467));
                    case 6:
                        throw new Exception(StringResources.DecodeString(9526));
                    case 9:
                        throw new Exception(StringResources.DecodeString(9603));
                    case 3:
                        throw new Exception(StringResources.DecodeString(9662));
                    case 10:
                        throw new Exception(StringResources.DecodeString(9729));
                    case 5:
                        throw new Exception(StringResources.DecodeString(9804));
                    case 11:
                        throw new Exception(StringResources.DecodeString(9938));
                    case 4:
                        throw new Exception(StringResources.DecodeString(10009));
                    case 7:
                        checkWorker.ReportProgress(100, StringResources.DecodeString(10062));
                        return;
                    default:
                        checkWorker.ReportProgress(100);
                        return;
                }
            }
            catch (Exception ex)
            {
                // The failure travels as the progress state rather than as an error, so the UI
                // shows it through the same path as a success.
                checkWorker.ReportProgress(100, ex);
            }
        }
        /// <summary>
        /// Runs on the UI thread; every report except one at 100 percent is ignored.
        /// </summary>
        private void CheckWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                // Cleared first so that a warning left by a previously checked certificate does
                // not carry over to this result.
                expiryWarningLabel.Text = "";
                expiryWarningLabel.BackColor = Color.White;
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(this.statusPictureBox,
                        StringResources.DecodeString(29895));
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = StringResources.DecodeString(32006);
                    statusPictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                    // The warning appears when 60 days or fewer remain. For example, a NotAfter 30
                    // days away gives 30 and the label turns yellow, while 90 days away shows
                    // nothing.
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 60)
                    {
                        string
                            expiryMessage =
                                string.Format(StringResources.DecodeString(25133),
                                    selectedCert.X509.NotAfter.ToString(
                                        StringResources.DecodeString(25256)));
                        expiryWarningLabel.Text = expiryMessage;
                        expiryWarningLabel.BackColor = Color.Yellow;
                    }
                }
                else if (e.UserState is string)
                {
                    // A pass that carries a note shows the note as both the tooltip and the
                    // status, and skips the expiry warning.
                    toolTip.SetToolTip(this.statusPictureBox,
                        (string) e.UserState);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = (string) e.UserState;
                    statusPictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                }
                else if (e.UserState is Exception)
                {
                    // A failed check disables signing and keeps certificateValid false until a
                    // later check passes.
                    var ex = e.UserState as Exception;
                    toolTip.SetToolTip(this.statusPictureBox,
                        ex.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    signButton.Enabled = false;
                    statusLabel.Text = StringResources.DecodeString(29943) + ex.Message;
                    statusPictureBox.Image = Resources.alert2;
                    certificateValid = false;
                }
            }
        }
        /// <summary>
        /// Detaching the handlers here means the next StartCertificateCheck can attach them again
        /// without each handler running twice.
        /// </summary>
        private void CheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            certificateComboBox.Enabled = true;
            checkWorker.DoWork -= CheckWorker_DoWork;
            checkWorker.ProgressChanged -= CheckWorker_ProgressChanged;
            checkWorker.RunWorkerCompleted -= CheckWorker_RunWorkerCompleted;
        }
        /// <summary>
        /// If a check is already running the call does nothing. The sign button and combo box stay
        /// disabled until the running check finishes.
        /// </summary>
        private void StartCertificateCheck()
        {
            if (checkWorker.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            checkWorker.DoWork += CheckWorker_DoWork;
            checkWorker.ProgressChanged += CheckWorker_ProgressChanged;
            checkWorker.RunWorkerCompleted += CheckWorker_RunWorkerCompleted;
            checkWorker.RunWorkerAsync();
            statusPictureBox.Image = Resources.loading2;
            signButton.Enabled = false;
            certificateComboBox.Enabled = false;
        }
        /// <summary>
        /// Refills the list from the CurrentUser "My" store, keeping only certificates whose key
        /// usage includes NonRepudiation. A certificate that throws while CertInfo is built is
        /// logged and skipped, so one bad entry does not stop the rest from loading.
        /// </summary>
        private void LoadCertificates()
        {
            certificateComboBox.Items.Clear();
            var store =
                new System.Security.Cryptography.X509Certificates.X509Store(
                    System.Security.Cryptography.X509Certificates.StoreName.My,
                    System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            store.Open(
                System.Security.Cryptography.X509Certificates.OpenFlags.OpenExistingOnly);
            foreach (var certificate in store.Certificates)
            {
                try
                {
                    var certInfo = new CertInfo(certificate);
                    if ((certInfo.KeyUsages &
                         System.Security.Cryptography.X509Certificates.X509KeyUsageFlags.NonRepudiation) != 0)
                    {
                        certificateComboBox.Items.Add(certInfo);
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
        /// A null selection can occur after the list is cleared, and in that case no check is
        /// started.
        /// </summary>
        private void CertificateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (certificateComboBox.SelectedItem == null)
            {
                return;
            }
            selectedCert = certificateComboBox.SelectedItem as CertInfo;
            statusPictureBox.Image = Resources.loading2;
            StartCertificateCheck();
        }
        /// <summary>
        /// An empty combo text clears the chosen certificate and shows the warning icon and
        /// message.
        /// </summary>
        private void CertificateComboBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certificateComboBox.Text))
            {
                selectedCert = null;
                statusPictureBox.Image = Resources.alert2;
                toolTip.SetToolTip(this.statusPictureBox,
                    StringResources.DecodeString(26764));
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                statusLabel.Text = StringResources.DecodeString(26764);
            }
        }
        /// <summary>
        /// TopMost is raised only while loading so the dialog comes to the front, then released.
        /// Setting SelectedIndex to 0 raises SelectedIndexChanged, which starts the first
        /// certificate check.
        /// </summary>
        private void SignerForm_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            Application.DoEvents();
            timeLabel.Text = (DateTime.Now).ToString(StringResources.DecodeString(31832));
            LoadCertificates();
            if (certificateComboBox.Items.Count > 0)
            {
                certificateComboBox.SelectedIndex = 0;
            }
            TopMost = false;
        }
        /// <summary>
        /// Ignored while a signing run is in progress; the wait cursor and disabled controls stay
        /// until SignWorker_RunWorkerCompleted restores them.
        /// </summary>
        private void StartSigning()
        {
            if (signWorker.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            signWorker.DoWork += SignWorker_DoWork;
            signWorker.ProgressChanged += SignWorker_ProgressChanged;
            signWorker.RunWorkerCompleted += SignWorker_RunWorkerCompleted;
            signWorker.RunWorkerAsync();
            signButton.Enabled = false;
            certificateComboBox.Enabled = false;
            statusLabel.Text = StringResources.DecodeString(27054);
            Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// A null Result means SignWorker_DoWork finished without catching an exception, so the
        /// dialog reports OK. Otherwise it stays open with the error shown in the status bar.
        /// </summary>
        private void SignWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            signButton.Enabled = true;
            certificateComboBox.Enabled = true;
            signWorker.DoWork -= SignWorker_DoWork;
            signWorker.ProgressChanged -= SignWorker_ProgressChanged;
            signWorker.RunWorkerCompleted -= SignWorker_RunWorkerCompleted;
            if (e.Result == null)
            {
                DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// On an exception, the handler builds StatusMessage, logs the error, deletes the partial
        /// temp output and blanks TempOutputPath so the caller cannot pick up a half-written file.
        /// The final report at 100 percent with no state changes nothing.
        /// </summary>
        private void SignWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception)
            {
                var error = e.UserState as Exception;
                statusMessage = string.Format(
                    StringResources.DecodeString(32011), error.Message);
                statusLabel.Text = statusMessage;
                ServiceHelper.LogException(error, true);
                if (System.IO.File.Exists(tempOutputPath))
                {
                    System.IO.File.Delete(tempOutputPath);
                }
                tempOutputPath = "";
            }
            else if (e.UserState != null)
            {
                var progressText = (string) e.UserState;
                statusLabel.Text = progressText;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Path.GetTempFileName creates an empty file and returns its path, and SignPdf then writes
        /// the signed document there. A failure is stored in e.Result and also reported as progress
        /// so the UI can show it.
        /// </summary>
        private void SignWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                signWorker.ReportProgress(10, StringResources.DecodeString(32028));
                string sourcePath = inputPath;
                tempOutputPath = System.IO.Path.GetTempFileName();
                SignPdf(sourcePath,
                    tempOutputPath);
                signWorker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                e.Result = ex;
                signWorker.ReportProgress(100, ex);
            }
        }
        /// <summary>
        /// The signature box is sized from text measured at font size 10. Its width is the
        /// timestamp's width plus 10 and its height is three times the label height. Any failure is
        /// rethrown with a formatted message that keeps the original as the inner exception.
        /// </summary>
        private void SignPdf(string sourcePath, string destinationPath)
        {
            float width = 0;
            float height = 0;
            try
            {
                string signerLabel = StringResources.DecodeString(31791);
                string signingTime =
                    (DateTime.Now).ToString(StringResources.DecodeString(31832));
                width = TextMetrics.MeasureWidth(10f,
                    signingTime) + 10f;
                height = TextMetrics.MeasureHeight(10f,
                    signerLabel) * 3;
                var signer = new VGCACrypto.PdfSigner(sourcePath,
                    destinationPath,
                    selectedCert.X509)
                {
                    Reason = string.Format(StringResources.DecodeString(27597), selectedCert.ToString()),
                    Location = selectedCert.Location,
                    Contact = ServiceHelper.QuaternaryLabel,
                    RenderingMode = PdfSignatureAppearance.RenderingMode.DESCRIPTION,
                    SignatureDescription =
                        string.Format(StringResources.DecodeString(31885), signerLabel,
                            signingTime),
                    DescriptionFontSize = 10,
                    DescriptionStyleItalic = false,
                    RSAPSSMode = cryptoConfig.IsPss
                };
                // When TSA is turned off this stays null and signing goes ahead without a
                // timestamp. The arguments are the TSA URL, no user name or password, an estimated
                // token size of 4096, and a resource string passed as the digest algorithm name.
                TSAClientBouncyCastle tsaClient = null;
                if (cryptoConfig.UsedTsa)
                {
                    tsaClient =
                        new TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                }
                if (cryptoConfig.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                // The box is centred on the requested point, and the casts truncate toward zero.
                // For example, width 150 and height 36 at (300, 100) give left 225 and bottom 82.
                int left = (int) (signatureX - width / 2);
                int bottom = (int) (signatureY - height / 2);
                signer.Sign(pageNumber, left, bottom, (int) width, (int) height, tsaClient, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringResources.DecodeString(28462), ex.Message), ex);
            }
        }
        /// <summary>
        /// The guards run in order, and the first one that fails sets its own status text. An
        /// unverified certificate also sets StatusMessage so the caller can read the reason.
        /// </summary>
        private void SignButton_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            statusMessage = "";
            if (checkWorker.IsBusy)
            {
                statusLabel.Text = StringResources.DecodeString(32111);
                return;
            }
            if (signWorker.IsBusy)
            {
                statusLabel.Text = StringResources.DecodeString(32216);
                return;
            }
            if (certificateComboBox.Items.Count <= 0)
            {
                statusLabel.Text = StringResources.DecodeString(30085);
                return;
            }
            if (certificateComboBox.SelectedItem == null)
            {
                statusLabel.Text = StringResources.DecodeString(30154);
                return;
            }
            if (!certificateValid)
            {
                statusMessage = StringResources.DecodeString(32309);
                statusLabel.Text = StringResources.DecodeString(30259);
                return;
            }
            StartSigning();
        }
        /// <summary>
        /// An existing StatusMessage, such as a signing error, is kept; the default cancel text is
        /// used only when it is empty.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(statusMessage))
            {
                statusMessage = StringResources.DecodeString(8266);
            }
            Close();
        }
        /// <summary>
        /// Any failure is swallowed, so files after a failing delete stay on disk and closing is
        /// never blocked. A full collection runs before and after pending finalizers.
        /// </summary>
        private void SignerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                foreach (string tempFile in tempFiles)
                {
                    System.IO.File.Delete(tempFile);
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
        /// The list is rebuilt on every drop-down so newly added certificates appear. selectedCert
        /// is not cleared here; it changes only when a new item is selected.
        /// </summary>
        private void CertificateComboBox_DropDown(object sender, EventArgs e)
        {
            LoadCertificates();
        }
        /// <summary>
        /// The dialog's result is ignored and the settings are reloaded either way. A check that
        /// has already finished is not rerun with the new settings.
        /// </summary>
        private void ConfigButton_Click(object sender, EventArgs e)
        {
            var configForm = new FormConfig();
            DialogResult result =
                configForm.ShowDialog(this);
            cryptoConfig = new CryptoConfig();
        }
        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, before the base
        /// form is disposed.
        /// </summary>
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
        /// <summary>
        /// Builds the layout and wires the DropDown, SelectedIndexChanged, Click, FormClosing and
        /// Shown handlers. Enter triggers the sign button (AcceptButton) and Escape triggers cancel
        /// (CancelButton), which returns DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignerForm));
            this.certificateGroupBox = new System.Windows.Forms.GroupBox();
            this.statusPictureBox = new System.Windows.Forms.PictureBox();
            this.certificateComboBox = new System.Windows.Forms.ComboBox();
            this.signButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.configButton = new System.Windows.Forms.Button();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.infoGroupBox = new System.Windows.Forms.GroupBox();
            this.detailsGroupBox = new System.Windows.Forms.GroupBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.timeLabel = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.expiryWarningLabel = new System.Windows.Forms.Label();
            this.certificateGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.infoGroupBox.SuspendLayout();
            this.detailsGroupBox.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // certificateGroupBox
            // 
            this.certificateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.certificateGroupBox.Controls.Add(this.expiryWarningLabel); 
            this.certificateGroupBox.Controls.Add(this.statusPictureBox); 
            this.certificateGroupBox.Controls.Add(this.certificateComboBox); 
            this.certificateGroupBox.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.certificateGroupBox.Location = new System.Drawing.Point(12, 186); 
            this.certificateGroupBox.Name = StringResources.DecodeString(5700); 
            this.certificateGroupBox.Size = new System.Drawing.Size(536, 65); 
            this.certificateGroupBox.TabIndex = 0; 
            this.certificateGroupBox.TabStop = false; 
            this.certificateGroupBox.Text = StringResources.DecodeString(28555); 
            // 
            // statusPictureBox
            // 
            this.statusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))); 
            this.statusPictureBox.Image = global::ObsaNor.Properties.Resources.alert2; 
            this.statusPictureBox.Location = new System.Drawing.Point(496, 17); 
            this.statusPictureBox.Name = StringResources.DecodeString(28624); 
            this.statusPictureBox.Size = new System.Drawing.Size(24, 24); 
            this.statusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom; 
            this.statusPictureBox.TabIndex = 2; 
            this.statusPictureBox.TabStop = false; 
            this.toolTip.SetToolTip(this.statusPictureBox, StringResources.DecodeString(28649)); 
            // 
            // certificateComboBox
            // 
            this.certificateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.certificateComboBox.BackColor = System.Drawing.SystemColors.Control; 
            this.certificateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList; 
            this.certificateComboBox.FormattingEnabled = true; 
            this.certificateComboBox.Location = new System.Drawing.Point(17, 20); 
            this.certificateComboBox.Name = StringResources.DecodeString(28698); 
            this.certificateComboBox.Size = new System.Drawing.Size(464, 21); 
            this.certificateComboBox.TabIndex = 0; 
            this.certificateComboBox.DropDown += new System.EventHandler(this.CertificateComboBox_DropDown); 
            this.certificateComboBox.SelectedIndexChanged += new System.EventHandler(this.CertificateComboBox_SelectedIndexChanged); 
            // 
            // signButton
            // 
            this.signButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.signButton.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163))); 
            this.signButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft; 
            this.signButton.Location = new System.Drawing.Point(214, 287); 
            this.signButton.Name = StringResources.DecodeString(24355); 
            this.signButton.Size = new System.Drawing.Size(129, 37); 
            this.signButton.TabIndex = 1; 
            this.signButton.Text = StringResources.DecodeString(29077); 
            this.signButton.UseVisualStyleBackColor = true; 
            this.signButton.Click += new System.EventHandler(this.SignButton_Click); 
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel; 
            this.cancelButton.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft; 
            this.cancelButton.Location = new System.Drawing.Point(466, 292); 
            this.cancelButton.Name = StringResources.DecodeString(6252); 
            this.cancelButton.Size = new System.Drawing.Size(82, 27); 
            this.cancelButton.TabIndex = 1; 
            this.cancelButton.Text = StringResources.DecodeString(5347); 
            this.cancelButton.UseVisualStyleBackColor = true; 
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click); 
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info; 
            // 
            // configButton
            // 
            this.configButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))); 
            this.configButton.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.configButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft; 
            this.configButton.Location = new System.Drawing.Point(12, 292); 
            this.configButton.Name = StringResources.DecodeString(29088); 
            this.configButton.Size = new System.Drawing.Size(75, 27); 
            this.configButton.TabIndex = 1; 
            this.configButton.Text = StringResources.DecodeString(29107); 
            this.configButton.UseVisualStyleBackColor = true; 
            this.configButton.Click += new System.EventHandler(this.ConfigButton_Click); 
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight; 
            this.headerPanel.Controls.Add(this.logoPictureBox); 
            this.headerPanel.Controls.Add(this.titleLabel); 
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top; 
            this.headerPanel.ForeColor = System.Drawing.SystemColors.ControlLightLight; 
            this.headerPanel.Location = new System.Drawing.Point(0, 0); 
            this.headerPanel.Name = StringResources.DecodeString(29124); 
            this.headerPanel.Size = new System.Drawing.Size(568, 55); 
            this.headerPanel.TabIndex = 5; 
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = global::ObsaNor.Properties.Resources.vgca; 
            this.logoPictureBox.Location = new System.Drawing.Point(462, 2); 
            this.logoPictureBox.Name = StringResources.DecodeString(5356); 
            this.logoPictureBox.Size = new System.Drawing.Size(102, 52); 
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom; 
            this.logoPictureBox.TabIndex = 3; 
            this.logoPictureBox.TabStop = false; 
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true; 
            this.titleLabel.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163))); 
            this.titleLabel.ForeColor = System.Drawing.Color.MidnightBlue; 
            this.titleLabel.Location = new System.Drawing.Point(12, 16); 
            this.titleLabel.Name = StringResources.DecodeString(2404); 
            this.titleLabel.Size = new System.Drawing.Size(220, 20); 
            this.titleLabel.TabIndex = 0; 
            this.titleLabel.Text = StringResources.DecodeString(32380); 
            // 
            // infoGroupBox
            // 
            this.infoGroupBox.Controls.Add(this.detailsGroupBox); 
            this.infoGroupBox.Location = new System.Drawing.Point(12, 64);
            this.infoGroupBox.Name = StringResources.DecodeString(19355); 
            this.infoGroupBox.Size = new System.Drawing.Size(536, 103); 
            this.infoGroupBox.TabIndex = 7; 
            this.infoGroupBox.TabStop = false; 
            this.infoGroupBox.Text = StringResources.DecodeString(32423); 
            // 
            // detailsGroupBox
            // 
            this.detailsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.detailsGroupBox.Controls.Add(this.descriptionLabel); 
            this.detailsGroupBox.Controls.Add(this.timeLabel); 
            this.detailsGroupBox.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0))); 
            this.detailsGroupBox.Location = new System.Drawing.Point(17, 15);
            this.detailsGroupBox.Name = StringResources.DecodeString(19219); 
            this.detailsGroupBox.Size = new System.Drawing.Size(503, 75); 
            this.detailsGroupBox.TabIndex = 5; 
            this.detailsGroupBox.TabStop = false; 
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Font = new System.Drawing.Font(StringResources.DecodeString(28763), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))); 
            this.descriptionLabel.Location = new System.Drawing.Point(154, 23);
            this.descriptionLabel.Name = StringResources.DecodeString(5455); 
            this.descriptionLabel.Size = new System.Drawing.Size(183, 21); 
            this.descriptionLabel.TabIndex = 5; 
            this.descriptionLabel.Text = StringResources.DecodeString(32468); 
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; 
            // 
            // timeLabel
            // 
            this.timeLabel.Font = new System.Drawing.Font(StringResources.DecodeString(28763), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204))); 
            this.timeLabel.Location = new System.Drawing.Point(122, 44);
            this.timeLabel.Name = StringResources.DecodeString(17714); 
            this.timeLabel.Size = new System.Drawing.Size(205, 18); 
            this.timeLabel.TabIndex = 4; 
            this.timeLabel.Text = StringResources.DecodeString(32499); 
            this.timeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; 
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 339);
            this.statusStrip.Name = StringResources.DecodeString(24208);
            this.statusStrip.Size = new System.Drawing.Size(568, 22);
            this.statusStrip.TabIndex = 8;
            this.statusStrip.Text = StringResources.DecodeString(24208);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = StringResources.DecodeString(29259);
            this.statusLabel.Size = new System.Drawing.Size(54, 17);
            this.statusLabel.Text = StringResources.DecodeString(20601);
            // 
            // expiryWarningLabel
            // 
            this.expiryWarningLabel.AutoSize = true;
            this.expiryWarningLabel.Location = new System.Drawing.Point(14, 47);
            this.expiryWarningLabel.Name = StringResources.DecodeString(29278);
            this.expiryWarningLabel.Size = new System.Drawing.Size(0, 13);
            this.expiryWarningLabel.TabIndex = 3;
            // 
            // SignerForm
            // 
            this.AcceptButton = this.signButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.cancelButton; 
            this.ClientSize = new System.Drawing.Size(568, 361);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.infoGroupBox); 
            this.Controls.Add(this.headerPanel); 
            this.Controls.Add(this.cancelButton); 
            this.Controls.Add(this.configButton); 
            this.Controls.Add(this.signButton); 
            this.Controls.Add(this.certificateGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.DecodeString(2498))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(386, 400);
            this.Name = StringResources.DecodeString(32550);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(29334);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SignerForm_FormClosing); 
            this.Shown += new System.EventHandler(this.SignerForm_Shown); 
            this.certificateGroupBox.ResumeLayout(false);
            this.certificateGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.infoGroupBox.ResumeLayout(false);
            this.detailsGroupBox.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
