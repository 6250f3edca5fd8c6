/*
 * Lets the user pick a certificate from the current user's personal store, checks it in the
 * background, and then signs the JSON content of a JsonParameter with it. Opening the combo box
 * reloads the certificate list, and choosing an entry fills the detail labels and starts the check
 * on checkWorker. The check reports its outcome to the UI thread through ReportProgress, and that
 * outcome sets certificateValid and whether the sign button is enabled. SignButton_Click signs
 * only when certificateValid is true. Every way of closing the form leaves a JsonResult in Result
 * for the caller to read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObsaNor.Services;
using System.Security.Cryptography.X509Certificates;
using ObsaNor.Crypto.json;
using VGCACrypto;
using VELTARA.Config;
using Org.BouncyCastle.X509;
using ObsaNor.Localization;
using ObsaNor.Properties;

namespace PdfSigning
{
    /// <summary>
    /// Modal dialog whose outcome is read from Result after it closes; SignParameter supplies the
    /// content to sign and the signing options.
    /// </summary>
    internal class SignCertificateForm : Form
    {
        /// <summary>
        /// Holds the online, OCSP and extra CRL settings passed to the certificate checker.
        /// </summary>
        private CryptoConfig cryptoConfig;
        /// <summary>
        /// Set only by CheckWorker_ProgressChanged and read by SignButton_Click to decide whether
        /// signing may go ahead.
        /// </summary>
        private bool certificateValid;
        /// <summary>
        /// Set when an entry is selected and cleared when the combo text becomes empty; the
        /// background check reads it on the worker thread.
        /// </summary>
        private CertInfo selectedCertificate;
        private JsonParameter signParameter;
        /// <summary>
        /// Stays null until a sign attempt, a cancel or the close handler fills it.
        /// </summary>
        private JsonResult result;
        private IContainer components;
        private Button signButton;
        private Button cancelButton;
        private ToolTip toolTip;
        private Panel headerPanel;
        private Label headerLabel;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel statusLabel;
        private StatusStrip statusStrip;
        private ComboBox certificateComboBox;
        private PictureBox certificateStatusPicture;
        private GroupBox certificateGroupBox;
        private GroupBox certificateInfoGroupBox;
        private Label noCertificateLabel;
        private Label statusValueLabel;
        private Label validToValueLabel;
        private Label validFromValueLabel;
        private Label issuerValueLabel;
        private Label serialValueLabel;
        private Label subjectValueLabel;
        private Label statusCaptionLabel;
        private Label serialCaptionLabel;
        private Label validToCaptionLabel;
        private Label validFromCaptionLabel;
        private Label issuerCaptionLabel;
        private Label subjectCaptionLabel;
        /// <summary>
        /// WorkerReportsProgress must stay true because DoWork delivers its whole outcome through
        /// ReportProgress, which throws without it.
        /// </summary>
        private BackgroundWorker checkWorker = new BackgroundWorker { WorkerReportsProgress = true };

        public SignCertificateForm(JsonParameter signParameter)
        {
            InitializeComponent();
            cryptoConfig = new CryptoConfig();
            // A fresh CryptoConfig is built for each form, so its settings are read when the
            // dialog is created.
            this.signParameter = signParameter;
        }

        public JsonParameter SignParameter
        {
            get
            {
                return signParameter;
            }

            set
            {
                // Replacing the parameter before Sign is pressed changes what gets signed, because
                // SignButton_Click reads the field only at that point.
                signParameter = value;
            }
        }

        public JsonResult Result
        {
            // Null until the user signs, cancels or closes the form; the close handler fills it if
            // nothing else did.
            get
            {
                return result;
            }
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls; it sends the outcome as progress 100
        /// with a null, string or Exception state for ProgressChanged to act on.
        /// </summary>
        private void CheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (checkWorker.CancellationPending)
            {
                e.Cancel = true;
                // Progress 0 is ignored by ProgressChanged, so a cancelled check changes nothing
                // on screen.
                checkWorker.ReportProgress(0, JalneDor.Str("9.VGCA Cancel"));
                return;
            }

            try
            {
                if (selectedCertificate == null)
                {
                    throw new Exception(JalneDor.Str("2.CertificateNull"));
                }

                // Check with VGCACrypto.
                int status = new CertChecker(new X509CertificateParser().ReadCertificate(selectedCertificate.X509.RawData), System.DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                }.Verify();

                // Each listed code except 7 becomes an exception, which the catch below turns into
                // a failed result; code 7 passes with a notice string, and any other code passes
                // with no state.
                switch (status)
                {
                    case 8:

                        throw new Exception(JalneDor.Str("2.CertUnknown"));

                    case 1:

                        throw new Exception(JalneDor.Str("2.CertInvalid"));

                    case 2:

                        throw new Exception(JalneDor.Str("2.OcspFailedConnect"));

                    case 6:

                        throw new Exception(JalneDor.Str("2.OcspFailedInvalid"));

                    case 9:

                        throw new Exception(JalneDor.Str("2.OcspFailedNotFoundCRL"));

                    case 3:

                        throw new Exception(JalneDor.Str("2.OcspFailedLoadingCRL"));

                    case 10:

                        throw new Exception(JalneDor.Str("2.OcspFailedInvalidCRL"));

                    case 5:

                        throw new Exception(JalneDor.Str("2.OcspFailedConnectToGetCRL"));

                    case 11:

                        throw new Exception(JalneDor.Str("2.OcspFailedCreateCRL"));

                    case 4:

                        throw new Exception(JalneDor.Str("2.CertExpired"));

                    case 7:

                        checkWorker.ReportProgress(100, JalneDor.Str("2.CertNotice"));
                        break;

                    default:

                        checkWorker.ReportProgress(100);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Catches the exceptions thrown by the switch as well as parser or checker
                // failures, so each failure reaches the UI as an Exception state at 100.
                checkWorker.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Acts only at 100: a null or string state marks the certificate valid and enables
        /// signing, and an Exception state marks it invalid and shows its message.
        /// </summary>
        private void CheckWorker_ProgressChanged(object sender,
            ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certificateStatusPicture,
                        JalneDor.Str("2.SignedChecking"));

                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    certificateStatusPicture.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                }
                else if (e.UserState is string)
                {
                    toolTip.SetToolTip(certificateStatusPicture,
                        (e.UserState as string));

                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    // A notice string is also shown in the status bar, unlike the null case, which
                    // only updates the tooltip.
                    statusLabel.Text = e.UserState as string;
                    certificateStatusPicture.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                }
                else if (e.UserState is Exception)
                {
                    Exception ex = e.UserState as Exception;

                    toolTip.SetToolTip(certificateStatusPicture, ex.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    signButton.Enabled = false;
                    statusLabel.Text = JalneDor.Str("7.ErrorCertInfo") + ex.Message;
                    certificateStatusPicture.Image = Resources.alert2;
                    certificateValid = false;
                }
            }
        }

        /// <summary>
        /// Re-enables the combo box and unhooks all three handlers, so the next
        /// StartCertificateCheck can hook them again without any handler firing twice.
        /// </summary>
        private void CheckWorker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            certificateComboBox.Enabled = true;
            checkWorker.DoWork -= CheckWorker_DoWork;
            checkWorker.ProgressChanged -= CheckWorker_ProgressChanged;
            checkWorker.RunWorkerCompleted -= CheckWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// Skips the call if a check is already running; handlers are hooked here and unhooked on
        /// completion, so each run has exactly one subscription per event.
        /// </summary>
        private void StartCertificateCheck()
        {
            if (checkWorker.IsBusy)
            {
                return;
            }

            // Pumps pending window messages before starting the worker.
            Application.DoEvents();
            checkWorker.DoWork += CheckWorker_DoWork;
            checkWorker.ProgressChanged += CheckWorker_ProgressChanged;
            checkWorker.RunWorkerCompleted += CheckWorker_RunWorkerCompleted;
            checkWorker.RunWorkerAsync();
            certificateStatusPicture.Image = Resources.loading2;
            // Signing and reselection stay blocked while the check runs; completion re-enables the
            // combo box, but only a passing result re-enables the sign button.
            signButton.Enabled = false;
            certificateComboBox.Enabled = false;
        }

        /// <summary>
        /// Runs each time the list drops down, so the items mirror the store as it is at that
        /// moment.
        /// </summary>
        private void LoadCertificates()
        {
            certificateComboBox.Items.Clear();
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);

            var enumerator = store.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var certificate = enumerator.Current;

                try
                {
                    var cert = new CertInfo(certificate);

                    // Only certificates whose key usage includes NonRepudiation are offered; a
                    // certificate that makes CertInfo throw is logged and left out rather than
                    // aborting the loop.
                    if ((cert.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                    {
                        certificateComboBox.Items.Add(cert);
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
        /// Resets every detail label to the placeholder text used before any selection.
        /// </summary>
        private void ClearCertificateInfo()
        {
            issuerValueLabel.Text =
                subjectValueLabel.Text =
                    serialValueLabel.Text =
                        validFromValueLabel.Text =
                            validToValueLabel.Text =
                                JalneDor.Str("6.Null");

            statusValueLabel.Text = JalneDor.Str("6.NotvalidCertificate");
        }

        private void CertificateComboBox_SelectedIndexChanged(object sender,
            EventArgs e)
        {
            // The docked no-certificate label fills the info group box and is brought to the front
            // so it covers the value labels.
            if (certificateComboBox.SelectedItem == null)
            {
                ClearCertificateInfo();
                noCertificateLabel.Visible = true;
                noCertificateLabel.BringToFront();

                return;
            }

            selectedCertificate = certificateComboBox.SelectedItem as CertInfo;
            issuerValueLabel.Text = selectedCertificate.IssuerName;
            subjectValueLabel.Text = selectedCertificate.ToString();
            serialValueLabel.Text = selectedCertificate.X509.SerialNumber.Trim();
            // NotBefore and NotAfter are shown day first with dashes, in local time.
            validFromValueLabel.Text = selectedCertificate.X509.NotBefore.ToString("dd-MM-yyyy");
            validToValueLabel.Text = selectedCertificate.X509.NotAfter.ToString("dd-MM-yyyy");
            statusValueLabel.Text = JalneDor.Str("6.AlertCertChecking");
            noCertificateLabel.Visible = false;
            certificateStatusPicture.Image = Resources.loading2;
            // Called after the labels are filled, so the details are visible while the check that
            // sets certificateValid is still running.
            StartCertificateCheck();
        }

        private void CertificateComboBox_TextChanged(object sender,
            EventArgs e)
        {
            // An empty text drops the selection and shows a warning; certificateValid is left
            // unchanged here.
            if (string.IsNullOrEmpty(certificateComboBox.Text))
            {
                selectedCertificate = null;
                certificateStatusPicture.Image = Resources.alert2;
                toolTip.SetToolTip(certificateStatusPicture,
                    JalneDor.Str("7.SignDialog CertificateSignNull"));

                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                statusLabel.Text = JalneDor.Str("7.SignDialog CertificateSignNull");
            }
        }

        private void CertificateSigningForm_Shown(object sender,
            EventArgs e)
        {
            // Setting TopMost and then clearing it raises the dialog above other windows once
            // without keeping it pinned there.
            TopMost = true;
            TopMost = false;
        }

        /// <summary>
        /// The guards run in order: check still running, empty list, no selection, certificate
        /// invalid. Only the invalid case writes a result (status 19), and the dialog stays open in
        /// all four.
        /// </summary>
        private void SignButton_Click(object sender,
            EventArgs e)
        {
            if (checkWorker.IsBusy)
            {
                statusLabel.Text = JalneDor.Str("7.AlertCertChecking");
                return;
            }

            if (certificateComboBox.Items.Count <= 0)
            {
                statusLabel.Text = JalneDor.Str("7.AlertNoCertificate");
                return;
            }

            if (certificateComboBox.SelectedItem == null)
            {
                statusLabel.Text = JalneDor.Str("7.AlertNoSelectCertificate");
                return;
            }

            if (!certificateValid)
            {
                result = new JsonResult
                {
                    Signature = null,
                    Message = JalneDor.Str("7.CertInfoError"),
                    Status = 19
                };

                statusLabel.Text = JalneDor.Str("7.SignDialog InvalidSelected");
                return;
            }

            // The button stays disabled after a failed attempt until a new selection passes the
            // check.
            signButton.Enabled = false;

            try
            {
                // Signs signParameter.JsonContent with the chosen certificate, using the
                // DetachPayload and IsPss options from the parameter.
                var cadesSignature = new JwtSignature(selectedCertificate.X509, signParameter.JsonContent);
                cadesSignature.Encode(signParameter.DetachPayload, signParameter.IsPss);

                var signResult = new JsonResult
                {
                    Status = 0,
                    Message = JalneDor.Str("7.Signature Succeeded"),
                    Signature = cadesSignature.Signature
                };

                result = signResult;
                // Setting DialogResult on a modal form closes it, so the success result is in
                // place before the caller resumes.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // A failure stores status 501 and the exception message but keeps the dialog open
                // so the user can try again or cancel.
                var signResult = new JsonResult
                {
                    Status = 501,
                    Message = ex.Message,
                    Signature = ""
                };

                result = signResult;
                var dr = MessageBox.Show(JalneDor.Str("7.SignatureFailed") + ex.Message, ServiceHelper.SecondaryLabel);
            }
        }

        private void CancelButton_Click(object sender,
            EventArgs e)
        {
            // An earlier result, such as a failure or an invalid-certificate result, is kept
            // rather than replaced by the cancel result.
            if (result == null)
            {
                result = new JsonResult
                {
                    Signature = null,
                    Message = JalneDor.Str("7.UserCancelnoti"),
                    Status = 14
                };
            }

            Close();
        }

        /// <summary>
        /// Covers closes that bypass the buttons, such as the window close box, so Result is never
        /// null after the dialog closes; here Signature is an empty string.
        /// </summary>
        private void CertificateSigningForm_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            try
            {
                if (result == null)
                {
                    result = new JsonResult
                    {
                        Signature = "",
                        Message = JalneDor.Str("7.UserCancelnoti"),
                        Status = 14
                    };
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloading on each drop-down picks up certificates added while the dialog is open.
        /// </summary>
        private void CertificateComboBox_DropDown(object sender,
            EventArgs e)
        {
            LoadCertificates();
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

        /// <summary>
        /// Builds and lays out the controls and wires every event handler used above; the form
        /// starts TopMost with the sign button as AcceptButton and the cancel button as
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignCertificateForm));
            signButton = new Button();
            cancelButton = new Button();
            toolTip = new ToolTip(components);
            certificateStatusPicture = new PictureBox();
            headerPanel = new Panel();
            headerLabel = new Label();
            progressBar = new ToolStripProgressBar();
            statusLabel = new ToolStripStatusLabel();
            statusStrip = new StatusStrip();
            certificateComboBox = new ComboBox();
            certificateGroupBox = new GroupBox();
            certificateInfoGroupBox = new GroupBox();
            noCertificateLabel = new Label();
            statusValueLabel = new Label();
            validToValueLabel = new Label();
            validFromValueLabel = new Label();
            issuerValueLabel = new Label();
            serialValueLabel = new Label();
            subjectValueLabel = new Label();
            statusCaptionLabel = new Label();
            serialCaptionLabel = new Label();
            validToCaptionLabel = new Label();
            validFromCaptionLabel = new Label();
            issuerCaptionLabel = new Label();
            subjectCaptionLabel = new Label();
            ((ISupportInitialize)certificateStatusPicture).BeginInit();
            headerPanel.SuspendLayout();
            statusStrip.SuspendLayout();
            certificateGroupBox.SuspendLayout();
            certificateInfoGroupBox.SuspendLayout();
            SuspendLayout();

            signButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            signButton.Font = new Font(DefaultFont.FontFamily, 9.75f, FontStyle.Bold, GraphicsUnit.Point, 163);
            signButton.ImageAlign = ContentAlignment.MiddleLeft;
            signButton.Location = new Point(280, 353);
            signButton.Name = "signButton";
            signButton.Size = new Size(115, 34);
            signButton.TabIndex = 1;
            signButton.Text = JalneDor.Str("6.SignButton");
            signButton.UseVisualStyleBackColor = true;
            signButton.Click += SignButton_Click;

            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Font = new Font(DefaultFont.FontFamily, 9.75f, FontStyle.Bold, GraphicsUnit.Point, 204);
            cancelButton.ImageAlign = ContentAlignment.MiddleLeft;
            cancelButton.Location = new Point(455, 353);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(96, 34);
            cancelButton.TabIndex = 1;
            cancelButton.Text = JalneDor.Str("6.CancelButton");
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += CancelButton_Click;

            toolTip.ToolTipIcon = ToolTipIcon.Info;

            certificateStatusPicture.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            certificateStatusPicture.Image = Resources.alert2;
            certificateStatusPicture.Location = new Point(497, 12);
            certificateStatusPicture.Name = "certificateStatusPicture";
            certificateStatusPicture.Size = new Size(24, 24);
            certificateStatusPicture.SizeMode = PictureBoxSizeMode.Zoom;
            certificateStatusPicture.TabIndex = 2;
            certificateStatusPicture.TabStop = false;
            toolTip.SetToolTip(certificateStatusPicture, JalneDor.Str("6.CertificateStatus"));

            headerPanel.BackColor = SystemColors.ActiveCaption;
            headerPanel.Controls.Add(headerLabel);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.ForeColor = SystemColors.ControlLightLight;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Name = "headerPanel";
            headerPanel.Size = new Size(570, 35);
            headerPanel.TabIndex = 5;

            headerLabel.AutoSize = true;
            headerLabel.Font = new Font(DefaultFont.FontFamily, 12f, FontStyle.Bold, GraphicsUnit.Point, 163);
            headerLabel.ForeColor = SystemColors.ActiveCaptionText;
            headerLabel.Location = new Point(12, 8);
            headerLabel.Name = "headerLabel";
            headerLabel.Size = new Size(295, 20);
            headerLabel.TabIndex = 0;
            headerLabel.Text = JalneDor.Str("6.Header");

            progressBar.Name = "progressBar";
            progressBar.Size = new Size(100, 16);

            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(16, 17);
            statusLabel.Text = JalneDor.Str("6.StatusReady");

            statusStrip.Items.AddRange(new ToolStripItem[] { progressBar, statusLabel });
            statusStrip.Location = new Point(0, 399);
            statusStrip.Name = "statusStrip";
            statusStrip.Size = new Size(570, 22);
            statusStrip.TabIndex = 6;
            statusStrip.Text = "statusStrip";

            certificateComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            certificateComboBox.BackColor = SystemColors.Control;
            certificateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            certificateComboBox.FormattingEnabled = true;
            certificateComboBox.Location = new Point(9, 17);
            certificateComboBox.Name = "certificateComboBox";
            certificateComboBox.Size = new Size(482, 21);
            certificateComboBox.TabIndex = 0;
            certificateComboBox.DropDown += CertificateComboBox_DropDown;
            certificateComboBox.SelectedIndexChanged += CertificateComboBox_SelectedIndexChanged;
            certificateComboBox.TextChanged += CertificateComboBox_TextChanged;

            certificateGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            certificateGroupBox.Controls.Add(certificateStatusPicture);
            certificateGroupBox.Controls.Add(certificateComboBox);
            certificateGroupBox.Font = new Font(DefaultFont.FontFamily, 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            certificateGroupBox.Location = new Point(16, 41);
            certificateGroupBox.Name = "certificateGroupBox";
            certificateGroupBox.Size = new Size(535, 47);
            certificateGroupBox.TabIndex = 0;
            certificateGroupBox.TabStop = false;
            certificateGroupBox.Text = JalneDor.Str("6.SelectCertificate");

            certificateInfoGroupBox.Controls.Add(noCertificateLabel);
            certificateInfoGroupBox.Controls.Add(statusValueLabel);
            certificateInfoGroupBox.Controls.Add(validToValueLabel);
            certificateInfoGroupBox.Controls.Add(validFromValueLabel);
            certificateInfoGroupBox.Controls.Add(issuerValueLabel);
            certificateInfoGroupBox.Controls.Add(serialValueLabel);
            certificateInfoGroupBox.Controls.Add(subjectValueLabel);
            certificateInfoGroupBox.Controls.Add(statusCaptionLabel);
            certificateInfoGroupBox.Controls.Add(serialCaptionLabel);
            certificateInfoGroupBox.Controls.Add(validToCaptionLabel);
            certificateInfoGroupBox.Controls.Add(validFromCaptionLabel);
            certificateInfoGroupBox.Controls.Add(issuerCaptionLabel);
            certificateInfoGroupBox.Controls.Add(subjectCaptionLabel);
            certificateInfoGroupBox.Location = new Point(16, 96);
            certificateInfoGroupBox.Name = "certificateInfoGroupBox";
            certificateInfoGroupBox.Size = new Size(535, 249);
            certificateInfoGroupBox.TabIndex = 7;
            certificateInfoGroupBox.TabStop = false;
            certificateInfoGroupBox.Text = JalneDor.Str("6.CertificateInfo");

            noCertificateLabel.Dock = DockStyle.Fill;
            noCertificateLabel.Location = new Point(3, 16);
            noCertificateLabel.Name = "noCertificateLabel";
            noCertificateLabel.Size = new Size(529, 230);
            noCertificateLabel.TabIndex = 3;
            noCertificateLabel.Text = JalneDor.Str("6.NotvalidCertificate");
            noCertificateLabel.TextAlign = ContentAlignment.MiddleCenter;

            statusValueLabel.AutoSize = true;
            statusValueLabel.Location = new Point(126, 214);
            statusValueLabel.Name = "statusValueLabel";
            statusValueLabel.Size = new Size(191, 13);
            statusValueLabel.TabIndex = 2;
            statusValueLabel.Text = JalneDor.Str("6.NotvalidCertificate");

            validToValueLabel.AutoSize = true;
            validToValueLabel.Location = new Point(126, 177);
            validToValueLabel.Name = "validToValueLabel";
            validToValueLabel.Size = new Size(27, 13);
            validToValueLabel.TabIndex = 2;
            validToValueLabel.Text = JalneDor.Str("6.Null");

            validFromValueLabel.AutoSize = true;
            validFromValueLabel.Location = new Point(126, 140);
            validFromValueLabel.Name = "validFromValueLabel";
            validFromValueLabel.Size = new Size(27, 13);
            validFromValueLabel.TabIndex = 2;
            validFromValueLabel.Text = JalneDor.Str("6.Null");

            issuerValueLabel.AutoSize = true;
            issuerValueLabel.Location = new Point(126, 103);
            issuerValueLabel.Name = "issuerValueLabel";
            issuerValueLabel.Size = new Size(27, 13);
            issuerValueLabel.TabIndex = 2;
            issuerValueLabel.Text = JalneDor.Str("6.Null");

            serialValueLabel.AutoSize = true;
            serialValueLabel.Location = new Point(126, 66);
            serialValueLabel.Name = "serialValueLabel";
            serialValueLabel.Size = new Size(27, 13);
            serialValueLabel.TabIndex = 2;
            serialValueLabel.Text = JalneDor.Str("6.Null");

            subjectValueLabel.AutoSize = true;
            subjectValueLabel.Location = new Point(126, 29);
            subjectValueLabel.Name = "subjectValueLabel";
            subjectValueLabel.Size = new Size(27, 13);
            subjectValueLabel.TabIndex = 2;
            subjectValueLabel.Text = JalneDor.Str("6.Null");

            statusCaptionLabel.AutoSize = true;
            statusCaptionLabel.Location = new Point(62, 214);
            statusCaptionLabel.Name = "statusCaptionLabel";
            statusCaptionLabel.Size = new Size(58, 13);
            statusCaptionLabel.TabIndex = 1;
            statusCaptionLabel.Text = JalneDor.Str("6.Status");

            serialCaptionLabel.AutoSize = true;
            serialCaptionLabel.Location = new Point(68, 66);
            serialCaptionLabel.Name = "serialCaptionLabel";
            serialCaptionLabel.Size = new Size(52, 13);
            serialCaptionLabel.TabIndex = 0;
            serialCaptionLabel.Text = JalneDor.Str("6.SerialNumber");

            validToCaptionLabel.AutoSize = true;
            validToCaptionLabel.Location = new Point(46, 177);
            validToCaptionLabel.Name = "validToCaptionLabel";
            validToCaptionLabel.Size = new Size(74, 13);
            validToCaptionLabel.TabIndex = 0;
            validToCaptionLabel.Text = JalneDor.Str("6.ValidTo");

            validFromCaptionLabel.AutoSize = true;
            validFromCaptionLabel.Location = new Point(30, 140);
            validFromCaptionLabel.Name = "validFromCaptionLabel";
            validFromCaptionLabel.Size = new Size(90, 13);
            validFromCaptionLabel.TabIndex = 0;
            validFromCaptionLabel.Text = JalneDor.Str("6.ValidFrom");

            issuerCaptionLabel.AutoSize = true;
            issuerCaptionLabel.Location = new Point(19, 103);
            issuerCaptionLabel.Name = "issuerCaptionLabel";
            issuerCaptionLabel.Size = new Size(101, 13);
            issuerCaptionLabel.TabIndex = 0;
            issuerCaptionLabel.Text = JalneDor.Str("6.Issuer");

            subjectCaptionLabel.AutoSize = true;
            subjectCaptionLabel.Location = new Point(56, 29);
            subjectCaptionLabel.Name = "subjectCaptionLabel";
            subjectCaptionLabel.Size = new Size(64, 13);
            subjectCaptionLabel.TabIndex = 0;
            subjectCaptionLabel.Text = JalneDor.Str("6.Subject");

            AcceptButton = signButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLightLight;
            CancelButton = cancelButton;
            ClientSize = new Size(570, 421);
            Controls.Add(certificateInfoGroupBox);
            Controls.Add(statusStrip);
            Controls.Add(certificateGroupBox);
            Controls.Add(headerPanel);
            Controls.Add(cancelButton);
            Controls.Add(signButton);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(386, 460);
            Name = "CertificateSigningForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = JalneDor.Str("6.FormTitle");
            TopMost = true;
            FormClosing += CertificateSigningForm_FormClosing;
            Shown += CertificateSigningForm_Shown;
            ((ISupportInitialize)certificateStatusPicture).EndInit();
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            certificateGroupBox.ResumeLayout(false);
            certificateInfoGroupBox.ResumeLayout(false);
            certificateInfoGroupBox.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
