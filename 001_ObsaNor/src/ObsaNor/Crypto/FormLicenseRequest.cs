/*
 * Collects a product key and a non-repudiation certificate from the current user's personal store,
 * checks that certificate offline on a background worker, then builds a signed license request
 * string. Selecting a certificate fills the detail labels and starts ValidateCASigningStatus. The
 * worker's three handlers are attached for each run and detached when it completes, and the
 * progress handler sets blSoftwareCertValid, which GenerateLicenseRequest requires. The request
 * button checks the product key first, then GenerateLicenseRequest signs JSON license terms as
 * PKCS#7, stores the text in LicenseRequest and sets DialogResult to OK on success.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

using AppSoftware.LicenceEngine.Common;
using AppSoftware.LicenceEngine.KeyVerification;

using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;

using Newtonsoft.Json;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using VGCACrypto;

namespace ObsaNor.Crypto
{
	public class FormLicenseRequest : Form
	{
		// Bien dinh nghia
		private bool blSoftwareCertValid = false;
		/// <summary>
		/// Certificate currently chosen in the combo box. SelectedIndexChanged sets it, an emptied
		/// combo text clears it to null, and both the worker thread and GenerateLicenseRequest read
		/// it.
		/// </summary>
		private CertInfo objSoftwareCert;
		/// <summary>
		/// Inserted verbatim into the key element of the request string.
		/// </summary>
		private string cstrLicensing = "<LICENSING_KEY>";
		/// <summary>
		/// Inserted verbatim into the message element of the request string.
		/// </summary>
		private string cstrLicensingPub = "<LICENSING_PUBLIC_KEY>";
		/// <summary>
		/// One worker is reused for every validation run; ValidateCASigningStatus() attaches its
		/// handlers and the completion handler removes them.
		/// </summary>
		private BackgroundWorker objBackgroundWorker = new BackgroundWorker();
		/// <summary>
		/// Exclusive upper bound for the random index into numKeys and the count passed to
		/// CheckKey; it equals the five entries built in the constructor.
		/// </summary>
		private int numKeyNo = 5;
		private KeyByteSet[] numKeys;

		private PkvKeyCheck objPkvKeyChecker = new PkvKeyCheck();
		private IContainer components = null;
		private Panel pnlContent;
		private Panel pnlTitle;
		private Label lblLicenseRequest;
		private Button btnClose;
		private Button btnRequestLicense;
		private GroupBox groupBox1;
		private GroupBox groupBox3;
		private Label lblSubjectDN;
		private Label lblValidTo;
		private Label lblIssuerDN;
		private Label lblSubjectCN;
		private LinkLabel lblCertificateInfo;
		private PictureBox picCASigningCertValidation;
		private ToolTip ttipMain;
		private ComboBox cboUserCertificateList;
		private Panel pnlMessage;
		private Label lblMessage;
		private GroupBox groupBox2;
		private Label lblDescription;
		private TextBox txtProductKey;
		/// <summary>
		/// The combo box stays disabled here; only ValidateCASigningStatus_Completed re-enables it.
		/// </summary>
		public FormLicenseRequest()
		{
			InitializeComponent();
			objBackgroundWorker.WorkerReportsProgress = true;
			objBackgroundWorker.WorkerSupportsCancellation = true;
			cboUserCertificateList.Enabled = false;
			this.Text = string.Format(VGCA.CMS.ConstantTexts.LicenseRequestForm_RequestNewLicense, VGCA.CMS.AppSettings.AppName);
			// Five numbered key byte sets; BtnRequestLicense_Click picks two of them at random for
			// each key check.
			numKeys = new KeyByteSet[5]
			{
			new KeyByteSet(1, 132, 78, 234),
			new KeyByteSet(2, 45, 215, 176),
			new KeyByteSet(3, 243, 37, 119),
			new KeyByteSet(4, 12, 146, 9),
			new KeyByteSet(5, 163, 5, 206)
			};
		}

		/// <summary>
		/// Thong tin mo ta
		/// </summary>
		public string ErrorDescription
		{
			get { return errorDes; }
		}
		/// <summary>
		/// Reset to empty at the start of every GenerateLicenseRequest call.
		/// </summary>
		private string errorDes = "";

		/// <summary>
		/// Noi dung request
		/// </summary>
		public string LicenseRequest
		{
			get { return licenseRequest; }
		}
		/// <summary>
		/// Empty until GenerateLicenseRequest succeeds, and reset to empty at the start of each
		/// attempt, so a failed attempt leaves it empty.
		/// </summary>
		private string licenseRequest = "";

		#region Phuong thuc

		/// <summary>
		/// Kiem tra chung thu so
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValidateCASigningStatus(object sender, DoWorkEventArgs e)
		{
			// Cancellation is checked only once, before the check starts. The progress value 0
			// reported here is ignored, because UpdateCASigningStatus only acts on 100.
			if (objBackgroundWorker.CancellationPending)
			{
				e.Cancel = true;
				objBackgroundWorker.ReportProgress(0, VGCA.CMS.ConstantTexts.LicenseRequestForm_Cancelled);
				return;
			}

			try
			{
				// A missing certificate becomes an exception, which is reported through the catch
				// below like any other failure.
				if (objSoftwareCert == null)
					throw new Exception(VGCA.CMS.ConstantTexts.Error_CertNotFound);

				// The check uses the current time with online, OCSP and extra CRL sources switched
				// off, so its result comes only from locally available data.
				CertChecker objChecker = new CertChecker(objSoftwareCert.X509, DateTime.Now, true, false, null)
				{
					OnlineCheckingAllowed = false,
					CheckingViaOcsp = false,
					AdditionalCRLs = null
				};
				int result = objChecker.Check();

				// Every listed code except Success throws, including BinaryVerificationPass, so
				// each one shows up as an invalid certificate. An unlisted code reports 100 with
				// no state, which the progress handler treats as an unknown but usable status.
				switch (result)
				{
					case (int)VGCA.CMS.SignatureValidationCodes.AdditionalCertAuthorityFound:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_AdditionalCertAuthorityFound);

					case (int)VGCA.CMS.SignatureValidationCodes.BinaryVerificationFail:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_BinaryVerificationFail);

					case (int)VGCA.CMS.SignatureValidationCodes.BinaryVerificationPass:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_BinaryVerificationPass);

					case (int)VGCA.CMS.SignatureValidationCodes.CertificateAuthorityFound:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_CertificateAuthorityFound);

					case (int)VGCA.CMS.SignatureValidationCodes.CertJustExpired:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_CertJustExpired);

					case (int)VGCA.CMS.SignatureValidationCodes.ChecksumComputationFailed:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_ChecksumComputationFailed);

					case (int)VGCA.CMS.SignatureValidationCodes.CheckSumVerificationFail:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_CheckSumVerificationFail);

					case (int)VGCA.CMS.SignatureValidationCodes.CRLNotDue:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_CRLNotDue);

					case (int)VGCA.CMS.SignatureValidationCodes.Fail:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_VerifyFailed);

					case (int)VGCA.CMS.SignatureValidationCodes.OcspReferenceHandlerNotFound:
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_OcspReferenceHandlerNotFound);

					case (int)VGCA.CMS.SignatureValidationCodes.Success:
						objBackgroundWorker.ReportProgress(100, VGCA.CMS.ConstantTexts.CASigningCertValidation_Success);
						break;

					default:
						objBackgroundWorker.ReportProgress(100);
						break;
				}
			}
			catch (Exception exp)
			{
				// The exception is passed as the progress state rather than rethrown, so the
				// completed handler never sees an error; the UI reacts only through
				// UpdateCASigningStatus.
				objBackgroundWorker.ReportProgress(100, exp);
			}
		}

		/// <summary>
		/// Capnhat ket qua kiem tra chung thu
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateCASigningStatus(object sender, ProgressChangedEventArgs e)
		{
			// Runs on the UI thread. The type of UserState chooses the outcome: null or a string
			// enables the request button and marks the certificate valid, and an Exception paints
			// the status red, disables the button and marks the certificate invalid.
			if (e.ProgressPercentage == 100)
			{
				if (e.UserState == null)
				{
					lblMessage.Text = VGCA.CMS.ConstantTexts.CASigningCertValidation_CertStatus + VGCA.CMS.ConstantTexts.CASigningCertValidation_Unknown;
					lblMessage.ForeColor = Color.Black;

					ttipMain.SetToolTip(picCASigningCertValidation, VGCA.CMS.ConstantTexts.TipOfTips_TakeNote);
					ttipMain.ToolTipIcon = ToolTipIcon.Info;

					btnRequestLicense.Enabled = true;

					lblDescription.Text = VGCA.CMS.ConstantTexts.LicenseRequestForm_RequestLicenseKeyAnnouce1;
					this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.ok16;
					btnRequestLicense.Enabled = true;

					blSoftwareCertValid = true;
				}
				else if (e.UserState is string)
				{
					lblMessage.Text = VGCA.CMS.ConstantTexts.CASigningCertValidation_CertStatus + e.UserState.ToString();
					lblMessage.ForeColor = Color.Black;

					ttipMain.SetToolTip(picCASigningCertValidation, e.UserState.ToString());
					ttipMain.ToolTipIcon = ToolTipIcon.Info;

					btnRequestLicense.Enabled = true;

					lblDescription.Text = e.UserState.ToString();
					this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.ok16;
					btnRequestLicense.Enabled = true;

					blSoftwareCertValid = true;
				}
				else if (e.UserState is Exception)
				{
					Exception exp = e.UserState as Exception;

					lblMessage.Text = VGCA.CMS.ConstantTexts.CASigningCertValidation_CertStatus + exp.Message;
					lblMessage.ForeColor = Color.Red;

					ttipMain.SetToolTip(picCASigningCertValidation, exp.Message);
					ttipMain.ToolTipIcon = ToolTipIcon.Warning;

					btnRequestLicense.Enabled = false;

					lblDescription.Text = VGCA.CMS.ConstantTexts.CASigningCertValidation_InvalidCertInformation + exp.Message;
					ttipMain.SetToolTip(lblDescription, lblDescription.Text);
					ttipMain.ToolTipIcon = ToolTipIcon.Warning;

					this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.alert2;
					blSoftwareCertValid = false;
				}
			}
		}

		/// <summary>
		/// Worker RunWorkerCompleted
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValidateCASigningStatus_Completed(object sender, RunWorkerCompletedEventArgs e)
		{
			// The three handlers are removed so the next ValidateCASigningStatus() call does not
			// attach them a second time, which would run each handler twice per run.
			cboUserCertificateList.Enabled = true;

			objBackgroundWorker.DoWork -= new DoWorkEventHandler(ValidateCASigningStatus);
			objBackgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(UpdateCASigningStatus);
			objBackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(ValidateCASigningStatus_Completed);

			// With exactly one certificate listed, the request is sent automatically. If no
			// product key has been typed yet, this shows the missing-key message box right after
			// validation.
			if (cboUserCertificateList.Items.Count == 1)
			{
				BtnRequestLicense_Click(null, null);
			}
		}

		/// <summary>
		/// Kiem tra CA
		/// </summary>
		private void ValidateCASigningStatus()
		{
			// A selection made while a run is in progress updates objSoftwareCert but is not
			// validated again.
			if (objBackgroundWorker.IsBusy)
				return;

			Application.DoEvents();
			// The handlers must be attached before RunWorkerAsync so that the first progress
			// report has a listener.
			objBackgroundWorker.DoWork += new DoWorkEventHandler(ValidateCASigningStatus);
			objBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(UpdateCASigningStatus);
			objBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ValidateCASigningStatus_Completed);
			objBackgroundWorker.RunWorkerAsync();

			// Progress and completion events are posted to the UI thread, so they run only after
			// these lines have set the loading state.
			this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.loading2;
			lblDescription.Text = VGCA.CMS.ConstantTexts.CASigningCertValidation_VerifyingWithLicensingServer;
			btnRequestLicense.Enabled = false;
			cboUserCertificateList.Enabled = false;
		}

		/// <summary>
		/// Liet ke cac chung thu
		/// </summary>
		private void EnumerateCumtomCerts()
		{
			// The list is rebuilt on every call (when the form is shown and on each drop-down), so
			// certificates added to the store while the form is open do appear.
			cboUserCertificateList.Items.Clear();
			X509Store objStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			objStore.Open(OpenFlags.ReadOnly);

			X509Certificate2Enumerator objEnumCert = objStore.Certificates.GetEnumerator();

			while (objEnumCert.MoveNext())
			{
				CertInfo objNewCert = new CertInfo(objEnumCert.Current);
				// Only certificates whose key usage includes NonRepudiation are offered.
				if ((objNewCert.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
				{
					int id = cboUserCertificateList.Items.Add(objNewCert);
				}
			}

			objStore.Close();
		}

		/// <summary>
		/// Xem thong tin chung thu
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LblCertificateInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				if (objSoftwareCert != null)
				{
					// Shows the standard Windows certificate dialog, owned by this form; any
					// failure is ignored.
					System.Security.Cryptography.X509Certificates.X509Certificate2UI.DisplayCertificate(objSoftwareCert.X509, this.Handle);
				}
			}
			catch { }
		}

		/// <summary>
		/// Lua chon chung thu tu danh sach
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CboUserCertificateList_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cboUserCertificateList.SelectedItem == null)
				return;

			lblSubjectCN.Visible = true;
			lblIssuerDN.Visible = true;
			lblValidTo.Visible = true;
			lblCertificateInfo.Visible = true;
			lblMessage.Visible = true;
			// lblSubjectDN fills the group box, so it is hidden to reveal the detail labels
			// underneath.
			lblSubjectDN.Visible = false;

			// Every item in the list is a CertInfo, so this cast yields the selected certificate.
			objSoftwareCert = cboUserCertificateList.SelectedItem as CertInfo;
			lblIssuerDN.Text = string.Format(VGCA.CMS.ConstantTexts.CertificateInfo_Issuer, objSoftwareCert.IssuerName);
			lblSubjectCN.Text = string.Format(VGCA.CMS.ConstantTexts.SubjectName, objSoftwareCert.ToString());

			lblValidTo.Text = string.Format(VGCA.CMS.ConstantTexts.CertificateInfo_Validity,
										objSoftwareCert.X509.NotBefore.ToString(VGCA.CMS.ConstantTexts.DateTimeFormat),
										objSoftwareCert.X509.NotAfter.ToString(VGCA.CMS.ConstantTexts.DateTimeFormat));

			this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.loading2;
			ValidateCASigningStatus();
		}

		/// <summary>
		/// Chung thu bi thay doi
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CboUserCertificateList_TextChanged(object sender, EventArgs e)
		{
			// An empty combo text drops the selected certificate and shows the no-certificate
			// warning.
			if (string.IsNullOrEmpty(cboUserCertificateList.Text))
			{
				objSoftwareCert = null;
				this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.alert2;
				ttipMain.SetToolTip(picCASigningCertValidation, VGCA.CMS.ConstantTexts.Error_NoCertificateFoundInCSP);
				ttipMain.ToolTipIcon = ToolTipIcon.Warning;

				lblDescription.Text = VGCA.CMS.ConstantTexts.Error_NoCertificateFoundInCSP;
			}
		}

		/// <summary>
		/// Event Dropdown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CboUserCertificateList_DropDown(object sender, EventArgs e)
		{
			EnumerateCumtomCerts();
		}

		/// <summary>
		/// Sukien dong form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Sukien nut yeu cau cap license
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BtnRequestLicense_Click(object sender, EventArgs e)
		{
			// The key is trimmed here and again for each check below.
			if (string.IsNullOrEmpty(txtProductKey.Text.Trim()))
			{
				DialogResult blk = MessageBox.Show(VGCA.CMS.ConstantTexts.Error_NoKeyEntered, VGCA.CMS.ConstantTexts.Error_PleaseSelectAnotherCertificate, MessageBoxButtons.OK,
												MessageBoxIcon.Exclamation);
				return;
			}

			// Random.Next(0, 5) returns an index from 0 to 4, so each pick is one of the five
			// entries, and both picks can be the same entry. Copies are passed to the checker
			// rather than the array elements themselves.
			KeyByteSet phr = numKeys[new Random().Next(0, numKeyNo)];
			KeyByteSet pkr = numKeys[new Random().Next(0, numKeyNo)];
			KeyByteSet phrObj = new KeyByteSet(phr.KeyByteNo, phr.KeyByteA, phr.KeyByteB, phr.KeyByteC);
			KeyByteSet pkrObj = new KeyByteSet(pkr.KeyByteNo, pkr.KeyByteA, pkr.KeyByteB, pkr.KeyByteC);
			// The checksum check runs first with the array length (5). After that, any CheckKey
			// result other than 0 rejects the key.
			bool chkSumOK = objPkvKeyChecker.CheckKeyChecksum(txtProductKey.Text.Trim(), numKeys.Length);
			if (!chkSumOK || objPkvKeyChecker.CheckKey(txtProductKey.Text.Trim(), new KeyByteSet[] { phrObj, pkrObj }, numKeyNo, null) != 0)
			{
				DialogResult blk = MessageBox.Show(VGCA.CMS.ConstantTexts.Error_IncorrectKeyCode, VGCA.CMS.ConstantTexts.Error_PleaseSelectAnotherCertificate, MessageBoxButtons.OK,
									MessageBoxIcon.Exclamation);
				return;
			}

			GenerateLicenseRequest();
		}

		#endregion Phuong thuc

		private void FormLicenseRequest_Shown(object sender, EventArgs e)
		{
			// Selecting index 0 raises SelectedIndexChanged, which starts validation without any
			// user action.
			EnumerateCumtomCerts();
			if (cboUserCertificateList.Items.Count > 0)
			{
				cboUserCertificateList.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Sinh noi dung license request
		/// </summary>
		/// <returns></returns>
		private void GenerateLicenseRequest()
		{
			// A request is refused while a validation run is still going, because
			// blSoftwareCertValid may not be current yet.
			if (objBackgroundWorker.IsBusy)
			{
				lblDescription.Text = VGCA.CMS.ConstantTexts.LicenseRequestForm_PleaseWaitForVerifingCASigningCert;
				return;
			}

			// The button is disabled for the attempt; the finally block always re-enables it.
			btnRequestLicense.Enabled = false;
			errorDes = "";
			licenseRequest = "";

			try
			{
				this.Cursor = Cursors.WaitCursor;
				lblDescription.Text = VGCA.CMS.ConstantTexts.LicenseRequestForm_GeneratingLicenseServer;

				// Only a validation result of null or a string has set this flag.
				if (!blSoftwareCertValid)
					throw new Exception(VGCA.CMS.ConstantTexts.Error_CASigningCertInvalid);

				// Tao noi dung FreeLicense
				try
				{
					// Terms cover thirty days from now; for example, a request made at 09:00 on
					// day D ends at 09:00 on day D+30.
					LicenseTerms objTerms = new LicenseTerms()
					{
						UserName = VGCA.CMS.AppSettings.CompanyName,
						ProductID = FingerPrint.Value(),
						ProductKey = txtProductKey.Text.Trim(),
						StartDate = DateTime.Now,
						EndDate = DateTime.Now.AddDays(30),
					};

					// Ky du lieu bang chung thu
					X509CertificateParser objParser = new X509CertificateParser();
					// The certificate's raw DER is reparsed with BouncyCastle into a one-element
					// chain for the PKCS#7 builder.
					Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[] { objParser.ReadCertificate(objSoftwareCert.X509.RawData) };
					IExternalSignature objSignature = null;

					// Xac dinh loai ma hoa
					if (objSoftwareCert.X509.PublicKey.Oid.Value == VGCA.CMS.ConstantTexts.RSA_Signing)
					{
						objSignature = new X509Signature(objSoftwareCert.X509, "SHA-1");
					}
					else if (objSoftwareCert.X509.PublicKey.Oid.Value == VGCA.CMS.ConstantTexts.RSA_SigningPss)
					{
						objSignature = new X509PSSSignature(objSoftwareCert.X509, "SHA-1");
					}
					else if (objSoftwareCert.X509.PublicKey.Oid.Value == VGCA.CMS.ConstantTexts.ECC_Signing1)
					{
						objSignature = new ECDSA_Signature(objSoftwareCert.X509, "SHA-1");
					}
					else
					{
						throw new Exception(VGCA.CMS.ConstantTexts.Verification_BinaryVerificationFail);
					}

					string hashAlgorithm = objSignature.GetHashAlgorithm();
					PKCS7SignedData objSignedData = new PKCS7SignedData(null, chain, hashAlgorithm, false);
					IDigest message_digest = DigestUtilities.GetDigest(hashAlgorithm);
					// The digest covers the UTF-8 bytes of the JSON-serialised terms.
					byte[] msg = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(objTerms));
					byte[] hash = DigestAlgorithms.Digest(message_digest, msg, 0, msg.Length);

					DateTime now = DateTime.UtcNow;
					// The key signs these authenticated-attribute bytes, not msg. The same now
					// value is passed to GetEncodedPKCS7, so the attributes it rebuilds match the
					// ones that were signed.
					byte[] sh = objSignedData.getAuthenticatedAttributeBytes(hash, now, null, null);
					byte[] extSignature = objSignature.Sign(sh);
					objSignedData.SetExternalDigest(extSignature, null, objSignature.GetEncryptionAlgorithm());

					string stringToSign = Convert.ToBase64String(objSignedData.GetEncodedPKCS7(msg, hash, now, null, null, null));

					// The request string holds cstrLicensingPub as the message, the Base64 PKCS#7
					// as the signature and cstrLicensing as the key.
					licenseRequest = string.Format("<license-request><message>{0}</message><signature>{1}</signature><key>{2}</key></license-request>",
						cstrLicensingPub, stringToSign, cstrLicensing);
				}
				catch (Exception exp)
				{
					// The wrapper's message is what the outer catch displays; the inner exception
					// stays attached for logging.
					throw new Exception(VGCA.CMS.ConstantTexts.LicenseRequestForm_RequestLicenseKeyAnnouce1, exp);
				}

				lblDescription.Text = VGCA.CMS.ConstantTexts.LicenseRequestForm_ProcessSuccessfully;
				// Setting DialogResult on a form shown with ShowDialog closes it and returns OK to
				// the caller.
				DialogResult = DialogResult.OK;
			}
			catch (Exception exp)
			{
				// Every failure, including an invalid certificate, is shown here and passed to the
				// service logger.
				lblDescription.Text = string.Format(VGCA.CMS.ConstantTexts.LicenseRequestForm_LicenseServerUnavailable, exp.Message);
				ttipMain.SetToolTip(lblDescription, lblDescription.Text);
				ttipMain.ToolTipIcon = ToolTipIcon.Warning;
				PdfSigning.ServiceHelper.LogException(exp, true);
			}
			finally
			{
				this.Cursor = Cursors.Default;
				btnRequestLicense.Enabled = true;
			}
		}

		/// <summary>
		/// Disposes the designer container that owns the tooltip.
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
		/// Builds the layout and wires the event handlers. The request button starts disabled and
		/// is also the AcceptButton, so Enter triggers it, and the close button returns Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormLicenseRequest));
			this.pnlContent = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lblSubjectDN = new System.Windows.Forms.Label();
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblValidTo = new System.Windows.Forms.Label();
			this.lblIssuerDN = new System.Windows.Forms.Label();
			this.lblSubjectCN = new System.Windows.Forms.Label();
			this.lblCertificateInfo = new System.Windows.Forms.LinkLabel();
			this.picCASigningCertValidation = new System.Windows.Forms.PictureBox();
			this.cboUserCertificateList = new System.Windows.Forms.ComboBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnRequestLicense = new System.Windows.Forms.Button();
			this.pnlTitle = new System.Windows.Forms.Panel();
			this.lblLicenseRequest = new System.Windows.Forms.Label();
			this.pnlMessage = new System.Windows.Forms.Panel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.ttipMain = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtProductKey = new System.Windows.Forms.TextBox();
			this.pnlContent.SuspendLayout();
			this.pnlTitle.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picCASigningCertValidation)).BeginInit();
			this.pnlMessage.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			this.pnlContent.BackColor = System.Drawing.SystemColors.Control;
			this.pnlContent.Controls.Add(this.groupBox2);
			this.pnlContent.Controls.Add(this.pnlTitle);
			this.pnlContent.Controls.Add(this.btnClose);
			this.pnlContent.Controls.Add(this.btnRequestLicense);
			this.pnlContent.Controls.Add(this.groupBox1);
			this.pnlContent.Controls.Add(this.pnlMessage);
			this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContent.Location = new System.Drawing.Point(0, 0);
			this.pnlContent.Name = "pnlContent";
			this.pnlContent.Size = new System.Drawing.Size(587, 411);
			this.pnlContent.TabIndex = 0;
			this.pnlTitle.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.pnlTitle.Controls.Add(this.lblLicenseRequest);
			this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTitle.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.pnlTitle.Location = new System.Drawing.Point(0, 0);
			this.pnlTitle.Name = "pnlTitle";
			this.pnlTitle.Size = new System.Drawing.Size(587, 55);
			this.pnlTitle.TabIndex = 25;
			this.lblLicenseRequest.AutoSize = true;
			this.lblLicenseRequest.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.lblLicenseRequest.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lblLicenseRequest.Location = new System.Drawing.Point(12, 17);
			this.lblLicenseRequest.Name = "lblLicenseRequest";
			this.lblLicenseRequest.Size = new System.Drawing.Size(445, 20);
			this.lblLicenseRequest.TabIndex = 0;
			this.lblLicenseRequest.Text = "Vui lòng nhập mã kích hoạt, chọn chứng thư số và nhấn yêu cầu cấp License";
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClose.Location = new System.Drawing.Point(467, 332);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(88, 28);
			this.btnClose.TabIndex = 22;
			this.btnClose.Text = "Đóng lại";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.BtnClose_Click);
			this.btnRequestLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRequestLicense.Enabled = false;
			this.btnRequestLicense.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.btnRequestLicense.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnRequestLicense.Location = new System.Drawing.Point(220, 329);
			this.btnRequestLicense.Name = "btnRequestLicense";
			this.btnRequestLicense.Size = new System.Drawing.Size(132, 35);
			this.btnRequestLicense.TabIndex = 24;
			this.btnRequestLicense.Text = "Yêu cầu cấp License";
			this.btnRequestLicense.UseVisualStyleBackColor = true;
			this.btnRequestLicense.Click += new System.EventHandler(this.BtnRequestLicense_Click);
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Controls.Add(this.picCASigningCertValidation);
			this.groupBox1.Controls.Add(this.cboUserCertificateList);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(16, 148);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(539, 172);
			this.groupBox1.TabIndex = 21;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Chọn chứng thư số sử dụng";
			this.groupBox3.Controls.Add(this.lblSubjectDN);
			this.groupBox3.Controls.Add(this.lblMessage);
			this.groupBox3.Controls.Add(this.lblValidTo);
			this.groupBox3.Controls.Add(this.lblIssuerDN);
			this.groupBox3.Controls.Add(this.lblSubjectCN);
			this.groupBox3.Controls.Add(this.lblCertificateInfo);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox3.Location = new System.Drawing.Point(11, 56);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(480, 105);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Thông tin về chứng thư số";
			this.lblSubjectDN.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lblSubjectDN.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSubjectDN.Location = new System.Drawing.Point(3, 16);
			this.lblSubjectDN.Name = "lblSubjectDN";
			this.lblSubjectDN.Size = new System.Drawing.Size(474, 86);
			this.lblSubjectDN.TabIndex = 2;
			this.lblSubjectDN.Text = "Tran Van An";
			this.lblSubjectDN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblMessage.AutoEllipsis = true;
			this.lblMessage.Location = new System.Drawing.Point(12, 74);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(356, 13);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "Thời hạn hiệu lực từ ngày: ";
			this.lblValidTo.AutoSize = true;
			this.lblValidTo.Location = new System.Drawing.Point(12, 55);
			this.lblValidTo.Name = "lblValidTo";
			this.lblValidTo.Size = new System.Drawing.Size(156, 13);
			this.lblValidTo.TabIndex = 1;
			this.lblValidTo.Text = "Được cấp bởi: MOIT-ROOT CA";
			this.lblIssuerDN.AutoEllipsis = true;
			this.lblIssuerDN.Location = new System.Drawing.Point(13, 35);
			this.lblIssuerDN.Name = "lblIssuerDN";
			this.lblIssuerDN.Size = new System.Drawing.Size(355, 13);
			this.lblIssuerDN.TabIndex = 1;
			this.lblIssuerDN.Text = "Số sê-ri: xxxx";
			this.lblSubjectCN.AutoEllipsis = true;
			this.lblSubjectCN.Location = new System.Drawing.Point(13, 16);
			this.lblSubjectCN.Name = "lblSubjectCN";
			this.lblSubjectCN.Size = new System.Drawing.Size(304, 15);
			this.lblSubjectCN.TabIndex = 1;
			this.lblSubjectCN.Text = "Tên: xxx";
			this.lblCertificateInfo.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblCertificateInfo.AutoSize = true;
			this.lblCertificateInfo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblCertificateInfo.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblCertificateInfo.Location = new System.Drawing.Point(415, 16);
			this.lblCertificateInfo.Name = "lblCertificateInfo";
			this.lblCertificateInfo.Size = new System.Drawing.Size(48, 13);
			this.lblCertificateInfo.TabIndex = 0;
			this.lblCertificateInfo.TabStop = true;
			this.lblCertificateInfo.Text = "Chi tiết";
			this.lblCertificateInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblCertificateInfo_LinkClicked);
			this.picCASigningCertValidation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.picCASigningCertValidation.Image = ObsaNor.Properties.Resources.alert2;
			this.picCASigningCertValidation.Location = new System.Drawing.Point(498, 26);
			this.picCASigningCertValidation.Name = "picCASigningCertValidation";
			this.picCASigningCertValidation.Size = new System.Drawing.Size(24, 24);
			this.picCASigningCertValidation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picCASigningCertValidation.TabIndex = 2;
			this.picCASigningCertValidation.TabStop = false;
			this.ttipMain.SetToolTip(this.picCASigningCertValidation, "Chưa xác định");
			this.cboUserCertificateList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.cboUserCertificateList.BackColor = System.Drawing.SystemColors.Control;
			this.cboUserCertificateList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboUserCertificateList.FormattingEnabled = true;
			this.cboUserCertificateList.Location = new System.Drawing.Point(11, 29);
			this.cboUserCertificateList.Name = "cboUserCertificateList";
			this.cboUserCertificateList.Size = new System.Drawing.Size(481, 21);
			this.cboUserCertificateList.TabIndex = 0;
			this.cboUserCertificateList.DropDown += new System.EventHandler(this.CboUserCertificateList_DropDown);
			this.cboUserCertificateList.SelectedIndexChanged += new System.EventHandler(this.CboUserCertificateList_SelectedIndexChanged);
			this.cboUserCertificateList.TextChanged += new System.EventHandler(this.CboUserCertificateList_TextChanged);
			this.pnlMessage.BackColor = System.Drawing.SystemColors.Info;
			this.pnlMessage.Controls.Add(this.lblDescription);
			this.pnlMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlMessage.Location = new System.Drawing.Point(0, 382);
			this.pnlMessage.Name = "pnlMessage";
			this.pnlMessage.Size = new System.Drawing.Size(587, 29);
			this.pnlMessage.TabIndex = 26;
			this.lblDescription.AutoEllipsis = true;
			this.lblDescription.Location = new System.Drawing.Point(13, 8);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(373, 16);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Welcome to VGCA Signature Service!";
			this.ttipMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.groupBox2.Controls.Add(this.txtProductKey);
			this.groupBox2.Location = new System.Drawing.Point(16, 64);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(539, 78);
			this.groupBox2.TabIndex = 27;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Mã kích hoạt";
			this.txtProductKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtProductKey.Location = new System.Drawing.Point(11, 31);
			this.txtProductKey.Name = "txtProductKey";
			this.txtProductKey.Size = new System.Drawing.Size(511, 26);
			this.txtProductKey.TabIndex = 0;
			this.AcceptButton = this.btnRequestLicense;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlDark;
			this.ClientSize = new System.Drawing.Size(587, 411);
			this.Controls.Add(this.pnlContent);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseRequestForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Chọn CKS của Doanh nghiệp phần mềm";
			this.Shown += new System.EventHandler(this.FormLicenseRequest_Shown);
			this.pnlContent.ResumeLayout(false);
			this.pnlTitle.ResumeLayout(false);
			this.pnlTitle.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picCASigningCertValidation)).EndInit();
			this.pnlMessage.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
