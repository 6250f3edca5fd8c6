/*
 * A certificate-picking dialog that signs the JSON content of a JsonParameter as a JWT and leaves
 * the outcome in Result. Opening the combo box fills it from a Windows certificate store; picking
 * an entry shows its details and starts a check on checkWorker. The worker's ProgressChanged
 * handler records the verdict in certificateValid and updates the icon, tooltip and status text.
 * btnSign_Click signs only when no check is running and that flag is set. Cancel and FormClosing
 * store a fallback Result when none exists, so the caller always finds one after the dialog
 * closes.
 */
namespace PdfSigning
{
	using global::System;
	using global::System.ComponentModel;
	using global::System.Drawing;
	using global::System.Windows.Forms;

	internal class SigningForm2 : Form
	{
		/// <summary>
		/// Supplies the online-checking, OCSP and extra CRL settings that CheckWorker_DoWork copies
		/// onto the CertChecker.
		/// </summary>
		private global::VELTARA.Config.CryptoConfig cryptoConfig;

		/// <summary>
		/// Written only by CheckWorker_ProgressChanged and read by btnSign_Click, so signing
		/// depends on the last finished check.
		/// </summary>
		private bool certificateValid;

		/// <summary>
		/// Set from the combo box selection and cleared when the combo text becomes empty;
		/// CheckWorker_DoWork reads it on the worker thread.
		/// </summary>
		private global::VGCACrypto.CertInfo selectedCert;

		private global::ObsaNor.Services.JsonParameter parameter;

		/// <summary>
		/// Stays null until signing, Cancel or FormClosing fills it.
		/// </summary>
		private global::ObsaNor.Services.JsonResult result;

		/// <summary>
		/// One worker is reused for every check; its three handlers are attached per run in
		/// StartCertificateCheck and detached in CheckWorker_RunWorkerCompleted.
		/// </summary>
		private global::System.ComponentModel.BackgroundWorker checkWorker = new global::System.ComponentModel.BackgroundWorker();

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.Button btnSign;

		private global::System.Windows.Forms.Button btnCancel;

		private global::System.Windows.Forms.ToolTip toolTip;

		private global::System.Windows.Forms.Panel pnlHeader;

		private global::System.Windows.Forms.Label lblTitle;

		private global::System.Windows.Forms.ToolStripProgressBar progressBar;

		private global::System.Windows.Forms.ToolStripStatusLabel lblStatus;

		private global::System.Windows.Forms.StatusStrip statusStrip;

		private global::System.Windows.Forms.ComboBox cboCertificates;

		private global::System.Windows.Forms.PictureBox picCertStatus;

		private global::System.Windows.Forms.GroupBox grpCertificate;

		private global::System.Windows.Forms.GroupBox grpCertDetails;

		private global::System.Windows.Forms.Label lblNoCertificate;

		private global::System.Windows.Forms.Label lblCertState;

		private global::System.Windows.Forms.Label lblValidTo;

		private global::System.Windows.Forms.Label lblValidFrom;

		private global::System.Windows.Forms.Label lblIssuer;

		private global::System.Windows.Forms.Label lblSerial;

		private global::System.Windows.Forms.Label lblSubject;

		private global::System.Windows.Forms.Label lblCaption1;

		private global::System.Windows.Forms.Label lblCaption2;

		private global::System.Windows.Forms.Label lblCaption3;

		private global::System.Windows.Forms.Label lblCaption4;

		private global::System.Windows.Forms.Label lblCaption5;

		private global::System.Windows.Forms.Label lblCaption6;

		/// <summary>
		/// Controls are built first, then the parameter is stored; btnSign_Click reads it only at
		/// click time, so the Parameter setter can still replace it.
		/// </summary>
		public SigningForm2(global::ObsaNor.Services.JsonParameter parameter)
		{
			this.InitializeComponent();
			this.parameter = parameter;
		}

		public global::ObsaNor.Services.JsonParameter Parameter
		{
			get
			{
				return this.parameter;
			}
			set
			{
				this.parameter = value;
			}
		}

		/// <summary>
		/// Read-only for callers; null until a sign attempt, Cancel or closing sets it.
		/// </summary>
		public global::ObsaNor.Services.JsonResult Result
		{
			get
			{
				return this.result;
			}
		}

		/// <summary>
		/// Runs on the worker thread and never touches controls; every outcome is passed back
		/// through ReportProgress, so the verdict reaches the UI in ProgressChanged rather than
		/// RunWorkerCompleted.
		/// </summary>
		private void CheckWorker_DoWork(object sender, global::System.ComponentModel.DoWorkEventArgs e)
		{
			if (this.checkWorker.CancellationPending)
			{
				e.Cancel = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(13988) != 0);
				this.checkWorker.ReportProgress(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(13992), global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30018));
				return;
			}
			try
			{
				// A missing certificate becomes an exception so the catch below reports it like
				// any failed check.
				if (this.selectedCert == null)
				{
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(25226));
				}
				// The certificate's raw bytes are reparsed with BouncyCastle and checked against
				// the current local time, with options taken from cryptoConfig.
				int num = new global::VGCACrypto.CertChecker(new global::Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(this.selectedCert.X509.RawData), global::System.DateTime.Now, (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(13996) != 0), (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14000) != 0))
				{
					OnlineCheckingAllowed = this.cryptoConfig.AllowedOnlineCheckingCert,
					OCSPCheckingAllowed = this.cryptoConfig.AllowedOCSPForCheckingSigningCert,
					CrlURLs = this.cryptoConfig.AdditionalCrls
				}.Verify();
				// The Verify result is shifted by a base value before matching, so case n means
				// Verify returned base + n.
				switch (num - global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14004))
				{
				// Each throwing case carries its own message; the catch turns it into an Exception
				// user state.
				case 7:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9504));
				case 0:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9557));
				case 1:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9620));
				case 5:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9679));
				case 8:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9756));
				case 2:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9815));
				case 9:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9882));
				case 4:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(9957));
				case 10:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(10091));
				case 3:
					throw new global::System.Exception(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(10162));
				case 6:
					// Case 6 is the only outcome sent as a string, which ProgressChanged shows as
					// a status message with the success icon.
					this.checkWorker.ReportProgress(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14008), global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(10215));
					return;
				// Any value outside the listed cases is reported with no user state, which
				// ProgressChanged treats as a passed check.
				default:
					this.checkWorker.ReportProgress(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14012));
					return;
				}
			}
			catch (global::System.Exception userState)
			{
				// The caught exception itself becomes the user state, so its Message reaches the
				// tooltip and status bar.
				this.checkWorker.ReportProgress(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14016), userState);
			}
		}

		/// <summary>
		/// Raised on the thread that started the worker, so controls can be updated here; the
		/// branch taken depends on the user state's type: null, string or Exception.
		/// </summary>
		private void CheckWorker_ProgressChanged(object sender, global::System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Reports with any other percentage are ignored.
			if (e.ProgressPercentage == global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14020))
			{
				if (e.UserState == null)
				{
					this.toolTip.SetToolTip(this.picCertStatus, global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30083));
					this.toolTip.ToolTipIcon = (global::System.Windows.Forms.ToolTipIcon)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14024);
					this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14028) != 0);
					this.picCertStatus.Image = global::ObsaNor.Properties.Resources.ok16;
					this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14032) != 0);
					this.certificateValid = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14036) != 0);
					return;
				}
				// A string state sets the status bar text to that string and shows the success
				// icon.
				if (e.UserState is string)
				{
					this.toolTip.SetToolTip(this.picCertStatus, (string)e.UserState);
					this.toolTip.ToolTipIcon = (global::System.Windows.Forms.ToolTipIcon)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14040);
					this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14044) != 0);
					this.lblStatus.Text = (string)e.UserState;
					this.picCertStatus.Image = global::ObsaNor.Properties.Resources.ok16;
					this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14048) != 0);
					this.certificateValid = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14052) != 0);
					return;
				}
				// An exception shows the alert icon and puts its message both in the tooltip and,
				// after a prefix, in the status bar.
				if (e.UserState is global::System.Exception)
				{
					global::System.Exception ex = e.UserState as global::System.Exception;
					this.toolTip.SetToolTip(this.picCertStatus, ex.Message);
					this.toolTip.ToolTipIcon = (global::System.Windows.Forms.ToolTipIcon)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14056);
					this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14060) != 0);
					this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30131) + ex.Message;
					this.picCertStatus.Image = global::ObsaNor.Properties.Resources.alert2;
					this.certificateValid = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14064) != 0);
				}
			}
		}

		/// <summary>
		/// Sets the combo box's Enabled state, which StartCertificateCheck changed when the check
		/// began.
		/// </summary>
		private void CheckWorker_RunWorkerCompleted(object sender, global::System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			this.cboCertificates.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14068) != 0);
			// Detaching here pairs with the attaching in StartCertificateCheck; without it, each
			// later check would add another copy of every handler and each event would fire once
			// per earlier run.
			this.checkWorker.DoWork -= new global::System.ComponentModel.DoWorkEventHandler(this.CheckWorker_DoWork);
			this.checkWorker.ProgressChanged -= new global::System.ComponentModel.ProgressChangedEventHandler(this.CheckWorker_ProgressChanged);
			this.checkWorker.RunWorkerCompleted -= new global::System.ComponentModel.RunWorkerCompletedEventHandler(this.CheckWorker_RunWorkerCompleted);
		}

		/// <summary>
		/// Does nothing while a check is running, because RunWorkerAsync throws
		/// InvalidOperationException on a busy worker; a selection made during a check therefore
		/// gets no check of its own.
		/// </summary>
		private void StartCertificateCheck()
		{
			if (this.checkWorker.IsBusy)
			{
				return;
			}
			// Handlers are attached before RunWorkerAsync so no event from this run can be missed.
			Application.DoEvents();
			this.checkWorker.DoWork += new global::System.ComponentModel.DoWorkEventHandler(this.CheckWorker_DoWork);
			this.checkWorker.ProgressChanged += new global::System.ComponentModel.ProgressChangedEventHandler(this.CheckWorker_ProgressChanged);
			this.checkWorker.RunWorkerCompleted += new global::System.ComponentModel.RunWorkerCompletedEventHandler(this.CheckWorker_RunWorkerCompleted);
			this.checkWorker.RunWorkerAsync();
			this.picCertStatus.Image = global::ObsaNor.Properties.Resources.loading2;
			this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14072) != 0);
			this.cboCertificates.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14076) != 0);
		}

		/// <summary>
		/// Runs on every drop-down; clearing first keeps repeated openings from duplicating
		/// entries.
		/// </summary>
		private void LoadCertificates()
		{
			this.cboCertificates.Items.Clear();
			global::System.Security.Cryptography.X509Certificates.X509Store x509Store = new global::System.Security.Cryptography.X509Certificates.X509Store((global::System.Security.Cryptography.X509Certificates.StoreName)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14080), (global::System.Security.Cryptography.X509Certificates.StoreLocation)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14084));
			x509Store.Open((global::System.Security.Cryptography.X509Certificates.OpenFlags)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14088));
			global::System.Security.Cryptography.X509Certificates.X509Certificate2Enumerator enumerator = x509Store.Certificates.GetEnumerator();
			while (enumerator.MoveNext())
			{
				global::System.Security.Cryptography.X509Certificates.X509Certificate2 current = enumerator.Current;
				try
				{
					global::VGCACrypto.CertInfo certInfo = new global::VGCACrypto.CertInfo(current);
					// Keeps a certificate only if its key usages share at least one bit with the
					// mask: with mask 4, usages 6 give 6 & 4 = 4 and are kept, and usages 2 give 0
					// and are dropped.
					if (((int)certInfo.KeyUsages & global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14092)) != 0)
					{
						this.cboCertificates.Items.Add(certInfo);
					}
				}
				catch (global::System.Exception ex)
				{
					// A certificate that fails to wrap or read is logged and skipped, so one bad
					// entry does not stop the rest of the list from loading.
					global::PdfSigning.SupportHelpers.LogException(ex, global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14096) != 0);
				}
			}
			x509Store.Close();
		}

		/// <summary>
		/// Resets the five detail labels to one placeholder and the state label to the same text
		/// lblNoCertificate is given in InitializeComponent.
		/// </summary>
		private void ClearCertificateDetails()
		{
			this.lblIssuer.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblSubject.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblSerial.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblValidFrom.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblValidTo.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblCertState.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33101);
		}

		/// <summary>
		/// Selecting an entry fills the details and starts a check; an empty selection clears them
		/// instead.
		/// </summary>
		private void cboCertificates_SelectedIndexChanged(object sender, global::System.EventArgs e)
		{
			// lblNoCertificate is docked inside the details group, so it is brought to the front
			// to cover the labels behind it.
			if (this.cboCertificates.SelectedItem == null)
			{
				this.ClearCertificateDetails();
				this.lblNoCertificate.Visible = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14100) != 0);
				this.lblNoCertificate.BringToFront();
				return;
			}
			// selectedCert must be set before StartCertificateCheck because the worker reads it.
			this.selectedCert = (this.cboCertificates.SelectedItem as global::VGCACrypto.CertInfo);
			this.lblIssuer.Text = this.selectedCert.IssuerName;
			this.lblSubject.Text = this.selectedCert.ToString();
			this.lblSerial.Text = this.selectedCert.X509.SerialNumber.Trim();
			global::System.Windows.Forms.Label validFromLabel = this.lblValidFrom;
			DateTime notBefore = this.selectedCert.X509.NotBefore;
			// NotBefore and NotAfter are formatted with the same format string; the notBefore
			// local is reused for NotAfter.
			validFromLabel.Text = notBefore.ToString(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(25485));
			global::System.Windows.Forms.Label validToLabel = this.lblValidTo;
			notBefore = this.selectedCert.X509.NotAfter;
			validToLabel.Text = notBefore.ToString(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(25485));
			this.lblCertState.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33172);
			this.lblNoCertificate.Visible = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14104) != 0);
			this.picCertStatus.Image = global::ObsaNor.Properties.Resources.loading2;
			this.StartCertificateCheck();
		}

		/// <summary>
		/// Clearing the text drops the selected certificate and shows the alert icon with a prompt
		/// in the tooltip and status bar.
		/// </summary>
		private void cboCertificates_TextChanged(object sender, global::System.EventArgs e)
		{
			if (string.IsNullOrEmpty(this.cboCertificates.Text))
			{
				this.selectedCert = null;
				this.picCertStatus.Image = global::ObsaNor.Properties.Resources.alert2;
				this.toolTip.SetToolTip(this.picCertStatus, global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(29643));
				this.toolTip.ToolTipIcon = (global::System.Windows.Forms.ToolTipIcon)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14108);
				this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(29643);
			}
		}

		private void SigningForm2_Shown(object sender, global::System.EventArgs e)
		{
			base.TopMost = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14112) != 0);
			base.TopMost = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14116) != 0);
		}

		/// <summary>
		/// The guards run in order: a running check, too few items, no selection, then a failed
		/// check; each stops with a status message.
		/// </summary>
		private void btnSign_Click(object sender, global::System.EventArgs e)
		{
			if (this.checkWorker.IsBusy)
			{
				this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30175);
				return;
			}
			// The item count is compared against a threshold value rather than tested for
			// emptiness.
			if (this.cboCertificates.Items.Count <= global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14120))
			{
				this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30273);
				return;
			}
			if (this.cboCertificates.SelectedItem == null)
			{
				this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30342);
				return;
			}
			// A failed check stores a Result with a null signature but leaves the dialog open, so
			// the user can pick another certificate; Cancel keeps this Result because it only
			// fills an empty one.
			if (!this.certificateValid)
			{
				this.result = new global::ObsaNor.Services.JsonResult
				{
					Signature = null,
					Message = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(32497),
					Status = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14124)
				};
				this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(30447);
				return;
			}
			// Sets the sign button's Enabled state before signing starts.
			this.btnSign.Enabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14128) != 0);
			try
			{
				// Signs the parameter's JSON with the selected certificate; DetachPayload and
				// IsPss are passed to Encode unchanged.
				global::ObsaNor.Crypto.json.JwtSignature jwtSignature = new global::ObsaNor.Crypto.json.JwtSignature(this.selectedCert.X509, this.parameter.JsonContent);
				jwtSignature.Encode(this.parameter.DetachPayload, this.parameter.IsPss);
				this.result = new global::ObsaNor.Services.JsonResult
				{
					Status = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14132),
					Message = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(27380),
					Signature = jwtSignature.Signature
				};
				// Assigning DialogResult closes a form shown with ShowDialog whenever the value is
				// not None.
				base.DialogResult = (global::System.Windows.Forms.DialogResult)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14136);
			}
			catch (global::System.Exception ex)
			{
				// On failure the signature is an empty string, the exception text becomes the
				// message, and a message box reports the error; the dialog stays open.
				this.result = new global::ObsaNor.Services.JsonResult
				{
					Status = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14140),
					Message = ex.Message,
					Signature = ""
				};
				global::System.Windows.Forms.DialogResult dialogResult = global::System.Windows.Forms.MessageBox.Show(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(4182) + ex.Message, global::PdfSigning.SupportHelpers.SettingTwo);
			}
		}

		/// <summary>
		/// btnCancel is also the form's CancelButton, so Esc takes this path.
		/// </summary>
		private void btnCancel_Click(object sender, global::System.EventArgs e)
		{
			// An existing Result, such as the one from a failed check, is kept rather than
			// overwritten.
			if (this.result == null)
			{
				this.result = new global::ObsaNor.Services.JsonResult
				{
					Signature = null,
					Message = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(8419),
					Status = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14144)
				};
			}
			base.Close();
		}

		/// <summary>
		/// Covers closes that bypass btnCancel, such as the title-bar button. The fallback
		/// signature here is an empty string, whereas Cancel uses null, so the caller sees
		/// different values depending on how the form closed.
		/// </summary>
		private void SigningForm2_FormClosing(object sender, global::System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				if (this.result == null)
				{
					this.result = new global::ObsaNor.Services.JsonResult
					{
						Signature = "",
						Message = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(8419),
						Status = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14148)
					};
				}
			}
			catch (global::System.Exception)
			{
			}
		}

		/// <summary>
		/// Reloading on each drop-down means certificates added to the store while the dialog is
		/// open still appear.
		/// </summary>
		private void cboCertificates_DropDown(object sender, global::System.EventArgs e)
		{
			this.LoadCertificates();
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
		/// Builds and lays out all controls with layout suspended, wires the event handlers above,
		/// and makes btnSign the AcceptButton (Enter) and btnCancel the CancelButton (Esc).
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(global::PdfSigning.SigningForm2));
			this.btnSign = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.picCertStatus = new System.Windows.Forms.PictureBox();
			this.pnlHeader = new System.Windows.Forms.Panel();
			this.lblTitle = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.cboCertificates = new System.Windows.Forms.ComboBox();
			this.grpCertificate = new System.Windows.Forms.GroupBox();
			this.grpCertDetails = new System.Windows.Forms.GroupBox();
			this.lblNoCertificate = new System.Windows.Forms.Label();
			this.lblCertState = new System.Windows.Forms.Label();
			this.lblValidTo = new System.Windows.Forms.Label();
			this.lblValidFrom = new System.Windows.Forms.Label();
			this.lblIssuer = new System.Windows.Forms.Label();
			this.lblSerial = new System.Windows.Forms.Label();
			this.lblSubject = new System.Windows.Forms.Label();
			this.lblCaption1 = new System.Windows.Forms.Label();
			this.lblCaption2 = new System.Windows.Forms.Label();
			this.lblCaption3 = new System.Windows.Forms.Label();
			this.lblCaption4 = new System.Windows.Forms.Label();
			this.lblCaption5 = new System.Windows.Forms.Label();
			this.lblCaption6 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)this.picCertStatus).BeginInit();
			this.pnlHeader.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.grpCertificate.SuspendLayout();
			this.grpCertDetails.SuspendLayout();
			base.SuspendLayout();
			this.btnSign.Anchor = (global::System.Windows.Forms.AnchorStyles)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14152);
			this.btnSign.Font = new global::System.Drawing.Font(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5532), global::PdfSigning.Numbers.c8b020907edd2de7a112553c74c93e8d1(14156), (global::System.Drawing.FontStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14160), (global::System.Drawing.GraphicsUnit)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14164), (byte)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14168));
			this.btnSign.ImageAlign = (global::System.Drawing.ContentAlignment)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14172);
			this.btnSign.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14176), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14180));
			this.btnSign.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(24518);
			this.btnSign.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14184), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14188));
			this.btnSign.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14192);
			this.btnSign.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(29331);
			this.btnSign.UseVisualStyleBackColor = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14196) != 0);
			this.btnSign.Click += new global::System.EventHandler(this.btnSign_Click);
			this.btnCancel.Anchor = (global::System.Windows.Forms.AnchorStyles)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14200);
			this.btnCancel.DialogResult = (global::System.Windows.Forms.DialogResult)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14204);
			this.btnCancel.Font = new global::System.Drawing.Font(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5532), global::PdfSigning.Numbers.c8b020907edd2de7a112553c74c93e8d1(14208), (global::System.Drawing.FontStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14212), (global::System.Drawing.GraphicsUnit)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14216), (byte)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14220));
			this.btnCancel.ImageAlign = (global::System.Drawing.ContentAlignment)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14224);
			this.btnCancel.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14228), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14232));
			this.btnCancel.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(6405);
			this.btnCancel.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14236), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14240));
			this.btnCancel.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14244);
			this.btnCancel.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5500);
			this.btnCancel.UseVisualStyleBackColor = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14248) != 0);
			this.btnCancel.Click += new global::System.EventHandler(this.btnCancel_Click);
			this.toolTip.ToolTipIcon = (global::System.Windows.Forms.ToolTipIcon)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14252);
			this.picCertStatus.Anchor = (global::System.Windows.Forms.AnchorStyles)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14256);
			this.picCertStatus.Image = global::ObsaNor.Properties.Resources.alert2;
			this.picCertStatus.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14260), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14264));
			this.picCertStatus.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(28878);
			this.picCertStatus.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14268), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14272));
			this.picCertStatus.SizeMode = (global::System.Windows.Forms.PictureBoxSizeMode)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14276);
			this.picCertStatus.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14280);
			this.picCertStatus.TabStop = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14284) != 0);
			this.toolTip.SetToolTip(this.picCertStatus, global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(28903));
			this.pnlHeader.BackColor = global::System.Drawing.SystemColors.ActiveCaption;
			this.pnlHeader.Controls.Add(this.lblTitle);
			this.pnlHeader.Dock = (global::System.Windows.Forms.DockStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14288);
			this.pnlHeader.ForeColor = global::System.Drawing.SystemColors.ControlLightLight;
			this.pnlHeader.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14292), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14296));
			this.pnlHeader.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(29378);
			this.pnlHeader.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14300), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14304));
			this.pnlHeader.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14308);
			this.lblTitle.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14312) != 0);
			this.lblTitle.Font = new global::System.Drawing.Font(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5532), global::PdfSigning.Numbers.c8b020907edd2de7a112553c74c93e8d1(14316), (global::System.Drawing.FontStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14320), (global::System.Drawing.GraphicsUnit)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14324), (byte)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14328));
			this.lblTitle.ForeColor = global::System.Drawing.SystemColors.ActiveCaptionText;
			this.lblTitle.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14332), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14336));
			this.lblTitle.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(2507);
			this.lblTitle.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14340), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14344));
			this.lblTitle.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14348);
			this.lblTitle.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33207);
			this.progressBar.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(24396);
			this.progressBar.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14352), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14356));
			this.lblStatus.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(24439);
			this.lblStatus.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14360), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14364));
			this.lblStatus.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(24456);
			global::System.Windows.Forms.ToolStripItemCollection statusItems = this.statusStrip.Items;
			global::System.Windows.Forms.ToolStripItem[] array = new global::System.Windows.Forms.ToolStripItem[global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14368)];
			array[global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14372)] = this.progressBar;
			array[global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14376)] = this.lblStatus;
			statusItems.AddRange(array);
			this.statusStrip.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14380), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14384));
			this.statusStrip.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(24371);
			this.statusStrip.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14388), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14392));
			this.statusStrip.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14396);
			this.statusStrip.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(24371);
			this.cboCertificates.Anchor = (global::System.Windows.Forms.AnchorStyles)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14400);
			this.cboCertificates.BackColor = global::System.Drawing.SystemColors.Control;
			this.cboCertificates.DropDownStyle = (global::System.Windows.Forms.ComboBoxStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14404);
			this.cboCertificates.FormattingEnabled = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14408) != 0);
			this.cboCertificates.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14412), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14416));
			this.cboCertificates.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(28952);
			this.cboCertificates.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14420), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14424));
			this.cboCertificates.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14428);
			this.cboCertificates.DropDown += new global::System.EventHandler(this.cboCertificates_DropDown);
			this.cboCertificates.SelectedIndexChanged += new global::System.EventHandler(this.cboCertificates_SelectedIndexChanged);
			this.cboCertificates.TextChanged += new global::System.EventHandler(this.cboCertificates_TextChanged);
			this.grpCertificate.Anchor = (global::System.Windows.Forms.AnchorStyles)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14432);
			this.grpCertificate.Controls.Add(this.picCertStatus);
			this.grpCertificate.Controls.Add(this.cboCertificates);
			this.grpCertificate.Font = new global::System.Drawing.Font(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5532), global::PdfSigning.Numbers.c8b020907edd2de7a112553c74c93e8d1(14436), (global::System.Drawing.FontStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14440), (global::System.Drawing.GraphicsUnit)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14444), (byte)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14448));
			this.grpCertificate.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14452), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14456));
			this.grpCertificate.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5853);
			this.grpCertificate.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14460), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14464));
			this.grpCertificate.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14468);
			this.grpCertificate.TabStop = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14472) != 0);
			this.grpCertificate.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33264);
			this.grpCertDetails.Controls.Add(this.lblNoCertificate);
			this.grpCertDetails.Controls.Add(this.lblCertState);
			this.grpCertDetails.Controls.Add(this.lblValidTo);
			this.grpCertDetails.Controls.Add(this.lblValidFrom);
			this.grpCertDetails.Controls.Add(this.lblIssuer);
			this.grpCertDetails.Controls.Add(this.lblSerial);
			this.grpCertDetails.Controls.Add(this.lblSubject);
			this.grpCertDetails.Controls.Add(this.lblCaption1);
			this.grpCertDetails.Controls.Add(this.lblCaption2);
			this.grpCertDetails.Controls.Add(this.lblCaption3);
			this.grpCertDetails.Controls.Add(this.lblCaption4);
			this.grpCertDetails.Controls.Add(this.lblCaption5);
			this.grpCertDetails.Controls.Add(this.lblCaption6);
			this.grpCertDetails.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14476), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14480));
			this.grpCertDetails.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(19518);
			this.grpCertDetails.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14484), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14488));
			this.grpCertDetails.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14492);
			this.grpCertDetails.TabStop = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14496) != 0);
			this.grpCertDetails.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33319);
			this.lblNoCertificate.Dock = (global::System.Windows.Forms.DockStyle)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14500);
			this.lblNoCertificate.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14504), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14508));
			this.lblNoCertificate.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33364);
			this.lblNoCertificate.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14512), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14516));
			this.lblNoCertificate.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14520);
			this.lblNoCertificate.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33101);
			this.lblNoCertificate.TextAlign = (global::System.Drawing.ContentAlignment)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14524);
			this.lblCertState.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14528) != 0);
			this.lblCertState.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14532), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14536));
			this.lblCertState.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33383);
			this.lblCertState.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14540), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14544));
			this.lblCertState.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14548);
			this.lblCertState.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33101);
			this.lblValidTo.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14552) != 0);
			this.lblValidTo.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14556), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14560));
			this.lblValidTo.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33408);
			this.lblValidTo.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14564), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14568));
			this.lblValidTo.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14572);
			this.lblValidTo.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblValidFrom.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14576) != 0);
			this.lblValidFrom.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14580), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14584));
			this.lblValidFrom.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33435);
			this.lblValidFrom.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14588), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14592));
			this.lblValidFrom.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14596);
			this.lblValidFrom.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblIssuer.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14600) != 0);
			this.lblIssuer.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14604), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14608));
			this.lblIssuer.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33466);
			this.lblIssuer.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14612), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14616));
			this.lblIssuer.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14620);
			this.lblIssuer.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblSerial.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14624) != 0);
			this.lblSerial.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14628), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14632));
			this.lblSerial.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33491);
			this.lblSerial.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14636), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14640));
			this.lblSerial.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14644);
			this.lblSerial.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblSubject.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14648) != 0);
			this.lblSubject.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14652), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14656));
			this.lblSubject.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33516);
			this.lblSubject.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14660), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14664));
			this.lblSubject.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14668);
			this.lblSubject.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33094);
			this.lblCaption1.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14672) != 0);
			this.lblCaption1.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14676), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14680));
			this.lblCaption1.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5995);
			this.lblCaption1.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14684), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14688));
			this.lblCaption1.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14692);
			this.lblCaption1.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33537);
			this.lblCaption2.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14696) != 0);
			this.lblCaption2.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14700), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14704));
			this.lblCaption2.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(6049);
			this.lblCaption2.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14708), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14712));
			this.lblCaption2.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14716);
			this.lblCaption2.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33560);
			this.lblCaption3.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14720) != 0);
			this.lblCaption3.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14724), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14728));
			this.lblCaption3.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(6097);
			this.lblCaption3.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14732), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14736));
			this.lblCaption3.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14740);
			this.lblCaption3.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33581);
			this.lblCaption4.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14744) != 0);
			this.lblCaption4.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14748), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14752));
			this.lblCaption4.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(6159);
			this.lblCaption4.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14756), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14760));
			this.lblCaption4.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14764);
			this.lblCaption4.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33608);
			this.lblCaption5.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14768) != 0);
			this.lblCaption5.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14772), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14776));
			this.lblCaption5.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(6269);
			this.lblCaption5.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14780), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14784));
			this.lblCaption5.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14788);
			this.lblCaption5.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33643);
			this.lblCaption6.AutoSize = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14792) != 0);
			this.lblCaption6.Location = new System.Drawing.Point(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14796), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14800));
			this.lblCaption6.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(5608);
			this.lblCaption6.Size = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14804), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14808));
			this.lblCaption6.TabIndex = global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14812);
			this.lblCaption6.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33680);
			this.AcceptButton = this.btnSign;
			this.AutoScaleDimensions = new System.Drawing.SizeF(global::PdfSigning.Numbers.c8b020907edd2de7a112553c74c93e8d1(14816), global::PdfSigning.Numbers.c8b020907edd2de7a112553c74c93e8d1(14820));
			this.AutoScaleMode = (global::System.Windows.Forms.AutoScaleMode)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14824);
			this.BackColor = global::System.Drawing.SystemColors.ControlLightLight;
			this.CancelButton = this.btnCancel;
			base.ClientSize = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14828), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14832));
			base.Controls.Add(this.grpCertDetails);
			base.Controls.Add(this.statusStrip);
			base.Controls.Add(this.grpCertificate);
			base.Controls.Add(this.pnlHeader);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.btnSign);
			this.Icon = (System.Drawing.Icon)componentResourceManager.GetObject(global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(2601));
			this.MaximizeBox = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14836) != 0);
			this.MinimizeBox = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14840) != 0);
			base.MinimumSize = new System.Drawing.Size(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14844), global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14848));
			base.Name = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33703);
			base.ShowInTaskbar = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14852) != 0);
			base.StartPosition = (global::System.Windows.Forms.FormStartPosition)global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14856);
			this.Text = global::PdfSigning.StringLookup.c005715b94efb9e27ad938743e43c26e9(33728);
			base.TopMost = (global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14860) != 0);
			base.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.SigningForm2_FormClosing);
			base.Shown += new global::System.EventHandler(this.SigningForm2_Shown);
			((System.ComponentModel.ISupportInitialize)this.picCertStatus).EndInit();
			this.pnlHeader.ResumeLayout(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14864) != 0);
			this.pnlHeader.PerformLayout();
			this.statusStrip.ResumeLayout(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14868) != 0);
			this.statusStrip.PerformLayout();
			this.grpCertificate.ResumeLayout(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14872) != 0);
			this.grpCertDetails.ResumeLayout(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14876) != 0);
			this.grpCertDetails.PerformLayout();
			base.ResumeLayout(global::PdfSigning.Numbers.c2d222775238f685a6d28393c6de3b87e(14880) != 0);
			base.PerformLayout();
		}
	}
}
