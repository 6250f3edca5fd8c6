/*
 * Lets the user choose a certificate from a Windows certificate store and a signature profile,
 * checks the certificate on a background worker, previews the signature box, and then signs the
 * input PDF into a temporary output file on a second worker. Shown loads profiles before
 * certificates, and selecting a certificate starts the check. The check's progress handler sets
 * certificateValid and the sign button, and signButton_Click will not start signing while either
 * worker is busy or while certificateValid is false. Each worker attaches its handlers just before
 * RunWorkerAsync and detaches them in its completion handler, so handlers do not pile up across
 * runs. Temporary image files are collected in tempFiles and deleted when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

namespace PdfSigning
{
	#pragma warning disable 1591
	class SignDocumentForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Handlers for this worker are attached in StartCertificateCheck and detached in
		/// CheckCertificate_RunWorkerCompleted.
		/// </summary>
		private BackgroundWorker certificateCheckWorker = new BackgroundWorker();
		/// <summary>
		/// Handlers for this worker are attached in StartSigning and detached in
		/// Sign_RunWorkerCompleted.
		/// </summary>
		private BackgroundWorker signWorker = new BackgroundWorker();
		/// <summary>
		/// This object is replaced after the config dialog closes, so profile, checking, TSA and
		/// CAdES settings are read again.
		/// </summary>
		private VELTARA.Config.CryptoConfig cryptoConfig;
		/// <summary>
		/// Only CheckCertificate_ProgressChanged sets this flag, and signButton_Click refuses to
		/// sign while it is false.
		/// </summary>
		private bool certificateValid;
		/// <summary>
		/// This is set from the certificate combo on the UI thread and read on worker threads by
		/// CheckCertificate_DoWork and SignPdf.
		/// </summary>
		private VGCACrypto.CertInfo selectedCertificate;
		/// <summary>
		/// Paths of temporary signature images, deleted in SignDocumentForm_FormClosing; the signed
		/// output file is not added here.
		/// </summary>
		private List<string> tempFiles;
		/// <summary>
		/// The page number and the X/Y point are passed unchanged to SignPdf, which positions the
		/// signature box around that point.
		/// </summary>
		private int pageNumber;
		private int positionX;
		private int positionY;
		private int extraOption;
		private string inputPath;
		/// <summary>
		/// Sign_DoWork sets this to a fresh temp file, and Sign_ProgressChanged deletes that file
		/// and empties this field when signing reports an exception.
		/// </summary>
		private string outputPath;
		/// <summary>
		/// This is emptied at each sign attempt, filled with error text on failure, and given a
		/// lookup text by cancelButton_Click only if it is still empty.
		/// </summary>
		private string statusMessage;
		/// <summary>
		/// signButton_Click captures this from the profile combo before signing, and SignPdf reads
		/// it on the worker thread.
		/// </summary>
		private ObsaNor.Crypto.SignatureProfile signatureProfile;

		/// <summary>
		/// The constructor only stores its arguments and configures the workers; profiles and
		/// certificates are not loaded until SignDocumentForm_Shown.
		/// </summary>
		public SignDocumentForm(string inputPath, int pageNumber = 1, int positionX = 0, int positionY = 0, int extraOption = 0)
		{
			this.SetStyle((ControlStyles)Numbers.GetInt(30356), Numbers.GetInt(30360) != 0);
			InitializeComponent();
			certificateCheckWorker.WorkerReportsProgress = Numbers.GetInt(30364) != 0;
			certificateCheckWorker.WorkerSupportsCancellation = Numbers.GetInt(30368) != 0;
			signWorker.WorkerReportsProgress = Numbers.GetInt(30372) != 0;
			signWorker.WorkerSupportsCancellation = Numbers.GetInt(30376) != 0;
			this.inputPath = inputPath;
			toolTip.SetToolTip(statusPictureBox, StringLookup.Get(29643));
			toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(30380);
			tempFiles = new List<string>();
			cryptoConfig = new VELTARA.Config.CryptoConfig();
			this.pageNumber = pageNumber;
			this.positionX = positionX;
			this.positionY = positionY;
			this.extraOption = extraOption;
			// The window title from SupportHelpers.SettingTwo overrides the Text set by the
			// designer.
			this.Text = SupportHelpers.SettingTwo;
		}

		public string InputPath
		{
			get { return inputPath; }
			set { inputPath = value; }
		}

		public string OutputPath
		{
			get { return outputPath; }
			set { outputPath = value; }
		}

		public string StatusMessage
		{
			get { return statusMessage; }
			set { statusMessage = value; }
		}

		/// <summary>
		/// This runs on the worker thread and touches no controls. It reports every outcome through
		/// ReportProgress as a null, string or Exception user state, and ProgressChanged applies
		/// that state on the UI thread.
		/// </summary>
		private void CheckCertificate_DoWork(object sender, DoWorkEventArgs e)
		{
			if (certificateCheckWorker.CancellationPending)
			{
				e.Cancel = Numbers.GetInt(29244) != 0;
				certificateCheckWorker.ReportProgress(Numbers.GetInt(29248), StringLookup.Get(30018));
				return;
			}
			try
			{
				if (selectedCertificate == null)
				{
					throw new Exception(StringLookup.Get(25226));
				}
				// The certificate is parsed again with BouncyCastle from its raw bytes and
				// verified at the current time, using the online, OCSP and extra CRL settings from
				// cryptoConfig.
				int status = new VGCACrypto.CertChecker(
					new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCertificate.X509.RawData),
					DateTime.Now,
					Numbers.GetInt(29252) != 0,
					Numbers.GetInt(29256) != 0)
				{
					OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
					OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
					CrlURLs = cryptoConfig.AdditionalCrls
				}.Verify();
				// Subtracting a base value from Numbers makes the cases count from zero. Cases 0–5
				// and 7–10 throw with a looked-up message, case 6 reports a string message, and
				// any other result reports no user state. For example, a status equal to the base
				// plus 6 takes the string branch.
				switch (status - Numbers.GetInt(29260))
				{
					case 0:
						throw new Exception(StringLookup.Get(9557));
					case 1:
						throw new Exception(StringLookup.Get(9620));
					case 2:
						throw new Exception(StringLookup.Get(9815));
					case 3:
						throw new Exception(StringLookup.Get(10162));
					case 4:
						throw new Exception(StringLookup.Get(9957));
					case 5:
						throw new Exception(StringLookup.Get(9679));
					case 6:
						certificateCheckWorker.ReportProgress(Numbers.GetInt(29264), StringLookup.Get(10215));
						return;
					case 7:
						throw new Exception(StringLookup.Get(9504));
					case 8:
						throw new Exception(StringLookup.Get(9756));
					case 9:
						throw new Exception(StringLookup.Get(9882));
					case 10:
						throw new Exception(StringLookup.Get(10091));
					default:
						certificateCheckWorker.ReportProgress(Numbers.GetInt(29268));
						return;
				}
			}
			catch (Exception ex)
			{
				// Every failure, including the missing-certificate case above, is passed as the
				// Exception object so that the UI can show ex.Message.
				certificateCheckWorker.ReportProgress(Numbers.GetInt(29272), ex);
			}
		}

		/// <summary>
		/// Runs on the UI thread and ignores any report whose percentage differs from the Numbers
		/// value. The expiry label is reset first so that an earlier warning does not carry over to
		/// a new certificate.
		/// </summary>
		private void CheckCertificate_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.ProgressPercentage != Numbers.GetInt(29276))
			{
				return;
			}
			expiryWarningLabel.Text = "";
			expiryWarningLabel.BackColor = Color.White;
			if (e.UserState == null)
			{
				toolTip.SetToolTip(statusPictureBox, StringLookup.Get(30083));
				toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(29280);
				statusLabel.Text = StringLookup.Get(32194);
				statusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
				signButton.Enabled = Numbers.GetInt(29288) != 0;
				certificateValid = Numbers.GetInt(29292) != 0;
				// TotalDays is fractional and becomes negative once NotAfter has passed, so an
				// expired certificate also meets this test whenever the threshold is not negative.
				if ((selectedCertificate.X509.NotAfter - DateTime.Now).TotalDays <= Numbers.GetDouble(29296))
				{
					DateTime notAfter = selectedCertificate.X509.NotAfter;
					expiryWarningLabel.Text = string.Format(StringLookup.Get(25362), notAfter.ToString(StringLookup.Get(25485)));
					expiryWarningLabel.BackColor = Color.Yellow;
				}
			}
			else if (e.UserState is string)
			{
				// A string state puts the checker's message in both the tooltip and the status
				// label.
				toolTip.SetToolTip(statusPictureBox, (string)e.UserState);
				toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(29304);
				statusLabel.Text = (string)e.UserState;
				statusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
				signButton.Enabled = Numbers.GetInt(29312) != 0;
				certificateValid = Numbers.GetInt(29316) != 0;
			}
			else if (e.UserState is Exception)
			{
				// An Exception state shows its message after a lookup prefix and switches the icon
				// to the alert image.
				Exception error = e.UserState as Exception;
				toolTip.SetToolTip(statusPictureBox, error.Message);
				toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(29320);
				signButton.Enabled = Numbers.GetInt(29324) != 0;
				statusLabel.Text = string.Concat(StringLookup.Get(30131), error.Message);
				statusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
				certificateValid = Numbers.GetInt(29328) != 0;
			}
		}

		/// <summary>
		/// Detaching the handlers here lets the next StartCertificateCheck attach them again
		/// without raising each event twice.
		/// </summary>
		private void CheckCertificate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			certificateComboBox.Enabled = Numbers.GetInt(29332) != 0;
			certificateCheckWorker.DoWork -= CheckCertificate_DoWork;
			certificateCheckWorker.ProgressChanged -= CheckCertificate_ProgressChanged;
			certificateCheckWorker.RunWorkerCompleted -= CheckCertificate_RunWorkerCompleted;
			// When both combo counts equal the Numbers values, signing starts automatically
			// through signButton_Click with null arguments, which still runs every check in that
			// method, including certificateValid.
			if (certificateComboBox.Items.Count == Numbers.GetInt(29336) && profileComboBox.Items.Count == Numbers.GetInt(29340))
			{
				signButton_Click(null, null);
			}
		}

		/// <summary>
		/// The IsBusy guard stops a second run and a second set of handlers from being attached
		/// while a check is in progress.
		/// </summary>
		private void StartCertificateCheck()
		{
			if (certificateCheckWorker.IsBusy)
			{
				return;
			}
			// DoEvents lets pending UI messages run before the worker starts.
			Application.DoEvents();
			certificateCheckWorker.DoWork += CheckCertificate_DoWork;
			certificateCheckWorker.ProgressChanged += CheckCertificate_ProgressChanged;
			certificateCheckWorker.RunWorkerCompleted += CheckCertificate_RunWorkerCompleted;
			certificateCheckWorker.RunWorkerAsync();
			statusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
			signButton.Enabled = Numbers.GetInt(29344) != 0;
			// The certificate combo's Enabled state is set from a Numbers flag here and restored
			// from another flag when the check completes.
			certificateComboBox.Enabled = Numbers.GetInt(29348) != 0;
		}

		/// <summary>
		/// Clears the combo and lists each certificate whose key usages share at least one bit with
		/// the Numbers mask. This runs on Shown and on every drop-down, so store changes appear
		/// without reopening the form.
		/// </summary>
		private void LoadCertificates()
		{
			certificateComboBox.Items.Clear();
			X509Store store = new X509Store((StoreName)Numbers.GetInt(29352), (StoreLocation)Numbers.GetInt(29356));
			store.Open((OpenFlags)Numbers.GetInt(29360));
			foreach (X509Certificate2 certificate in store.Certificates)
			{
				try
				{
					VGCACrypto.CertInfo info = new VGCACrypto.CertInfo(certificate);
					// The bitwise AND keeps a certificate when any bit matches; for example,
					// usages 0b101 against mask 0b100 give 0b100, which is nonzero, so the
					// certificate is listed.
					if (((int)info.KeyUsages & Numbers.GetInt(29364)) != 0)
					{
						certificateComboBox.Items.Add(info);
					}
				}
				catch (Exception ex)
				{
					// A certificate that cannot be wrapped is logged and skipped, and the loop
					// goes on with the rest of the store.
					SupportHelpers.LogException(ex, Numbers.GetInt(29368) != 0);
				}
			}
			store.Close();
		}

		/// <summary>
		/// Only profiles whose ProfileType equals the Numbers value are listed. configButton_Click
		/// calls this again after the config dialog closes.
		/// </summary>
		private void LoadProfiles()
		{
			profileComboBox.Items.Clear();
			foreach (ObsaNor.Crypto.SignatureProfile profile in cryptoConfig.PdfSignerProfiles)
			{
				if (profile.ProfileType == Numbers.GetInt(29372))
				{
					profileComboBox.Items.Add(profile);
				}
			}
		}

		/// <summary>
		/// Lays out the text label and image box for the profile's Mode, builds the preview text,
		/// and then swaps the image. A Mode that matches none of the three layout branches leaves
		/// the current layout as it is.
		/// </summary>
		private void ShowPreview(VGCACrypto.CertInfo certificate, ObsaNor.Crypto.SignatureProfile profile)
		{
			if (profile.Mode == 0)
			{
				signatureTextLabel.Visible = Numbers.GetInt(29376) != 0;
				signatureTextLabel.Dock = (DockStyle)Numbers.GetInt(29380);
				signatureImagePictureBox.Visible = Numbers.GetInt(29384) != 0;
			}
			else if (profile.Mode == Numbers.GetInt(29388))
			{
				signatureTextLabel.Visible = Numbers.GetInt(29392) != 0;
				signatureImagePictureBox.Visible = Numbers.GetInt(29396) != 0;
				signatureImagePictureBox.Dock = (DockStyle)Numbers.GetInt(29400);
			}
			else if (profile.Mode == Numbers.GetInt(29404))
			{
				signatureTextLabel.Visible = Numbers.GetInt(29408) != 0;
				signatureTextLabel.Dock = (DockStyle)Numbers.GetInt(29412);
				signatureTextLabel.Location = new Point(Numbers.GetInt(29416), Numbers.GetInt(29420));
				signatureTextLabel.Size = new Size(Numbers.GetInt(29424), Numbers.GetInt(29428));
				signatureImagePictureBox.Visible = Numbers.GetInt(29432) != 0;
				signatureImagePictureBox.Dock = (DockStyle)Numbers.GetInt(29436);
				signatureImagePictureBox.Location = new Point(Numbers.GetInt(29440), Numbers.GetInt(29444));
				signatureImagePictureBox.Size = new Size(Numbers.GetInt(29448), Numbers.GetInt(29452));
			}

			// With no certificate selected, lookup strings stand in for the email and
			// organization.
			if (profile.Mode != Numbers.GetInt(29456))
			{
				float fontSize;
				string email;
				string organization;
				if (certificate == null)
				{
					email = StringLookup.Get(14364);
					organization = StringLookup.Get(14468);
				}
				else
				{
					email = certificate.Email;
					organization = certificate.O;
				}
				StringBuilder text = new StringBuilder();
				int profileType = profile.ProfileType;
				// One profile type shows fixed text and another shows only the current date and
				// time. All other types build organization, email and date lines from the Show
				// flags; each line starts with a NewLine and carries a caption only when ShowLabel
				// is set. For example, with ShowOrg and ShowDate but no label, the text is
				// NewLine, the organization, NewLine, and the date.
				if (profileType == Numbers.GetInt(29464))
				{
					text.Append(StringLookup.Get(26709));
					fontSize = Numbers.GetFloat(29472);
					signatureTextLabel.Font = new Font(StringLookup.Get(2200), fontSize, (FontStyle)Numbers.GetInt(29476), (GraphicsUnit)Numbers.GetInt(29480));
				}
				else if (profileType == Numbers.GetInt(29468))
				{
					text.Append(DateTime.Now.ToString(StringLookup.Get(26732)));
					fontSize = Numbers.GetFloat(29484);
					signatureTextLabel.Font = new Font(StringLookup.Get(2200), fontSize, (FontStyle)Numbers.GetInt(29488), (GraphicsUnit)Numbers.GetInt(29492));
				}
				else
				{
					if (profile.ShowLabel)
					{
						if (profile.ShowOrg)
						{
							text.Append(Environment.NewLine);
							text.Append(StringLookup.Get(26785));
							text.Append(organization);
						}
						// An empty email is skipped even when ShowEmail is set.
						if (profile.ShowEmail && !string.IsNullOrEmpty(email))
						{
							text.Append(Environment.NewLine);
							text.Append(StringLookup.Get(26770));
							text.Append(email);
						}
						if (profile.ShowDate)
						{
							text.Append(Environment.NewLine);
							text.Append(StringLookup.Get(14515));
							text.Append(DateTime.Now.ToString(StringLookup.Get(26804), CultureInfo.CreateSpecificCulture(StringLookup.Get(26847))));
						}
					}
					else
					{
						if (profile.ShowOrg)
						{
							text.Append(Environment.NewLine);
							text.Append(organization);
						}
						if (profile.ShowEmail && !string.IsNullOrEmpty(email))
						{
							text.Append(Environment.NewLine);
							text.Append(email);
						}
						if (profile.ShowDate)
						{
							text.Append(Environment.NewLine);
							text.Append(DateTime.Now.ToString(StringLookup.Get(26858), CultureInfo.CreateSpecificCulture(StringLookup.Get(26847))));
						}
					}
					fontSize = Numbers.GetFloat(29496);
					// The label font is the base size from Numbers plus an extra offset, also from
					// Numbers.
					signatureTextLabel.Font = new Font(StringLookup.Get(2200), fontSize + Numbers.GetFloat(29500), (FontStyle)Numbers.GetInt(29504), (GraphicsUnit)Numbers.GetInt(29508));
					signatureTextLabel.TextAlign = (ContentAlignment)Numbers.GetInt(29512);
				}
				signatureTextLabel.Text = text.ToString();
			}

			// The old image is disposed when it is replaced. The empty catch absorbs a missing
			// image or bad Base64, leaving the preview unchanged.
			if (profile.Mode != 0)
			{
				if (!string.IsNullOrEmpty(profile.Image))
				{
					try
					{
						Image oldImage = signatureImagePictureBox.Image;
						signatureImagePictureBox.Image = VELTARA.Config.CryptoConfig.Base64ToBitmap(profile.Image);
						oldImage.Dispose();
					}
					catch
					{
					}
				}
				else
				{
					// Without a profile image, the preview disposes the current image and falls
					// back to the built-in resource image.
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
		/// Stores the selection, starts the check, and refreshes the preview. ShowPreview reads
		/// profile.Mode, so when no profile is selected the resulting exception is absorbed by the
		/// empty catch.
		/// </summary>
		private void certificateComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (certificateComboBox.SelectedItem == null)
			{
				return;
			}
			selectedCertificate = certificateComboBox.SelectedItem as VGCACrypto.CertInfo;
			statusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
			StartCertificateCheck();
			try
			{
				ObsaNor.Crypto.SignatureProfile profile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
				ShowPreview(selectedCertificate, profile);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The preview is refreshed only when a profile is selected; a null certificate makes
		/// ShowPreview use its placeholder texts.
		/// </summary>
		private void profileComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ObsaNor.Crypto.SignatureProfile profile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
			if (profile != null)
			{
				ShowPreview(selectedCertificate, profile);
			}
		}

		/// <summary>
		/// Profiles are loaded and selected before certificates, so the certificate selection made
		/// below, which starts the check and the preview, already finds a selected profile.
		/// </summary>
		private void SignDocumentForm_Shown(object sender, EventArgs e)
		{
			// TopMost is set from one Numbers flag before loading and from another afterwards,
			// bracketing the loading.
			TopMost = Numbers.GetInt(29520) != 0;
			Application.DoEvents();
			LoadProfiles();
			if (profileComboBox.Items.Count > Numbers.GetInt(29524))
			{
				profileComboBox.SelectedIndex = Numbers.GetInt(29528);
			}
			Application.DoEvents();
			LoadCertificates();
			if (certificateComboBox.Items.Count > Numbers.GetInt(29532))
			{
				certificateComboBox.SelectedIndex = Numbers.GetInt(29536);
			}
			this.Focus();
			TopMost = Numbers.GetInt(29540) != 0;
		}

		/// <summary>
		/// Follows the same attach-then-run pattern as StartCertificateCheck. The combos and the
		/// sign button get their Enabled state from Numbers flags, and a wait cursor is shown until
		/// completion.
		/// </summary>
		private void StartSigning()
		{
			if (signWorker.IsBusy)
			{
				return;
			}
			Application.DoEvents();
			signWorker.DoWork += Sign_DoWork;
			signWorker.ProgressChanged += Sign_ProgressChanged;
			signWorker.RunWorkerCompleted += Sign_RunWorkerCompleted;
			signWorker.RunWorkerAsync();
			signButton.Enabled = Numbers.GetInt(29544) != 0;
			certificateComboBox.Enabled = Numbers.GetInt(29548) != 0;
			profileComboBox.Enabled = Numbers.GetInt(29552) != 0;
			statusLabel.Text = StringLookup.Get(27283);
			this.Cursor = Cursors.WaitCursor;
		}

		/// <summary>
		/// Sign_DoWork sets e.Result only when it catches an exception, so a null Result means
		/// success. Setting DialogResult on a form shown with ShowDialog closes it unless the value
		/// is None.
		/// </summary>
		private void Sign_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.Cursor = Cursors.Default;
			signButton.Enabled = Numbers.GetInt(29556) != 0;
			certificateComboBox.Enabled = Numbers.GetInt(29560) != 0;
			profileComboBox.Enabled = Numbers.GetInt(29564) != 0;
			signWorker.DoWork -= Sign_DoWork;
			signWorker.ProgressChanged -= Sign_ProgressChanged;
			signWorker.RunWorkerCompleted -= Sign_RunWorkerCompleted;
			if (e.Result == null)
			{
				DialogResult = (DialogResult)Numbers.GetInt(29568);
			}
		}

		/// <summary>
		/// On an Exception state, the partly written output file is deleted and outputPath is
		/// emptied, so OutputPath never points at a failed result.
		/// </summary>
		private void Sign_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.UserState is Exception)
			{
				Exception error = e.UserState as Exception;
				statusMessage = string.Format(StringLookup.Get(32199), error.Message);
				statusLabel.Text = statusMessage;
				SupportHelpers.LogException(error, Numbers.GetInt(29572) != 0);
				if (File.Exists(outputPath))
				{
					File.Delete(outputPath);
				}
				outputPath = "";
				return;
			}
			// Reports with no user state, such as the final one from Sign_DoWork, leave the status
			// text unchanged.
			if (e.UserState != null)
			{
				statusLabel.Text = (string)e.UserState;
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Runs on the worker thread. Each run gets a new temp file from Path.GetTempFileName as
		/// its output. A failure goes both to e.Result, so the completion handler skips
		/// DialogResult, and to ReportProgress, for the message and cleanup.
		/// </summary>
		private void Sign_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				signWorker.ReportProgress(Numbers.GetInt(29576), StringLookup.Get(33777));
				string sourcePath = inputPath;
				outputPath = Path.GetTempFileName();
				SignPdf(sourcePath, outputPath);
				signWorker.ReportProgress(Numbers.GetInt(29580));
			}
			catch (Exception ex)
			{
				e.Result = ex;
				signWorker.ReportProgress(Numbers.GetInt(29584), ex);
			}
		}

		/// <summary>
		/// Writes the profile image, or the built-in image when the profile has none, to a temp
		/// file and loads it back with Image.FromFile. That bitmap keeps the file open until the
		/// outer finally disposes it, after which SignDocumentForm_FormClosing can delete the file.
		/// The signer is then configured and signs the page.
		/// </summary>
		private void SignPdf(string sourceFile, string destinationFile)
		{
			Bitmap signatureBitmap = null;
			try
			{
				string imagePath = Path.GetTempFileName();
				tempFiles.Add(imagePath);
				Bitmap sourceImage = null;
				try
				{
					try
					{
						if (!string.IsNullOrEmpty(signatureProfile.Image))
						{
							sourceImage = VELTARA.Config.CryptoConfig.Base64ToBitmap(signatureProfile.Image);
						}
						else
						{
							sourceImage = ObsaNor.Properties.Resources.quoc_huy_vietnam;
						}
						sourceImage.Save(imagePath);
					}
					catch
					{
						// Any failure to decode or save the image is replaced by a single lookup
						// message; the inner finally still disposes the source image.
						throw new Exception(StringLookup.Get(2153));
					}
				}
				finally
				{
					if (sourceImage != null)
					{
						sourceImage.Dispose();
					}
				}
				signatureBitmap = (Bitmap)Image.FromFile(imagePath);

				VGCACrypto.PdfSigner signer = new VGCACrypto.PdfSigner(sourceFile, destinationFile, selectedCertificate.X509);
				signer.Reason = string.Format(StringLookup.Get(27826), selectedCertificate.ToString());
				signer.Location = selectedCertificate.Location;
				signer.Contact = SupportHelpers.SettingFour;
				signer.SignatureDescription = VGCACrypto.PdfSigner.GetDefaultDescription(selectedCertificate.X509, signatureProfile.ShowLabel, signatureProfile.ShowEmail, signatureProfile.ShowOrg, signatureProfile.ShowDate);

				// Mode 0 selects a rendering mode without an image, the Numbers value selects a
				// second mode, and every other Mode selects a third; the last two also attach the
				// signature image.
				int mode = signatureProfile.Mode;
				if (mode == 0)
				{
					signer.RenderingMode = (iText.Signatures.PdfSignatureAppearance.RenderingMode)Numbers.GetInt(29592);
				}
				else if (mode == Numbers.GetInt(29588))
				{
					signer.RenderingMode = (iText.Signatures.PdfSignatureAppearance.RenderingMode)Numbers.GetInt(29596);
					signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(signatureBitmap);
				}
				else
				{
					signer.RenderingMode = (iText.Signatures.PdfSignatureAppearance.RenderingMode)Numbers.GetInt(29600);
					signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(signatureBitmap);
				}
				signer.DescriptionFontSize = signatureProfile.FontSize;
				signer.RSAPSSMode = cryptoConfig.IsPss;
				// UsedCAdES chooses between two iText CryptoStandard values taken from Numbers.
				if (cryptoConfig.UsedCAdES)
				{
					signer.Standard = (iText.Signatures.PdfSigner.CryptoStandard)Numbers.GetInt(29604);
				}
				else
				{
					signer.Standard = (iText.Signatures.PdfSigner.CryptoStandard)Numbers.GetInt(29608);
				}

				// A TSA client is created only when UsedTsa is set, with no user name or password,
				// a token size estimate from Numbers, and a digest algorithm name from a lookup;
				// otherwise null is passed to Sign.
				iText.Signatures.TSAClientBouncyCastle tsaClient = null;
				if (cryptoConfig.UsedTsa)
				{
					tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, Numbers.GetInt(29612), StringLookup.Get(3348));
				}
				// Both offsets use integer division of SignatureHeight, which drops any remainder
				// before the subtraction from the stored position.
				int x = positionX - signatureProfile.SignatureHeight / Numbers.GetInt(29616);
				int y = positionY - signatureProfile.SignatureHeight / Numbers.GetInt(29620);
				signer.Sign(pageNumber, x, y, signatureProfile.SignatureWidth, signatureProfile.SignatureHeight, tsaClient, null);
			}
			catch (Exception ex)
			{
				// Every failure is rethrown with a lookup-formatted message, and the original
				// exception is kept as InnerException.
				throw new Exception(string.Format(StringLookup.Get(28102), ex.Message), ex);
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
		/// Each failed check writes a message to the status label and stops. The profile is
		/// captured before the certificate checks, and certificateValid is checked last because it
		/// depends on a check that has already finished.
		/// </summary>
		private void signButton_Click(object sender, EventArgs e)
		{
			Application.DoEvents();
			statusMessage = "";
			if (certificateCheckWorker.IsBusy)
			{
				statusLabel.Text = StringLookup.Get(32299);
				return;
			}
			if (signWorker.IsBusy)
			{
				statusLabel.Text = StringLookup.Get(32404);
				return;
			}
			if (profileComboBox.Items.Count <= Numbers.GetInt(29624))
			{
				statusLabel.Text = StringLookup.Get(34322);
				return;
			}
			if (profileComboBox.SelectedItem == null)
			{
				statusLabel.Text = StringLookup.Get(34474);
				return;
			}
			signatureProfile = profileComboBox.SelectedItem as ObsaNor.Crypto.SignatureProfile;
			if (certificateComboBox.Items.Count <= Numbers.GetInt(29628))
			{
				statusLabel.Text = StringLookup.Get(30273);
				return;
			}
			if (certificateComboBox.SelectedItem == null)
			{
				statusLabel.Text = StringLookup.Get(30342);
				return;
			}
			if (!certificateValid)
			{
				statusMessage = StringLookup.Get(32497);
				statusLabel.Text = StringLookup.Get(30447);
				return;
			}
			StartSigning();
		}

		/// <summary>
		/// An error message already in statusMessage is kept; the default lookup text is used only
		/// when it is empty.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(statusMessage))
			{
				statusMessage = StringLookup.Get(8419);
			}
			Close();
		}

		/// <summary>
		/// Disposes the preview image and deletes the temp image files. An exception stops the loop
		/// and is swallowed, so any files after it are left on disk.
		/// </summary>
		private void SignDocumentForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				signatureImagePictureBox.Image.Dispose();
				foreach (string file in tempFiles)
				{
					File.Delete(file);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Reloading on every drop-down picks up certificates added to the store while the form is
		/// open.
		/// </summary>
		private void certificateComboBox_DropDown(object sender, EventArgs e)
		{
			LoadCertificates();
		}

		/// <summary>
		/// The profile combo is cleared and refilled without selecting an item, so signButton_Click
		/// reports that no profile is selected until the user picks one; certificates are not
		/// reloaded.
		/// </summary>
		private void configButton_Click(object sender, EventArgs e)
		{
			ObsaNor.Crypto.FormConfig configForm = new ObsaNor.Crypto.FormConfig();
			configForm.ShowDialog(this);
			cryptoConfig = new VELTARA.Config.CryptoConfig();
			LoadProfiles();
		}

		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfSigning.SignDocumentForm));
			this.certificateGroupBox = new System.Windows.Forms.GroupBox();
			this.statusPictureBox = new System.Windows.Forms.PictureBox();
			this.certificateComboBox = new System.Windows.Forms.ComboBox();
			this.signatureInfoGroupBox = new System.Windows.Forms.GroupBox();
			this.previewBackPanel = new System.Windows.Forms.Panel();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.signatureImagePictureBox = new System.Windows.Forms.PictureBox();
			this.signatureTextLabel = new System.Windows.Forms.Label();
			this.profileComboBox = new System.Windows.Forms.ComboBox();
			this.signButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.configButton = new System.Windows.Forms.Button();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.logoPictureBox = new System.Windows.Forms.PictureBox();
			this.titleLabel = new System.Windows.Forms.Label();
			this.signatureTypeGroupBox = new System.Windows.Forms.GroupBox();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.expiryWarningLabel = new System.Windows.Forms.Label();
			this.certificateGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).BeginInit();
			this.signatureInfoGroupBox.SuspendLayout();
			this.previewBackPanel.SuspendLayout();
			this.previewPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.signatureImagePictureBox)).BeginInit();
			this.headerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
			this.signatureTypeGroupBox.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// certificateGroupBox
			// 
			this.certificateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.certificateGroupBox.Controls.Add(this.expiryWarningLabel);
			this.certificateGroupBox.Controls.Add(this.statusPictureBox);
			this.certificateGroupBox.Controls.Add(this.certificateComboBox);
			this.certificateGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.certificateGroupBox.Location = new System.Drawing.Point(14, 21);
			this.certificateGroupBox.Name = "groupBox1";
			this.certificateGroupBox.Size = new System.Drawing.Size(474, 68);
			this.certificateGroupBox.TabIndex = 0;
			this.certificateGroupBox.TabStop = false;
			this.certificateGroupBox.Text = "Chọn chứng thư";
			// 
			// statusPictureBox
			// 
			this.statusPictureBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.statusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
			this.statusPictureBox.Location = new System.Drawing.Point(203, 16);
			this.statusPictureBox.Name = "pictureBox1";
			this.statusPictureBox.Size = new System.Drawing.Size(36, 32);
			this.statusPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.statusPictureBox.TabIndex = 5;
			this.statusPictureBox.TabStop = false;
			this.toolTip.SetToolTip(this.statusPictureBox, "Thông tin trả ra");
			// 
			// certificateComboBox
			// 
			this.certificateComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.certificateComboBox.BackColor = System.Drawing.SystemColors.Control;
			this.certificateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.certificateComboBox.FormattingEnabled = true;
			this.certificateComboBox.Location = new System.Drawing.Point(8, 19);
			this.certificateComboBox.Name = "comboBox1";
			this.certificateComboBox.Size = new System.Drawing.Size(456, 21);
			this.certificateComboBox.TabIndex = 4;
			this.certificateComboBox.DropDown += new System.EventHandler(this.certificateComboBox_DropDown);
			this.certificateComboBox.SelectedIndexChanged += new System.EventHandler(this.certificateComboBox_SelectedIndexChanged);
			// 
			// signatureInfoGroupBox
			// 
			this.signatureInfoGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.signatureInfoGroupBox.Controls.Add(this.previewBackPanel);
			this.signatureInfoGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.signatureInfoGroupBox.Location = new System.Drawing.Point(6, 40);
			this.signatureInfoGroupBox.Name = "groupBox2";
			this.signatureInfoGroupBox.Size = new System.Drawing.Size(462, 304);
			this.signatureInfoGroupBox.TabIndex = 5;
			this.signatureInfoGroupBox.TabStop = false;
			this.signatureInfoGroupBox.Text = "Thông tin ở chữ ký";
			// 
			// previewBackPanel
			// 
			this.previewBackPanel.BackColor = System.Drawing.Color.White;
			this.previewBackPanel.Controls.Add(this.previewPanel);
			this.previewBackPanel.Location = new System.Drawing.Point(159, 16);
			this.previewBackPanel.Name = "panel3";
			this.previewBackPanel.Size = new System.Drawing.Size(291, 248);
			this.previewBackPanel.TabIndex = 0;
			// 
			// previewPanel
			// 
			this.previewPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.previewPanel.Controls.Add(this.signatureImagePictureBox);
			this.previewPanel.Controls.Add(this.signatureTextLabel);
			this.previewPanel.Location = new System.Drawing.Point(56, 16);
			this.previewPanel.Name = "panel1";
			this.previewPanel.Size = new System.Drawing.Size(199, 103);
			this.previewPanel.TabIndex = 3;
			// 
			// signatureImagePictureBox
			// 
			this.signatureImagePictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.signatureImagePictureBox.Image = ObsaNor.Properties.Resources.quoc_huy_vietnam;
			this.signatureImagePictureBox.Location = new System.Drawing.Point(216, 64);
			this.signatureImagePictureBox.Name = "pictureBox3";
			this.signatureImagePictureBox.Size = new System.Drawing.Size(64, 24);
			this.signatureImagePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.signatureImagePictureBox.TabIndex = 5;
			this.signatureImagePictureBox.TabStop = false;
			// 
			// signatureTextLabel
			// 
			this.signatureTextLabel.Font = new System.Drawing.Font("Courier", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.signatureTextLabel.Location = new System.Drawing.Point(48, 24);
			this.signatureTextLabel.Name = "label3";
			this.signatureTextLabel.Size = new System.Drawing.Size(96, 16);
			this.signatureTextLabel.TabIndex = 4;
			this.signatureTextLabel.Text = "Signature";
			this.signatureTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// profileComboBox
			// 
			this.profileComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.profileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.profileComboBox.Font = new System.Drawing.Font("Courier New", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.profileComboBox.FormattingEnabled = true;
			this.profileComboBox.Location = new System.Drawing.Point(8, 19);
			this.profileComboBox.Name = "comboBox2";
			this.profileComboBox.Size = new System.Drawing.Size(145, 18);
			this.profileComboBox.TabIndex = 2;
			this.profileComboBox.SelectedIndexChanged += new System.EventHandler(this.profileComboBox_SelectedIndexChanged);
			// 
			// signButton
			// 
			this.signButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.signButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.signButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.signButton.Location = new System.Drawing.Point(109, 487);
			this.signButton.Name = "button3";
			this.signButton.Size = new System.Drawing.Size(72, 24);
			this.signButton.TabIndex = 3;
			this.signButton.Text = "Ký";
			this.signButton.UseVisualStyleBackColor = true;
			this.signButton.Click += new System.EventHandler(this.signButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.cancelButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cancelButton.Location = new System.Drawing.Point(201, 487);
			this.cancelButton.Name = "button4";
			this.cancelButton.Size = new System.Drawing.Size(72, 24);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Hủy ";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// toolTip
			// 
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			// 
			// configButton
			// 
			this.configButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.configButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.configButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.configButton.Location = new System.Drawing.Point(473, 487);
			this.configButton.Name = "button5";
			this.configButton.Size = new System.Drawing.Size(96, 24);
			this.configButton.TabIndex = 6;
			this.configButton.Text = "Cấu hình";
			this.configButton.UseVisualStyleBackColor = true;
			this.configButton.Click += new System.EventHandler(this.configButton_Click);
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.headerPanel.Controls.Add(this.logoPictureBox);
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "panel2";
			this.headerPanel.Size = new System.Drawing.Size(581, 48);
			this.headerPanel.TabIndex = 1;
			// 
			// logoPictureBox
			// 
			this.logoPictureBox.Image = ObsaNor.Properties.Resources.vgca;
			this.logoPictureBox.Location = new System.Drawing.Point(24, 7);
			this.logoPictureBox.Name = "pictureBox2";
			this.logoPictureBox.Size = new System.Drawing.Size(32, 33);
			this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.logoPictureBox.TabIndex = 2;
			this.logoPictureBox.TabStop = false;
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.titleLabel.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.titleLabel.ForeColor = System.Drawing.Color.MidnightBlue;
			this.titleLabel.Location = new System.Drawing.Point(77, 15);
			this.titleLabel.Name = "label1";
			this.titleLabel.Size = new System.Drawing.Size(182, 19);
			this.titleLabel.TabIndex = 3;
			this.titleLabel.Text = "Ký số bằng ngôn ngữ C#";
			// 
			// signatureTypeGroupBox
			// 
			this.signatureTypeGroupBox.Controls.Add(this.profileComboBox);
			this.signatureTypeGroupBox.Controls.Add(this.signatureInfoGroupBox);
			this.signatureTypeGroupBox.Location = new System.Drawing.Point(0, 104);
			this.signatureTypeGroupBox.Name = "groupBox3";
			this.signatureTypeGroupBox.Size = new System.Drawing.Size(476, 352);
			this.signatureTypeGroupBox.TabIndex = 7;
			this.signatureTypeGroupBox.TabStop = false;
			this.signatureTypeGroupBox.Text = "Kiểu chữ ký";
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
			this.statusStrip.Location = new System.Drawing.Point(0, 520);
			this.statusStrip.Name = "statusStrip1";
			this.statusStrip.Size = new System.Drawing.Size(581, 22);
			this.statusStrip.TabIndex = 8;
			this.statusStrip.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "toolStripStatusLabel1";
			this.statusLabel.Size = new System.Drawing.Size(113, 17);
			this.statusLabel.Text = "toolStripStatusLabel1";
			// 
			// expiryWarningLabel
			// 
			this.expiryWarningLabel.AutoSize = true;
			this.expiryWarningLabel.Location = new System.Drawing.Point(9, 40);
			this.expiryWarningLabel.Name = "label4";
			this.expiryWarningLabel.Size = new System.Drawing.Size(35, 13);
			this.expiryWarningLabel.TabIndex = 6;
			// 
			// SignDocumentForm
			// 
			this.AcceptButton = this.signButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(581, 542);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.signatureTypeGroupBox);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.configButton);
			this.Controls.Add(this.signButton);
			this.Controls.Add(this.certificateGroupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(591, 567);
			this.Name = "DigitalSignForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Chữ ký số";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SignDocumentForm_FormClosing);
			this.Shown += new System.EventHandler(this.SignDocumentForm_Shown);
			this.certificateGroupBox.ResumeLayout(false);
			this.certificateGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusPictureBox)).EndInit();
			this.signatureInfoGroupBox.ResumeLayout(false);
			this.previewBackPanel.ResumeLayout(false);
			this.previewPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.signatureImagePictureBox)).EndInit();
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
			this.signatureTypeGroupBox.ResumeLayout(false);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);			
			this.PerformLayout();
		}
		private System.Windows.Forms.GroupBox certificateGroupBox;
		private System.Windows.Forms.ComboBox certificateComboBox;
		private System.Windows.Forms.Button signButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Shows the loading image during a check and the ok or alert image afterwards; its tooltip
		/// carries the checker's message.
		/// </summary>
		private System.Windows.Forms.PictureBox statusPictureBox;
		private System.Windows.Forms.PictureBox signatureImagePictureBox;
		private System.Windows.Forms.GroupBox signatureInfoGroupBox;
		/// <summary>
		/// ShowPreview fills this label and sets its font and docking for each profile.
		/// </summary>
		private System.Windows.Forms.Label signatureTextLabel;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel previewPanel;
		private System.Windows.Forms.ComboBox profileComboBox;
		private System.Windows.Forms.Button configButton;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Panel previewBackPanel;
		private System.Windows.Forms.GroupBox signatureTypeGroupBox;
		private System.Windows.Forms.StatusStrip statusStrip;
		/// <summary>
		/// Shows messages from both workers and from the checks in signButton_Click.
		/// </summary>
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.PictureBox logoPictureBox;
		/// <summary>
		/// Cleared on every check result and filled with a yellow warning only when the certificate
		/// is close to its NotAfter date.
		/// </summary>
		private System.Windows.Forms.Label expiryWarningLabel;
		#pragma warning restore 1591
	}
}
