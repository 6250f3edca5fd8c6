/*
 * Lets a user pick a signing certificate from the current user's personal store and a signature
 * appearance profile, previews the visible signature, then signs a PDF into an output file.
 * Showing the form loads profiles and certificates. Selecting a certificate runs a background
 * verification that sets certificateValid and enables or disables signing. The Sign button checks
 * the UI state and starts a second background worker. That worker calls SignPdf, which builds the
 * appearance text and image and hands them to the PDF signer. Both workers attach their handlers
 * when started and detach them in their completion handlers, so each run fires every handler once.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace PdfSigning
{
    /// <summary>
    /// Modal signing dialog. Callers pass the input file, output path and appearance options in the
    /// constructor. The form sets DialogResult to OK only after a signing run whose worker stored
    /// no exception.
    /// </summary>
    internal class SignerForm : Form
    {
        /// <summary>
        /// Verifies the selected certificate off the UI thread. Its DoWork, ProgressChanged and
        /// RunWorkerCompleted handlers are attached in StartCertificateCheck and removed in
        /// CertCheckWorker_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker certCheckWorker;
        /// <summary>
        /// Runs SignPdf off the UI thread. Its handlers are attached in StartSigning and removed in
        /// SignWorker_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker signWorker;
        /// <summary>
        /// Supplies the online, OCSP and CRL options for verification, the stored profiles, the PSS
        /// flag and the timestamp settings. It is rebuilt after the profile manager dialog closes,
        /// so later checks and signings use the saved values.
        /// </summary>
        private VELTARA.Config.CryptoConfig config;
        /// <summary>
        /// Only the certificate check's progress handler sets this. SignButton_Click refuses to
        /// sign while it is false, so a failed check blocks signing until another certificate
        /// passes.
        /// </summary>
        private bool certificateValid;
        /// <summary>
        /// Set when a certificate is picked and cleared when the combo text becomes empty. The
        /// check worker and SignPdf read it from background threads.
        /// </summary>
        private VGCACrypto.CertInfo selectedCertificate;
        /// <summary>
        /// Temporary image files created by SignPdf. They are deleted when the form closes, not
        /// after each signing.
        /// </summary>
        private System.Collections.Generic.List<string> tempFiles;
        /// <summary>
        /// Page number and rectangle passed unchanged to the signer's Sign call. Their defaults are
        /// page 1 and an all-zero rectangle.
        /// </summary>
        private int page;
        private int rectX;
        private int rectY;
        private int rectWidth;
        private int rectHeight;

        private string inputPath;       // file path of pdf to be signed
        private string tempOutputPath;  // file path of temporary file to contain signed pdf

        private string reason;              // reason of signing
        /// <summary>
        /// When non-empty, this text must occur inside the certificate's "OU - O" string, ignoring
        /// case. Otherwise both preview and signing throw. When it matches, it replaces that string
        /// in the appearance text.
        /// </summary>
        private string displayNameOverride; // organization approval

        /// <summary>
        /// Printed as the reason line of the appearance text, with "&lt;Reason&gt;" shown when it
        /// is empty. The signature's Reason field uses the reason field instead.
        /// </summary>
        private string footer;
        /// <summary>
        /// Empty after a successful start or sign. It holds the "Signing failed: ..." text after a
        /// worker exception, or "Cancelled" when the user cancels with no earlier error.
        /// </summary>
        private string errorMessage;
        private string auxText;
        /// <summary>
        /// When neither null nor empty, this becomes the image of an extra "Official Profile" that
        /// LoadProfiles lists first. Its string is decoded with CryptoConfig.Base64ToBitmap.
        /// </summary>
        private string signatureImageData;
        /// <summary>
        /// Used only as the font size of the extra official profile built in LoadProfiles.
        /// </summary>
        private int fontSize;
        /// <summary>
        /// Captured from the profile combo in SignButton_Click just before signing starts. SignPdf
        /// reads it on the worker thread, so it must be set before StartSigning.
        /// </summary>
        private ObsaNor.Crypto.SignatureProfile selectedProfile;

        private IContainer components;
        private GroupBox certificateGroupBox;
        private ComboBox certificateComboBox;
        private Button signButton;
        private Button cancelButton;
        private PictureBox certificateStatusPictureBox;
        private PictureBox previewPictureBox;
        private GroupBox previewGroupBox;
        private Label previewLabel;
        private ToolTip toolTip;
        private Panel previewPanel;
        private ComboBox profileComboBox;
        private Button profileManagerButton;
        private Panel headerPanel;
        private Label versionLabel;
        private Panel previewOuterPanel;
        private GroupBox profileGroupBox;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private PictureBox logoPictureBox;
        private Label expiryWarningLabel;

        /// <summary>
        /// Stores the arguments for later use. Nothing is loaded here. Profiles and certificates
        /// are read in SignerForm_Shown, once the window exists.
        /// </summary>
        public SignerForm(string inputPath,
            string tempOutputPath, string reason,
            string displayNameOverride, string footer, int page = 1,
            int rectX = 0, int rectY = 0,
            int rectWidth = 0, int rectHeight = 0,
            string auxText = null, string signatureImageData = null,
            int fontSize = 0)
            : base()
        {
            certCheckWorker = new BackgroundWorker();
            signWorker = new BackgroundWorker();

            // Turns off full repaint on resize. The dialog has a fixed border, so resizing is not
            // expected.
            SetStyle(ControlStyles.ResizeRedraw, false);
            InitializeComponent();

            // signer
            certCheckWorker.WorkerReportsProgress = true;
            certCheckWorker.WorkerSupportsCancellation = true;

            // doer
            signWorker.WorkerReportsProgress = true;
            signWorker.WorkerSupportsCancellation = true;

            this.inputPath = inputPath;
            toolTip.SetToolTip(certificateStatusPictureBox, "Signing certificate");
            toolTip.ToolTipIcon = ToolTipIcon.Info;

            tempFiles = new System.Collections.Generic.List<string>();

            // Configuration is read once here. ProfileManagerButton_Click is the only other place
            // that reloads it.
            config = new VELTARA.Config.CryptoConfig();
            this.tempOutputPath = tempOutputPath;
            this.reason = reason;
            this.displayNameOverride = displayNameOverride;
            this.footer = footer;

            this.auxText = auxText;
            this.signatureImageData = signatureImageData;
            this.fontSize = fontSize;
            this.page = page;
            this.rectX = rectX;
            this.rectY = rectY;
            this.rectWidth = rectWidth;
            this.rectHeight = rectHeight;
            // The title joins SupportHelpers.SettingTwo with the input file name. For example, an
            // input path ending in "a.pdf" yields "<setting> - a.pdf".
            Text = string.Format("{0} - {1}", SupportHelpers.SettingTwo, Path.GetFileName(inputPath));
        }
        public string InputPath
        {
            get { return inputPath; }
            set { inputPath = value; }
        }
        /// <summary>
        /// SignWorker_DoWork fills this with a new temp file when it is null or empty. A failed
        /// signing deletes the file and resets it to an empty string.
        /// </summary>
        public string TempOutputPath
        {
            get { return tempOutputPath; }
            set { tempOutputPath = value; }
        }
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }
        public string DisplayNameOverride
        {
            get { return displayNameOverride; }
            set { displayNameOverride = value; }
        }
        public string Footer
        {
            get { return footer; }
            set { footer = value; }
        }
        /// <summary>
        /// Callers can read this after the dialog closes. It is empty on success and holds either
        /// "Cancelled" or the failure text otherwise.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
        public string AuxText
        {
            get { return auxText; }
            set { auxText = value; }
        }
        public string SignatureImageData
        {
            get { return signatureImageData; }
            set { signatureImageData = value; }
        }
        public int FontSize
        {
            get { return fontSize; }
            set { fontSize = value; }
        }

        /// <summary>
        /// Runs on a pool thread. The outcome is reported through ReportProgress and never as a
        /// worker exception: an exception object for a failure, or a string for success.
        /// </summary>
        private void CertCheckWorker_DoWork(object sender,
            DoWorkEventArgs e)
        {
            // A cancelled run reports at 0%, which the progress handler ignores, so the status UI
            // stays as it was.
            if (certCheckWorker.CancellationPending)
            {
                e.Cancel = true;
                certCheckWorker.ReportProgress(0, "Cancelled");
                return;
            }

            try
            {
                if (selectedCertificate == null)
                {
                    throw new Exception("No certificate selected");
                }

                // Parses the certificate's raw bytes with BouncyCastle and verifies it at the
                // current local time. The online, OCSP and extra-CRL options come from config, and
                // Verify returns a numeric status code.
                int result = new VGCACrypto.CertChecker(
                    new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCertificate.X509.RawData)
                    , DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = config.AdditionalCrls
                }.Verify();

                // Every non-zero code becomes an exception carrying the message shown in its case.
                // Codes not listed fall to default, so only code 0 counts as a pass.
                switch (result)
                {
                    case 12:
                        throw new Exception("Cert is not suitable for signing");
                    case 5:
                        throw new Exception("Cert has expired");
                    case 6:
                        throw new Exception("Cert is not valid yet");
                    case 10:
                        throw new Exception("Cert is not allowed for trusting");
                    case 13:
                        throw new Exception("Cannot get certificate status from CA with CRL");
                    case 7:
                        throw new Exception("Cert has been revoked in CA's CRL");
                    case 14:
                        throw new Exception("Cannot get certificate status from CA with OCSP");
                    case 9:
                        throw new Exception("Cert has been revoked in CA's OCSP");
                    case 15:
                        throw new Exception("Cannot check online");
                    case 8:
                        throw new Exception("Cannot verify certificate");
                    case 0:
                        // cert is ok
                        certCheckWorker.ReportProgress(100,
                            "Successful verifying");
                        break;
                    default:
                        throw new Exception("Cannot verify certificate");
                }
            }
            catch (Exception ex)
            {
                // The failure is reported as an exception object rather than rethrown.
                // RunWorkerCompleted therefore sees no error, and the progress handler decides
                // validity.
                certCheckWorker.ReportProgress(
                    100, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread. Only reports at 100% change the UI, so the cancellation report at
        /// 0% has no effect.
        /// </summary>
        private void CertCheckWorker_ProgressChanged(object sender,
            ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                // Clears any expiry warning from a previously checked certificate before showing
                // the new result.
                expiryWarningLabel.Text = "";
                expiryWarningLabel.BackColor = System.Drawing.Color.White;

                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certificateStatusPictureBox, "Cannot check");
                    toolTip.ToolTipIcon = ToolTipIcon.Error;

                    signButton.Enabled = false;

                    statusLabel.Text = "The certificate is valid for signing";

                    certificateStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;

                    signButton.Enabled = true;
                    certificateValid = true;

                    // The warning appears when 30 days or fewer remain. For example, a NotAfter 20
                    // days ahead gives 20 ≤ 30 and a yellow warning, while 31 days ahead gives
                    // none.
                    if ((selectedCertificate.X509.NotAfter - DateTime.Now).TotalDays <=
                        30.0)
                    {
                        var warning = string.Format("The certificate is valid for signing, however it is going to expired at {0}",
                            selectedCertificate.X509.NotAfter.ToString("MM/dd/yyyy"));
                        expiryWarningLabel.Text = warning;

                        expiryWarningLabel.BackColor = System.Drawing.Color.Yellow;
                    }
                }
                else
                {
                    // A string report is the success path from DoWork. The message goes to the
                    // tooltip and status bar, and signing is enabled.
                    if (e.UserState is string)
                    {
                        toolTip.SetToolTip(certificateStatusPictureBox, ((string)e.UserState));
                        toolTip.ToolTipIcon = ToolTipIcon.Warning;
                        signButton.Enabled = false;
                        statusLabel.Text = ((string)e.UserState);

                        certificateStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;

                        signButton.Enabled = true;
                        certificateValid = true;
                    }
                    else if (e.UserState is Exception)
                    {
                        // A failure report disables signing, shows the alert icon and records
                        // certificateValid = false.
                        var ex = e.UserState as Exception;

                        toolTip.SetToolTip(certificateStatusPictureBox, ex.Message);
                        toolTip.ToolTipIcon = ToolTipIcon.Error;
                        signButton.Enabled = false;

                        statusLabel.Text = "Checked certificate is not valid for signing. " + ex.Message;

                        certificateStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;

                        certificateValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables certificate selection and detaches the handlers so the next
        /// StartCertificateCheck can attach them again without doubling them.
        /// </summary>
        private void CertCheckWorker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            certificateComboBox.Enabled = true;

            certCheckWorker.DoWork -= CertCheckWorker_DoWork;
            certCheckWorker.ProgressChanged -= CertCheckWorker_ProgressChanged;
            certCheckWorker.RunWorkerCompleted -= CertCheckWorker_RunWorkerCompleted;

            // When there is exactly one certificate and one profile, signing starts automatically.
            // SignButton_Click still refuses if the check left certificateValid false.
            if (certificateComboBox.Items.Count == 1)
            {
                if (profileComboBox.Items.Count == 1)
                {
                    SignButton_Click(null, null);
                }
            }
        }
        /// <summary>
        /// Starts verification of selectedCertificate. The Sign button and certificate combo stay
        /// disabled until the completion and progress handlers run.
        /// </summary>
        private void StartCertificateCheck()
        {
            // RunWorkerAsync throws InvalidOperationException on a busy worker. A new selection
            // made during a check is therefore not verified by this call.
            if (certCheckWorker.IsBusy)
            {
                // not allow doing a new check at that time
                return;
            }

            // Pumps pending window messages so the UI updates before the check starts.
            Application.DoEvents();

            certCheckWorker.DoWork += CertCheckWorker_DoWork;
            certCheckWorker.ProgressChanged += CertCheckWorker_ProgressChanged;
            certCheckWorker.RunWorkerCompleted += CertCheckWorker_RunWorkerCompleted;
            certCheckWorker.RunWorkerAsync();

            certificateStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;

            signButton.Enabled = false;
            certificateComboBox.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the certificate list from the current user's personal store, opened read-only.
        /// </summary>
        private void LoadCertificates()
        {
            certificateComboBox.Items.Clear();

            var store = new System.Security.Cryptography.X509Certificates.X509Store(
                System.Security.Cryptography.X509Certificates.StoreName.My,
                System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);

            var enumerator = store.Certificates.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var certificate = enumerator.Current;
                try
                {
                    var certInfo = new VGCACrypto.CertInfo(certificate);
                    // Only certificates whose KeyUsages value has bit 128 set are listed.
                    if ((((int)certInfo.KeyUsages) & 128) != 0)
                    {
                        certificateComboBox.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    // A certificate that CertInfo cannot read is logged and skipped, so one bad
                    // entry does not stop the listing.
                    SupportHelpers.LogException(
                        ex, false);
                }
            }

            store.Close();
        }
        /// <summary>
        /// Clears and refills the profile list. Any previous selection is lost, so callers must
        /// select again.
        /// </summary>
        private void LoadProfiles()
        {
            profileComboBox.Items.Clear();

            // The official profile is added only when signature image data was supplied, meaning
            // neither null nor empty. It uses ProfileType 1 and Mode 0, so its preview shows a
            // date line in text form.
            if (SignatureImageData != "")
            {
                if (SignatureImageData != null)
                {
                    // show a default additional profile first
                    profileComboBox.Items.Add(new ObsaNor.Crypto.SignatureProfile()
                    {
                        Name = "Official Profile",
                        ProfileType = 1,
                        Mode = 0,
                        Image = signatureImageData,
                        FontSize = fontSize,
                        DefaultPosition = 1,
                        ShowDate = true,
                        ShowLabel = true,
                        ShowEmail = true,
                        ShowOrg = true,
                        Page = page
                    });
                }
            }

            // Of the stored profiles, only those with ProfileType 2 are offered.
            foreach (var profile in config.PdfSignerProfiles)
            {
                if (profile.ProfileType == 2)
                {
                    profileComboBox.Items.Add(profile);
                }
            }
        }

        /// <summary>
        /// Updates the preview panel for a certificate, which may be null, and a profile. Mode
        /// picks text (0), image (1) or a split of both (2). For text modes, ProfileType picks a
        /// placeholder (0), a bare date (1) or a detailed block (any other value).
        /// </summary>
        private void RenderPreview(VGCACrypto.CertInfo certInfo, ObsaNor.Crypto.SignatureProfile profile)
        {
            // true type:
            if (profile.Mode == 0)
            {
                previewLabel.Visible = true;
                previewLabel.Dock = DockStyle.Fill;
                previewPictureBox.Visible = false;
            }
            // show image
            else if (profile.Mode == 1)
            {
                previewLabel.Visible = false;
                previewPictureBox.Visible = true;
                previewPictureBox.Dock = DockStyle.Fill;
            }
            // asymmetric mode
            else if (profile.Mode == 2)
            {
                // In split mode the label takes the left 360 pixels and the image the right 358,
                // which together fit the 720-pixel preview panel.
                previewLabel.Visible = true;
                previewLabel.Dock = DockStyle.Left;
                previewLabel.Location = new System.Drawing.Point(0,
                    0);
                previewLabel.Size = new System.Drawing.Size(360,
                    385);

                previewPictureBox.Visible = true;
                previewPictureBox.Dock = DockStyle.Right;
                previewPictureBox.Location = new System.Drawing.Point(360,
                    0);
                previewPictureBox.Size = new System.Drawing.Size(358,
                    385);
            }

            // render the true type
            if (profile.Mode != 1)
            {
                // Set by each profile-type branch. Detailed text is drawn one point larger than
                // this value.
                float sz;      // font size to be rendered

                string DN = "";
                string email = "";
                string org = "";

                // prepare data items which are displayed into the figure
                if (certInfo == null)
                {
                    // label is written when no certificate is rendered
                    DN = "<Certificate>";
                    email = "<Email>";
                    org = "<Organization>";
                }
                else
                {
                    // Real certificate fields replace the "<Certificate>" style placeholders used
                    // when no certificate is selected.
                    DN = certInfo.CommonName;
                    email = certInfo.Email;
                    // The organization combines OU and O. For example, OU "Dept" and O "Org" give
                    // "Dept - Org", and an empty OU gives just "Org".
                    org = string.IsNullOrEmpty(certInfo.OU)
                        ? certInfo.O
                        : certInfo.OU + " - " + certInfo.O;

                    // an appoval exists: fix sub DN info
                    if (!string.IsNullOrEmpty(displayNameOverride))
                    {
                        // An override of "org" matches "Dept - Org" because the comparison ignores
                        // case. The override then replaces the whole string, so the line reads
                        // "org".
                        if (org.IndexOf(displayNameOverride, StringComparison.InvariantCultureIgnoreCase) == -1)
                        {
                            // organization in subDN must be MATCHED
                            throw new Exception("Organization is not matched with the organization in the subDN");
                        }

                        org = displayNameOverride;
                    }
                }

                // The date is formatted with the en-US culture so the AM/PM marker and digits do
                // not depend on the machine's culture.
                var strTimeUI = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
                var stringBuilder = new StringBuilder();

                switch (profile.ProfileType)
                {
                    case 0:
                        stringBuilder.Append("Signed by <Signer>");
                        sz = 12f;
                        this.previewLabel.Font = new System.Drawing.Font("Times New Roman", sz);
                        break;

                    case 1:
                        // The date-only profile uses day-first order without AM/PM, unlike the
                        // detailed text.
                        stringBuilder.Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                        sz = 12f;
                        this.previewLabel.Font = new System.Drawing.Font("Times New Roman", sz);
                        break;

                    default:
                        // Builds the same text as BuildDescription. With ShowLabel, each line gets
                        // a caption such as "Email: ". Without it, only the values appear. An
                        // empty email always omits its line, while the org, date and reason lines
                        // depend only on their flags.
                        if (profile.ShowLabel)
                        {
                            stringBuilder.Append("Signed by " + DN);
                            if (profile.ShowEmail)
                            {
                                if (!string.IsNullOrEmpty(email))
                                {
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append("Email: ");
                                    stringBuilder.Append(email);
                                }
                            }

                            if (profile.ShowOrg)
                            {
                                stringBuilder.Append(Environment.NewLine);
                                stringBuilder.Append("Org.: ");
                                stringBuilder.Append(org);
                            }

                            if (profile.ShowDate)
                            {
                                stringBuilder.Append(Environment.NewLine);
                                stringBuilder.Append("Date: ");
                                stringBuilder.Append(strTimeUI);
                            }

                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append("Reason: ");
                            stringBuilder.Append(
                                string.IsNullOrEmpty(footer)
                                    ? "<Reason>"
                                    : footer);
                        }
                        else
                        {
                            stringBuilder.Append(DN);
                            if (profile.ShowEmail)
                            {
                                if (!string.IsNullOrEmpty(email))
                                {
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append(email);
                                }
                            }

                            if (profile.ShowOrg)
                            {
                                stringBuilder.Append(Environment.NewLine);
                                stringBuilder.Append(org);
                            }

                            if (profile.ShowDate)
                            {
                                stringBuilder.Append(Environment.NewLine);
                                stringBuilder.Append(strTimeUI);
                            }

                            stringBuilder.Append(Environment.NewLine);
                            stringBuilder.Append(
                                string.IsNullOrEmpty(footer) ? "<Reason>" : footer);
                        }

                        // Detailed text uses 11-point Times New Roman, centred.
                        sz = 10f;
                        this.previewLabel.Font = new System.Drawing.Font("Times New Roman", sz + 1);
                        this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                        break;
                }

                // display profile text
                previewLabel.Text = stringBuilder.ToString();
            }

            // Modes 1 and 2 show an image: the profile's decoded image, or the built-in default
            // bitmap when the profile has none.
            if (profile.Mode != 0)
            {
                // display profile image
                if (!string.IsNullOrEmpty(profile.Image))
                {
                    try
                    {
                        // The old image is disposed before the new one is assigned. Any failure in
                        // this swap is ignored so the preview never blocks the form.
                        previewPictureBox.Image.Dispose();
                        previewPictureBox.Image = VELTARA.Config.CryptoConfig.Base64ToBitmap(profile.Image);
                    }
                    catch
                    {
                    }
                }
                else // default image OR image from profile
                {
                    try
                    {
                        previewPictureBox.Image.Dispose();
                        previewPictureBox.Image = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Produces the signature description embedded by SignPdf. It fails with an exception when
        /// no certificate is given or the override does not match, which turns into a signing
        /// failure.
        /// </summary>
        private string BuildDescription(VGCACrypto.CertInfo certInfo, ObsaNor.Crypto.SignatureProfile profile)
        {
            if (certInfo == null)
            {
                throw new Exception("Select a certificate");
            }

            string DN = certInfo.CommonName;
            string email = certInfo.Email;
            var org = string.IsNullOrEmpty(certInfo.OU)
                ? certInfo.O
                : certInfo.OU + " - " + certInfo.O;

            // an appoval exists: fix sub DN info
            if (!string.IsNullOrEmpty(displayNameOverride))
            {
                if (org.IndexOf(displayNameOverride, StringComparison.InvariantCultureIgnoreCase) == -1)
                {
                    // organization in subDN must be MATCHED
                    throw new Exception("Organization is not matched with the organization in the subDN");
                }

                org = displayNameOverride;
            }

            // The timestamp is taken when the description is built on the worker thread, so it can
            // differ slightly from the preview's time.
            var strTimeUI = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss tt", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));

            var sb = new StringBuilder();

            // Example: ShowLabel, ShowOrg and ShowDate on, ShowEmail off, and footer "OK" give
            // "Signed by CN", "Org.: Dept - Org", "Date: ..." and "Reason: OK" on four lines.
            if (profile.ShowLabel)
            {
                sb.Append("Signed by " + DN);
                if (profile.ShowEmail)
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append("Email: ");
                        sb.Append(email);
                    }
                }

                if (profile.ShowOrg)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append("Org.: ");
                    sb.Append(org);
                }

                if (profile.ShowDate)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append("Date: ");
                    sb.Append(strTimeUI);
                }

                sb.Append(Environment.NewLine);
                sb.Append("Reason: ");
                sb.Append(string.IsNullOrEmpty(footer) ? "<Reason>" : footer);
            }
            else
            {
                sb.Append(DN);
                if (profile.ShowEmail)
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(email);
                    }
                }

                if (profile.ShowOrg)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(org);
                }

                if (profile.ShowDate)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(strTimeUI);
                }

                sb.Append(Environment.NewLine);
                sb.Append(string.IsNullOrEmpty(footer) ? "<Reason>" : footer);
            }

            return sb.ToString();
        }

        /// <summary>
        /// An emptied combo clears selectedCertificate and shows the alert state. certificateValid
        /// is not reset here.
        /// </summary>
        private void CertificateComboBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certificateComboBox.Text))
            {
                selectedCertificate = null;
                certificateStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                toolTip.SetToolTip(certificateStatusPictureBox, "No certificate selected!");
                toolTip.ToolTipIcon = ToolTipIcon.Error;
                statusLabel.Text = "No certificate selected!";
            }
        }

        /// <summary>
        /// A new selection restarts verification and redraws the preview with the chosen
        /// certificate. Preview errors, such as an organization mismatch, are shown in a message
        /// box instead of crashing the handler.
        /// </summary>
        private void CertificateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (certificateComboBox.SelectedItem == null)
            {
                return;
            }
            selectedCertificate = certificateComboBox.SelectedItem as VGCACrypto.CertInfo;

            certificateStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;

            // The check starts before the preview, so a preview exception does not prevent the
            // certificate from being verified.
            StartCertificateCheck();

            try
            {
                var profile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
                RenderPreview(selectedCertificate, profile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Redraws the preview with whatever certificate is currently selected. A null certificate
        /// gives the placeholder text.
        /// </summary>
        private void ProfileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (profileComboBox.SelectedItem != null && profileComboBox.SelectedItem is ObsaNor.Crypto.SignatureProfile)
            {
                var profile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
                RenderPreview(selectedCertificate, profile);
            }
        }

        /// <summary>
        /// Profiles load and get selected first, so the certificate selection that follows renders
        /// its preview against a selected profile.
        /// </summary>
        private void SignerForm_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();

            LoadProfiles();

            if (profileComboBox.Items.Count > 0)
            {
                profileComboBox.SelectedIndex = 0;
            }

            Application.DoEvents();

            // Selecting the first certificate fires CertificateComboBox_SelectedIndexChanged,
            // which starts the verification.
            LoadCertificates();
            if (certificateComboBox.Items.Count > 0)
            {
                // specify certificate if there are at least one of they
                certificateComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Guarded like StartCertificateCheck because RunWorkerAsync throws on a busy worker.
        /// </summary>
        private void StartSigning()
        {
            if (signWorker.IsBusy)
            {
                // not allow doing a new check at that time
                return;
            }

            Application.DoEvents();

            signWorker.DoWork += SignWorker_DoWork;
            signWorker.ProgressChanged += SignWorker_ProgressChanged;
            signWorker.RunWorkerCompleted += SignWorker_RunWorkerCompleted;
            signWorker.RunWorkerAsync();

            // Inputs stay locked until SignWorker_RunWorkerCompleted, so the certificate and
            // profile cannot change mid-sign.
            signButton.Enabled = false;
            certificateComboBox.Enabled = false;
            profileComboBox.Enabled = false;
            statusLabel.Text = @"Signing...";

            this.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Restores the UI and detaches handlers. DialogResult is set to OK, which closes the modal
        /// dialog, only when DoWork stored no exception in e.Result.
        /// </summary>
        private void SignWorker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;

            signButton.Enabled = true;
            certificateComboBox.Enabled = true;
            profileComboBox.Enabled = true;

            signWorker.DoWork -= SignWorker_DoWork;
            signWorker.ProgressChanged -= SignWorker_ProgressChanged;
            signWorker.RunWorkerCompleted -= SignWorker_RunWorkerCompleted;

            if (e.Result == null) // if no error occurred
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// An exception report records the error, logs it, deletes any partial output file and
        /// blanks tempOutputPath. A string report only updates the status text. The final 100%
        /// report with no state does nothing.
        /// </summary>
        private void SignWorker_ProgressChanged(object sender,
            ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception)
            {
                Exception ex = (Exception)e.UserState;
                errorMessage = string.Format("Signing failed: {0}", ex.Message);

                statusLabel.Text = errorMessage;

                SupportHelpers.LogException(ex, false);

                // delete the result file of failed signed PDF
                if (File.Exists(tempOutputPath))
                {
                    File.Delete(tempOutputPath);
                }

                // Blanking the path means a retry in the same dialog writes to a fresh temp file.
                tempOutputPath = "";
            }
            else if (e.UserState != null)
            {
                string message = (string)e.UserState;
                statusLabel.Text = message;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Runs on a pool thread. An exception is both stored in e.Result, which the completion
        /// handler checks, and reported through progress, which updates the UI and cleans up the
        /// output.
        /// </summary>
        private void SignWorker_DoWork(object sender,
            DoWorkEventArgs e)
        {
            try
            {
                signWorker.ReportProgress(0, "Processing...");

                string sourcePath = inputPath;

                // With no output path supplied, a new empty temp file is created and used as the
                // destination.
                if (string.IsNullOrEmpty(tempOutputPath))
                {
                    // create a temp file for this signing session
                    tempOutputPath = Path.GetTempFileName();
                }

                SignPdf(sourcePath, tempOutputPath);

                signWorker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                e.Result = ex;

                signWorker.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Writes the profile image or the default bitmap to a temp file and reloads it, then
        /// configures the PDF signer with the reason, location, contact, PSS flag, description,
        /// rendering mode and optional timestamping before signing. Any failure is rethrown
        /// wrapped, with the original exception as its inner exception.
        /// </summary>
        private void SignPdf(string sourcePath, string destinationPath)
        {
            System.Drawing.Bitmap signatureBitmap = null;
            try
            {
                // write image to file
                string imagePath = Path.GetTempFileName();
                // The image file is recorded right away so it is deleted at close even if a later
                // step fails.
                tempFiles.Add(imagePath);

                System.Drawing.Bitmap sourceBitmap = null;
                try
                {
                    if (!string.IsNullOrEmpty(selectedProfile.Image))
                    {
                        sourceBitmap = VELTARA.Config.CryptoConfig.Base64ToBitmap(selectedProfile.Image);
                    }
                    else
                    {
                        sourceBitmap = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }

                    // Any failure to decode or save the image becomes a single "Cannot save image"
                    // exception.
                    sourceBitmap.Save(imagePath);
                }
                catch
                {
                    throw new Exception("Cannot save image");
                }
                finally
                {
                    if (sourceBitmap != null)
                    {
                        sourceBitmap.Dispose();
                    }
                }

                // Image.FromFile keeps the file open until the bitmap is disposed. The finally
                // block below disposes it so the close handler can delete the file.
                signatureBitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromFile(imagePath);

                var signer = new VGCACrypto.PdfSigner(sourcePath, destinationPath, selectedCertificate.X509);
                signer.Reason = reason;
                signer.Location = selectedCertificate.Location;
                signer.Contact = SupportHelpers.SettingFour;
                signer.RSAPSSMode = config.IsPSS;

                // The description is rebuilt here, not taken from the preview, so it reflects the
                // certificate and profile at signing time.
                string desc = BuildDescription(selectedCertificate, selectedProfile);
                signer.SignatureDescription = desc;

                // Mode 0 uses name and description only. Mode 1 uses the image alone. Any other
                // mode, including 2, combines image and description. The image is prepared even
                // for mode 0.
                switch (selectedProfile.Mode)
                {
                    case 0:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.NAME_AND_DESCRIPTION;
                        break;

                    case 1:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(signatureBitmap);
                        break;

                    default:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(signatureBitmap);
                        break;
                }

                signer.DescriptionFontSize = selectedProfile.FontSize;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                if (config.UsedTsa)
                {
                    // When enabled, timestamps come from the configured TSA without credentials,
                    // with an 8192-byte token size estimate and SHA-256 hashing.
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(config.TsaAddress, null, null, 8192, "SHA-256");
                }

                // Signs on the configured page at the given rectangle, with no further option in
                // the last argument.
                signer.Sign(page, rectX, rectY, rectWidth, rectHeight,
                    tsaClient, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Cannot sign those file because: {0}", ex.Message), ex);
            }
            finally
            {
                if (signatureBitmap != null)
                {
                    signatureBitmap.Dispose();
                }
            }
        }
        /// <summary>
        /// Validates state in order: no check or signing in progress, a profile chosen, a
        /// certificate present and chosen, and that certificate verified. Each failure sets a
        /// status message and returns without signing.
        /// </summary>
        private void SignButton_Click(object sender,
            EventArgs e)
        {
            Application.DoEvents(); // allow processing GUI self

            // remove error information from previous failed signing
            errorMessage = "";

            // Signing waits for verification, because certificateValid is not final until the
            // check reports.
            if (certCheckWorker.IsBusy)
            {
                statusLabel.Text =
                    "Please wait for certificate validation done! It may take few seconds.";
                return;
            }

            if (signWorker.IsBusy)
            {
                statusLabel.Text = "Please wait for processing done!";
                return;
            }

            if (profileComboBox.Items.Count <= 0)
            {
                statusLabel.Text = "Please choose a profile!";
                return;
            }

            if (profileComboBox.SelectedItem == null)
            {
                statusLabel.Text = "Please choose a profile!";
                return;
            }
            // The profile is captured here because SignPdf reads this field on the worker thread.
            selectedProfile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;

            if (certificateComboBox.Items.Count <= 0)
            {
                statusLabel.Text = "Please insert a certificate containing your name.";
                return;
            }

            if (certificateComboBox.SelectedItem == null)
            {
                statusLabel.Text = "Please choose certificate!";
                return;
            }

            // A failed verification records errorMessage as well, so a later cancel keeps this
            // reason instead of "Cancelled".
            if (!certificateValid)
            {
                errorMessage = "Cannot sign because certificate for signing is not valid";
                statusLabel.Text = "Cannot sign because certificate for signing is not valid";
                return;
            }

            StartSigning();
        }

        /// <summary>
        /// Keeps an earlier failure message so the cancel does not overwrite it.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(errorMessage))
            {
                errorMessage = "Cancelled";
            }

            Close();
        }

        /// <summary>
        /// Releases the preview image and deletes the temp image files. Everything runs in one try,
        /// so the first failure ends the cleanup and is ignored.
        /// </summary>
        private void SignerForm_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            try
            {
                previewPictureBox.Image.Dispose();
                foreach (var tempFile in tempFiles)
                {
                    File.Delete(tempFile);
                }

                // Collecting twice around WaitForPendingFinalizers lets finalizers release objects
                // still holding resources before the form closes.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The list is rebuilt each time it opens, so certificates added since the form opened
        /// appear. Clearing the items also drops the current selection.
        /// </summary>
        private void CertificateComboBox_DropDown(object sender, EventArgs e)
        {
            LoadCertificates(); // reload certificate list
        }

        /// <summary>
        /// After the modal profile manager closes, configuration is reloaded from scratch and the
        /// profile list rebuilt. The previous profile selection is not restored, so a profile must
        /// be chosen again before signing.
        /// </summary>
        private void ProfileManagerButton_Click(object sender, EventArgs e)
        {
            var configForm = new ObsaNor.Crypto.FormConfig();
            configForm.ShowDialog(this);

            // reload config
            config = new VELTARA.Config.CryptoConfig();

            // reload screens
            LoadProfiles();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here. Images and temp files are
            // handled in SignerForm_FormClosing.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignerForm));
            this.certificateGroupBox = new System.Windows.Forms.GroupBox();
            this.certificateStatusPictureBox = new System.Windows.Forms.PictureBox();
            this.certificateComboBox = new System.Windows.Forms.ComboBox();
            this.previewGroupBox = new System.Windows.Forms.GroupBox();
            this.previewOuterPanel = new System.Windows.Forms.Panel();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.previewPictureBox = new System.Windows.Forms.PictureBox();
            this.previewLabel = new System.Windows.Forms.Label();
            this.profileComboBox = new System.Windows.Forms.ComboBox();
            this.signButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.profileManagerButton = new System.Windows.Forms.Button();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.versionLabel = new System.Windows.Forms.Label();
            this.profileGroupBox = new System.Windows.Forms.GroupBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.expiryWarningLabel = new System.Windows.Forms.Label();
            this.certificateGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.certificateStatusPictureBox)).BeginInit();
            this.previewGroupBox.SuspendLayout();
            this.previewOuterPanel.SuspendLayout();
            this.previewPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.profileGroupBox.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // certificateGroupBox
            // 
            this.certificateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.certificateGroupBox.Controls.Add(this.expiryWarningLabel);
            this.certificateGroupBox.Controls.Add(this.certificateStatusPictureBox);
            this.certificateGroupBox.Controls.Add(this.certificateComboBox);
            this.certificateGroupBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.certificateGroupBox.Location = new System.Drawing.Point(0, 0);
            this.certificateGroupBox.Name = "certificateGroupBox";
            this.certificateGroupBox.Size = new System.Drawing.Size(744, 61);
            this.certificateGroupBox.TabIndex = 16;
            this.certificateGroupBox.TabStop = false;
            this.certificateGroupBox.Text = "Certificate";
            // 
            // certificateStatusPictureBox
            // 
            this.certificateStatusPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.certificateStatusPictureBox.Image = global::ObsaNor.Properties.Resources.alert2;
            this.certificateStatusPictureBox.Location = new System.Drawing.Point(713, 19);
            this.certificateStatusPictureBox.Name = "certificateStatusPictureBox";
            this.certificateStatusPictureBox.Size = new System.Drawing.Size(24, 24);
            this.certificateStatusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.certificateStatusPictureBox.TabIndex = 3;
            this.certificateStatusPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.certificateStatusPictureBox, "Signing certificate");
            // 
            // certificateComboBox
            // 
            this.certificateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.certificateComboBox.BackColor = System.Drawing.SystemColors.Control;
            this.certificateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.certificateComboBox.FormattingEnabled = true;
            this.certificateComboBox.Location = new System.Drawing.Point(6, 20);
            this.certificateComboBox.Name = "certificateComboBox";
            this.certificateComboBox.Size = new System.Drawing.Size(701, 24);
            this.certificateComboBox.TabIndex = 0;
            this.certificateComboBox.DropDown += new System.EventHandler(this.CertificateComboBox_DropDown);
            this.certificateComboBox.SelectedIndexChanged += new System.EventHandler(this.CertificateComboBox_SelectedIndexChanged);
            this.certificateComboBox.TextChanged += new System.EventHandler(this.CertificateComboBox_TextChanged);
            // 
            // previewGroupBox
            // 
            this.previewGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.previewGroupBox.Controls.Add(this.previewOuterPanel);
            this.previewGroupBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.previewGroupBox.Location = new System.Drawing.Point(9, 128);
            this.previewGroupBox.Name = "previewGroupBox";
            this.previewGroupBox.Size = new System.Drawing.Size(727, 408);
            this.previewGroupBox.TabIndex = 17;
            this.previewGroupBox.TabStop = false;
            this.previewGroupBox.Text = "Preview";
            // 
            // previewOuterPanel
            // 
            this.previewOuterPanel.BackColor = System.Drawing.Color.White;
            this.previewOuterPanel.Controls.Add(this.previewPanel);
            this.previewOuterPanel.Location = new System.Drawing.Point(3, 18);
            this.previewOuterPanel.Name = "previewOuterPanel";
            this.previewOuterPanel.Size = new System.Drawing.Size(721, 387);
            this.previewOuterPanel.TabIndex = 0;
            // 
            // previewPanel
            // 
            this.previewPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.previewPanel.Controls.Add(this.previewPictureBox);
            this.previewPanel.Controls.Add(this.previewLabel);
            this.previewPanel.Location = new System.Drawing.Point(0, 0);
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Size = new System.Drawing.Size(720, 387);
            this.previewPanel.TabIndex = 0;
            // 
            // previewPictureBox
            // 
            this.previewPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.previewPictureBox.Image = global::ObsaNor.Properties.Resources.quoc_huy_vietnam;
            this.previewPictureBox.Location = new System.Drawing.Point(16, 8);
            this.previewPictureBox.Name = "previewPictureBox";
            this.previewPictureBox.Size = new System.Drawing.Size(696, 368);
            this.previewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.previewPictureBox.TabIndex = 0;
            this.previewPictureBox.TabStop = false;
            // 
            // previewLabel
            // 
            this.previewLabel.Font = new System.Drawing.Font("Times New Roman", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.previewLabel.Location = new System.Drawing.Point(16, 8);
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Size = new System.Drawing.Size(696, 368);
            this.previewLabel.TabIndex = 0;
            this.previewLabel.Text = "<tên đăng kí>\r\nEmail: <email>\r\nOrg.: <tổ chức>\r\nNgày ký: ngày/tháng/năm\r\nLý do: <lý do" +
        ">";
            this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // profileComboBox
            // 
            this.profileComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.profileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.profileComboBox.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.profileComboBox.FormattingEnabled = true;
            this.profileComboBox.Location = new System.Drawing.Point(9, 542);
            this.profileComboBox.Name = "profileComboBox";
            this.profileComboBox.Size = new System.Drawing.Size(272, 24);
            this.profileComboBox.TabIndex = 18;
            this.profileComboBox.SelectedIndexChanged += new System.EventHandler(this.ProfileComboBox_SelectedIndexChanged);
            // 
            // signButton
            // 
            this.signButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.signButton.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.signButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.signButton.Location = new System.Drawing.Point(367, 576);
            this.signButton.Name = "signButton";
            this.signButton.Size = new System.Drawing.Size(180, 26);
            this.signButton.TabIndex = 19;
            this.signButton.Text = "Sign";
            this.signButton.UseVisualStyleBackColor = true;
            this.signButton.Click += new System.EventHandler(this.SignButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cancelButton.Location = new System.Drawing.Point(553, 576);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(180, 26);
            this.cancelButton.TabIndex = 20;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // profileManagerButton
            // 
            this.profileManagerButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.profileManagerButton.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.profileManagerButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.profileManagerButton.Location = new System.Drawing.Point(548, 93);
            this.profileManagerButton.Name = "profileManagerButton";
            this.profileManagerButton.Size = new System.Drawing.Size(187, 25);
            this.profileManagerButton.TabIndex = 25;
            this.profileManagerButton.Text = "Open profile manager";
            this.profileManagerButton.UseVisualStyleBackColor = true;
            this.profileManagerButton.Click += new System.EventHandler(this.ProfileManagerButton_Click);
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.headerPanel.Controls.Add(this.logoPictureBox);
            this.headerPanel.Controls.Add(this.versionLabel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(742, 85);
            this.headerPanel.TabIndex = 24;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = global::ObsaNor.Properties.Resources.vgca;
            this.logoPictureBox.Location = new System.Drawing.Point(12, 9);
            this.logoPictureBox.Name = "logoPictureBox";
            this.logoPictureBox.Size = new System.Drawing.Size(724, 66);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.logoPictureBox.TabIndex = 19;
            this.logoPictureBox.TabStop = false;
            // 
            // versionLabel
            // 
            this.versionLabel.AutoSize = true;
            this.versionLabel.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionLabel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.versionLabel.Location = new System.Drawing.Point(7, 61);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(53, 16);
            this.versionLabel.TabIndex = 2;
            this.versionLabel.Text = "V 2.0.9.7";
            // 
            // profileGroupBox
            // 
            this.profileGroupBox.Controls.Add(this.profileComboBox);
            this.profileGroupBox.Controls.Add(this.previewGroupBox);
            this.profileGroupBox.Location = new System.Drawing.Point(1, 90);
            this.profileGroupBox.Name = "profileGroupBox";
            this.profileGroupBox.Size = new System.Drawing.Size(742, 576);
            this.profileGroupBox.TabIndex = 26;
            this.profileGroupBox.TabStop = false;
            this.profileGroupBox.Text = "Signature profile";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 668);
            this.statusStrip.Name = "statusStrip1";
            this.statusStrip.Size = new System.Drawing.Size(742, 22);
            this.statusStrip.TabIndex = 27;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 0);
            this.statusLabel.Text = "Please choose a profile";
            // 
            // expiryWarningLabel
            // 
            this.expiryWarningLabel.AutoSize = true;
            this.expiryWarningLabel.Location = new System.Drawing.Point(7, 46);
            this.expiryWarningLabel.Name = "expiryWarningLabel";
            this.expiryWarningLabel.Size = new System.Drawing.Size(90, 15);
            this.expiryWarningLabel.TabIndex = 4;
            // 
            // SignerForm
            // 
            this.AcceptButton = this.signButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(742, 690);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.profileGroupBox);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.profileManagerButton);
            this.Controls.Add(this.signButton);
            this.Controls.Add(this.certificateGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(740, 724);
            this.Name = "SignerForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sign PDF";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SignerForm_FormClosing);
            this.Shown += new System.EventHandler(this.SignerForm_Shown);
            this.certificateGroupBox.ResumeLayout(false);
            this.certificateGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.certificateStatusPictureBox)).EndInit();
            this.previewGroupBox.ResumeLayout(false);
            this.previewOuterPanel.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.profileGroupBox.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
