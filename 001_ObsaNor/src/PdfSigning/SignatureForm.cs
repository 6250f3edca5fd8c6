/*
 * Shows a modal dialog that signs a PDF with a certificate from the current user's store. On show,
 * it loads certificates that allow non-repudiation and selects the first one. Each selection
 * starts a background check. The check's result is sent back through progress reports and decides
 * whether signing is allowed. Signing starts on a second background worker, but it marshals the
 * actual PDF signing back onto the UI thread through Invoke. Both workers attach their handlers
 * just before each run and detach them on completion, so a rerun never stacks duplicate handlers.
 * A successful sign ends the dialog with DialogResult.OK and leaves the signed file at
 * OutputTempPath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace PdfSigning {

    internal class SignatureForm : Form {

        /// <summary>
        /// Carries the form and an input path from SignWorker_DoWork into the UI-thread call.
        /// InvokeSign reads form.outputTempPath only when it runs, so DoWork must assign that path
        /// before calling Invoke.
        /// </summary>
        private sealed class WorkerState {
            public SignatureForm form;
            public string inputPath;
            public WorkerState() {
            }
         
            internal void InvokeSign() {
          
				form.SignPdf(
					this.inputPath,
					this.form.outputTempPath
					);

			}
            }
 
        private const string DateTimeFormat = "dd/MM/yyyy HH:mm:ss \"GMT\"z";

        /// <summary>
        /// Signing and checking options; ConfigButton_Click replaces this instance after the
        /// settings dialog closes.
        /// </summary>
        private VELTARA.Config.CryptoConfig cryptoConfig;

        /// <summary>
        /// Set only by CheckWorker_ProgressChanged; SignButton_Click refuses to start signing while
        /// it is false.
        /// </summary>
        private bool certificateValid;

        /// <summary>
        /// Null when the combo text is empty; CheckWorker_DoWork reports an exception in that case
        /// instead of verifying.
        /// </summary>
        private VGCACrypto.CertInfo selectedCert;

        private List<string> tempFiles;

        private string inputPath;

        /// <summary>
        /// Receives a fresh temp file name for each sign attempt; it is deleted and reset to an
        /// empty string when signing fails.
        /// </summary>
        private string outputTempPath;

        private string statusMessage;

        private IContainer components;

        private GroupBox certGroupBox;

        private ComboBox certComboBox;

        private Button signButton;

        private Button cancelButton;

        private PictureBox certStatusPictureBox;

        private GroupBox timeGroupBox;

        private BackgroundWorker checkWorker = new BackgroundWorker();

        private ToolTip toolTip;

        private Button configButton;

        private Panel headerPanel;

        private Label titleLabel;

        private GroupBox infoGroupBox;

        private StatusStrip statusStrip;

        private ToolStripStatusLabel statusLabel;

        private PictureBox logoPictureBox;

        private Label timeLabel;

        private Label captionLabel;

        private Label expiryWarningLabel;

        private BackgroundWorker signWorker = new BackgroundWorker();


        /// <summary>
        /// SetStyle runs before InitializeComponent. The Text assignment at the end must follow
        /// InitializeComponent, because it overrides the title the designer code sets.
        /// </summary>
        public SignatureForm(string inputPath) {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent();
            checkWorker.WorkerReportsProgress = true;
            checkWorker.WorkerSupportsCancellation = true;
			signWorker.WorkerReportsProgress = true;
			signWorker.WorkerSupportsCancellation = true;

            this.inputPath = inputPath;
            toolTip.SetToolTip((Control)certStatusPictureBox,
                StringResources.DecodeString(29389));
            toolTip.ToolTipIcon = ToolTipIcon.Warning;
            tempFiles = new List<string>();

            cryptoConfig = new VELTARA.Config.CryptoConfig();
            Text = ServiceHelper.SecondaryLabel;
        }

        /// <summary>
        /// Copied into WorkerState when a sign run begins, so a change made during signing does not
        /// affect that run.
        /// </summary>
        public string InputPath {
            get {
                return inputPath;
            }
            set {
                inputPath = value;
            }
        }

        /// <summary>
        /// Path of the signed output after a successful run, or an empty string after a failed one.
        /// </summary>
        public string OutputTempPath {
            get {
                return outputTempPath;
            }
            set {
                outputTempPath = value;
            }
        }

        /// <summary>
        /// Message for the caller: set on failure, on an invalid certificate, or by Cancel when
        /// nothing else was recorded; SignButton_Click clears it.
        /// </summary>
        public string StatusMessage {
            get {
                return statusMessage;
            }
            set {
                statusMessage = value;
            }
        }

        /// <summary>
        /// Verifies the selected certificate with the given options and always answers through
        /// ReportProgress rather than a result. A progress value of 100 with no state means valid,
        /// and a string means valid with a notice. An Exception means invalid, and every thrown
        /// error, including the mapped Verify codes, ends up as that state. A code not listed in
        /// the switch counts as valid.
        /// </summary>
        private void CheckWorker_DoWork(object sender, DoWorkEventArgs e) {
            if (checkWorker.CancellationPending) {
                e.Cancel = true;
                // Progress 0 is ignored by CheckWorker_ProgressChanged, which acts only on 100, so
                // a cancelled check leaves the UI unchanged.
                checkWorker.ReportProgress(0, StringResources.DecodeString(29830));
                return;
            }
            try {
                if (selectedCert == null)
                    throw new Exception(StringResources.DecodeString(24997));
                int num;
                num = new VGCACrypto.CertChecker(
                    new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCert.X509.RawData), 
                    DateTime.Now, true, true) {
                        OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = cryptoConfig.AdditionalCrls
                    }.Verify();
                switch (num) {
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
                    // Code 7 is the only listed code that still counts as valid; its message goes
                    // out as a string state.
                    case 7:
                        checkWorker.ReportProgress(100, 
                            StringResources.DecodeString(10062));
                        return;
                }
                checkWorker.ReportProgress(100);
                return;
            } catch (Exception ex) {
                checkWorker.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The type of UserState picks one of three outcomes: null, string
        /// or Exception. The expiry label is cleared first so that a warning from an earlier
        /// certificate does not remain.
        /// </summary>
        private void CheckWorker_ProgressChanged(object sender,
            ProgressChangedEventArgs e) {
            if (e.ProgressPercentage == 100) {
                expiryWarningLabel.Text = "";
                expiryWarningLabel.BackColor = Color.White;
                if (e.UserState == null) {
                    toolTip.SetToolTip((Control)certStatusPictureBox,
                        StringResources.DecodeString(29895));
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = StringResources.DecodeString(32006);
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;

                    // Warns when 60 days or fewer remain. For example, a NotAfter 45 days from now
                    // gives TotalDays of about 45, which is 60 or less, so the label turns yellow.
                    // At 61 days there is no warning. A certificate already past its NotAfter date
                    // gives a negative value and also warns.
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 60) {
                        string text = string.Format(StringResources.DecodeString(25133),
							selectedCert.X509.NotAfter.ToString(StringResources.DecodeString(25256)));
                        expiryWarningLabel.Text = text;
                        expiryWarningLabel.BackColor = Color.Yellow;
                        return;
                    }
                    return;
                }  if (e.UserState is string)
                {
                    toolTip.SetToolTip(
                        (Control)certStatusPictureBox, (string)e.UserState);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = (string)e.UserState;
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                    return;
                }  if (e.UserState is Exception)
                {
                    Exception ex =  e.UserState as Exception;
                    toolTip.SetToolTip((Control)certStatusPictureBox, ex.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    signButton.Enabled = false;
                    statusLabel.Text = StringResources.DecodeString(29943) + ex.Message;
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                    certificateValid = false;
                    return;
                }
            }
        }
        /// <summary>
        /// Detaching the handlers here pairs with the attach in StartCertificateCheck. With exactly
        /// one certificate in the list, signing starts automatically, and SignButton_Click still
        /// rejects it if the check failed.
        /// </summary>
        private void CheckWorker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e) {
            certComboBox.Enabled = true;
            checkWorker.DoWork -= new DoWorkEventHandler(CheckWorker_DoWork);
            checkWorker.ProgressChanged -= new ProgressChangedEventHandler(CheckWorker_ProgressChanged);
            checkWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(CheckWorker_RunWorkerCompleted);
            if (certComboBox.Items.Count == 1) {
                SignButton_Click(null, null);
            }
        }

        /// <summary>
        /// A check already running makes this return without queuing another, so a selection made
        /// mid-check is not checked. The Sign button and the combo stay disabled until the run
        /// completes.
        /// </summary>
        private void StartCertificateCheck() {
            if (checkWorker.IsBusy) {
                return;
            }
            Application.DoEvents();
            checkWorker.DoWork += new DoWorkEventHandler(CheckWorker_DoWork);
            checkWorker.ProgressChanged += new ProgressChangedEventHandler(CheckWorker_ProgressChanged);
            checkWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CheckWorker_RunWorkerCompleted);
            checkWorker.RunWorkerAsync();
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
            signButton.Enabled = false;
            certComboBox.Enabled = false;
        }

        /// <summary>
        /// Reads the CurrentUser personal store. OpenExistingOnly makes Open throw instead of
        /// creating a store that is missing. A certificate whose CertInfo construction throws is
        /// logged and skipped, so one bad entry does not stop the rest from loading.
        /// </summary>
        private void LoadCertificates() {
            certComboBox.Items.Clear();
            X509Store x509Store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            x509Store.Open(OpenFlags.OpenExistingOnly);
            foreach (X509Certificate2 x509Certificate in x509Store.Certificates) {
                try {
                    VGCACrypto.CertInfo certInfo = new VGCACrypto.CertInfo(x509Certificate);
                    if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) != X509KeyUsageFlags.None) {
                        int num = certComboBox.Items.Add(certInfo);
                    }
                } catch (Exception value) {
                    ServiceHelper.LogException(value, true);
                }
            }
            x509Store.Close();
        }

        /// <summary>
        /// Each new selection starts a check. A null selection, as after the list is cleared,
        /// leaves the previous selection and its state as they are.
        /// </summary>
        private void CertComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            if (certComboBox.SelectedItem == null) {
                return;
            }
            selectedCert = (certComboBox.SelectedItem as VGCACrypto.CertInfo);
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
            StartCertificateCheck();
        }

        /// <summary>
        /// An empty combo text drops the selected certificate and shows the warning icon, but does
        /// not change certificateValid.
        /// </summary>
        private void CertComboBox_TextChanged(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(certComboBox.Text)) {
                selectedCert = null;
                certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                toolTip.SetToolTip((Control)certStatusPictureBox,
                    StringResources.DecodeString(26764));
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                statusLabel.Text = StringResources.DecodeString(26764);
            }
        }

        /// <summary>
        /// Setting TopMost on and then off brings the dialog to the front without keeping it above
        /// other windows. Selecting index 0 raises SelectedIndexChanged, which starts the first
        /// certificate check.
        /// </summary>
        private void SignatureForm_Shown(object sender, EventArgs e) {
            TopMost = true;
            Application.DoEvents();
            timeLabel.Text = DateTime.Now.ToString(StringResources.DecodeString(31832));
            LoadCertificates();
            if (certComboBox.Items.Count > 0)
                certComboBox.SelectedIndex = 0;
            TopMost = false;
        }
        /// <summary>
        /// Attaches the handlers before RunWorkerAsync and detaches them in
        /// SignWorker_RunWorkerCompleted. The controls and cursor stay locked until then.
        /// </summary>
        private void StartSigning() {
            if (signWorker.IsBusy)
				return; 
			Application.DoEvents();
            signWorker.DoWork += new DoWorkEventHandler(SignWorker_DoWork);
            signWorker.ProgressChanged += new ProgressChangedEventHandler(SignWorker_ProgressChanged);
            signWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SignWorker_RunWorkerCompleted);
            signWorker.RunWorkerAsync();
            signButton.Enabled = false;
            certComboBox.Enabled = false;
			statusLabel.Text = StringResources.DecodeString(27054);
			this.Cursor = Cursors.WaitCursor;
        }

		/// <summary>
		/// DoWork leaves e.Result null on success and sets it to the exception on failure, so only
		/// a successful sign sets DialogResult.OK and closes the modal form.
		/// </summary>
		private void SignWorker_RunWorkerCompleted(object sender,
			RunWorkerCompletedEventArgs e)
		{  
			this.Cursor = Cursors.Default; 
			signButton.Enabled = true;
			certComboBox.Enabled = true;
			signWorker.DoWork -= new DoWorkEventHandler(SignWorker_DoWork);
			signWorker.ProgressChanged -= new ProgressChangedEventHandler(SignWorker_ProgressChanged);
			signWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(SignWorker_RunWorkerCompleted); 
            if (e.Result == null)
                DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// An Exception state records the failure in statusMessage, deletes the partly written temp
		/// output and blanks outputTempPath, so the caller never receives a path after a failure. A
		/// string state is only displayed.
		/// </summary>
		private void SignWorker_ProgressChanged(object sender, 
			ProgressChangedEventArgs e) {
			if (e.UserState is Exception) { 
				Exception ex = e.UserState as Exception;
				statusMessage = string.Format(StringResources.DecodeString(32011), ex.Message);
				statusLabel.Text = statusMessage;
				ServiceHelper.LogException(ex, true);

				if (File.Exists(outputTempPath)) {
					File.Delete(outputTempPath);
				} 

				outputTempPath = ""; 
				return; 
			}
			if (e.UserState != null) {
				string text = (string)e.UserState;
				statusLabel.Text = text;
				Application.DoEvents();
			}
			 
		}

		/// <summary>
		/// Runs on a worker thread, but the signing itself goes through Invoke, so it runs on the
		/// UI thread and blocks this thread until it returns. Any exception from SignPdf comes back
		/// through Invoke and is caught here.
		/// </summary>
		private void SignWorker_DoWork(object sender,
			DoWorkEventArgs e) {

			var state = new WorkerState()
			{
				form = this,
				inputPath = inputPath
			};
			try { 
				signWorker.ReportProgress(10,
					StringResources.DecodeString(32725));

				// GetTempFileName creates an empty file and returns its path; SignPdf then writes
				// the signed PDF to that path.
				outputTempPath = Path.GetTempFileName(); 

                this.Invoke(new MethodInvoker(state.InvokeSign));

				signWorker.ReportProgress(100); 
			} catch (Exception ex) {
				e.Result = ex;
				signWorker.ReportProgress(100, ex); 
			}
		}

		/// <summary>
		/// Checks in a fixed order: the certificate check is not running, signing is not running,
		/// the list is not empty, an item is selected, and the check passed. Only the
		/// invalid-certificate case also sets statusMessage for the caller.
		/// </summary>
		private void SignButton_Click(object sender, 
			EventArgs e) {
            Application.DoEvents();
            statusMessage = "";
            if (checkWorker.IsBusy) {
                statusLabel.Text = StringResources.DecodeString(32111);
                return;
            }
			if (signWorker.IsBusy) {
				statusLabel.Text = StringResources.DecodeString(32216);
				return;
			}
			if (certComboBox.Items.Count <= 0) {
                statusLabel.Text = StringResources.DecodeString(30085);
                return;
            }
            if (certComboBox.SelectedItem == null) {
                statusLabel.Text = StringResources.DecodeString(30154);
                return;
            }
            if (!certificateValid) {
                statusMessage = StringResources.DecodeString(32309);
                statusLabel.Text = StringResources.DecodeString(30259);
                return;
            }
            StartSigning();
        }

        /// <summary>
        /// The button's DialogResult is Cancel, so closing here returns Cancel unless a successful
        /// sign already set OK.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e) {
            if (string.IsNullOrEmpty(statusMessage))
                statusMessage = StringResources.DecodeString(8266);
            Close();
        }

        /// <summary>
        /// Deletes every path in tempFiles. The first deletion that throws skips the remaining
        /// deletions and the collections, and the exception is swallowed so that closing is never
        /// blocked.
        /// </summary>
        private void SignatureForm_FormClosing(object sender, FormClosingEventArgs e) {
            try {
                using (List<string>.Enumerator enumerator = tempFiles.GetEnumerator()) {
                    while (enumerator.MoveNext()) {
                        string current = enumerator.Current;
                        File.Delete(current);
                    }
                }
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Rebuilds the list each time it opens, so certificates added to the store while the
        /// dialog is open appear.
        /// </summary>
        private void CertComboBox_DropDown(object sender, EventArgs e) {
            LoadCertificates();
        }

        /// <summary>
        /// After the settings dialog closes, a new CryptoConfig replaces the old one, so later
        /// checks and signs read from the new instance.
        /// </summary>
        private void ConfigButton_Click(object sender, EventArgs e) {
            new ObsaNor.Crypto.FormConfig().ShowDialog(this);
            cryptoConfig = new VELTARA.Config.CryptoConfig();
        }

        /// <summary>
        /// Signs page 1 with a visible description-only signature box. The box width is the
        /// timestamp's text width plus 10, and the height is three line heights at size 10. It sits
        /// 50 units from the left and 5 units below the top edge. For example, a page 842 high, a
        /// line height of 12 and a text width of 150 give a 160 by 36 box at y = 842 - 36 - 5 =
        /// 801. The int casts truncate fractions. Any failure is rethrown wrapped, with the
        /// original kept as the inner exception.
        /// </summary>
        private void SignPdf(string inputFile, string outputFile) {
            float num = 0f;
            float num2 = 0f;
            float num3 = 0f;
            float num4 = 0f;
            try { 
                string text = StringResources.DecodeString(31791) ;
                string text2 = DateTime.Now.ToString(StringResources.DecodeString(31832));
                num3 = PdfTextFinder.GetTextWidth(10f, text2) + 10f;
                num4 = PdfTextFinder.GetLineHeight(10f, text) * 3f;
                VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(inputFile, 
                    outputFile,
                    selectedCert.X509);
                iText.Kernel.Geom.Rectangle pageSize = pdfSigner.GetPageSize(1);
                pdfSigner.Reason = string.Format(StringResources.DecodeString(27597),
					selectedCert);
                pdfSigner.Location = selectedCert.Location;
                pdfSigner.Contact = ServiceHelper.QuaternaryLabel;
                pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                pdfSigner.SignatureDescription = string.Format(StringResources.DecodeString(31885), text, text2);
                pdfSigner.DescriptionFontSize = 10;
                pdfSigner.DescriptionStyleItalic = false;
                pdfSigner.RSAPSSMode = cryptoConfig.IsPss;
                iText.Signatures.TSAClientBouncyCastle tSAClientBouncyCastle = null;
				// The timestamp client is used only when enabled; otherwise null is passed to
				// Sign. The 4096 is the client's estimate of the token size in bytes.
				if (cryptoConfig.UsedTsa) {
					tSAClientBouncyCastle = new iText.Signatures.TSAClientBouncyCastle(
						cryptoConfig.TsaAddress, null, null,
						4096,
						StringResources.DecodeString(3245));
				}
				if (cryptoConfig.UsedCAdES) {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                } else {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                num2 = pageSize.GetHeight() - num4 - 5f;
                num = 50f;
                pdfSigner.Sign(1, (int)num, (int)num2, (int)num3, (int)num4, tSAClientBouncyCastle, null);
            } catch (Exception ex) {
                throw new Exception(string.Format(StringResources.DecodeString(28462), ex.Message), ex);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, before the base
        /// form disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires every event handler used above. AcceptButton
        /// makes Enter trigger SignButton_Click, and CancelButton makes Escape trigger
        /// CancelButton_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SignatureForm));
            certGroupBox = new GroupBox();
            certStatusPictureBox = new PictureBox();
            certComboBox = new ComboBox();
            timeGroupBox = new GroupBox();
            captionLabel = new Label();
            timeLabel = new Label();
            signButton = new Button();
            cancelButton = new Button();
            toolTip = new ToolTip(components);
            configButton = new Button();
            headerPanel = new Panel();
            logoPictureBox = new PictureBox();
            titleLabel = new Label();
            infoGroupBox = new GroupBox();
            statusStrip = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            expiryWarningLabel = new Label();
            certGroupBox.SuspendLayout();
            ((ISupportInitialize)certStatusPictureBox).BeginInit();
            timeGroupBox.SuspendLayout();
            headerPanel.SuspendLayout();
            ((ISupportInitialize)logoPictureBox).BeginInit();
            infoGroupBox.SuspendLayout();
            statusStrip.SuspendLayout();
            SuspendLayout();
            certGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            certGroupBox.Controls.Add(expiryWarningLabel);
            certGroupBox.Controls.Add(certStatusPictureBox);
            certGroupBox.Controls.Add(certComboBox);
            certGroupBox.Font = new Font(
                StringResources.DecodeString(5379),
				8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            certGroupBox.Location = new Point(12, 193);
            certGroupBox.Name = StringResources.DecodeString(5700);
            certGroupBox.Size = new Size(536, 65);
            certGroupBox.TabIndex = 0;
            certGroupBox.TabStop = false;
            certGroupBox.Text = 
                StringResources.DecodeString(28555);
            certStatusPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
            certStatusPictureBox.Location = new Point(496, 18);
            certStatusPictureBox.Name =
                StringResources.DecodeString(28624);
            certStatusPictureBox.Size = new Size(24, 24);
            certStatusPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            certStatusPictureBox.TabIndex = 2;
            certStatusPictureBox.TabStop = false;
            toolTip.SetToolTip(certStatusPictureBox,
                StringResources.DecodeString(28649));
            certComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            certComboBox.BackColor = SystemColors.Control;
            certComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            certComboBox.FormattingEnabled = true;
            certComboBox.Location = new Point(17, 21);
            certComboBox.Name =
                StringResources.DecodeString(28698);
            certComboBox.Size = new Size(464, 21);
            certComboBox.TabIndex = 0;
            certComboBox.DropDown += new EventHandler(CertComboBox_DropDown);
            certComboBox.SelectedIndexChanged += new EventHandler(CertComboBox_SelectedIndexChanged);
            certComboBox.TextChanged += new EventHandler(CertComboBox_TextChanged);
            timeGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            timeGroupBox.Controls.Add(captionLabel);
            timeGroupBox.Controls.Add(timeLabel);
            timeGroupBox.Font = new Font(
                StringResources.DecodeString(5379),
				8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            timeGroupBox.Location = new Point(17, 19);
            timeGroupBox.Name =
                StringResources.DecodeString(19219);
            timeGroupBox.Size = new Size(503, 75);
            timeGroupBox.TabIndex = 4;
            timeGroupBox.TabStop = false;
            captionLabel.Font = new Font(
                StringResources.DecodeString(28763),
				9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
            captionLabel.Location = new Point(154, 23);
            captionLabel.Name =
                StringResources.DecodeString(5455);
            captionLabel.Size = new Size(183, 21);
            captionLabel.TabIndex = 5;
            captionLabel.Text = 
                StringResources.DecodeString(32468);
            captionLabel.TextAlign = ContentAlignment.MiddleLeft;
            timeLabel.Font = new Font(
                StringResources.DecodeString(28763),
				9.75f, FontStyle.Regular, GraphicsUnit.Point, 204);
            timeLabel.Location = new Point(122, 44);
            timeLabel.Name =
                StringResources.DecodeString(17714);
            timeLabel.Size = new Size(205, 18);
            timeLabel.TabIndex = 4;
            timeLabel.Text = 
                StringResources.DecodeString(32499);
            timeLabel.TextAlign = ContentAlignment.MiddleLeft;
            signButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            signButton.Font = new Font(
                StringResources.DecodeString(5379),
				9.75f, FontStyle.Bold, GraphicsUnit.Point, 163);
            signButton.ImageAlign = ContentAlignment.MiddleLeft;
            signButton.Location = new Point(214, 281);
            signButton.Name = StringResources.DecodeString(24355);
            signButton.Size = new Size(129, 37);
            signButton.TabIndex = 1;
            signButton.Text = 
                StringResources.DecodeString(29077);
            signButton.UseVisualStyleBackColor = true;
            signButton.Click += new EventHandler(SignButton_Click);
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Font = new Font(
                StringResources.DecodeString(5379),
				9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            cancelButton.ImageAlign = ContentAlignment.MiddleLeft;
            cancelButton.Location = new Point(466, 286);
            cancelButton.Name = StringResources.DecodeString(6252);
            cancelButton.Size = new Size(82, 27);
            cancelButton.TabIndex = 1;
            cancelButton.Text = 
                StringResources.DecodeString(5347);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            configButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            configButton.Font = new Font(
                StringResources.DecodeString(5379),
				9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            configButton.ImageAlign = ContentAlignment.MiddleLeft;
            configButton.Location = new Point(12, 286);
            configButton.Name = StringResources.DecodeString(29088);
            configButton.Size = new Size(75, 27);
            configButton.TabIndex = 1;
            configButton.Text = 
                StringResources.DecodeString(29107);
            configButton.UseVisualStyleBackColor = true;
            configButton.Click += new EventHandler(ConfigButton_Click);
            headerPanel.BackColor = SystemColors.ButtonHighlight;
            headerPanel.Controls.Add(logoPictureBox);
            headerPanel.Controls.Add(titleLabel);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.ForeColor = SystemColors.ControlLightLight;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Name = StringResources.DecodeString(29124);
            headerPanel.Size = new Size(568, 55);
            headerPanel.TabIndex = 5;
            logoPictureBox.Image = ObsaNor.Properties.Resources.vgca;
            logoPictureBox.Location = new Point(462, 2);
            logoPictureBox.Name = StringResources.DecodeString(5356);
            logoPictureBox.Size = new Size(102, 52);
            logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            logoPictureBox.TabIndex = 3;
            logoPictureBox.TabStop = false;
            titleLabel.AutoSize = true;
            titleLabel.Font = new Font(
                StringResources.DecodeString(5379),
				12f, FontStyle.Bold, GraphicsUnit.Point, 163);
            titleLabel.ForeColor = Color.MidnightBlue;
            titleLabel.Location = new Point(12, 16);
            titleLabel.Name = StringResources.DecodeString(2404);
            titleLabel.Size = new Size(220, 20);
            titleLabel.TabIndex = 0;
            titleLabel.Text = 
                StringResources.DecodeString(32380);
            infoGroupBox.Controls.Add(timeGroupBox);
            infoGroupBox.Location = new Point(12, 64);
            infoGroupBox.Name = StringResources.DecodeString(19355);
            infoGroupBox.Size = new Size(536, 110);
            infoGroupBox.TabIndex = 7;
            infoGroupBox.TabStop = false;
            infoGroupBox.Text = 
                StringResources.DecodeString(32810);
            statusStrip.Items.AddRange(new ToolStripItem[]
            {
                statusLabel
            });
            statusStrip.Location = new Point(0, 339);
            statusStrip.Name = StringResources.DecodeString(24208);
            statusStrip.Size = new Size(568, 22);
            statusStrip.TabIndex = 8;
            statusStrip.Text = StringResources.DecodeString(24208);
            statusLabel.Name = StringResources.DecodeString(29259);
            statusLabel.Size = new Size(54, 17);
            statusLabel.Text = StringResources.DecodeString(20601);
            expiryWarningLabel.AutoSize = true;
            expiryWarningLabel.Location = new Point(14, 48);
            expiryWarningLabel.Name = StringResources.DecodeString(29278);
            expiryWarningLabel.Size = new Size(0, 13);
            expiryWarningLabel.TabIndex = 3;
            AcceptButton = signButton;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ButtonHighlight;
            CancelButton = cancelButton;
            ClientSize = new Size(568, 361);
            Controls.Add(statusStrip);
            Controls.Add(infoGroupBox);
            Controls.Add(headerPanel);
            Controls.Add(cancelButton);
            Controls.Add(configButton);
            Controls.Add(signButton);
            Controls.Add(certGroupBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)componentResourceManager.GetObject(StringResources.DecodeString(2498));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(386, 400);
            Name = StringResources.DecodeString(32855);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringResources.DecodeString(29334);
            FormClosing += new FormClosingEventHandler(SignatureForm_FormClosing);
            Shown += new EventHandler(SignatureForm_Shown);
            certGroupBox.ResumeLayout(false);
            certGroupBox.PerformLayout();
            ((ISupportInitialize)certStatusPictureBox).EndInit();
            timeGroupBox.ResumeLayout(false);
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            ((ISupportInitialize)logoPictureBox).EndInit();
            infoGroupBox.ResumeLayout(false);
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

    }
}
