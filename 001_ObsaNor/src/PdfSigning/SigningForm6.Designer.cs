using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.X509;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.Properties;

namespace PdfSigning
{
	partial class SigningForm6 : global::System.Windows.Forms.Form
	{
		
		private global::System.ComponentModel.BackgroundWorker getCertificateWorker;
		private global::System.ComponentModel.BackgroundWorker signWorker;
		private global::VELTARA.Config.CryptoConfig cryptoConfig;
		private bool certificateValid;
		private global::VGCACrypto.CertInfo selectedCertificate;
		private global::System.Collections.Generic.List<global::System.String> tempFiles;
		private int pageNumber;
		private int positionX;
		private int positionY;
		private int signatureOption;
		private global::System.DateTime signingDate;
		private global::System.String sourcePath;
		private global::System.String tempPdfPath;
		private global::System.String errorMessage;
		private global::ObsaNor.Crypto.SignatureProfile selectedProfile;
		private global::System.ComponentModel.IContainer components;
		private global::System.Windows.Forms.GroupBox certificateGroupBox;
		private global::System.Windows.Forms.ComboBox certificateComboBox;
		private global::System.Windows.Forms.Button signButton;
		private global::System.Windows.Forms.Button closeButton;
		private global::System.Windows.Forms.PictureBox certificateStatusPictureBox;
		private global::System.Windows.Forms.PictureBox signatureImagePictureBox;
		private global::System.Windows.Forms.GroupBox signatureImageGroupBox;
		private global::System.Windows.Forms.Label signatureTextLabel;
		private global::System.Windows.Forms.ToolTip toolTip;
		private global::System.Windows.Forms.Panel previewPanel;
		private global::System.Windows.Forms.ComboBox profileComboBox;
		private global::System.Windows.Forms.Button configButton;
		private global::System.Windows.Forms.Panel headerPanel;
		private global::System.Windows.Forms.Label titleLabel;
		private global::System.Windows.Forms.Panel previewOuterPanel;
		private global::System.Windows.Forms.GroupBox profileGroupBox;
		private global::System.Windows.Forms.StatusStrip statusStrip;
		private global::System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private global::System.Windows.Forms.PictureBox logoPictureBox;
		private global::System.Windows.Forms.GroupBox timeOptionGroupBox;
		private global::System.Windows.Forms.RadioButton yearRadioButton;
		private global::System.Windows.Forms.RadioButton monthRadioButton;
		private global::System.Windows.Forms.RadioButton dayRadioButton;
		private global::System.Windows.Forms.Label expiryWarningLabel;
		
		public SigningForm6(global::System.String sourcePath, global::System.DateTime signingDate, int pageNumber = 1, int positionX = 0, int positionY = 0, int signatureOption = 0)
		{
			this.getCertificateWorker = new global::System.ComponentModel.BackgroundWorker();
			this.signWorker = new global::System.ComponentModel.BackgroundWorker();
			this.pageNumber = 400;
			this.SetStyle(global::System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
			this.InitializeComponent();
			this.getCertificateWorker.WorkerReportsProgress = true;
			this.getCertificateWorker.WorkerSupportsCancellation = true;
			this.signWorker.WorkerReportsProgress = true;
			this.signWorker.WorkerSupportsCancellation = true;
			this.sourcePath = sourcePath;
			this.toolTip.SetToolTip(this.certificateStatusPictureBox, "Có thể cắm USB và click để kiểm tra chữ ký số");
			this.toolTip.ToolTipIcon = global::System.Windows.Forms.ToolTipIcon.Info;
			this.tempFiles = new global::System.Collections.Generic.List<global::System.String>();
			this.cryptoConfig = new global::VELTARA.Config.CryptoConfig();
			this.pageNumber = pageNumber;
			this.positionX = positionX;
			this.positionY = positionY;
			this.signatureOption = signatureOption;
			this.signingDate = signingDate;
			this.Text = SupportHelpers.SettingTwo;
		}

        void getCertificateWorker_DoWork(object sender, DoWorkEventArgs e)
		{
            if (getCertificateWorker.CancellationPending)
            {
                e.Cancel = true;
                getCertificateWorker.ReportProgress(0, (String)"Đã hủy");
                return;
            }
            try
            {
                if (selectedCertificate == null)
                    throw new Exception("Chưa chọn chữ ký số");

                var parser2 = new X509CertificateParser();
                var cert = parser2.ReadCertificate(selectedCertificate.X509.RawData);

                var certChecker = new VGCACrypto.CertChecker(cert, DateTime.Now, true, true)
                { 
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                };
                int ret = certChecker.Verify();

                switch (ret)
                {
                    case CertificateChecker.ERROR_CERT_REVOKED:
                        throw new Exception("Chứng thư số đã bị hủy bỏ");
                    case CertificateChecker.ERROR_CERT_HOLD_ON:
                        throw new Exception("Chứng thư số bị tạm ngưng");
                    case CertificateChecker.ERROR_CERT_NOT_INSTANCE:
                        throw new Exception("Chữ ký số không phải là của VGCA");
                    case CertificateChecker.ERROR_CERT_NOT_EFFECTIVE:
                        throw new Exception("Chứng thư số hết hiệu lực");
                    case CertificateChecker.ERROR_CERT_NOT_USE_AUTHENTICATION_SERVICE:
                        throw new Exception("Chứng thư số của bạn là chữ ký số CA. Chữ ký số này chỉ xác thực thông tin cá nhân, bạn phải \nliên hệ đại lý chữ ký số của VNPT-CA để đăng ký sử dụng thêm dịch vụ xác thực cá nhân.");
                    case CertificateChecker.ERROR_CERT_REJECT_FOR_CREATE_SIGNATURE:
                        throw new Exception("Không cho phép ký trong trường hợp tổ chức có chữ ký số cá nhân thuộc tổ chức. Chữ ký số cá nhân này chỉ xác thực thông tin khách hàng cá nhân, bạn phải liên hệ đại lý chữ ký số của VNPT-CA để đăng ký sử dụng thêm dịch vụ xác thực khách hàng cá nhân là tổ chức hoặc sử dụng dịch vụ xác thực của VNPT-CA.");
                    case CertificateChecker.ERROR_CERT_NOT_SUPPORT_SERVICE:
                        throw new Exception("Phần mềm dịch vụ xác thực của VNPT-CA \nkhông hỗ trợ xác thực chứng thư số do tổ chức khác cấp");
                    case CertificateChecker.ERROR_CERT_NOT_AUTHORIZED:
                        throw new Exception("Chứng thư số không được sử dụng với dịch vụ của VNPT-CA");
                    case CertificateChecker.ERROR_VCRYPTO_NO_ISSUER_INFORMATION:
                        throw new Exception("Chứng thư số không có thông tin CA cấp chứng thư số!");
                    case CertificateChecker.ERROR_CHANGE_SYSTEM_TIME:
                        throw new Exception("Thời gian hệ thống của máy không chính xác");
                    case CertificateChecker.SUCCESS:
                        getCertificateWorker.ReportProgress(400, "Chứng thư hợp lệ");
                        break;
                    default:
                        getCertificateWorker.ReportProgress(400);
                        break;
                }
            }
            catch (Exception ex)
            {
                getCertificateWorker.ReportProgress(400, ex);
            }
        }

        void getCertificateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // hide warning
            if (e.ProgressPercentage == 400)
            {
                expiryWarningLabel.Text = "";
                expiryWarningLabel.BackColor = Color.White;

                // no user state
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certificateStatusPictureBox, 
                        "Có thể cắm USB và click để kiểm tra chữ ký số");
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;

                    this.statusLabel.Text = "Thông tin chữ ký số:";
                    certificateStatusPictureBox.Image =  Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;

                    if ((selectedCertificate.X509.NotAfter - DateTime.Now).TotalDays <= 30)
                    {
                        var explain = String.Format(Global.RESOURCE.getString("EXPIRED_HINT"), selectedCertificate.X509.NotAfter.ToString("dd/MM/yyyy HH:mm:ss"));
                        this.expiryWarningLabel.Text = explain;
                        this.expiryWarningLabel.BackColor = Color.Yellow;
                    }
                }
                // string user state
                else if (e.UserState is String)
                {
                    toolTip.SetToolTip(certificateStatusPictureBox, (String)e.UserState);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;

                    this.statusLabel.Text = (String)e.UserState;
                    certificateStatusPictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                }
                // exception user state
                else if (e.UserState is Exception)
                {
                    var ex = e.UserState as Exception;
                    toolTip.SetToolTip(certificateStatusPictureBox, ex.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    signButton.Enabled = false;

                    this.statusLabel.Text = "Chứng thư số gặp sự cố: " + ex.Message;
                    certificateStatusPictureBox.Image = Resources.alert2;
                    certificateValid = false;
                }
            }
        }

        void getCertificateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            certificateComboBox.Enabled = true;
            getCertificateWorker.DoWork -= getCertificateWorker_DoWork;
            getCertificateWorker.ProgressChanged -= getCertificateWorker_ProgressChanged;
            getCertificateWorker.RunWorkerCompleted -= getCertificateWorker_RunWorkerCompleted;

            if (this.certificateComboBox.Items.Count == 1)
            {
                if (profileComboBox.Items.Count == 1)
                    signButton_Click(null, null);
            }

        }

        void checkSignatureCert()
        {
            if (getCertificateWorker.IsBusy)
                return;
            Application.DoEvents();
            getCertificateWorker.DoWork += getCertificateWorker_DoWork;
            getCertificateWorker.ProgressChanged += getCertificateWorker_ProgressChanged;
            getCertificateWorker.RunWorkerCompleted += getCertificateWorker_RunWorkerCompleted;
            getCertificateWorker.RunWorkerAsync();

            certificateStatusPictureBox.Image = Resources.loading2;
            signButton.Enabled = false;
            certificateComboBox.Enabled = false;
        }

        void loadCertificates()
        {
            this.certificateComboBox.Items.Clear();

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            foreach (X509Certificate2 cert2 in store.Certificates)
            {
                try
                {
                    VGCACrypto.CertInfo c = new VGCACrypto.CertInfo(cert2);
                    if ((c.KeyUsages & X509KeyUsageFlags.DigitalSignature) != 0)
                    {
                        certificateComboBox.Items.Add(c);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, false);
                }
            }

            store.Close();
        }

        void loadPdfSigners()
        {
            profileComboBox.Items.Clear();
            foreach (var signer in cryptoConfig.PdfSignerProfiles)
            {
                if (signer.ProfileType == 0)
                    profileComboBox.Items.Add(signer);

            }
        }

        void showMirror(VGCACrypto.CertInfo c, SignatureProfile sp)
        {
            // hien thi hay an
            if (sp.Mode == 0)
            {
                signatureTextLabel.Visible = true;
                signatureTextLabel.Dock = DockStyle.Fill;
                signatureImagePictureBox.Visible = false;
            }
            else if (sp.Mode == 1)
            {
                signatureTextLabel.Visible = false;
                signatureImagePictureBox.Visible = true;
                signatureImagePictureBox.Dock = DockStyle.Fill;
            }
            else if (sp.Mode == 2)
            {
                signatureTextLabel.Visible = true;
                signatureTextLabel.Dock = DockStyle.None;
                signatureTextLabel.Location = new Point(0, 0);
                signatureTextLabel.Size = new Size(140, 60);
                signatureImagePictureBox.Visible = true;
                signatureImagePictureBox.Dock = DockStyle.None;
                signatureImagePictureBox.Location = new Point(130, 0);
                signatureImagePictureBox.Size = new Size(30, 60);
            }

            // noi dung hien thi
            if (sp.Mode != 1)
            {
                var scale = 10.0f;

                String email;
                String o;
                if (c == null)
                {
                    email = "abc@example.com";
                    o = "Cơ quan rất là ghê gớm";

                }
                else
                {
                    email = c.Email;
                    o = c.O;
                }
                var sb = new System.Text.StringBuilder();

                switch (sp.ProfileType)
                {
                    case 0:
                        sb.Append("Nguyễn Văn A");
                        scale = 10f;
                        signatureTextLabel.Font = new Font("Times New Roman", scale, FontStyle.Regular, GraphicsUnit.Point);
                        break;
                    case 1:
                        sb.Append(DateTime.Now.ToString("dd/MM/yyyy"));
                        scale = 10f;
                        signatureTextLabel.Font = new Font("Times New Roman", scale, FontStyle.Regular, GraphicsUnit.Point);
                        break;
                    default:
                        if (sp.ShowLabel)
                        {
                            if (sp.ShowOrg)
                            {
                                sb.Append(Environment.NewLine);
                                sb.Append("Cơ quan: ");
                                sb.Append(o);
                            }
                            if (sp.ShowEmail)
                            {
                                if (!String.IsNullOrEmpty(email))
                                {
                                    sb.Append(Environment.NewLine);
                                    sb.Append("Email: ");
                                    sb.Append(email);
                                }
                            }
                            if (sp.ShowDate)
                            {
                                sb.Append(Environment.NewLine);
                                sb.Append("Thời gian: ");
                                sb.Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("vi-VN")));
                            }
                        }
                        else
                        {
                            if (sp.ShowOrg)
                            {
                                sb.Append(Environment.NewLine);
                                sb.Append(o);
                            }
                            if (sp.ShowEmail)
                            {
                                if (!String.IsNullOrEmpty(email))
                                {
                                    sb.Append(Environment.NewLine);
                                    sb.Append(email);
                                }
                            }
                            if (sp.ShowDate)
                            {
                                sb.Append(Environment.NewLine);
                                sb.Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", System.Globalization.CultureInfo.CreateSpecificCulture("vi-VN")));
                            }
                        }

                        scale = 10f;
                        signatureTextLabel.Font = new Font("Times New Roman", scale + 3, FontStyle.Bold, GraphicsUnit.Point);
                        signatureTextLabel.TextAlign = ContentAlignment.BottomLeft;
                        break;
                }
                signatureTextLabel.Text = sb.ToString();
            }

            if (sp.Mode != 0)
            {
                if (!String.IsNullOrEmpty(sp.Image))
                {
                    try
                    {
                        signatureImagePictureBox.Image.Dispose();
                        signatureImagePictureBox.Image = CryptoConfig.Base64ToBitmap(sp.Image);
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        signatureImagePictureBox.Image.Dispose();
                        signatureImagePictureBox.Image = Resources.quoc_huy_vietnam;
                    }
                    catch { }
                }
            }
        }

        void certificateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.certificateComboBox.SelectedItem == null)
                return;

            this.selectedCertificate = certificateComboBox.SelectedItem as VGCACrypto.CertInfo;
            certificateStatusPictureBox.Image = Resources.loading2;
            this.checkSignatureCert();
            // hiển thị thông tin chữ ký
            try
            {
                var signer = profileComboBox.SelectedItem as SignatureProfile;
                showMirror(selectedCertificate, signer);
            }
            catch { }
        }

        // Kiểm tra và thiết lập về text mặc định nếu rỗng.
        void certificateComboBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certificateComboBox.Text))
            {
                selectedCertificate = null;
                certificateStatusPictureBox.Image = Resources.alert2;
                toolTip.SetToolTip(certificateStatusPictureBox, "Vui lòng cấm chứng thư số, Click để kiểm tra chứng thư số");
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                statusLabel.Text = "Vui lòng cấm chứng thư số, Click để kiểm tra chứng thư số";
            }
        }

        void profileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (profileComboBox.SelectedItem != null)
            {
                if (profileComboBox.SelectedItem is SignatureProfile)
                {
                    var signer = profileComboBox.SelectedItem as SignatureProfile;
                    showMirror(selectedCertificate, signer);
                }
            }
        }
        
        void SigningForm_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();
            loadPdfSigners();
            if (profileComboBox.Items.Count > 0)
                profileComboBox.SelectedIndex = 0;
            Application.DoEvents();
            loadCertificates();
            if (certificateComboBox.Items.Count > 0)
                certificateComboBox.SelectedIndex = 0;
        }

        private void startWorker(string finalDateFormatString) {
            if (this.signWorker.IsBusy)
                return;
            Application.DoEvents();
            this.signWorker.DoWork += this.signWorker_DoWork;
            this.signWorker.ProgressChanged += this.signWorker_ProgressChanged;
            this.signWorker.RunWorkerCompleted += this.signWorker_RunWorkerCompleted;
            this.signWorker.RunWorkerAsync(finalDateFormatString);
            this.signButton.Enabled = false;
            this.certificateComboBox.Enabled = false;
            this.profileComboBox.Enabled = false;
            this.statusLabel.Text = "Đang ký tài liệu...";
            this.Cursor = Cursors.WaitCursor;
        }

        void signWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;

            this.signButton.Enabled = true;
            this.certificateComboBox.Enabled = true;
            this.profileComboBox.Enabled = true;

            this.signWorker.DoWork -= this.signWorker_DoWork;
            this.signWorker.ProgressChanged -= this.signWorker_ProgressChanged;
            this.signWorker.RunWorkerCompleted -= this.signWorker_RunWorkerCompleted;

            // success
            if (null == e.Result)
                this.DialogResult = DialogResult.Yes;
        }


        private void signWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception) {
                Exception ex = e.UserState as Exception;
                this.errorMessage = String.Format("Gặp lỗi khi ký: {0}", ex.Message);
                this.statusLabel.Text = this.errorMessage;
                SupportHelpers.LogException(ex, false);
                if (File.Exists(this.tempPdfPath))
                    File.Delete(this.tempPdfPath);
                this.tempPdfPath = "";

            } else if (e.UserState != null) {
                String progressInfo = (String)e.UserState;
                this.statusLabel.Text = progressInfo;
                Application.DoEvents();
            }
        }

        private void signWorker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                String sourceFile = this.sourcePath;
                this.tempPdfPath = Path.GetTempFileName();

                // sign file
                this.doSignPDF(sourceFile, this.tempPdfPath, (String)e.Argument);

                // report progress
                this.signWorker.ReportProgress(100);
            }
            catch (Exception ex) {
                e.Result = ex;
                this.signWorker.ReportProgress(100, ex);
            }
        }

        void doSignPDF(String pdfFileIn, String pdfFileOut, String description)
        {
            try
            {
                VGCACrypto.PdfSigner mSigner = new VGCACrypto.PdfSigner(pdfFileIn, pdfFileOut, selectedCertificate.X509);

                if (!cryptoConfig.UsedCAdES)
                {
                    mSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                else
                {
                    mSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                mSigner.SignatureDescription = description;
                mSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                mSigner.DescriptionFontSize = selectedProfile.FontSize;
                mSigner.DescriptionStyleItalic = false;
                mSigner.Reason = string.Format("Ký bởi {0}", selectedCertificate.ToString());
                mSigner.Location = selectedCertificate.Location;
                mSigner.Contact = SupportHelpers.SettingFour;

                var intx = positionX - 10;
                var inty = positionY - 10;

                mSigner.RSAPSSMode = cryptoConfig.IsPSS;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                // tsa for this sign
                if (cryptoConfig.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(
                        cryptoConfig.TsaAddress, null, null, 8192, "SHA-256");
                }


                var textWidth = (int)PdfTextFinder.GetTextWidth(9.5f, description);
                var textHeight = (int)PdfTextFinder.GetLineHeight(9.5f, description);

                mSigner.Sign(this.pageNumber, intx, inty,
                    textWidth + 25,
                    textHeight + 25,
                    tsaClient, null);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format(Global.RESOURCE.getString("SIGN_PDF_FAILED"), ex.Message), ex);
            }
        }

        void signButton_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            this.errorMessage = "";

            if (this.getCertificateWorker.IsBusy) {
                this.statusLabel.Text = "Đang kiểm tra chứng thư số";
                return;
            }

            if (this.signWorker.IsBusy) {
                this.statusLabel.Text = "Đang tiến hành ký chữ ký số";
                return;
            }

            if (profileComboBox.Items.Count <= 0) {
                this.statusLabel.Text = "Không tìm thấy bộ cấu hình chữ ký số";
                return;
            }

            if (profileComboBox.SelectedItem == null) {
                this.statusLabel.Text = "Vui lòng chọn loại mẫu chữ ký số";
                return;
            }

            this.selectedProfile = profileComboBox.SelectedItem as SignatureProfile;

            if (certificateComboBox.Items.Count <= 0) {
                this.statusLabel.Text = "Không tìm thấy chứng thư số";
                return;
            }

            if (certificateComboBox.SelectedItem == null)
            {
                this.statusLabel.Text = "Vui lòng chọn chứng thư số";
                return;
            }

            if (!this.certificateValid) {
                this.errorMessage = "Chọn chứng thư số không hợp lệ";
                this.statusLabel.Text = "Chứng thư số không hợp lệ";
                return;
            }

            var textTrim = "";

            // thời gian của chứng thư số.
            if (dayRadioButton.Checked) {
                textTrim = this.signingDate.Day.ToString("00");

            } else if (monthRadioButton.Checked) {
                // tháng lớn hơn bằng 10 thì ko thêm 0 đằng trước
                if (this.signingDate.Month <= 9)
                    textTrim = this.signingDate.Month.ToString("00");
                else
                    textTrim = this.signingDate.Month.ToString();
            } else if (yearRadioButton.Checked) {
                textTrim = this.signingDate.Year.ToString();
            } else {
                statusLabel.Text = "Vui lòng thời gian ký";
                return;
            }
            
            // thực hiện ký
            startWorker(textTrim);
        }

        void closeButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.errorMessage))
                this.errorMessage = "Người dùng đã hủy ký số";
            Close();
        }

        void SigningForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                signatureImagePictureBox.Image.Dispose();
                foreach (var file in tempFiles)
                    File.Delete(file);
            }
            catch (Exception)
            {
            }
        }

        void certificateComboBox_DropDown(object sender, EventArgs e) {
            this.loadCertificates();
        }

        void configButton_Click(object sender, EventArgs e) {
            FormConfig f = new FormConfig();
            f.ShowDialog(this);

            cryptoConfig = new CryptoConfig();
            loadPdfSigners();
        }




        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigningForm6));
			this.certificateGroupBox = new global::System.Windows.Forms.GroupBox();
			this.expiryWarningLabel = new global::System.Windows.Forms.Label();
			this.certificateStatusPictureBox = new global::System.Windows.Forms.PictureBox();
			this.certificateComboBox = new global::System.Windows.Forms.ComboBox();
			this.signatureImageGroupBox = new global::System.Windows.Forms.GroupBox();
			this.previewOuterPanel = new global::System.Windows.Forms.Panel();
			this.previewPanel = new global::System.Windows.Forms.Panel();
			this.signatureImagePictureBox = new global::System.Windows.Forms.PictureBox();
			this.signatureTextLabel = new global::System.Windows.Forms.Label();
			this.profileComboBox = new global::System.Windows.Forms.ComboBox();
			this.signButton = new global::System.Windows.Forms.Button();
			this.closeButton = new global::System.Windows.Forms.Button();
			this.toolTip = new global::System.Windows.Forms.ToolTip(this.components);
			this.configButton = new global::System.Windows.Forms.Button();
			this.headerPanel = new global::System.Windows.Forms.Panel();
			this.logoPictureBox = new global::System.Windows.Forms.PictureBox();
			this.titleLabel = new global::System.Windows.Forms.Label();
			this.profileGroupBox = new global::System.Windows.Forms.GroupBox();
			this.statusStrip = new global::System.Windows.Forms.StatusStrip();
			this.statusLabel = new global::System.Windows.Forms.ToolStripStatusLabel();
			this.timeOptionGroupBox = new global::System.Windows.Forms.GroupBox();
			this.yearRadioButton = new global::System.Windows.Forms.RadioButton();
			this.monthRadioButton = new global::System.Windows.Forms.RadioButton();
			this.dayRadioButton = new global::System.Windows.Forms.RadioButton();
			this.certificateGroupBox.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.certificateStatusPictureBox)).BeginInit();
			this.signatureImageGroupBox.SuspendLayout();
			this.previewOuterPanel.SuspendLayout();
			this.previewPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.signatureImagePictureBox)).BeginInit();
			this.headerPanel.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
			this.profileGroupBox.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.timeOptionGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// certificateGroupBox
			// 
			this.certificateGroupBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
			| global::System.Windows.Forms.AnchorStyles.Left)
			| global::System.Windows.Forms.AnchorStyles.Right)));
			this.certificateGroupBox.Controls.Add(this.expiryWarningLabel);
			this.certificateGroupBox.Controls.Add(this.certificateStatusPictureBox);
			this.certificateGroupBox.Controls.Add(this.certificateComboBox);
			this.certificateGroupBox.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.certificateGroupBox.Location = new global::System.Drawing.Point(7, 5);
			this.certificateGroupBox.Name = "certificateGroupBox";
			this.certificateGroupBox.Size = new global::System.Drawing.Size(896, 91);
			this.certificateGroupBox.TabIndex = 4;
			this.certificateGroupBox.TabStop = false;
			this.certificateGroupBox.Text = "Chứng thư số";
			// 
			// expiryWarningLabel
			// 
			this.expiryWarningLabel.AutoSize = true;
			this.expiryWarningLabel.Location = new global::System.Drawing.Point(40, 59);
			this.expiryWarningLabel.Name = "expiryWarningLabel";
			this.expiryWarningLabel.Size = new global::System.Drawing.Size(14, 16);
			this.expiryWarningLabel.TabIndex = 12;
			// 
			// certificateStatusPictureBox
			// 
			this.certificateStatusPictureBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
			this.certificateStatusPictureBox.Image = global::ObsaNor.Properties.Resources.alert2;
			this.certificateStatusPictureBox.Location = new global::System.Drawing.Point(848, 56);
			this.certificateStatusPictureBox.Name = "certificateStatusPictureBox";
			this.certificateStatusPictureBox.Size = new global::System.Drawing.Size(30, 30);
			this.certificateStatusPictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.certificateStatusPictureBox.TabIndex = 10;
			this.certificateStatusPictureBox.TabStop = false;
			this.toolTip.SetToolTip(this.certificateStatusPictureBox, "Có thể cắm USB lúc nào cũng được");
			// 
			// certificateComboBox
			// 
			this.certificateComboBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
			| global::System.Windows.Forms.AnchorStyles.Left)
			| global::System.Windows.Forms.AnchorStyles.Right)));
			this.certificateComboBox.BackColor = global::System.Drawing.SystemColors.Control;
			this.certificateComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.certificateComboBox.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.certificateComboBox.FormattingEnabled = true;
			this.certificateComboBox.Location = new global::System.Drawing.Point(6, 56);
			this.certificateComboBox.Name = "certificateComboBox";
			this.certificateComboBox.Size = new global::System.Drawing.Size(836, 24);
			this.certificateComboBox.TabIndex = 11;
			this.certificateComboBox.DropDown += new global::System.EventHandler(this.certificateComboBox_DropDown);
			this.certificateComboBox.SelectedIndexChanged += new global::System.EventHandler(this.certificateComboBox_SelectedIndexChanged);
			this.certificateComboBox.TextChanged += new global::System.EventHandler(this.certificateComboBox_TextChanged);
			// 
			// signatureImageGroupBox
			// 
			this.signatureImageGroupBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left)));
			this.signatureImageGroupBox.Controls.Add(this.previewOuterPanel);
			this.signatureImageGroupBox.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.signatureImageGroupBox.Location = new global::System.Drawing.Point(12, 102);
			this.signatureImageGroupBox.Name = "signatureImageGroupBox";
			this.signatureImageGroupBox.Size = new global::System.Drawing.Size(304, 93);
			this.signatureImageGroupBox.TabIndex = 6;
			this.signatureImageGroupBox.TabStop = false;
			this.signatureImageGroupBox.Text = "Hình của chữ ký số";
			// 
			// previewOuterPanel
			// 
			this.previewOuterPanel.BackColor = global::System.Drawing.Color.White;
			this.previewOuterPanel.Controls.Add(this.previewPanel);
			this.previewOuterPanel.Location = new global::System.Drawing.Point(5, 24);
			this.previewOuterPanel.Name = "previewOuterPanel";
			this.previewOuterPanel.Size = new global::System.Drawing.Size(294, 60);
			this.previewOuterPanel.TabIndex = 4;
			// 
			// previewPanel
			// 
			this.previewPanel.BackColor = global::System.Drawing.SystemColors.ControlLightLight;
			this.previewPanel.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.previewPanel.Controls.Add(this.signatureImagePictureBox);
			this.previewPanel.Controls.Add(this.signatureTextLabel);
			this.previewPanel.Location = new global::System.Drawing.Point(0, 0);
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.Size = new global::System.Drawing.Size(288, 54);
			this.previewPanel.TabIndex = 3;
			// 
			// signatureImagePictureBox
			// 
			this.signatureImagePictureBox.Cursor = global::System.Windows.Forms.Cursors.Hand;
			this.signatureImagePictureBox.Image = global::ObsaNor.Properties.Resources.quoc_huy_vietnam;
			this.signatureImagePictureBox.Location = new global::System.Drawing.Point(-152, 0);
			this.signatureImagePictureBox.Name = "signatureImagePictureBox";
			this.signatureImagePictureBox.Size = new global::System.Drawing.Size(138, 52);
			this.signatureImagePictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.signatureImagePictureBox.TabIndex = 1;
			this.signatureImagePictureBox.TabStop = false;
			// 
			// signatureTextLabel
			// 
			this.signatureTextLabel.Font = new global::System.Drawing.Font("Times New Roman", 7.5F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.signatureTextLabel.Location = new global::System.Drawing.Point(0, 0);
			this.signatureTextLabel.Name = "signatureTextLabel";
			this.signatureTextLabel.Size = new global::System.Drawing.Size(286, 52);
			this.signatureTextLabel.TabIndex = 2;
			this.signatureTextLabel.Text = "Nguyễn Văn A";
			this.signatureTextLabel.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
			// 
			// profileComboBox
			// 
			this.profileComboBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left)));
			this.profileComboBox.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.profileComboBox.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.profileComboBox.FormattingEnabled = true;
			this.profileComboBox.Location = new global::System.Drawing.Point(6, 24);
			this.profileComboBox.Name = "profileComboBox";
			this.profileComboBox.Size = new global::System.Drawing.Size(292, 24);
			this.profileComboBox.TabIndex = 0;
			this.profileComboBox.SelectedIndexChanged += new global::System.EventHandler(this.profileComboBox_SelectedIndexChanged);
			// 
			// signButton
			// 
			this.signButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.signButton.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.signButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.signButton.Location = new global::System.Drawing.Point(659, 427);
			this.signButton.Name = "signButton";
			this.signButton.Size = new global::System.Drawing.Size(120, 29);
			this.signButton.TabIndex = 13;
			this.signButton.Text = "Ký";
			this.signButton.UseVisualStyleBackColor = true;
			this.signButton.Click += new global::System.EventHandler(this.signButton_Click);
			// 
			// closeButton
			// 
			this.closeButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
			this.closeButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.closeButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.closeButton.Location = new global::System.Drawing.Point(785, 427);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new global::System.Drawing.Size(118, 29);
			this.closeButton.TabIndex = 14;
			this.closeButton.Text = "Đóng";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new global::System.EventHandler(this.closeButton_Click);
			// 
			// toolTip
			// 
			this.toolTip.ToolTipIcon = global::System.Windows.Forms.ToolTipIcon.Warning;
			// 
			// configButton
			// 
			this.configButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
			this.configButton.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.configButton.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
			this.configButton.Location = new global::System.Drawing.Point(13, 427);
			this.configButton.Name = "configButton";
			this.configButton.Size = new global::System.Drawing.Size(212, 29);
			this.configButton.TabIndex = 15;
			this.configButton.Text = "Cấu hình";
			this.configButton.UseVisualStyleBackColor = true;
			this.configButton.Click += new global::System.EventHandler(this.configButton_Click);
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = global::System.Drawing.SystemColors.ButtonHighlight;
			this.headerPanel.Controls.Add(this.logoPictureBox);
			this.headerPanel.Controls.Add(this.titleLabel);
			this.headerPanel.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.headerPanel.ForeColor = global::System.Drawing.SystemColors.ControlLightLight;
			this.headerPanel.Location = new global::System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new global::System.Drawing.Size(907, 78);
			this.headerPanel.TabIndex = 18;
			// 
			// logoPictureBox
			// 
			this.logoPictureBox.Image = global::ObsaNor.Properties.Resources.vgca;
			this.logoPictureBox.Location = new global::System.Drawing.Point(393, 3);
			this.logoPictureBox.Name = "logoPictureBox";
			this.logoPictureBox.Size = new global::System.Drawing.Size(120, 68);
			this.logoPictureBox.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.logoPictureBox.TabIndex = 1;
			this.logoPictureBox.TabStop = false;
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.titleLabel.Font = new global::System.Drawing.Font("Times New Roman", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLabel.ForeColor = global::System.Drawing.Color.MidnightBlue;
			this.titleLabel.Location = new global::System.Drawing.Point(9, 11);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new global::System.Drawing.Size(142, 16);
			this.titleLabel.TabIndex = 8;
			this.titleLabel.Text = "Hệ thống ký chữ ký số";
			// 
			// profileGroupBox
			// 
			this.profileGroupBox.Controls.Add(this.profileComboBox);
			this.profileGroupBox.Controls.Add(this.signatureImageGroupBox);
			this.profileGroupBox.Location = new global::System.Drawing.Point(319, 102);
			this.profileGroupBox.Name = "profileGroupBox";
			this.profileGroupBox.Size = new global::System.Drawing.Size(584, 200);
			this.profileGroupBox.TabIndex = 19;
			this.profileGroupBox.TabStop = false;
			this.profileGroupBox.Text = "Hình chữ ký số mẫu";
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
				this.statusLabel
			});
			this.statusStrip.Location = new global::System.Drawing.Point(0, 464);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new global::System.Drawing.Size(907, 22);
			this.statusStrip.TabIndex = 20;
			this.statusStrip.Text = "statusStrip";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new global::System.Drawing.Size(136, 17);
			this.statusLabel.Text = "Kiểm tra chữ ký số";
			// 
			// timeOptionGroupBox
			// 
			this.timeOptionGroupBox.Controls.Add(this.yearRadioButton);
			this.timeOptionGroupBox.Controls.Add(this.monthRadioButton);
			this.timeOptionGroupBox.Controls.Add(this.dayRadioButton);
			this.timeOptionGroupBox.Location = new global::System.Drawing.Point(12, 322);
			this.timeOptionGroupBox.Name = "timeOptionGroupBox";
			this.timeOptionGroupBox.Size = new global::System.Drawing.Size(891, 81);
			this.timeOptionGroupBox.TabIndex = 21;
			this.timeOptionGroupBox.TabStop = false;
			this.timeOptionGroupBox.Text = "Tùy chọn thời gian ký";
			// 
			// yearRadioButton
			// 
			this.yearRadioButton.AutoSize = true;
			this.yearRadioButton.Location = new global::System.Drawing.Point(12, 48);
			this.yearRadioButton.Name = "yearRadioButton";
			this.yearRadioButton.Size = new global::System.Drawing.Size(184, 19);
			this.yearRadioButton.TabIndex = 2;
			this.yearRadioButton.TabStop = true;
			this.yearRadioButton.Text = "Theo thời gian năm chứng thư số";
			this.yearRadioButton.UseVisualStyleBackColor = true;
			// 
			// monthRadioButton
			// 
			this.monthRadioButton.AutoSize = true;
			this.monthRadioButton.Location = new global::System.Drawing.Point(12, 28);
			this.monthRadioButton.Name = "monthRadioButton";
			this.monthRadioButton.Size = new global::System.Drawing.Size(189, 19);
			this.monthRadioButton.TabIndex = 1;
			this.monthRadioButton.TabStop = true;
			this.monthRadioButton.Text = "Theo thời gian tháng chứng thư số";
			this.monthRadioButton.UseVisualStyleBackColor = true;
			// 
			// dayRadioButton
			// 
			this.dayRadioButton.AutoSize = true;
			this.dayRadioButton.Location = new global::System.Drawing.Point(12, 8);
			this.dayRadioButton.Name = "dayRadioButton";
			this.dayRadioButton.Size = new global::System.Drawing.Size(169, 19);
			this.dayRadioButton.TabIndex = 0;
			this.dayRadioButton.TabStop = true;
			this.dayRadioButton.Text = "Theo ngày chứng thư số";
			this.dayRadioButton.UseVisualStyleBackColor = true;
			// 
			// SigningForm6
			// 
			this.AcceptButton = this.signButton;
			this.AutoScaleDimensions = new global::System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = global::System.Drawing.SystemColors.ButtonHighlight;
			this.CancelButton = this.closeButton;
			this.ClientSize = new global::System.Drawing.Size(907, 486);
			this.Controls.Add(this.timeOptionGroupBox);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.profileGroupBox);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.configButton);
			this.Controls.Add(this.signButton);
			this.Controls.Add(this.certificateGroupBox);
			this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new global::System.Drawing.Size(560, 400);
			this.Name = "SigningForm6";
			this.ShowInTaskbar = false;
			this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Ký chữ ký số";
			this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.SigningForm_FormClosing);
			this.Shown += new global::System.EventHandler(this.SigningForm_Shown);
			this.certificateGroupBox.ResumeLayout(false);
			this.certificateGroupBox.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.certificateStatusPictureBox)).EndInit();
			this.signatureImageGroupBox.ResumeLayout(false);
			this.previewOuterPanel.ResumeLayout(false);
			this.previewPanel.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.signatureImagePictureBox)).EndInit();
			this.headerPanel.ResumeLayout(false);
			this.headerPanel.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
			this.profileGroupBox.ResumeLayout(false);
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.timeOptionGroupBox.ResumeLayout(false);
			this.timeOptionGroupBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
