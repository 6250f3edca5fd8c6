/*
 * Lets the user pick a certificate from the current user's personal store and sign the request's
 * JSON content with it. Choosing an entry in the combo box starts a background check of that
 * certificate. The check's outcome comes back through progress reports, which enable or disable
 * signing and set `_b_isChangedCertificateStatus`. `Sign` reads that flag, builds a `JsonResult`
 * and, on success, sets `DialogResult.OK`. The caller then reads `SignResult`. The worker's
 * handlers are attached when each check starts and detached when it completes, so only one check
 * runs at a time.
 */
namespace PdfSigning {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Security.Cryptography.X509Certificates;
	using System.Windows.Forms;
	using Org.BouncyCastle.X509;
	using VELTARA.Config;
	using VGCACrypto;
	using System.Resources;
	using ObsaNor.Services;
	using ObsaNor.Crypto.json;
	using ObsaNor.Properties;

	internal class CertificateSignForm2 : System.Windows.Forms.Form{
		/// <summary>
		///     _formConfig phục vụ cho các tham số về việc ký.
		///     _b_isChangedCertificateStatus: được set khi trạng thái của chứng thư số thay đổi (đổi từ trạng thay đổi
		/// </summary>
		private bool _b_isChangedCertificateStatus;
		/// <summary>
		/// The certificate currently selected in the combo box. It is set to null when the combo
		/// text becomes empty, and `BackgroundWorker_DoWork` throws when it is null.
		/// </summary>
		private CertInfo _certInfo;
		/// <summary>
		/// Supplies the online, OCSP and extra CRL options that each certificate check copies into
		/// its `CertChecker`.
		/// </summary>
		private CryptoConfig _FormConfig;
		private JsonParameter _JsonParameter;
		/// <summary>
		/// The outcome of the last `Sign` call. It stays null if the form closes before `Sign`
		/// runs.
		/// </summary>
		private JsonResult _jsonResult;
		private IContainer components;
		private Panel mainPanel;
		private Panel headerPanel;
		private Label headerDescriptionLabel;
		private TextBox headerTextBox;
		private Label headerTitleLabel;
		private Button cancelButton;
		private Button signButton;
		private GroupBox certificateGroupBox;
		private GroupBox certificateInfoGroupBox;
		private Label noCertificateLabel;
		private Label certStatusLabel;
		private Label validityLabel;
		private Label issuerLabel;
		private Label subjectLabel;
		private LinkLabel viewCertificateLinkLabel;
		private PictureBox statusPictureBox;
		private ComboBox certificateComboBox;
		private Panel statusPanel;
		private Label statusLabel;
		/// <summary>
		/// Runs the certificate check off the UI thread. `WorkerReportsProgress` must stay true
		/// because the check delivers its whole result through `ReportProgress`.
		/// </summary>
		private BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
		private ToolTip toolTip;
		public CertificateSignForm2(JsonParameter jsonParameter) {
			InitializeComponent();
			this._JsonParameter = jsonParameter;
			this.backgroundWorker.WorkerReportsProgress = true;
			this.backgroundWorker.WorkerSupportsCancellation = true;
            this._FormConfig = new VELTARA.Config.CryptoConfig();
            this.certificateComboBox.Enabled = false;
        }
		public JsonParameter RequestParameter {
			get { return _JsonParameter; }
			set { _JsonParameter = value; }
		}
		/// <summary>
		/// Read by the caller after the dialog closes. It holds status 0 with a signature on
		/// success, 501 with the exception message on failure, or 19 when the certificate check had
		/// not passed.
		/// </summary>
		public JsonResult SignResult {
			get { return _jsonResult; }
		}
		#region Background worker CONFIG

		/// <summary>
		/// Touches no controls: every outcome, including errors caught below, is sent to
		/// `BackgroundWorker_ProgressChanged` as a progress report. A cancellation is reported at 0
		/// percent, which that handler ignores.
		/// </summary>
		private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e) {
			if (this.backgroundWorker.CancellationPending) {
				e.Cancel = true;
				this.backgroundWorker.ReportProgress(0, StringResources.DecodeString(29830));
			}
			else {
				try {
					if (this._certInfo == null)
						throw new Exception(StringResources.DecodeString(24997));

					// `CertChecker` takes the BouncyCastle certificate type, so the raw bytes of
					// the .NET certificate are parsed again.
					var bouncyCert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(this._certInfo.X509.RawData);
					var checker = new CertChecker(bouncyCert, DateTime.Now, true, true) {
						                                                              OnlineCheckingAllowed = this._FormConfig.AllowedOnlineCheckingCert,
						                                                              OCSPCheckingAllowed = this._FormConfig.AllowedOCSPForCheckingSigningCert,
						                                                              CrlURLs = this._FormConfig.AdditionalCrls
					                                                              };

					int i = checker.Verify();

					// Only result 7 reports 100 with a string, which the UI treats as a pass with
					// a message. Unlisted results report 100 with no state, which is also a pass.
					// Every other listed result throws, and the catch turns the throw into an
					// `Exception` report.
					switch (i) {
						case (7):
							this.backgroundWorker.ReportProgress(100, StringResources.DecodeString(10062));
							break;
						case (8):
							throw new Exception(StringResources.DecodeString(9351));
						case (1):
							throw new Exception(StringResources.DecodeString(9404));
						case (2):
							throw new Exception(StringResources.DecodeString(9467));
						case (6):
							throw new Exception(StringResources.DecodeString(9526));
						case (9):
							throw new Exception(StringResources.DecodeString(9603));
						case (3):
							throw new Exception(StringResources.DecodeString(9662));
						case (10):
							throw new Exception(StringResources.DecodeString(9729));
						case (5):
							throw new Exception(StringResources.DecodeString(9804));
						case (11):
							throw new Exception(StringResources.DecodeString(9938));
						case (4):
							throw new Exception(StringResources.DecodeString(10009));
						default:
							this.backgroundWorker.ReportProgress(100);
							break;
					}
				}
				catch (Exception ex) {
					this.backgroundWorker.ReportProgress(100, ex);
				}
			}
		}
		/// <summary>
		/// Acts only on 100 percent reports, on the UI thread. Null and string states enable
		/// signing and set the status flag true; an `Exception` state disables signing, shows the
		/// message in red and clears the flag. For example, a `Verify` result of 7 arrives as a
		/// string and takes the second branch.
		/// </summary>
		private void BackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			if (e.ProgressPercentage == 100) {
				if (e.UserState == null) {
					this.certStatusLabel.Text = StringResources.DecodeString(44925);
					this.certStatusLabel.ForeColor = Color.Black;
					this.toolTip.SetToolTip(this.statusPictureBox, StringResources.DecodeString(29895));
					this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
					this.signButton.Enabled = true;
					this.statusLabel.Text = StringResources.DecodeString(32006);
					this.statusPictureBox.Image = ObsaNor.Properties.Resources.ok16;

					this.signButton.Enabled = true;
					this._b_isChangedCertificateStatus = true;
				}
				else if (e.UserState is string) {
					this.certStatusLabel.Text = string.Format(StringResources.DecodeString(44988), (string)e.UserState);
					this.certStatusLabel.ForeColor = Color.Black;
					this.toolTip.SetToolTip(this.statusPictureBox, (string)e.UserState);
					this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
					this.signButton.Enabled = true;
					this.statusLabel.Text = (string)e.UserState;
					this.statusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
					this.signButton.Enabled = true;
					this._b_isChangedCertificateStatus = true;
				}
				else if (e.UserState is Exception) {
					var error = (e.UserState as Exception);
					this.certStatusLabel.Text = string.Format(StringResources.DecodeString(44988), error.Message);
					this.certStatusLabel.ForeColor = Color.Red;
					this.toolTip.SetToolTip(this.statusPictureBox, error.Message);
					this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
					this.signButton.Enabled = false;
					this.statusLabel.Text = StringResources.DecodeString(29943) + error.Message;
					this.toolTip.SetToolTip(this.statusLabel, this.statusLabel.Text);
					this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
					this.statusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
					this._b_isChangedCertificateStatus = false;
				}
			}
		}
		/// <summary>
		/// Handlers are detached here because `StartCertificateCheck` attaches them again on every
		/// run. Without this, each later check would fire its handlers once per earlier run.
		/// </summary>
		private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			this.certificateComboBox.Enabled = true;

			this.backgroundWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
			this.backgroundWorker.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
			this.backgroundWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
			// With exactly one certificate listed, signing starts by itself. `Sign` still refuses
			// if the check just failed.
			if (this.certificateComboBox.Items.Count == 1)
				this.SignButton_Click(null, null);
		}
		/// <summary>
		/// A call while a check is running returns at once, leaving that check to finish. The combo
		/// box stays disabled until `BackgroundWorker_RunWorkerCompleted`, so the selection cannot
		/// change mid-check.
		/// </summary>
		private void StartCertificateCheck() {
			if (this.backgroundWorker.IsBusy) {
				return;
			}
			// Pending window messages are processed before the worker starts.
			Application.DoEvents();
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DoWork);
			this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ProgressChanged);
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_RunWorkerCompleted);
			this.backgroundWorker.RunWorkerAsync();
			this.statusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
			this.statusLabel.Text = StringResources.DecodeString(24936);
			this.signButton.Enabled = false;
			this.certificateComboBox.Enabled = false;
		}

		#endregion Background worker CONFIG

		#region Public methods

		/// <summary>
		///     Tìm kiếm các chứng thư số trên máy tính, những chứng thư nào đủ <seealso cref="ObsaNor" /> sử dụng để ký
		///     sẽ add vào ComboBox hiển thị.
		/// </summary>
		private void LoadCertificates() {
			// The list is rebuilt from scratch on every call, so certificates added to or removed
			// from the store show up the next time the drop-down opens.
			certificateComboBox.Items.Clear();
			var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);

			X509Certificate2Enumerator collections = store.Certificates.GetEnumerator();
			while (collections.MoveNext()) {
				var certInfo = new CertInfo(collections.Current);

				// Only certificates whose key usage includes `NonRepudiation` are offered. Those
				// without any key usage extension are skipped as well, since their flags do not
				// contain it.
				if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
					certificateComboBox.Items.Add(certInfo);
			}

			store.Close();
		}

		#endregion Public methods

		#region Event handling

		/// <summary>
		/// Shows the standard Windows certificate dialog owned by this form. Any exception from it
		/// is ignored.
		/// </summary>
		private void ViewCertificateLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				if (this._certInfo != null)
					X509Certificate2UI.DisplayCertificate(this._certInfo.X509, Handle);
			}
			catch {
			}
		}
		/// <summary>
		/// Fills the detail labels from the newly selected certificate, then starts its validity
		/// check. Signing stays disabled until that check reports back.
		/// </summary>
		private void CertificateComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			if (certificateComboBox.SelectedItem == null)
				return;

			this.subjectLabel.Visible = true;
			this.issuerLabel.Visible = true;
			this.validityLabel.Visible = true;
			this.viewCertificateLinkLabel.Visible = true;
			this.certStatusLabel.Visible = true;
			this.noCertificateLabel.Visible = false;

			this._certInfo = certificateComboBox.SelectedItem as CertInfo;
			this.issuerLabel.Text = string.Format(StringResources.DecodeString(45019), this._certInfo.IssuerName);
			this.subjectLabel.Text = string.Format(StringResources.DecodeString(45062), this._certInfo.ToString());
			this.validityLabel.Text = string.Format(StringResources.DecodeString(45093), this._certInfo.X509.NotBefore.ToString(StringResources.DecodeString(25256)), this._certInfo.X509.NotAfter.ToString(StringResources.DecodeString(25256)));
			this.statusPictureBox.Image = ObsaNor.Properties.Resources.loading2;

			StartCertificateCheck();
		}
		/// <summary>
		/// An empty selection drops `_certInfo` and shows a warning, so no stale certificate is
		/// used.
		/// </summary>
		private void CertificateComboBox_TextChanged(object sender, EventArgs e) {
			if (string.IsNullOrEmpty(this.certificateComboBox.Text)) {
				this._certInfo = null;
				this.statusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
				this.toolTip.SetToolTip(this.statusPictureBox, StringResources.DecodeString(29389));
				this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
				this.statusLabel.Text = StringResources.DecodeString(29389);
			}
		}
		private void CertificateComboBox_DropDown(object sender, EventArgs e) {
			LoadCertificates();
		}
		private void ConfigButton_Click(object sender, EventArgs e) {
			var form = new ObsaNor.Crypto.FormConfig();
			form.ShowDialog(this);
			this._FormConfig = new CryptoConfig();
		}
		private void CancelButton_Click(object sender, EventArgs e) {
			this.Close();
		}
		private void SignButton_Click(object sender, EventArgs e) {
			Sign();
		}
		/// <summary>
		/// The combo box is enabled only once the form is visible. Selecting index 0 raises
		/// `SelectedIndexChanged`, which starts the first check. An empty list gives -1 and no
		/// check.
		/// </summary>
		private void Form_Shown(object sender, EventArgs e) {
			this.certificateComboBox.Enabled = true;
			LoadCertificates();
			this.certificateComboBox.SelectedIndex = this.certificateComboBox.Items.Count > 0 ? 0 : -1;
		}

		#endregion Event handling

		#region Private methods

		/// <summary>
		///     Tiến hành ký. Ký dựa trên cấu trúc mà <seealso cref="JwtSignature" /> phục vụ.
		/// </summary>
		private void Sign() {
			// The guards run in order: a running check, an empty list, no selection, then a failed
			// or unfinished check. Only the last one records a result, with status 19, so the
			// caller can tell a rejected certificate from a form that was simply closed.
			if (this.backgroundWorker.IsBusy) {
				this.statusLabel.Text = StringResources.DecodeString(29987);
				return;
			}
			if (this.certificateComboBox.Items.Count <= 0) {
				this.statusLabel.Text = StringResources.DecodeString(30085);
				return;
			}

			if (this.certificateComboBox.SelectedItem == null) {
				this.statusLabel.Text = StringResources.DecodeString(30154);
				return;
			}
			if (this._b_isChangedCertificateStatus == false) {
				this._jsonResult = new JsonResult {
					Signature = null,
					Message = StringResources.DecodeString(32309),
					Status = 19
				};
				this.statusLabel.Text = StringResources.DecodeString(30259);
				return;
			}
			this.signButton.Enabled = false;
			try {
				// Signs `JsonContent` with the selected certificate. `DetachPayload` and `IsPss`
				// are passed to `Encode` to choose the output layout and the padding scheme.
				var js = new JwtSignature(this._certInfo.X509, this._JsonParameter.JsonContent);

				js.Encode(this._JsonParameter.DetachPayload, this._JsonParameter.IsPss);
				this._jsonResult = new JsonResult {Status = 0, Message = StringResources.DecodeString(27151), Signature = js.Signature};
				// Setting `DialogResult` closes a modal dialog, handing control back to the
				// caller, which reads `SignResult`.
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex) {
				// On failure the form stays open and shows the error in a message box, while
				// `SignResult` keeps status 501.
				this._jsonResult = new JsonResult {Status = 501, Message = ex.Message, Signature = ""};
				var rs = MessageBox.Show(StringResources.DecodeString(4029) + ex.Message, ServiceHelper.SecondaryLabel);
			}
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (this.components != null)
					this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds the fixed-size dialog; the equal minimum and maximum sizes prevent resizing. The
		/// sign button starts disabled and is enabled only by a successful check. The cancel button
		/// returns `DialogResult.Cancel`. The combo box is drop-down-only and is wired to load,
		/// select and clear handlers. Control names, fonts and texts come from
		/// `StringResources.DecodeString`.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSignForm2));
			this.mainPanel = new System.Windows.Forms.Panel();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.headerDescriptionLabel = new System.Windows.Forms.Label();
			this.headerTextBox = new System.Windows.Forms.TextBox();
			this.headerTitleLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.signButton = new System.Windows.Forms.Button();
			this.certificateGroupBox = new System.Windows.Forms.GroupBox();
			this.certificateInfoGroupBox = new System.Windows.Forms.GroupBox();
			this.noCertificateLabel = new System.Windows.Forms.Label();
			this.certStatusLabel = new System.Windows.Forms.Label();
			this.validityLabel = new System.Windows.Forms.Label();
			this.issuerLabel = new System.Windows.Forms.Label();
			this.subjectLabel = new System.Windows.Forms.Label();
			this.viewCertificateLinkLabel = new System.Windows.Forms.LinkLabel();
			this.statusPictureBox = new System.Windows.Forms.PictureBox();
			this.certificateComboBox = new System.Windows.Forms.ComboBox();
			this.statusPanel = new System.Windows.Forms.Panel();
			this.statusLabel = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mainPanel.SuspendLayout();
			this.headerPanel.SuspendLayout();
			this.certificateGroupBox.SuspendLayout();
			this.certificateInfoGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
			this.statusPanel.SuspendLayout();
			this.SuspendLayout();
			this.mainPanel.BackColor = System.Drawing.SystemColors.Control;
			this.mainPanel.Controls.Add(this.headerPanel);
			this.mainPanel.Controls.Add(this.cancelButton);
			this.mainPanel.Controls.Add(this.signButton);
			this.mainPanel.Controls.Add(this.certificateGroupBox);
			this.mainPanel.Controls.Add(this.statusPanel);
			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Location = new System.Drawing.Point(0, 0);
			this.mainPanel.Name = StringResources.DecodeString(45384);
			this.mainPanel.Size = new System.Drawing.Size(590, 327);
			this.mainPanel.TabIndex = 1;
			this.headerPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.headerPanel.Controls.Add(this.headerDescriptionLabel);
			this.headerPanel.Controls.Add(this.headerTextBox);
			this.headerPanel.Controls.Add(this.headerTitleLabel);
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = StringResources.DecodeString(29124);
			this.headerPanel.Size = new System.Drawing.Size(590, 55);
			this.headerPanel.TabIndex = 25;
			this.headerDescriptionLabel.AutoSize = true;
			this.headerDescriptionLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerDescriptionLabel.Location = new System.Drawing.Point(13, 35);
			this.headerDescriptionLabel.Name = StringResources.DecodeString(5455);
			this.headerDescriptionLabel.Size = new System.Drawing.Size(193, 13);
			this.headerDescriptionLabel.TabIndex = 3;
			this.headerDescriptionLabel.Text = StringResources.DecodeString(49389);
			this.headerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.headerTextBox.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.headerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.headerTextBox.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerTextBox.Location = new System.Drawing.Point(16, 35);
			this.headerTextBox.Name = StringResources.DecodeString(35460);
			this.headerTextBox.ReadOnly = true;
			this.headerTextBox.Size = new System.Drawing.Size(569, 13);
			this.headerTextBox.TabIndex = 2;
			this.headerTitleLabel.AutoSize = true;
			this.headerTitleLabel.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.headerTitleLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerTitleLabel.Location = new System.Drawing.Point(12, 8);
			this.headerTitleLabel.Name = StringResources.DecodeString(2404);
			this.headerTitleLabel.Size = new System.Drawing.Size(113, 20);
			this.headerTitleLabel.TabIndex = 0;
			this.headerTitleLabel.Text = StringResources.DecodeString(49466);
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cancelButton.Location = new System.Drawing.Point(457, 248);
			this.cancelButton.Name = StringResources.DecodeString(6252);
			this.cancelButton.Size = new System.Drawing.Size(101, 28);
			this.cancelButton.TabIndex = 22;
			this.cancelButton.Text = StringResources.DecodeString(5347);
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			this.signButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.signButton.Enabled = false;
			this.signButton.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.signButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.signButton.Location = new System.Drawing.Point(316, 248);
			this.signButton.Name = StringResources.DecodeString(24355);
			this.signButton.Size = new System.Drawing.Size(104, 28);
			this.signButton.TabIndex = 24;
			this.signButton.Text = StringResources.DecodeString(29077);
			this.signButton.UseVisualStyleBackColor = true;
			this.signButton.Click += new System.EventHandler(this.SignButton_Click);
			this.certificateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.certificateGroupBox.Controls.Add(this.certificateInfoGroupBox);
			this.certificateGroupBox.Controls.Add(this.statusPictureBox);
			this.certificateGroupBox.Controls.Add(this.certificateComboBox);
			this.certificateGroupBox.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.certificateGroupBox.Location = new System.Drawing.Point(16, 60);
			this.certificateGroupBox.Name = StringResources.DecodeString(5700);
			this.certificateGroupBox.Size = new System.Drawing.Size(542, 172);
			this.certificateGroupBox.TabIndex = 21;
			this.certificateGroupBox.TabStop = false;
			this.certificateGroupBox.Text = StringResources.DecodeString(33076);
			this.certificateInfoGroupBox.Controls.Add(this.noCertificateLabel);
			this.certificateInfoGroupBox.Controls.Add(this.certStatusLabel);
			this.certificateInfoGroupBox.Controls.Add(this.validityLabel);
			this.certificateInfoGroupBox.Controls.Add(this.issuerLabel);
			this.certificateInfoGroupBox.Controls.Add(this.subjectLabel);
			this.certificateInfoGroupBox.Controls.Add(this.viewCertificateLinkLabel);
			this.certificateInfoGroupBox.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.certificateInfoGroupBox.Location = new System.Drawing.Point(11, 56);
			this.certificateInfoGroupBox.Name = StringResources.DecodeString(45483);
			this.certificateInfoGroupBox.Size = new System.Drawing.Size(480, 105);
			this.certificateInfoGroupBox.TabIndex = 4;
			this.certificateInfoGroupBox.TabStop = false;
			this.certificateInfoGroupBox.Text = StringResources.DecodeString(33131);
			this.noCertificateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.noCertificateLabel.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.noCertificateLabel.Location = new System.Drawing.Point(3, 16);
			this.noCertificateLabel.Name = StringResources.DecodeString(45512);
			this.noCertificateLabel.Size = new System.Drawing.Size(474, 86);
			this.noCertificateLabel.TabIndex = 2;
			this.noCertificateLabel.Text = StringResources.DecodeString(45553);
			this.noCertificateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.certStatusLabel.AutoEllipsis = true;
			this.certStatusLabel.Location = new System.Drawing.Point(12, 74);
			this.certStatusLabel.Name = StringResources.DecodeString(33195);
			this.certStatusLabel.Size = new System.Drawing.Size(356, 13);
			this.certStatusLabel.TabIndex = 1;
			this.certStatusLabel.Text = StringResources.DecodeString(45610);
			this.validityLabel.AutoSize = true;
			this.validityLabel.Location = new System.Drawing.Point(12, 55);
			this.validityLabel.Name = StringResources.DecodeString(45641);
			this.validityLabel.Size = new System.Drawing.Size(156, 13);
			this.validityLabel.TabIndex = 1;
			this.validityLabel.Text = StringResources.DecodeString(45666);
			this.issuerLabel.AutoEllipsis = true;
			this.issuerLabel.Location = new System.Drawing.Point(13, 35);
			this.issuerLabel.Name = StringResources.DecodeString(33278);
			this.issuerLabel.Size = new System.Drawing.Size(355, 13);
			this.issuerLabel.TabIndex = 1;
			this.issuerLabel.Text = StringResources.DecodeString(45735);
			this.subjectLabel.AutoEllipsis = true;
			this.subjectLabel.Location = new System.Drawing.Point(13, 16);
			this.subjectLabel.Name = StringResources.DecodeString(45812);
			this.subjectLabel.Size = new System.Drawing.Size(304, 15);
			this.subjectLabel.TabIndex = 1;
			this.subjectLabel.Text = StringResources.DecodeString(45839);
			this.viewCertificateLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.viewCertificateLinkLabel.AutoSize = true;
			this.viewCertificateLinkLabel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.viewCertificateLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.viewCertificateLinkLabel.Location = new System.Drawing.Point(415, 16);
			this.viewCertificateLinkLabel.Name = StringResources.DecodeString(45934);
			this.viewCertificateLinkLabel.Size = new System.Drawing.Size(48, 13);
			this.viewCertificateLinkLabel.TabIndex = 0;
			this.viewCertificateLinkLabel.TabStop = true;
			this.viewCertificateLinkLabel.Text = StringResources.DecodeString(45969);
			this.viewCertificateLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ViewCertificateLinkLabel_LinkClicked);
			this.statusPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.statusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
			this.statusPictureBox.Location = new System.Drawing.Point(501, 26);
			this.statusPictureBox.Name = StringResources.DecodeString(28624);
			this.statusPictureBox.Size = new System.Drawing.Size(24, 24);
			this.statusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.statusPictureBox.TabIndex = 2;
			this.statusPictureBox.TabStop = false;
			this.certificateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.certificateComboBox.BackColor = System.Drawing.SystemColors.Control;
			this.certificateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.certificateComboBox.FormattingEnabled = true;
			this.certificateComboBox.Location = new System.Drawing.Point(11, 29);
			this.certificateComboBox.Name = StringResources.DecodeString(28698);
			this.certificateComboBox.Size = new System.Drawing.Size(484, 21);
			this.certificateComboBox.TabIndex = 0;
			this.certificateComboBox.DropDown += new System.EventHandler(this.CertificateComboBox_DropDown);
			this.certificateComboBox.SelectedIndexChanged += new System.EventHandler(this.CertificateComboBox_SelectedIndexChanged);
			this.certificateComboBox.TextChanged += new System.EventHandler(this.CertificateComboBox_TextChanged);
			this.statusPanel.BackColor = System.Drawing.SystemColors.Info;
			this.statusPanel.Controls.Add(this.statusLabel);
			this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusPanel.Location = new System.Drawing.Point(0, 298);
			this.statusPanel.Name = StringResources.DecodeString(41269);
			this.statusPanel.Size = new System.Drawing.Size(590, 29);
			this.statusPanel.TabIndex = 26;
			this.statusLabel.AutoEllipsis = true;
			this.statusLabel.Location = new System.Drawing.Point(13, 8);
			this.statusLabel.Name = StringResources.DecodeString(29259);
			this.statusLabel.Size = new System.Drawing.Size(373, 16);
			this.statusLabel.TabIndex = 0;
			this.statusLabel.Text = StringResources.DecodeString(20601);
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(590, 327);
			this.Controls.Add(this.mainPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.DecodeString(2498))));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(606, 366);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(606, 366);
			this.Name = StringResources.DecodeString(33515);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringResources.DecodeString(4393);
			this.Shown += new System.EventHandler(this.Form_Shown);
			this.mainPanel.ResumeLayout(false);
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			this.certificateGroupBox.ResumeLayout(false);
			this.certificateInfoGroupBox.ResumeLayout(false);
			this.certificateInfoGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
			this.statusPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion Private methods
	}
}
