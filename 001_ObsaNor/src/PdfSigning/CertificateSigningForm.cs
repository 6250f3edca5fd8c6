/*
 * Shows a Windows Forms dialog that signs one PDF with a certificate picked from a Windows
 * certificate store. When the dialog is first shown it fills the profile list from the crypto
 * configuration and the certificate list from the store. Selecting a certificate starts a
 * background check, and the outcome that check reports through ProgressChanged decides whether
 * signing may go ahead. The sign button passes through a chain of guards and then starts a second
 * BackgroundWorker, which signs InputPath into a new temp file whose path stays in TempOutputPath.
 * Handlers are attached to each worker just before RunWorkerAsync and detached in its
 * RunWorkerCompleted, so each run has one set of handlers.
 */
namespace PdfSigning
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Windows.Forms;

    internal class CertificateSigningForm : Form
    {
        /// <summary>
        /// Runs the certificate verification off the UI thread. Its DoWork never sets e.Result and
        /// sends every outcome through ReportProgress, so the outcome is applied only in
        /// CertCheckWorker_ProgressChanged.
        /// </summary>
        private BackgroundWorker certCheckWorker;
        /// <summary>
        /// Runs SignPdf off the UI thread. On failure DoWork both stores the exception in e.Result
        /// and reports it, so the completed handler can tell success from failure by a null Result.
        /// </summary>
        private BackgroundWorker pdfSignWorker;
        private VELTARA.Config.CryptoConfig cryptoConfig;
        /// <summary>
        /// Written only by CertCheckWorker_ProgressChanged from the latest check report.
        /// SignButton_Click reads it as its last gate before signing starts.
        /// </summary>
        private bool certificateValid;
        /// <summary>
        /// Set from the certificate combo box on the UI thread and read by both workers' DoWork and
        /// by the expiry test in the progress handler.
        /// </summary>
        private VELTARACrypto.CertInfo selectedCert;
        /// <summary>
        /// Every path in this list is deleted when the form closes.
        /// </summary>
        private List<string> tempFiles;
        /// <summary>
        /// These fields are passed to the signer. The margins are reduced by looked-up offsets in
        /// SignPdf before use.
        /// </summary>
        private int page;
        private int marginTop;
        private int marginLeft;
        private int marginExtra;
        private string signatureDescription;
        private string inputPath;
        /// <summary>
        /// Set by the signing worker to a new temp file path. It is cleared to "" and that file is
        /// deleted when signing reports an exception. It stays null if signing never ran.
        /// </summary>
        private string tempOutputPath;
        /// <summary>
        /// Cleared at each Sign click. It is then set when an invalid certificate blocks signing,
        /// when signing fails, or by Cancel if it is still empty.
        /// </summary>
        private string errorMessage;
        /// <summary>
        /// Captured from the profile combo box in SignButton_Click before the worker starts.
        /// SignPdf reads FontSize from it, so signing depends on that click having run first.
        /// </summary>
        private ObsaNor.Crypto.SignatureProfile signingProfile;
        private IContainer components;
        private GroupBox certificateGroupBox;
        private ComboBox certificateComboBox;
        private Button signButton;
        private Button cancelButton;
        private PictureBox certStatusPictureBox;
        private PictureBox signatureImagePictureBox;
        private GroupBox previewGroupBox;
        private Label certInfoLabel;
        private ToolTip toolTip;
        private Panel previewPanel;
        private ComboBox profileComboBox;
        private Button optionButton;
        private Panel headerPanel;
        private Label headerLabel;
        private Panel previewContainerPanel;
        private GroupBox profileGroupBox;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private PictureBox logoPictureBox;
        private Label expiryWarningLabel;

        public CertificateSigningForm(string inputPath, string signatureDescription, int page = 1, int marginTop = 0, int marginLeft = 0, int marginExtra = 0)
        {
            this.certCheckWorker = new BackgroundWorker();
            this.pdfSignWorker = new BackgroundWorker();
            this.page = Numbers.GetInt(24268);
            this.SetStyle((ControlStyles)Numbers.GetInt(24272), Numbers.GetInt(24276) != 0);
            this.InitializeComponent();
            this.certCheckWorker.WorkerReportsProgress = Numbers.GetInt(24280) != 0;
            this.certCheckWorker.WorkerSupportsCancellation = Numbers.GetInt(24284) != 0;
            this.pdfSignWorker.WorkerReportsProgress = Numbers.GetInt(24288) != 0;
            this.pdfSignWorker.WorkerSupportsCancellation = Numbers.GetInt(24292) != 0;
            this.inputPath = inputPath;
            this.toolTip.SetToolTip(this.certStatusPictureBox, StringLookup.Get(29643));
            this.toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(24296);
            this.tempFiles = new List<string>();
            this.cryptoConfig = new VELTARA.Config.CryptoConfig();
            this.page = page;
            this.marginTop = marginTop;
            this.marginLeft = marginLeft;
            this.marginExtra = marginExtra;
            this.signatureDescription = signatureDescription;
            this.Text = SupportHelpers.SettingTwo;
        }

        public string InputPath
        {
            get
            {
                return inputPath;
            }
            set
            {
                inputPath = value;
            }
        }

        /// <summary>
        /// After a successful run this holds the signed output file. After a failed run it holds
        /// "", and the partial file has been deleted.
        /// </summary>
        public string TempOutputPath
        {
            get
            {
                return tempOutputPath;
            }
            set
            {
                tempOutputPath = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
            }
        }

        /// <summary>
        /// Read-only. An empty value makes SignButton_Click refuse to sign.
        /// </summary>
        public string SignatureDescription
        {
            get
            {
                return signatureDescription;
            }
        }

        /// <summary>
        /// Runs on the worker thread and reports one of three UserState kinds. It reports an
        /// Exception when the certificate is rejected or cannot be checked, a string when it is
        /// accepted with a note, and null when it is accepted plainly. The raw certificate bytes
        /// are re-parsed with BouncyCastle, and the check is made against the current time.
        /// </summary>
        private void CertCheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only once, before any work; a check already past this point
            // runs to the end.
            if (certCheckWorker.CancellationPending)
            {
                e.Cancel = Numbers.GetInt(23160) != 0;
                certCheckWorker.ReportProgress(Numbers.GetInt(23164), StringLookup.Get(30018));
                return;
            }
            try
            {
                if (selectedCert == null)
                {
                    throw new Exception(StringLookup.Get(25226));
                }
                // The online, OCSP and CRL options are copied from cryptoConfig on every run.
                // Because OptionButton_Click replaces cryptoConfig, the next check uses the new
                // settings.
                int status = new VELTARACrypto.CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCert.X509.RawData), DateTime.Now, Numbers.GetInt(23168) != 0, Numbers.GetInt(23172) != 0)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                }.Verify();
                // The status minus a looked-up offset selects the case. Ten of the cases throw
                // their message so the catch below reports it. Case 6 reports a string note, and
                // any other difference reports a null state.
                switch (status - Numbers.GetInt(23176))
                {
                    case 7:
                        throw new Exception(StringLookup.Get(9504));
                    case 0:
                        throw new Exception(StringLookup.Get(9557));
                    case 1:
                        throw new Exception(StringLookup.Get(9620));
                    case 5:
                        throw new Exception(StringLookup.Get(9679));
                    case 8:
                        throw new Exception(StringLookup.Get(9756));
                    case 2:
                        throw new Exception(StringLookup.Get(9815));
                    case 9:
                        throw new Exception(StringLookup.Get(9882));
                    case 4:
                        throw new Exception(StringLookup.Get(9957));
                    case 10:
                        throw new Exception(StringLookup.Get(10091));
                    case 3:
                        throw new Exception(StringLookup.Get(10162));
                    case 6:
                        certCheckWorker.ReportProgress(Numbers.GetInt(23180), StringLookup.Get(10215));
                        return;
                    default:
                        certCheckWorker.ReportProgress(Numbers.GetInt(23184));
                        return;
                }
            }
            catch (Exception ex)
            {
                // Every failure is turned into a progress report rather than left to escape. This
                // includes the missing-certificate exception, parser errors and the mapped
                // statuses. So RunWorkerCompleted never sees an Error.
                certCheckWorker.ReportProgress(Numbers.GetInt(23188), ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread and acts only when the percentage equals the looked-up value. It
        /// then branches on the type of UserState: null marks the certificate usable and may show
        /// an expiry warning, a string is shown as both tooltip and status text, and an Exception
        /// shows the alert icon with its message.
        /// </summary>
        private void CertCheckWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == Numbers.GetInt(23192))
            {
                // The warning is reset on every report, so a warning left from a previously
                // selected certificate does not carry over.
                expiryWarningLabel.Text = ""; // xóa nội dung
                expiryWarningLabel.BackColor = Color.White;
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certStatusPictureBox, StringLookup.Get(30083));
                    toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(23196);
                    signButton.Enabled = Numbers.GetInt(23200) != 0;
                    statusLabel.Text = StringLookup.Get(32194);
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
                    signButton.Enabled = Numbers.GetInt(23204) != 0;
                    certificateValid = Numbers.GetInt(23208) != 0;
                    // Compares the days left until NotAfter with a looked-up threshold. For
                    // example, a certificate expiring 10.5 days from now gives 10.5 and shows the
                    // warning when the threshold is 10.5 or more. An already expired certificate
                    // gives a negative value, which also passes.
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= Numbers.GetDouble(23212))
                    {
                        string text = StringLookup.Get(25362);
                        DateTime notAfter = selectedCert.X509.NotAfter;
                        // The expiry date, formatted with the looked-up pattern, fills the
                        // placeholder in the warning template.
                        text = string.Format(text, notAfter.ToString(StringLookup.Get(25485)));
                        expiryWarningLabel.Text = text;  // gán thông báo cảnh báo
                        expiryWarningLabel.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    // This is the case-6 path of DoWork, where the message itself becomes the
                    // tooltip and the status text.
                    if (e.UserState is string)
                    {
                        toolTip.SetToolTip(certStatusPictureBox, (string)e.UserState);
                        toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(23220);
                        signButton.Enabled = Numbers.GetInt(23224) != 0;
                        statusLabel.Text = (string)e.UserState;
                        certStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
                        signButton.Enabled = Numbers.GetInt(23228) != 0;
                        certificateValid = Numbers.GetInt(23232) != 0;
                    }
                    else
                    {
                        // Shows the rejection reason, prefixed, in the status bar. The sign button
                        // state and certificateValid are taken from looked-up flags.
                        if (e.UserState is Exception)
                        {
                            Exception ex = e.UserState as Exception;
                            toolTip.SetToolTip(certStatusPictureBox, ex.Message);
                            toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(23236);
                            signButton.Enabled = Numbers.GetInt(23240) != 0;
                            statusLabel.Text = StringLookup.Get(30131) + ex.Message;
                            certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                            certificateValid = Numbers.GetInt(23244) != 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the combo box and detaches the three handlers, so the next
        /// StartCertificateCheck does not register them twice. BackgroundWorker clears IsBusy
        /// before raising this event, so the busy guard in SignButton_Click passes when Sign is
        /// triggered from here.
        /// </summary>
        private void CertCheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            certificateComboBox.Enabled = Numbers.GetInt(23248) != 0;
            certCheckWorker.DoWork -= new DoWorkEventHandler(this.CertCheckWorker_DoWork);
            certCheckWorker.ProgressChanged -= new ProgressChangedEventHandler(this.CertCheckWorker_ProgressChanged);
            certCheckWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.CertCheckWorker_RunWorkerCompleted);
            // When both lists hold the looked-up item counts, signing starts without a click.
            // SignButton_Click ignores its arguments, so passing nulls is fine.
            if (certificateComboBox.Items.Count == Numbers.GetInt(23252))
            {
                if (profileComboBox.Items.Count == Numbers.GetInt(23256))
                {
                    this.SignButton_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Does nothing while a check is running. Otherwise it attaches the handlers, starts the
        /// worker, shows the loading icon and sets the button and combo states from looked-up
        /// flags.
        /// </summary>
        private void StartCertificateCheck()
        {
            // handleStart
            if (!this.certCheckWorker.IsBusy)
            {
                // Handlers must be attached before RunWorkerAsync so that DoWork is registered
                // when the thread starts.
                certCheckWorker.DoWork += new DoWorkEventHandler(this.CertCheckWorker_DoWork);
                certCheckWorker.ProgressChanged += new ProgressChangedEventHandler(this.CertCheckWorker_ProgressChanged);
                certCheckWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CertCheckWorker_RunWorkerCompleted);
                certCheckWorker.RunWorkerAsync();
                certStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
                signButton.Enabled = Numbers.GetInt(23260) != 0;
                certificateComboBox.Enabled = Numbers.GetInt(23264) != 0;
                // Pumps pending messages so the loading icon and the new control states paint
                // before control returns.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Rebuilds the certificate list from the store opened with looked-up name, location and
        /// flags. It runs when the form is shown and again each time the drop-down opens, so the
        /// list matches the store at that moment. Clearing the items also drops the current
        /// selection.
        /// </summary>
        private void LoadCertificates() // loadCertificate
        {
            certificateComboBox.Items.Clear();
            X509Store x509Store = new X509Store((StoreName)Numbers.GetInt(23268), (StoreLocation)Numbers.GetInt(23272));
            x509Store.Open((OpenFlags)Numbers.GetInt(23276));
            X509Certificate2Enumerator enumerator = x509Store.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                X509Certificate2 cert = enumerator.Current;
                try
                {
                    VELTARACrypto.CertInfo certInfo = new VELTARACrypto.CertInfo(cert);
                    // A certificate is listed when its KeyUsages bits share any bit with the
                    // looked-up mask. For example, usages 0b0101 against a mask 0b0100 give 4,
                    // which is non-zero, so the certificate is listed.
                    if (((int)certInfo.KeyUsages & Numbers.GetInt(23280)) != 0)
                    {
                        certificateComboBox.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    // A certificate that CertInfo cannot wrap is logged and skipped, so one bad
                    // store entry does not stop the rest from loading.
                    SupportHelpers.LogException(ex, Numbers.GetInt(23284) != 0);
                }
            }
            x509Store.Close();
        }

        /// <summary>
        /// Refills the profile list with only the configured profiles whose ProfileType equals the
        /// looked-up value. The using block disposes the list enumerator.
        /// </summary>
        private void LoadProfiles()
        {
            profileComboBox.Items.Clear();
            using (List<ObsaNor.Crypto.SignatureProfile>.Enumerator e = cryptoConfig.PdfSignerProfiles.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    ObsaNor.Crypto.SignatureProfile prof = e.Current;
                    if (prof.ProfileType == Numbers.GetInt(23288))
                    {
                        profileComboBox.Items.Add(prof);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the preview panel for a certificate and profile. Mode picks which of the label
        /// and picture box are shown and how they are docked. The text block is rebuilt unless Mode
        /// equals a looked-up value, and the image is replaced for any non-zero Mode. A null
        /// profile throws at the first Mode access, and the certificate-selection caller swallows
        /// that exception.
        /// </summary>
        private void ShowSignaturePreview(VELTARACrypto.CertInfo certInfo, ObsaNor.Crypto.SignatureProfile profile)
        {
            if (profile.Mode == 0)
            {
                certInfoLabel.Visible = Numbers.GetInt(23292) != 0;
                certInfoLabel.Dock = (DockStyle)Numbers.GetInt(23296);
                signatureImagePictureBox.Visible = Numbers.GetInt(23300) != 0;
            }
            else if (profile.Mode == Numbers.GetInt(23304))
            {
                certInfoLabel.Visible = Numbers.GetInt(23308) != 0;
                signatureImagePictureBox.Visible = Numbers.GetInt(23312) != 0;
                signatureImagePictureBox.Dock = (DockStyle)Numbers.GetInt(23316);
            }
            else if (profile.Mode == Numbers.GetInt(23320))
            {
                certInfoLabel.Visible = Numbers.GetInt(23324) != 0;
                certInfoLabel.Dock = (DockStyle)Numbers.GetInt(23328);
                certInfoLabel.Location = new Point(Numbers.GetInt(23332), Numbers.GetInt(23336));
                certInfoLabel.Size = new Size(Numbers.GetInt(23340), Numbers.GetInt(23344));
                signatureImagePictureBox.Visible = Numbers.GetInt(23348) != 0;
                signatureImagePictureBox.Dock = (DockStyle)Numbers.GetInt(23352);
                signatureImagePictureBox.Location = new Point(Numbers.GetInt(23356), Numbers.GetInt(23360));
                signatureImagePictureBox.Size = new Size(Numbers.GetInt(23364), Numbers.GetInt(23368));
            }
            // config text cert
            if (profile.Mode != Numbers.GetInt(23372))
            {
                float size = Numbers.GetFloat(23376);
                string email, org;
                // Placeholder organisation and email are used when no certificate is selected yet,
                // which happens when the profile list is filled before the certificate list.
                if (certInfo == null)
                {
                    email = StringLookup.Get(14364);
                    org = StringLookup.Get(14468);
                }
                else
                {
                    email = certInfo.Email;
                    org = certInfo.O;
                }
                StringBuilder sb = new StringBuilder();
                int profileType = profile.ProfileType;
                // Two profile types get a single fixed text or just the current date at their own
                // font size. All other types build lines from ShowOrg, ShowEmail and ShowDate.
                if (profileType == Numbers.GetInt(23380))
                {
                    sb.Append(StringLookup.Get(26709));
                    size = Numbers.GetFloat(23388);
                    certInfoLabel.Font = new System.Drawing.Font(StringLookup.Get(2200), size, (FontStyle)Numbers.GetInt(23392), (GraphicsUnit)Numbers.GetInt(23396));
                }
                else if (profileType == Numbers.GetInt(23384))
                {
                    sb.Append(DateTime.Now.ToString(StringLookup.Get(26732)));
                    size = Numbers.GetFloat(23400);
                    certInfoLabel.Font = new System.Drawing.Font(StringLookup.Get(2200), size, (FontStyle)Numbers.GetInt(23404), (GraphicsUnit)Numbers.GetInt(23408));
                }
                else
                {
                    // Each appended part starts with a newline, so the text begins with an empty
                    // line. For example, ShowOrg and ShowDate with labels give
                    // "\n<label><org>\n<label><date>". An empty email is left out even when
                    // ShowEmail is set.
                    if (profile.ShowLabel)
                    {
                        if (profile.ShowOrg)
                        {
                            sb.Append(Environment.NewLine).Append(StringLookup.Get(26785)).Append(org);
                        }
                        if (profile.ShowEmail)
                        {
                            if (!string.IsNullOrEmpty(email))
                            {
                                sb.Append(Environment.NewLine).Append(StringLookup.Get(26770)).Append(email);
                            }
                        }
                        if (profile.ShowDate)
                        {
                            sb.Append(Environment.NewLine).Append(StringLookup.Get(14515)).Append(DateTime.Now.ToString(StringLookup.Get(26804), CultureInfo.CreateSpecificCulture(StringLookup.Get(26847))));
                        }
                    }
                    else
                    {
                        if (profile.ShowOrg)
                        {
                            sb.Append(Environment.NewLine).Append(org);
                        }
                        if (profile.ShowEmail)
                        {
                            if (!string.IsNullOrEmpty(email))
                            {
                                sb.Append(Environment.NewLine).Append(email);
                            }
                        }
                        if (profile.ShowDate)
                        {
                            sb.Append(Environment.NewLine).Append(DateTime.Now.ToString(StringLookup.Get(26858), CultureInfo.CreateSpecificCulture(StringLookup.Get(26847))));
                        }
                    }
                    size = Numbers.GetFloat(23412);
                    // The label font size is the looked-up base size plus a looked-up increment.
                    certInfoLabel.Font = new System.Drawing.Font(StringLookup.Get(2200), size + Numbers.GetFloat(23416), (FontStyle)Numbers.GetInt(23420), (GraphicsUnit)Numbers.GetInt(23424));
                    certInfoLabel.TextAlign = (ContentAlignment)Numbers.GetInt(23428);
                }
                certInfoLabel.Text = sb.ToString();
            }
            // config image cert
            if (profile.Mode != 0)
            {
                if (!string.IsNullOrEmpty(profile.Image))
                {
                    try
                    {
                        signatureImagePictureBox.Image.Dispose();
                        signatureImagePictureBox.Image = VELTARA.Config.CryptoConfig.Base64ToBitmap(profile.Image);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    try
                    {
                        signatureImagePictureBox.Image.Dispose();
                        signatureImagePictureBox.Image = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stores the selection, starts the background check and redraws the preview with the
        /// current profile. Any exception from the preview, such as one from no selected profile,
        /// is ignored.
        /// </summary>
        private void CertificateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (certificateComboBox.SelectedItem == null)
            {
                return;
            }
            selectedCert = certificateComboBox.SelectedItem as VELTARACrypto.CertInfo;
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
            this.StartCertificateCheck();
            try
            {
                ObsaNor.Crypto.SignatureProfile prof = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
                this.ShowSignaturePreview(selectedCert, prof);
            }
            catch
            {
            }
        }

        private void CertificateComboBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certificateComboBox.Text))
            {
                selectedCert = null;
                certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                toolTip.SetToolTip(certStatusPictureBox, StringLookup.Get(26993));
                toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(23432);
                statusLabel.Text = StringLookup.Get(26993);
            }
        }

        /// <summary>
        /// Redraws the preview with the current certificate, which may be null and then shows the
        /// placeholder text.
        /// </summary>
        private void ProfileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (profileComboBox.SelectedItem != null)
            {
                if (profileComboBox.SelectedItem is ObsaNor.Crypto.SignatureProfile)
                {
                    ObsaNor.Crypto.SignatureProfile signatureProfile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
                    this.ShowSignaturePreview(selectedCert, signatureProfile);
                }
            }
        }

        /// <summary>
        /// Profiles are loaded and selected before certificates. Selecting a certificate then fires
        /// CertificateComboBox_SelectedIndexChanged, which starts the check and finds a profile
        /// already selected for the preview. The DoEvents calls let the dialog paint before the
        /// store is read.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            // handleLoad
            Application.DoEvents();
            this.LoadProfiles();
            if (profileComboBox.Items.Count > Numbers.GetInt(23436))
            {
                profileComboBox.SelectedIndex = Numbers.GetInt(23440);
            }
            Application.DoEvents();
            this.LoadCertificates();
            if (certificateComboBox.Items.Count > Numbers.GetInt(23444))
            {
                certificateComboBox.SelectedIndex = Numbers.GetInt(23448);
            }
        }

        /// <summary>
        /// Mirrors StartCertificateCheck: it attaches handlers before starting the worker, sets
        /// looked-up control states, and shows a wait cursor until RunWorkerCompleted.
        /// </summary>
        private void StartPdfSigning()
        {
            // accept handle
            if (!this.pdfSignWorker.IsBusy)
            {
                pdfSignWorker.DoWork += new DoWorkEventHandler(this.PdfSignWorker_DoWork);
                pdfSignWorker.ProgressChanged += new ProgressChangedEventHandler(this.PdfSignWorker_ProgressChanged);
                pdfSignWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.PdfSignWorker_RunWorkerCompleted);
                pdfSignWorker.RunWorkerAsync();
                signButton.Enabled = Numbers.GetInt(23452) != 0;
                certificateComboBox.Enabled = Numbers.GetInt(23456) != 0;
                profileComboBox.Enabled = Numbers.GetInt(23460) != 0;
                statusLabel.Text = StringLookup.Get(27283);
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Restores the cursor and controls and detaches the handlers. e.Result is null only when
        /// DoWork finished without an exception, so DialogResult is assigned only after a
        /// successful signing. On failure the dialog stays open with the error in the status bar.
        /// </summary>
        private void PdfSignWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            signButton.Enabled = Numbers.GetInt(23464) != 0;
            certificateComboBox.Enabled = Numbers.GetInt(23468) != 0;
            profileComboBox.Enabled = Numbers.GetInt(23472) != 0;
            pdfSignWorker.DoWork -= new DoWorkEventHandler(this.PdfSignWorker_DoWork);
            pdfSignWorker.ProgressChanged -= new ProgressChangedEventHandler(this.PdfSignWorker_ProgressChanged);
            pdfSignWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.PdfSignWorker_RunWorkerCompleted);
            if (e.Result == null)
            {
                DialogResult = (DialogResult)Numbers.GetInt(23476);
            }
        }

        /// <summary>
        /// On an exception it formats and logs errorMessage, deletes the partly written temp file
        /// and clears the path. After that, TempOutputPath never points at a failed output. A
        /// string state only updates the status bar, and the final null report is ignored.
        /// </summary>
        private void PdfSignWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception)
            {
                Exception ex = e.UserState as Exception;
                errorMessage = string.Format(StringLookup.Get(32199), ex.Message);
                statusLabel.Text = errorMessage;
                SupportHelpers.LogException(ex, Numbers.GetInt(23480) != 0);
                if (File.Exists(tempOutputPath))
                {
                    File.Delete(tempOutputPath);
                }
                tempOutputPath = "";
            }
            else
            {
                if (e.UserState != null)
                {
                    string message = (string)e.UserState;
                    statusLabel.Text = message;
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// The temp path is stored before SignPdf runs, so the failure branch of
        /// PdfSignWorker_ProgressChanged can delete that file.
        /// </summary>
        private void PdfSignWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                pdfSignWorker.ReportProgress(Numbers.GetInt(23484), StringLookup.Get(37468));
                string pdfIn = inputPath;
                // Path.GetTempFileName creates an empty file with a unique name, which the signer
                // then writes into.
                tempOutputPath = Path.GetTempFileName();
                SignPdf(pdfIn, tempOutputPath, signatureDescription);
                pdfSignWorker.ReportProgress(Numbers.GetInt(23488));
            }
            catch (Exception ex)
            {
                e.Result = ex;
                pdfSignWorker.ReportProgress(Numbers.GetInt(23492), ex);
            }
        }

        /// <summary>
        /// Builds a PdfSigner for the selected certificate. It chooses the crypto standard by the
        /// UsedCAdES setting and takes the font size from signingProfile and the PSS mode from
        /// cryptoConfig. The signature box is sized from the measured description text. Any
        /// exception is rethrown with a formatted message, and the original is kept as the inner
        /// exception.
        /// </summary>
        private void SignPdf(string sourcePath, string destinationPath, string description)
        {
            // Sign PDF
            try
            {
                // Create PDF signer for the selected certificate
                VELTARACrypto.PdfSigner signer = new VELTARACrypto.PdfSigner(sourcePath, destinationPath, selectedCert.X509);
                if (cryptoConfig.UsedCAdES)
                {
                    signer.Standard = (iText.Signatures.PdfSigner.CryptoStandard)Numbers.GetInt(23496);
                }
                else
                {
                    signer.Standard = (iText.Signatures.PdfSigner.CryptoStandard)Numbers.GetInt(23500);
                }
                signer.SignatureDescription = signatureDescription;
                signer.RenderingMode = (iText.Signatures.PdfSignatureAppearance.RenderingMode)Numbers.GetInt(23504);
                signer.DescriptionFontSize = signingProfile.FontSize;
                signer.DescriptionStyleItalic = Numbers.GetInt(23508) != 0;
                signer.Reason = string.Format(StringLookup.Get(27826), selectedCert.ToString());
                signer.Location = selectedCert.Location;
                signer.Contact = SupportHelpers.SettingFour;
                signer.RSAPSSMode = cryptoConfig.IsPSS;
                // The box position passed to Sign is each margin minus its looked-up offset, so
                // changing either one moves the box by the same amount.
                int margin_top = marginTop - Numbers.GetInt(23512);
                int margin_left = marginLeft - Numbers.GetInt(23516);
                // Width and height are measured for the description at looked-up font sizes. Sign
                // receives them with looked-up padding added.
                int textWidth = (int)PdfTextFinder.GetTextWidth(Numbers.GetFloat(23520), signatureDescription);
                int lineHeight = (int)PdfTextFinder.GetLineHeight(Numbers.GetFloat(23524), signatureDescription);
                iText.Signatures.TSAClientBouncyCastle client = null;
                // A timestamp client is created only when UsedTsa is set, using the configured
                // address and null username and password. Otherwise null is passed and no
                // timestamp is requested.
                if (cryptoConfig.UsedTsa)
                {
                    client = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, Numbers.GetInt(23528), StringLookup.Get(3348));
                }
                signer.Sign(page, margin_top, margin_left, textWidth + Numbers.GetInt(23532), lineHeight + Numbers.GetInt(23536), client, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringLookup.Get(27879), ex.Message), ex);
            }
        }

        /// <summary>
        /// Runs ordered guards, and the first one that fails writes its reason to the status bar
        /// and stops. The order is: check running, signing running, empty description, no profiles,
        /// no profile selected, no certificates, none selected, and an invalid certificate. It is
        /// also reached through AcceptButton and from CertCheckWorker_RunWorkerCompleted.
        /// </summary>
        private void SignButton_Click(object sender, EventArgs e)
        {
            // signWorker_Sign
            Application.DoEvents();
            errorMessage = "";
            if (this.certCheckWorker.IsBusy)
            {
                statusLabel.Text = StringLookup.Get(32299);
            }
            else
            {
                if (this.pdfSignWorker.IsBusy)
                {
                    statusLabel.Text = StringLookup.Get(32404);
                }
                else
                {
                    if (string.IsNullOrEmpty(signatureDescription))
                    {
                        statusLabel.Text = StringLookup.Get(37537);
                    }
                    else
                    {
                        if (profileComboBox.Items.Count <= Numbers.GetInt(23540))
                        {
                            statusLabel.Text = StringLookup.Get(36427);
                        }
                        else
                        {
                            if (profileComboBox.SelectedItem == null)
                            {
                                statusLabel.Text = StringLookup.Get(37646);
                            }
                            else
                            {
                                // signingProfile is captured here, before the certificate guards,
                                // so SignPdf always reads the profile that was selected at the
                                // click that started it.
                                signingProfile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
                                if (certificateComboBox.Items.Count <= Numbers.GetInt(23544))
                                {
                                    statusLabel.Text = StringLookup.Get(30273);
                                }
                                else
                                {
                                    if (certificateComboBox.SelectedItem == null)
                                    {
                                        statusLabel.Text = StringLookup.Get(30342);
                                    }
                                    else
                                    {
                                        // certificateValid reflects only the latest completed
                                        // check report; with no report yet it holds its default.
                                        if (!certificateValid)
                                        {
                                            errorMessage = StringLookup.Get(32497);
                                            statusLabel.Text = StringLookup.Get(30447);
                                        }
                                        else
                                        {
                                            this.StartPdfSigning();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills errorMessage when nothing else set it, so ErrorMessage is never empty after a
        /// cancel. Pressing Escape runs this handler too, because cancelButton is the form's
        /// CancelButton.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // cancel click
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = StringLookup.Get(8419);
            }
            this.Close();
        }

        /// <summary>
        /// Disposes the preview image and deletes each tracked temp file. Any exception is
        /// swallowed, so closing is never blocked, but one failure skips the deletions after it.
        /// </summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // signCertForm_FormClosing
            try
            {
                signatureImagePictureBox.Image.Dispose();
                foreach (string item in tempFiles)
                {
                    File.Delete(item);
                }
            }
            catch (Exception)
            {
            }
        }

        private void CertificateComboBox_DropDown(object sender, EventArgs e)
        {
            // mci_selectcert_DropDown
            this.LoadCertificates();
        }

        /// <summary>
        /// After the modal options dialog closes, a fresh CryptoConfig is loaded so later checks
        /// and signing use the new settings. Profiles are reloaded, but certificates are not.
        /// </summary>
        private void OptionButton_Click(object sender, EventArgs e)
        {
            // handleOption
            ObsaNor.Crypto.FormConfig formConfig = new ObsaNor.Crypto.FormConfig();
            formConfig.ShowDialog(this);
            cryptoConfig = new VELTARA.Config.CryptoConfig();
            this.LoadProfiles();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form" /> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip created in InitializeComponent, so disposing it releases
            // the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and suspends layout while setting properties, most of them from
        /// looked-up values. It wires the drop-down, selection, click, FormClosing and Shown
        /// handlers, sets signButton as AcceptButton and cancelButton as CancelButton, and then
        /// resumes layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CertificateSigningForm));
            this.certificateGroupBox = new GroupBox();
            this.expiryWarningLabel = new Label();
            this.certStatusPictureBox = new PictureBox();
            this.certificateComboBox = new ComboBox();
            this.previewGroupBox = new GroupBox();
            this.previewContainerPanel = new Panel();
            this.previewPanel = new Panel();
            this.signatureImagePictureBox = new PictureBox();
            this.certInfoLabel = new Label();
            this.profileComboBox = new ComboBox();
            this.signButton = new Button();
            this.cancelButton = new Button();
            this.toolTip = new ToolTip(this.components);
            this.optionButton = new Button();
            this.headerPanel = new Panel();
            this.logoPictureBox = new PictureBox();
            this.headerLabel = new Label();
            this.profileGroupBox = new GroupBox();
            this.statusStrip = new StatusStrip();
            this.statusLabel = new ToolStripStatusLabel();
            this.certificateGroupBox.SuspendLayout();
            ((ISupportInitialize)this.certStatusPictureBox).BeginInit();
            this.previewGroupBox.SuspendLayout();
            this.previewContainerPanel.SuspendLayout();
            this.previewPanel.SuspendLayout();
            ((ISupportInitialize)this.signatureImagePictureBox).BeginInit();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)this.logoPictureBox).BeginInit();
            this.profileGroupBox.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // certificateGroupBox
            // 
            this.certificateGroupBox.Anchor = (AnchorStyles)Numbers.GetInt(23548);
            this.certificateGroupBox.Controls.Add(this.expiryWarningLabel);
            this.certificateGroupBox.Controls.Add(this.certStatusPictureBox);
            this.certificateGroupBox.Controls.Add(this.certificateComboBox);
            this.certificateGroupBox.Font = new System.Drawing.Font(StringLookup.Get(5532), Numbers.GetFloat(23552), (FontStyle)Numbers.GetInt(23556), (GraphicsUnit)Numbers.GetInt(23560), (byte)Numbers.GetInt(23564));
            this.certificateGroupBox.Location = new Point(Numbers.GetInt(23568), Numbers.GetInt(23572));
            this.certificateGroupBox.Name = StringLookup.Get(5853);
            this.certificateGroupBox.Size = new Size(Numbers.GetInt(23576), Numbers.GetInt(23580));
            this.certificateGroupBox.TabIndex = Numbers.GetInt(23584);
            this.certificateGroupBox.TabStop = Numbers.GetInt(23588) != 0;
            this.certificateGroupBox.Text = StringLookup.Get(28809);
            // 
            // expiryWarningLabel
            // 
            this.expiryWarningLabel.AutoSize = Numbers.GetInt(23592) != 0;
            this.expiryWarningLabel.Location = new Point(Numbers.GetInt(23596), Numbers.GetInt(23600));
            this.expiryWarningLabel.Name = StringLookup.Get(29532);
            this.expiryWarningLabel.Size = new Size(Numbers.GetInt(23604), Numbers.GetInt(23608));
            this.expiryWarningLabel.TabIndex = Numbers.GetInt(23612);
            // 
            // certStatusPictureBox
            // 
            this.certStatusPictureBox.Anchor = (AnchorStyles)Numbers.GetInt(23616);
            this.certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
            this.certStatusPictureBox.Location = new Point(Numbers.GetInt(23620), Numbers.GetInt(23624));
            this.certStatusPictureBox.Name = StringLookup.Get(28878);
            this.certStatusPictureBox.Size = new Size(Numbers.GetInt(23628), Numbers.GetInt(23632));
            this.certStatusPictureBox.SizeMode = (PictureBoxSizeMode)Numbers.GetInt(23636);
            this.certStatusPictureBox.TabIndex = Numbers.GetInt(23640);
            this.certStatusPictureBox.TabStop = Numbers.GetInt(23644) != 0;
            this.toolTip.SetToolTip(this.certStatusPictureBox, StringLookup.Get(28903));
            // 
            // certificateComboBox
            // 
            this.certificateComboBox.Anchor = (AnchorStyles)Numbers.GetInt(23648);
            this.certificateComboBox.BackColor = SystemColors.Control;
            this.certificateComboBox.DropDownStyle = (ComboBoxStyle)Numbers.GetInt(23652);
            this.certificateComboBox.FormattingEnabled = Numbers.GetInt(23656) != 0;
            this.certificateComboBox.Location = new Point(Numbers.GetInt(23660), Numbers.GetInt(23664));
            this.certificateComboBox.Name = StringLookup.Get(28952);
            this.certificateComboBox.Size = new Size(Numbers.GetInt(23668), Numbers.GetInt(23672));
            this.certificateComboBox.TabIndex = Numbers.GetInt(23676);
            this.certificateComboBox.DropDown += new EventHandler(this.CertificateComboBox_DropDown);
            this.certificateComboBox.SelectedIndexChanged += new EventHandler(this.CertificateComboBox_SelectedIndexChanged);
            // 
            // previewGroupBox
            // 
            this.previewGroupBox.Anchor = (AnchorStyles)Numbers.GetInt(23680);
            this.previewGroupBox.Controls.Add(this.previewContainerPanel);
            this.previewGroupBox.Font = new System.Drawing.Font(StringLookup.Get(5532), Numbers.GetFloat(23684), (FontStyle)Numbers.GetInt(23688), (GraphicsUnit)Numbers.GetInt(23692), (byte)Numbers.GetInt(23696));
            this.previewGroupBox.Location = new Point(Numbers.GetInt(23700), Numbers.GetInt(23704));
            this.previewGroupBox.Name = StringLookup.Get(19382);
            this.previewGroupBox.Size = new Size(Numbers.GetInt(23708), Numbers.GetInt(23712));
            this.previewGroupBox.TabIndex = Numbers.GetInt(23716);
            this.previewGroupBox.TabStop = Numbers.GetInt(23720) != 0;
            this.previewGroupBox.Text = StringLookup.Get(17633);
            // 
            // previewContainerPanel
            // 
            this.previewContainerPanel.BackColor = Color.White;
            this.previewContainerPanel.Controls.Add(this.previewPanel);
            this.previewContainerPanel.Location = new Point(Numbers.GetInt(23724), Numbers.GetInt(23728));
            this.previewContainerPanel.Name = StringLookup.Get(28981);
            this.previewContainerPanel.Size = new Size(Numbers.GetInt(23732), Numbers.GetInt(23736));
            this.previewContainerPanel.TabIndex = Numbers.GetInt(23740);
            // 
            // previewPanel
            // 
            this.previewPanel.BackColor = SystemColors.ControlLightLight;
            this.previewPanel.BorderStyle = (BorderStyle)Numbers.GetInt(23744);
            this.previewPanel.Controls.Add(this.signatureImagePictureBox);
            this.previewPanel.Controls.Add(this.certInfoLabel);
            this.previewPanel.Location = new Point(Numbers.GetInt(23748), Numbers.GetInt(23752));
            this.previewPanel.Name = StringLookup.Get(16021);
            this.previewPanel.Size = new Size(Numbers.GetInt(23756), Numbers.GetInt(23760));
            this.previewPanel.TabIndex = Numbers.GetInt(23764);
            // 
            // signatureImagePictureBox
            // 
            this.signatureImagePictureBox.Cursor = Cursors.Hand;
            this.signatureImagePictureBox.Image = ObsaNor.Properties.Resources.quoc_huy_vietnam;
            this.signatureImagePictureBox.Location = new Point(Numbers.GetInt(23768), Numbers.GetInt(23772));
            this.signatureImagePictureBox.Name = StringLookup.Get(28994);
            this.signatureImagePictureBox.Size = new Size(Numbers.GetInt(23776), Numbers.GetInt(23780));
            this.signatureImagePictureBox.SizeMode = (PictureBoxSizeMode)Numbers.GetInt(23784);
            this.signatureImagePictureBox.TabIndex = Numbers.GetInt(23788);
            this.signatureImagePictureBox.TabStop = Numbers.GetInt(23792) != 0;
            // 
            // certInfoLabel
            // 
            this.certInfoLabel.Font = new System.Drawing.Font(StringLookup.Get(29017), Numbers.GetFloat(23796), (FontStyle)Numbers.GetInt(23800), (GraphicsUnit)Numbers.GetInt(23804), (byte)Numbers.GetInt(23808));
            this.certInfoLabel.Location = new Point(Numbers.GetInt(23812), Numbers.GetInt(23816));
            this.certInfoLabel.Name = StringLookup.Get(17877);
            this.certInfoLabel.Size = new Size(Numbers.GetInt(23820), Numbers.GetInt(23824));
            this.certInfoLabel.TabIndex = Numbers.GetInt(23828);
            this.certInfoLabel.Text = StringLookup.Get(29030);
            this.certInfoLabel.TextAlign = (ContentAlignment)Numbers.GetInt(23832);
            // 
            // profileComboBox
            // 
            this.profileComboBox.Anchor = (AnchorStyles)Numbers.GetInt(23836);
            this.profileComboBox.DropDownStyle = (ComboBoxStyle)Numbers.GetInt(23840);
            this.profileComboBox.Font = new System.Drawing.Font(StringLookup.Get(2200), Numbers.GetFloat(23844), (FontStyle)Numbers.GetInt(23848), (GraphicsUnit)Numbers.GetInt(23852), (byte)Numbers.GetInt(23856));
            this.profileComboBox.FormattingEnabled = Numbers.GetInt(23860) != 0;
            this.profileComboBox.Location = new Point(Numbers.GetInt(23864), Numbers.GetInt(23868));
            this.profileComboBox.Name = StringLookup.Get(29296);
            this.profileComboBox.Size = new Size(Numbers.GetInt(23872), Numbers.GetInt(23876));
            this.profileComboBox.TabIndex = Numbers.GetInt(23880);
            this.profileComboBox.SelectedIndexChanged += new EventHandler(this.ProfileComboBox_SelectedIndexChanged);
            // 
            // signButton
            // 
            this.signButton.Anchor = (AnchorStyles)Numbers.GetInt(23884);
            this.signButton.Font = new System.Drawing.Font(StringLookup.Get(5532), Numbers.GetFloat(23888), (FontStyle)Numbers.GetInt(23892), (GraphicsUnit)Numbers.GetInt(23896), (byte)Numbers.GetInt(23900));
            this.signButton.ImageAlign = (ContentAlignment)Numbers.GetInt(23904);
            this.signButton.Location = new Point(Numbers.GetInt(23908), Numbers.GetInt(23912));
            this.signButton.Name = StringLookup.Get(24518);
            this.signButton.Size = new Size(Numbers.GetInt(23916), Numbers.GetInt(23920));
            this.signButton.TabIndex = Numbers.GetInt(23924);
            this.signButton.Text = StringLookup.Get(29331);
            this.signButton.UseVisualStyleBackColor = Numbers.GetInt(23928) != 0;
            this.signButton.Click += new EventHandler(this.SignButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (AnchorStyles)Numbers.GetInt(23932);
            this.cancelButton.DialogResult = (DialogResult)Numbers.GetInt(23936);
            this.cancelButton.Font = new System.Drawing.Font(StringLookup.Get(5532), Numbers.GetFloat(23940), (FontStyle)Numbers.GetInt(23944), (GraphicsUnit)Numbers.GetInt(23948), (byte)Numbers.GetInt(23952));
            this.cancelButton.ImageAlign = (ContentAlignment)Numbers.GetInt(23956);
            this.cancelButton.Location = new Point(Numbers.GetInt(23960), Numbers.GetInt(23964));
            this.cancelButton.Name = StringLookup.Get(6405);
            this.cancelButton.Size = new Size(Numbers.GetInt(23968), Numbers.GetInt(23972));
            this.cancelButton.TabIndex = Numbers.GetInt(23976);
            this.cancelButton.Text = StringLookup.Get(5500);
            this.cancelButton.UseVisualStyleBackColor = Numbers.GetInt(23980) != 0;
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(23984);
            // 
            // optionButton
            // 
            this.optionButton.Anchor = (AnchorStyles)Numbers.GetInt(23988);
            this.optionButton.Font = new System.Drawing.Font(StringLookup.Get(5532), Numbers.GetFloat(23992), (FontStyle)Numbers.GetInt(23996), (GraphicsUnit)Numbers.GetInt(24000), (byte)Numbers.GetInt(24004));
            this.optionButton.ImageAlign = (ContentAlignment)Numbers.GetInt(24008);
            this.optionButton.Location = new Point(Numbers.GetInt(24012), Numbers.GetInt(24016));
            this.optionButton.Name = StringLookup.Get(29342);
            this.optionButton.Size = new Size(Numbers.GetInt(24020), Numbers.GetInt(24024));
            this.optionButton.TabIndex = Numbers.GetInt(24028);
            this.optionButton.Text = StringLookup.Get(29361);
            this.optionButton.UseVisualStyleBackColor = Numbers.GetInt(24032) != 0;
            this.optionButton.Click += new EventHandler(this.OptionButton_Click);
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = SystemColors.ButtonHighlight;
            this.headerPanel.Controls.Add(this.logoPictureBox);
            this.headerPanel.Controls.Add(this.headerLabel);
            this.headerPanel.Dock = (DockStyle)Numbers.GetInt(24036);
            this.headerPanel.ForeColor = SystemColors.ControlLightLight;
            this.headerPanel.Location = new Point(Numbers.GetInt(24040), Numbers.GetInt(24044));
            this.headerPanel.Name = StringLookup.Get(29378);
            this.headerPanel.Size = new Size(Numbers.GetInt(24048), Numbers.GetInt(24052));
            this.headerPanel.TabIndex = Numbers.GetInt(24056);
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = ObsaNor.Properties.Resources.vgca;
            this.logoPictureBox.Location = new Point(Numbers.GetInt(24060), Numbers.GetInt(24064));
            this.logoPictureBox.Name = StringLookup.Get(5509);
            this.logoPictureBox.Size = new Size(Numbers.GetInt(24068), Numbers.GetInt(24072));
            this.logoPictureBox.SizeMode = (PictureBoxSizeMode)Numbers.GetInt(24076);
            this.logoPictureBox.TabIndex = Numbers.GetInt(24080);
            this.logoPictureBox.TabStop = Numbers.GetInt(24084) != 0;
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = Numbers.GetInt(24088) != 0;
            this.headerLabel.Font = new System.Drawing.Font(StringLookup.Get(5532), Numbers.GetFloat(24092), (FontStyle)Numbers.GetInt(24096), (GraphicsUnit)Numbers.GetInt(24100), (byte)Numbers.GetInt(24104));
            this.headerLabel.ForeColor = Color.MidnightBlue;
            this.headerLabel.Location = new Point(Numbers.GetInt(24108), Numbers.GetInt(24112));
            this.headerLabel.Name = StringLookup.Get(2507);
            this.headerLabel.Size = new Size(Numbers.GetInt(24116), Numbers.GetInt(24120));
            this.headerLabel.TabIndex = Numbers.GetInt(24124);
            this.headerLabel.Text = StringLookup.Get(37804);
            // 
            // profileGroupBox
            // 
            this.profileGroupBox.Controls.Add(this.profileComboBox);
            this.profileGroupBox.Controls.Add(this.previewGroupBox);
            this.profileGroupBox.Location = new Point(Numbers.GetInt(24128), Numbers.GetInt(24132));
            this.profileGroupBox.Name = StringLookup.Get(19518);
            this.profileGroupBox.Size = new Size(Numbers.GetInt(24136), Numbers.GetInt(24140));
            this.profileGroupBox.TabIndex = Numbers.GetInt(24144);
            this.profileGroupBox.TabStop = Numbers.GetInt(24148) != 0;
            this.profileGroupBox.Text = StringLookup.Get(29476);
            // 
            // statusStrip
            // 
            ToolStripItem[] statusItems = new ToolStripItem[Numbers.GetInt(24152)];
            statusItems[Numbers.GetInt(24156)] = this.statusLabel;
            this.statusStrip.Items.AddRange(statusItems);
            this.statusStrip.Location = new Point(Numbers.GetInt(24160), Numbers.GetInt(24164));
            this.statusStrip.Name = StringLookup.Get(24371);
            this.statusStrip.Size = new Size(Numbers.GetInt(24168), Numbers.GetInt(24172));
            this.statusStrip.TabIndex = Numbers.GetInt(24176);
            this.statusStrip.Text = StringLookup.Get(24371);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = StringLookup.Get(29513);
            this.statusLabel.Size = new Size(Numbers.GetInt(24180), Numbers.GetInt(24184));
            this.statusLabel.Text = StringLookup.Get(20764);
            // 
            // CertificateSigningForm
            // 
            this.AcceptButton = this.signButton;
            this.AutoScaleDimensions = new SizeF(Numbers.GetFloat(24188), Numbers.GetFloat(24192));
            this.AutoScaleMode = (AutoScaleMode)Numbers.GetInt(24196);
            this.BackColor = SystemColors.ButtonHighlight;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(Numbers.GetInt(24200), Numbers.GetInt(24204));
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.profileGroupBox);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.optionButton);
            this.Controls.Add(this.signButton);
            this.Controls.Add(this.certificateGroupBox);
            this.FormBorderStyle = (FormBorderStyle)Numbers.GetInt(24208);
            this.Icon = (System.Drawing.Icon)resources.GetObject(StringLookup.Get(2601));
            this.MaximizeBox = Numbers.GetInt(24212) != 0;
            this.MinimizeBox = Numbers.GetInt(24216) != 0;
            this.MinimumSize = new Size(Numbers.GetInt(24220), Numbers.GetInt(24224));
            this.Name = StringLookup.Get(37837);
            this.ShowInTaskbar = Numbers.GetInt(24228) != 0;
            this.StartPosition = (FormStartPosition)Numbers.GetInt(24232);
            this.Text = StringLookup.Get(29588);
            this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
            this.Shown += new EventHandler(this.Form_Shown);
            this.certificateGroupBox.ResumeLayout(Numbers.GetInt(24236) != 0);
            this.certificateGroupBox.PerformLayout();
            ((ISupportInitialize)this.certStatusPictureBox).EndInit();
            this.previewGroupBox.ResumeLayout(Numbers.GetInt(24240) != 0);
            this.previewContainerPanel.ResumeLayout(Numbers.GetInt(24244) != 0);
            this.previewPanel.ResumeLayout(Numbers.GetInt(24248) != 0);
            ((ISupportInitialize)this.signatureImagePictureBox).EndInit();
            this.headerPanel.ResumeLayout(Numbers.GetInt(24252) != 0);
            this.headerPanel.PerformLayout();
            ((ISupportInitialize)this.logoPictureBox).EndInit();
            this.profileGroupBox.ResumeLayout(Numbers.GetInt(24256) != 0);
            this.statusStrip.ResumeLayout(Numbers.GetInt(24260) != 0);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(Numbers.GetInt(24264) != 0);
            this.PerformLayout();
        }
    }
}
