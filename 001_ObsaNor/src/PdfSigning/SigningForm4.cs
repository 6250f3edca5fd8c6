/*
 * Runs a modal PDF signing dialog. On Shown it loads signature profiles from CryptoConfig and
 * signing-capable certificates from the current user's store. Selecting a certificate starts a
 * background validity check, and its result enables or disables the sign button. Pressing sign
 * checks the form state, then starts a second BackgroundWorker that chains up to five signing
 * passes: marker signature, day, month and year stamps, and signer name. Each pass reads the
 * previous pass's temporary PDF and writes a new one. Both workers attach their handlers just
 * before each run and detach them on completion. Intermediate temporary files are collected in
 * tempFiles and deleted on closing, while the last output path stays in TempPath.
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
using ObsaNor.Crypto;
using ObsaNor.Properties;
using VELTARA.Config;
using VGCACrypto;

namespace PdfSigning
{
    internal partial class SigningForm4 : Form
    {
        /// <summary>
        /// Validates selectedCert off the UI thread; its handlers are attached in
        /// StartCertificateCheck and removed in CheckCertificate_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker certCheckWorker;
        /// <summary>
        /// Runs the signing chain in Signing_DoWork; handlers are attached per run in StartSigning
        /// and removed in Signing_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker signWorker;
        /// <summary>
        /// Holds the signer profiles, TSA address, CAdES or CMS choice, RSA-PSS mode and online
        /// revocation options. It is read on construction and read again after the configuration
        /// dialog closes.
        /// </summary>
        private CryptoConfig cryptoConfig;
        /// <summary>
        /// Set only by CheckCertificate_ProgressChanged. btnSign_Click refuses to start signing
        /// while it is false, so a certificate must have passed a check first.
        /// </summary>
        private bool certValid = false;
        /// <summary>
        /// The certificate chosen in cbCertificates, or null after the combo text is cleared; read
        /// by the check worker and by every signing pass.
        /// </summary>
        private CertInfo selectedCert;
        /// <summary>
        /// Intermediate temporary PDFs and the stamp image file, deleted in WaitErrorProcessFile.
        /// The final output in tempPath is never added, so it outlives the form.
        /// </summary>
        private List<string> tempFiles;
        /// <summary>
        /// Step switches for Signing_DoWork, filled from the constructor's boolean arguments. Each
        /// true flag adds one signing pass and adds 10 to the reported progress.
        /// </summary>
        private bool signDocument;
        private bool stampDay;
        private bool stampMonth;
        private bool stampYear;
        private bool stampSignerName;
        /// <summary>
        /// Text of the marker signature, taken from the constructor's second argument;
        /// btnSign_Click requires it to be non-empty when signDocument is set.
        /// </summary>
        private string signatureText;
        /// <summary>
        /// Date whose day, month and year are stamped; btnSign_Click treats DateTime.MinValue as
        /// not set whenever any date stamp is requested.
        /// </summary>
        private DateTime stampDate;
        private string inputPath;
        /// <summary>
        /// Path of the newest output in the signing chain; empty before the first pass and reset to
        /// empty when a pass fails.
        /// </summary>
        private string tempPath;
        /// <summary>
        /// Message handed back to the caller: the failure text after a failed signing run, or the
        /// close text when the dialog is cancelled.
        /// </summary>
        private string statusMessage;
        /// <summary>
        /// Last profile with ProfileType 1 in the configuration, whose font size SignAtMarker uses;
        /// null until LoadStampProfiles runs or when no such profile exists.
        /// </summary>
        private SignatureProfile signProfile = null;
        /// <summary>
        /// Last profile with ProfileType 2; StampText takes its font size for the day, month and
        /// year stamps.
        /// </summary>
        private SignatureProfile stampProfile;
        /// <summary>
        /// Profile chosen in cbStamponfiles when signing starts; StampSignerName takes from it the
        /// name to search for, the image, the box size and the rendering mode.
        /// </summary>
        private SignatureProfile selectedProfile = null;
        /// <summary>
        /// Only stores the inputs; certificates and profiles are read later, in SigningForm_Shown.
        /// bSign sets signDocument, bAddStamp sets stampDay, bMultipeSign sets stampMonth,
        /// bCategorySign sets stampYear and bCertifySign sets stampSignerName. With the defaults,
        /// the marker signature, the day stamp and the signer-name stamp run.
        /// </summary>
        public SigningForm4(string inputfile, string OutPutFolder, DateTime SignarureDate, bool bSign = true, bool bAddStamp = true, bool bMultipeSign = false, bool bCategorySign = false, bool bCertifySign = true)
        {
            certCheckWorker = new BackgroundWorker(); //khởi tạo background work
            signWorker = new BackgroundWorker();//khởi tạo background work

            // Turns off these two paint styles on the form before InitializeComponent builds the
            // controls.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, false);

            InitializeComponent();//khởi tạo các thành phần giao diện, button, textbox, checkbox, ... trên giao diện

            // Progress reporting is required because ProgressChanged is the only route by which
            // check results reach the UI.
            certCheckWorker.WorkerReportsProgress = true;
            certCheckWorker.WorkerSupportsCancellation = true;

            signWorker.WorkerReportsProgress = true;
            signWorker.WorkerSupportsCancellation = true;

            this.inputPath = inputfile;
            toolTip1.SetToolTip(pbRS, Text5.Default.DS_chứcNăngThấyNoiDungKy);
            toolTip1.ToolTipIcon = ToolTipIcon.Info;

            tempFiles = new List<string>();
            cryptoConfig = new CryptoConfig();

            this.signDocument = bSign;
            this.stampDay = bAddStamp;
            this.stampMonth = bMultipeSign;
            this.stampYear = bCategorySign;
            this.stampSignerName = bCertifySign;
            this.signatureText = OutPutFolder;
            this.stampDate = SignarureDate;

            this.Text = SupportHelpers.SettingTwo;
        }
        /// <summary>
        /// Path of the source PDF read by the first pass. It is never added to tempFiles, so it is
        /// not deleted on close.
        /// </summary>
        public string InputPath
        {
            get { return inputPath; }
            set { inputPath = value; }
        }

        /// <summary>
        /// After a successful run it holds the path of the final signed PDF for the caller. After a
        /// failure it is empty and the partial file has been deleted.
        /// </summary>
        public string TempPath
        {
            get { return tempPath; }
            set { tempPath = value; }
        }

        public string StatusMessage
        {
            get { return statusMessage; }
            set { statusMessage = value; }
        }

        public string SignatureText
        {
            get
            {
                return signatureText;
            }
        }
        public DateTime StampDate
        {
            get
            {
                return stampDate;
            }
        }
        /// <summary>
        /// Runs on a worker thread and reports every outcome with progress value 1. A null or
        /// string state means the certificate passed, and an Exception means it failed. The switch
        /// turns each failing CheckResult into an exception, so the single catch produces that
        /// report. Cancellation reports value 0, which CheckCertificate_ProgressChanged ignores.
        /// </summary>
        private void CheckCertificate_DoWork(object sender, DoWorkEventArgs e)
        {
            if (certCheckWorker.CancellationPending)
            {
                e.Cancel = true;
                certCheckWorker.ReportProgress(0, Text5.Default.DS_nguoiDungHuy);
                return;
            }
            try
            {
                // With no selection this becomes a failed-check report through the catch, not an
                // unhandled error.
                if (selectedCert == null)
                {
                    throw new Exception(Text5.Default.DS_chuaChonTaiKhoan);
                }
                // The certificate is parsed again from its raw DER bytes into a BouncyCastle
                // object and checked against the current time. Whether network, OCSP and extra CRL
                // lookups happen comes from cryptoConfig.
                CertChecker checker = new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCert.X509.RawData), DateTime.Now, Numbers.c2d222775238f685a6d28393c6de3b87e(30392) != 0, Numbers.c2d222775238f685a6d28393c6de3b87e(30396) != 0)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                };
                // Verify returns an int, so each case casts its CheckResult member for the
                // comparison.
                int ret = checker.Verify();
                switch (ret)
                {
                    case (int)CheckResult.OUT_OF_DATE:
                        throw new Exception(Text5.Default.DS_certHetHan);
                    case (int)CheckResult.NOT_YET_VALID:
                        throw new Exception(Text5.Default.DS_chuaCoHieuLuc);
                    case (int)CheckResult.REVOKED:
                        throw new Exception(Text5.Default.DS_certBiThuHoi);
                    case (int)CheckResult.UNTRUSTED_NETWORK:
                        throw new Exception(Text5.Default.DS_ketNoiMatBiChan);
                    case (int)CheckResult.SUSPENDED:
                        throw new Exception(Text5.Default.DS_certDangBiTamNgung);
                    case (int)CheckResult.CANTCHECK_OCSP:
                        throw new Exception(Text5.Default.DS_OCSPLoiKhiKTra);
                    case (int)CheckResult.CANTCHECK_CRL:
                        throw new Exception(Text5.Default.DS_loiDangKyDVKT);
                    case (int)CheckResult.NOT_TRUSTED:
                        throw new Exception(Text5.Default.DS_chuaDangKy);
                    case (int)CheckResult.UNKNOW:
                        throw new Exception(Text5.Default.DS_loiKiemTraCert);
                    case (int)CheckResult.INVALID_CHAIN:
                        throw new Exception(StringLookup.c005715b94efb9e27ad938743e43c26e9(10162));
                    // The string passed here sends ProgressChanged into its string branch. That
                    // branch enables signing but does not show the 30-day expiry warning, which
                    // only the null-state branch does.
                    case (int)CheckResult.VALID:
                        certCheckWorker.ReportProgress(1, Text5.Default.DS_certDungDinhDang);
                        break;
                    // A code that no case lists counts as a pass, because the null state enables
                    // signing.
                    default:
                        certCheckWorker.ReportProgress(1);
                        break;
                }
            }
            catch (Exception ex1)
            {
                certCheckWorker.ReportProgress(1, ex1);
            }
        }



        /// <summary>
        /// Runs on the UI thread and acts only on progress value 1. A null or string state shows
        /// the ok icon, enables btnSign and sets certValid. An Exception shows its message as a
        /// warning tooltip and in the status label, disables btnSign and clears certValid.
        /// </summary>
        private void CheckCertificate_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 1)
            {
                // Clears any earlier expiry warning before the new result is shown.
                lbRsaInfo.Text = ""; //văn bản thể hiện RSA Key info của chữ ký số
                lbRsaInfo.BackColor = Color.White;
                if (e.UserState == null)
                {
                    toolTip1.SetToolTip(pbRS, Text5.Default.DS_duongDanGiayChungThuc_thucHien);
                    toolTip1.ToolTipIcon = ToolTipIcon.Info;
                    btnSign.Enabled = true;

                    lbDoing.Text = Text5.Default.DS_duongDanNutKy;
                    pbRS.Image = Resources.ok16;

                    certValid = true;
                    // Warns when the certificate ends within 30 days. If NotAfter is 20.5 days
                    // ahead, TotalDays is 20.5, which is at most 30, so the label turns yellow and
                    // shows the end date in d/M/yyyy form. At 31 days ahead no warning is shown.
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 30)
                    {
                        var mess = string.Format(Text5.Default.text_cert_is_going_to_expired_in_28_days, selectedCert.X509.NotAfter.ToString("d/M/yyyy"));
                        lbRsaInfo.Text = mess;
                        lbRsaInfo.BackColor = Color.Yellow;
                    }

                }
                else
                {
                    if (e.UserState is string)
                    {
                        toolTip1.SetToolTip(pbRS, (string)e.UserState);
                        toolTip1.ToolTipIcon = ToolTipIcon.Info;
                        btnSign.Enabled = true;

                        lbDoing.Text = (string)e.UserState;
                        pbRS.Image = Resources.ok16;
                        certValid = true;
                    }
                    else if (e.UserState is Exception)
                    {
                        Exception ex = e.UserState as Exception;
                        toolTip1.SetToolTip(pbRS, ex.Message);
                        toolTip1.ToolTipIcon = ToolTipIcon.Warning;
                        btnSign.Enabled = false;

                        lbDoing.Text = Text5.Default.DS_thatBaiTen_thatBai + ex.Message;
                        pbRS.Image = Resources.alert2;
                        certValid = false;

                    }
                }
            }
        }
        /// <summary>
        /// Runs after every check. Removing the three handlers matches the additions in
        /// StartCertificateCheck; without it, each later run would call every handler once more for
        /// each earlier run.
        /// </summary>
        private void CheckCertificate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cbCertificates.Enabled = true;
            certCheckWorker.DoWork -= new DoWorkEventHandler(CheckCertificate_DoWork);
            certCheckWorker.ProgressChanged -= new ProgressChangedEventHandler(CheckCertificate_ProgressChanged);
            certCheckWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(CheckCertificate_RunWorkerCompleted);
            // With no certificates and no profiles loaded, it runs the sign button's handler. That
            // handler cannot pass its list checks, so it writes the matching message to the status
            // label.
            if (cbCertificates.Items.Count == 0)
            {
                if (cbStamponfiles.Items.Count == 0)
                {
                    btnSign_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Returns without doing anything while a check is running. The handlers are attached just
        /// before RunWorkerAsync. btnSign and cbCertificates stay disabled until the completion
        /// handler re-enables the combo and the progress handler decides about btnSign.
        /// </summary>
        private void StartCertificateCheck()
        {
            if (certCheckWorker.IsBusy)
            {
                return;
            }
            // Lets pending UI messages be handled before the worker starts.
            Application.DoEvents();
            certCheckWorker.DoWork += new DoWorkEventHandler(CheckCertificate_DoWork);
            certCheckWorker.ProgressChanged += new ProgressChangedEventHandler(CheckCertificate_ProgressChanged);
            certCheckWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CheckCertificate_RunWorkerCompleted);
            certCheckWorker.RunWorkerAsync();
            pbRS.Image = Resources.loading2;
            btnSign.Enabled = false;
            cbCertificates.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the certificate list from the current user's personal store, opened read-only.
        /// Only certificates whose key usage includes DigitalSignature are listed. A certificate
        /// whose CertInfo cannot be built is logged and skipped, so one bad entry does not stop the
        /// scan. The list is cleared first because this runs on Shown and again on each drop-down.
        /// </summary>
        private void LoadCertificates()
        {
            cbCertificates.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                X509Certificate2 c = enumerator.Current;
                try
                {
                    CertInfo certInfo = new CertInfo(c);
                    if (((int)certInfo.KeyUsages & (int)X509KeyUsageFlags.DigitalSignature) != 0)
                    {
                        int i = cbCertificates.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, Numbers.c2d222775238f685a6d28393c6de3b87e(30508) != 0);
                }
            }
            store.Close();
        }

        /// <summary>
        /// Lists only profiles with ProfileType 0 for the user to choose from; types 1 and 2 are
        /// picked up separately by LoadStampProfiles.
        /// </summary>
        private void LoadSignatureProfiles()
        {
            cbStamponfiles.Items.Clear();
            foreach (SignatureProfile item in cryptoConfig.PdfSignerProfiles)
            {
                if (item.ProfileType == 0)
                {
                    var i = cbStamponfiles.Items.Add(item);
                }
            }
                
        }

        /// <summary>
        /// Updates the preview panel for the chosen profile. Mode 0 shows only the text label, mode
        /// 1 only the image, and mode 2 hides both while setting a side-by-side layout. For any
        /// mode other than 0 the text is rebuilt and the image replaced; with mode 0 the label
        /// keeps its previous text. A null profile throws, which is why
        /// cbCertificates_SelectedIndexChanged wraps the call.
        /// </summary>
        private void ShowSignaturePreview(CertInfo cert, SignatureProfile profile)
        {
            if (profile.Mode == 0)
            {
                tbSign.Visible = true;
                tbSign.Dock = DockStyle.Fill;
                pbSign.Visible = false;
            }
            else if (profile.Mode == 1)
            {
                tbSign.Visible = false;
                pbSign.Visible = true;
                pbSign.Dock = DockStyle.Fill;
            }
            else if (profile.Mode == 2)
            {
                tbSign.Visible = false;
                tbSign.Dock = DockStyle.Fill;
                tbSign.Location = new Point(0, 0);
                tbSign.Size = new Size(100, 100);
                pbSign.Visible = false;
                pbSign.Dock = DockStyle.Right;
                pbSign.Location = new Point(100, 0);
                pbSign.Size = new Size(100, 100);
            }

            if (profile.Mode != 0)
            {
                float f;

                // With no certificate yet, placeholder strings stand in for email and
                // organization. This happens when the profile combo is set in SigningForm_Shown
                // before any certificate is selected.
                string email = "", org = "";
                if (cert == null)
                {
                    email = StringLookup.c005715b94efb9e27ad938743e43c26e9(14364);
                    org = StringLookup.c005715b94efb9e27ad938743e43c26e9(14468);
                }
                else
                {
                    email = cert.Email;
                    org = cert.O;
                }



                StringBuilder sb = new StringBuilder();
                // Types 1 and 2 show one fixed line in bold at their own pixel size. Every other
                // type builds organization, email and date lines according to the profile's
                // switches.
                switch (profile.ProfileType)
                {
                    case 1:
                        _ = sb.Append(StringLookup.c005715b94efb9e27ad938743e43c26e9(26709));
                        f = Numbers.c8b020907edd2de7a112553c74c93e8d1(30612);
                        tbSign.Font = new Font("Times New Roman", f, FontStyle.Bold, GraphicsUnit.Pixel);
                        break;
                    case 2:
                        _ = sb.Append(DateTime.Now.ToString(StringLookup.c005715b94efb9e27ad938743e43c26e9(26732)));
                        f = Numbers.c8b020907edd2de7a112553c74c93e8d1(30624);
                        tbSign.Font = new Font("Times New Roman", f, FontStyle.Bold, GraphicsUnit.Pixel);
                        break;

                    default:

                        // Each line is prefixed with a newline, so the text starts with an empty
                        // line. With ShowLabel each value follows its caption. An empty email is
                        // left out in both branches.
                        if (profile.ShowLabel)
                        {
                            if (profile.ShowOrg)
                            {
                                _ = sb.Append(Environment.NewLine);
                                _ = sb.Append(StringLookup.c005715b94efb9e27ad938743e43c26e9(26785));
                                _ = sb.Append(org);
                            }

                            if (profile.ShowEmail)
                            {
                                if (!string.IsNullOrEmpty(email))
                                {
                                    _ = sb.Append(Environment.NewLine);
                                    _ = sb.Append(StringLookup.c005715b94efb9e27ad938743e43c26e9(26770));
                                    _ = sb.Append(email);
                                }
                            }
                            if (profile.ShowDate)
                            {
                                _ = sb.Append(Environment.NewLine);
                                _ = sb.Append(StringLookup.c005715b94efb9e27ad938743e43c26e9(14515));
                                _ = sb.Append(DateTime.Now.ToString(StringLookup.c005715b94efb9e27ad938743e43c26e9(26804), CultureInfo.CreateSpecificCulture(StringLookup.c005715b94efb9e27ad938743e43c26e9(26847))));
                            }
                        }
                        else
                        {
                            if (profile.ShowOrg)
                            {
                                _ = sb.Append(Environment.NewLine);
                                _ = sb.Append(org);
                            }

                            if (profile.ShowEmail)
                            {
                                if (!string.IsNullOrEmpty(email))
                                {
                                    _ = sb.Append(Environment.NewLine);
                                    _ = sb.Append(email);
                                }
                            }

                            if (profile.ShowDate)
                            {
                                _ = sb.Append(Environment.NewLine);
                                _ = sb.Append(DateTime.Now.ToString(StringLookup.c005715b94efb9e27ad938743e43c26e9(26858), CultureInfo.CreateSpecificCulture(StringLookup.c005715b94efb9e27ad938743e43c26e9(26847))));
                            }

                        }
                        f = Numbers.c8b020907edd2de7a112553c74c93e8d1(30636);
                        tbSign.Font = new Font("Times New Roman", f + Numbers.c8b020907edd2de7a112553c74c93e8d1(30640), FontStyle.Regular, GraphicsUnit.Pixel);
                        tbSign.TextAlign = ContentAlignment.MiddleLeft;
                        break;

                }

                tbSign.Text = sb.ToString();
            }
            // The old image is disposed before it is replaced. Any failure, such as a missing
            // image or Base64 that cannot be decoded, is swallowed so that the preview never stops
            // the form.
            if (profile.Mode != 0)
            {
                if (!string.IsNullOrEmpty(profile.Image))
                {
                    try
                    {
                        pbSign.Image.Dispose();
                        pbSign.Image = CryptoConfig.Base64ToBitmap(profile.Image);
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        pbSign.Image.Dispose();
                        pbSign.Image = Resources.quoc_huy_vietnam;
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Choosing a certificate starts its validity check and refreshes the preview with it. The
        /// preview call is wrapped because no profile may be selected yet.
        /// </summary>
        private void cbCertificates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbCertificates.SelectedItem == null)
            {
                return;
            }
            selectedCert = cbCertificates.SelectedItem as CertInfo;//Thông tin của chữ ký số chọn
            pbRS.Image = Resources.loading2;
            StartCertificateCheck();
            try
            {
                SignatureProfile profile = cbStamponfiles.SelectedItem as SignatureProfile;
                ShowSignaturePreview(selectedCert, profile);
            }
            catch { }
        }

        /// <summary>
        /// Clearing the combo text drops the selected certificate and shows a warning icon and
        /// message; certValid is not changed here.
        /// </summary>
        private void cbCertificates_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(cbCertificates.Text))
            {
                selectedCert = null;
                pbRS.Image = Resources.alert2;
                toolTip1.SetToolTip(pbRS, Text5.Default.Content12);
                toolTip1.ToolTipIcon = ToolTipIcon.Warning;

                lbDoing.Text = Text5.Default.Content12;
            }
        }

        /// <summary>
        /// Previews the chosen profile with the current certificate, which may still be null.
        /// </summary>
        private void cbStamponfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbStamponfiles.SelectedItem != null)
            {
                if (cbStamponfiles.SelectedItem is SignatureProfile)
                {
                    SignatureProfile profile = cbStamponfiles.SelectedItem as SignatureProfile;
                    ShowSignaturePreview(selectedCert, profile);
                }
            }
        }

        /// <summary>
        /// Profiles are loaded and selected before certificates, so a profile already exists for
        /// the preview when selecting the first certificate fires its handler. TopMost is held only
        /// during loading, which brings the dialog to the front, and is then released.
        /// </summary>
        private void SigningForm_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            Application.DoEvents();
            LoadSignatureProfiles();
            if (cbStamponfiles.Items.Count > 0)
            {
                cbStamponfiles.SelectedIndex = 0;
            }

            LoadCertificates();
            if (cbCertificates.Items.Count > 0)
            {
                cbCertificates.SelectedIndex = 0;
            }

            LoadStampProfiles();
            TopMost = false;
        }

        /// <summary>
        /// Scans all configured profiles; the last one of type 2 becomes stampProfile and the last
        /// of type 1 becomes signProfile. For example, two type-2 profiles leave the second in
        /// stampProfile. When none exists the field stays null, and btnSign_Click stops with a
        /// message.
        /// </summary>
        private void LoadStampProfiles()
        {
            foreach (SignatureProfile item in cryptoConfig.PdfSignerProfiles)
            {
                if (item.ProfileType == 2)
                {
                    stampProfile = item;
                }
                else if (item.ProfileType == 1)
                {
                    signProfile = item;
                }
            }
        }

        /// <summary>
        /// Returns without doing anything while signing is running. Inputs are disabled and a wait
        /// cursor shown until Signing_RunWorkerCompleted restores them.
        /// </summary>
        private void StartSigning()
        {
            if (signWorker.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            signWorker.DoWork += new DoWorkEventHandler(Signing_DoWork);
            signWorker.ProgressChanged += new ProgressChangedEventHandler(Signing_ProgressChanged);
            signWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Signing_RunWorkerCompleted);
            signWorker.RunWorkerAsync();
            btnSign.Enabled = false;
            cbCertificates.Enabled = false;
            cbStamponfiles.Enabled = false;
            lbDoing.Text = Text5.Default.DS_dangThucHienCauHinhKy;
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Re-enables the inputs and removes the handlers attached in StartSigning. A null Result
        /// means DoWork finished without an exception; setting DialogResult to OK then closes a
        /// dialog shown with ShowDialog. After a failure the form stays open for another attempt.
        /// </summary>
        private void Signing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            btnSign.Enabled = true;
            cbCertificates.Enabled = true;
            cbStamponfiles.Enabled = true;

            signWorker.DoWork -= new DoWorkEventHandler(Signing_DoWork);
            signWorker.ProgressChanged -= new ProgressChangedEventHandler(Signing_ProgressChanged);
            signWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(Signing_RunWorkerCompleted);
            if (e.Result == null)
            {
                DialogResult = DialogResult.OK;
            }

        }
        /// <summary>
        /// An Exception from a failed run is formatted into statusMessage and logged, and its
        /// partial output at tempPath is deleted. String states are shown in the status label. The
        /// final report of 100 carries no state and changes nothing.
        /// </summary>
        private void Signing_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState is Exception)
            {
                Exception ex = e.UserState as Exception;
                statusMessage = string.Format(Text5.Default.DS_thucHienKyThatBai, ex.Message);
                lbDoing.Text = statusMessage;
                SupportHelpers.LogException(ex, Numbers.c2d222775238f685a6d28393c6de3b87e(30720) != 0);
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }

                tempPath = "";
            }
            else if (e.UserState != null)
            {
                string s = (string)e.UserState;
                lbDoing.Text = s;
                Application.DoEvents();
            }
        }
        /// <summary>
        /// Runs each enabled pass in a fixed order: marker signature, day, month, year, signer
        /// name. A pass reads the previous pass's output, or inputPath if no pass has run yet. That
        /// earlier output is recorded in tempFiles, and the pass writes to a new temporary file.
        /// With signing and the day stamp on, progress goes 10 then 20, the first temp file is
        /// queued for deletion and tempPath ends at the second. Any exception stops the chain, is
        /// stored as Result and is reported with -1.
        /// </summary>
        private void Signing_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string sourcePath = inputPath;
                tempPath = "";
                int progress = 0;
                if (this.signDocument)
                {
                    progress += 10;
                    signWorker.ReportProgress(progress, Text5.Default.DS_dangKyKyTaiLieu);
                    tempPath = Path.GetTempFileName();
                    // The pass itself runs on the UI thread through Invoke, and this thread waits
                    // for it. The worker thread only sequences the passes and reports progress.
                    object oo = this.Invoke((MethodInvoker)delegate
                    {
                        SignAtMarker(sourcePath, tempPath, signatureText);
                    });
                }
                if (stampDay)
                {
                    progress += 10;
                    signWorker.ReportProgress(progress, Text5.Default.DS_dangKyKyThoiGianTaiLieu);
                    string dayInput = sourcePath;
                    // An empty tempPath means no earlier pass ran, so the source is read directly
                    // and not queued for deletion.
                    if (!string.IsNullOrEmpty(tempPath))
                    {
                        dayInput = tempPath;
                        tempFiles.Add(dayInput);
                    }
                    tempPath = Path.GetTempFileName();
                    object oo = this.Invoke((MethodInvoker)delegate
                    {
                        StampDay(dayInput, tempPath);
                    });
                }
                if (stampMonth)
                {
                    progress += 10;
                    signWorker.ReportProgress(progress, Text5.Default.DS_dangKyKyThoiGianThang);
                    string monthInput = sourcePath;
                    if (!string.IsNullOrEmpty(tempPath))
                    {
                        monthInput = tempPath;
                        tempFiles.Add(monthInput);
                    }
                    tempPath = Path.GetTempFileName();
                    object oo = this.Invoke((MethodInvoker)delegate
                    {
                        StampMonth(monthInput, tempPath);
                    });
                }
                if (stampYear)
                {
                    progress += 10;
                    signWorker.ReportProgress(progress, Text5.Default.DS_dangKyKyThoiGianNam);
                    string yearInput = sourcePath;
                    if (!string.IsNullOrEmpty(tempPath))
                    {
                        yearInput = tempPath;
                        tempFiles.Add(yearInput);
                    }
                    tempPath = Path.GetTempFileName();
                    object oo = this.Invoke((MethodInvoker)delegate
                    {
                        StampYear(yearInput, tempPath);
                    });
                }
                if (stampSignerName)
                {
                    progress += 10;
                    signWorker.ReportProgress(progress, Text5.Default.DS_dangKyKyNguoi);
                    string signerInput = sourcePath;
                    if (!string.IsNullOrEmpty(tempPath))
                    {
                        signerInput = tempPath;
                        tempFiles.Add(signerInput);
                    }
                    tempPath = Path.GetTempFileName();
                    object oo = this.Invoke((MethodInvoker)delegate
                    {
                        StampSignerName(signerInput, tempPath);
                    });
                }
                // Final report with no state. Success is signalled by the null Result that
                // Signing_RunWorkerCompleted sees.
                signWorker.ReportProgress(100);
            }
            catch (Exception ex1)
            {
                e.Result = ex1;
                signWorker.ReportProgress(-1, ex1);
            }
        }

        /// <summary>
        /// Finds the pages containing the marker text and signs once, next to the first location on
        /// the first matching page; the break means later matches are unused. A font size of 0
        /// falls back to 8 when sizing the box. Any failure is rethrown with a formatted message
        /// and the original as the inner exception.
        /// </summary>
        private void SignAtMarker(string InputFile, string OutputFile, string description)
        {
            try
            {
                List<PdfTextFinder.PageMatches> matches = PdfTextFinder.FindPagesWithText(InputFile, Resources.Content69, 99999, true);
                if (matches.Count == 0) throw new Exception(Resources.Content70);
                foreach (PdfTextFinder.PageMatches match in matches)
                {
                    var signer = new PdfSigner(InputFile, OutputFile, selectedCert.X509);
                    signer.SignatureDescription = description;
                    signer.Reason = string.Format(Resources.Content90, selectedCert.ToString());
                    signer.Location = selectedCert.Location;
                    signer.Contact = SupportHelpers.SettingFour;
                    signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                    signer.DescriptionFontSize = signProfile.FontSize;
                    signer.RSAPSSMode = cryptoConfig.IsPss;
                    iText.Signatures.ITSAClient tsaClient = null;
                    // A time-stamp client is built only when the configuration enables TSA;
                    // otherwise null is passed to Sign.
                    if (cryptoConfig.UsedTsa)
                    {
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 8192, StringLookup.c005715b94efb9e27ad938743e43c26e9(3348));
                    }
                    if (cryptoConfig.UsedCAdES)
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }
                    // The box width follows the rendered width of the description and its height
                    // the line height, both measured at the profile font size.
                    int sigW = (int)PdfTextFinder.GetTextWidth((float)(signProfile.FontSize == 0 ? 8 : signProfile.FontSize), description);
                    int sigH = (int)(PdfTextFinder.GetLineHeight((float)(signProfile.FontSize == 0 ? 8 : signProfile.FontSize), description) - Numbers.c8b020907edd2de7a112553c74c93e8d1(30788));
                    // delta is subtracted from the marker's Y. With font size 0 it is 8; otherwise
                    // it is a constant divided by the font size, rounded up.
                    int delta = signProfile.FontSize == 0 ? 8 : (int)Math.Ceiling(Numbers.c8b020907edd2de7a112553c74c93e8d1(30796) / signProfile.FontSize);

                    signer.Sign(match.Page,
                        (int)(match.Locations[0].X + match.Locations[0].Width + Numbers.c8b020907edd2de7a112553c74c93e8d1(30812)),
                        (int)match.Locations[0].Y - delta - Numbers.c2d222775238f685a6d28393c6de3b87e(30820),
                        sigW + Numbers.c2d222775238f685a6d28393c6de3b87e(30824),
                        sigH + Numbers.c2d222775238f685a6d28393c6de3b87e(30828),
                        tsaClient, null);
                    break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources.Content71, ex.Message), ex);
            }
             
        }
        /// <summary>
        /// Stamps the day of stampDate at its own marker text through StampText, using a fixed
        /// format string.
        /// </summary>
        private void StampDay(string InputFile, string OutputFile)
        {
            try
            {
                string sDay = stampDate.Day.ToString(StringLookup.c005715b94efb9e27ad938743e43c26e9(38119));
                StampText(InputFile, OutputFile, StringLookup.c005715b94efb9e27ad938743e43c26e9(40453), sDay);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources.Content72, ex.Message), ex);
            }
        }
        private void StampMonth(string InputFile, string OutputFile)
        {
            try
            {
                string sMonth = "";
                // Months 1 to 9 and months 10 to 12 use two different format strings.
                if (stampDate.Month <= 9)
                    sMonth = stampDate.Month.ToString(StringLookup.c005715b94efb9e27ad938743e43c26e9(38119));
                else
                    sMonth = stampDate.Month.ToString(StringLookup.c005715b94efb9e27ad938743e43c26e9(14186));
                StampText(InputFile, OutputFile, StringLookup.c005715b94efb9e27ad938743e43c26e9(40464), sMonth);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources.Content73, ex.Message), ex);
            }


        }

        /// <summary>
        /// Stamps the year of stampDate using the default integer formatting.
        /// </summary>
        private void StampYear(string InputFile, string OutputFile)
        {
            try
            {
                string sYear = stampDate.Year.ToString();
                StampText(InputFile, OutputFile, StringLookup.c005715b94efb9e27ad938743e43c26e9(40580), sYear);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(Resources.Content74, ex.Message), ex);
            }

        }

        /// <summary>
        /// Places the signer-name signature. It finds every occurrence of
        /// selectedProfile.SignerName, then looks for an anchor text: AdditionalInfo when set,
        /// otherwise a fixed string. If the anchor is absent, the anchor rules are dropped. It
        /// throws when the name is empty or never found, or when no page qualifies.
        /// </summary>
        private void StampSignerName(string InputFile, string OutputFile)
        {
            bool ignoreAnchor = false;
            int page = 0;
            int x = 0;
            int y = 0;
            if (string.IsNullOrEmpty(selectedProfile.SignerName))
            {
                throw new ArgumentException(StringLookup.c005715b94efb9e27ad938743e43c26e9(30976));
            }
            List<PdfTextFinder.PageMatches> nameMatches = PdfTextFinder.FindPagesWithText(InputFile, selectedProfile.SignerName, Numbers.c2d222775238f685a6d28393c6de3b87e(30852), Numbers.c2d222775238f685a6d28393c6de3b87e(30856) != 0);
            if (nameMatches.Count == 0)
            {
                throw new Exception(StringLookup.c005715b94efb9e27ad938743e43c26e9(28455));
            }
            List<PdfTextFinder.PageMatches> anchorMatches = null;
            if (string.IsNullOrEmpty(selectedProfile.AdditionalInfo))
            {
                anchorMatches = PdfTextFinder.FindPagesWithText(InputFile, StringLookup.c005715b94efb9e27ad938743e43c26e9(28436), Numbers.c2d222775238f685a6d28393c6de3b87e(30860), Numbers.c2d222775238f685a6d28393c6de3b87e(30864) != 0);
            }
            else
            {
                anchorMatches = PdfTextFinder.FindPagesWithText(InputFile, selectedProfile.AdditionalInfo, Numbers.c2d222775238f685a6d28393c6de3b87e(30868), Numbers.c2d222775238f685a6d28393c6de3b87e(30872) != 0);
            }
            if (anchorMatches.Count == 0)
            {
                ignoreAnchor = true;
            }
            bool found = false;
            // Pages are tried from the last match backwards. With an anchor, only the page of the
            // first anchor match is accepted. On that page, the last location whose X is not below
            // a threshold and whose Y is below the anchor's Y is used; if none passes, bounds
            // stays at the first location. Without an anchor, the last page's last location is
            // used.
            for (int i = nameMatches.Count - 1; i >= 0; i--)
            {
                PdfTextFinder.PageMatches match = nameMatches[i];
                if (!ignoreAnchor && match.Page != anchorMatches[0].Page)
                {
                    continue;
                }
                PdfTextFinder.TextBounds bounds = match.Locations[0];
                for (int l = match.Locations.Count - 1; l >= 0; l--)
                {
                    PdfTextFinder.TextBounds loc = match.Locations[l];
                    if (!ignoreAnchor)
                    {
                        if (loc.X < Numbers.c8b020907edd2de7a112553c74c93e8d1(30900))
                        {
                            continue;
                        }
                        if (!(loc.Y < anchorMatches[0].Locations[0].Y))
                        {
                            continue;
                        }
                    }
                    bounds = loc;
                    break;
                }
                page = match.Page;
                // x is offset from the name's X by the signature height divided by a constant and
                // by a further constant. y is the name's Y plus a multiple of its height plus a
                // constant.
                x = (int)(bounds.X - selectedProfile.SignatureHeight / Numbers.c2d222775238f685a6d28393c6de3b87e(30920)) - Numbers.c2d222775238f685a6d28393c6de3b87e(30924);
                y = (int)(bounds.Y + Numbers.c8b020907edd2de7a112553c74c93e8d1(30928) * bounds.Height) + Numbers.c2d222775238f685a6d28393c6de3b87e(30932);
                found = true;
                break;
            }
            if (!found)
            {
                throw new Exception(StringLookup.c005715b94efb9e27ad938743e43c26e9(28589));
            }
            // The profile image is decoded from Base64, or replaced by the built-in resource image
            // if decoding fails. It is written to a temporary file queued for deletion and then
            // reloaded. Image.FromFile keeps that file open until the bitmap is disposed, which
            // the finally block does.
            Bitmap image = null;
            try
            {
                string imagePath = Path.GetTempFileName();
                tempFiles.Add(imagePath);
                Bitmap source = null;
                try
                {
                    source = CryptoConfig.Base64ToBitmap(selectedProfile.Image);
                }
                catch
                {
                    source = Resources.quoc_huy_vietnam;
                }
                source.Save(imagePath);
                source.Dispose();
                image = (Bitmap)Image.FromFile(imagePath);

                var signer = new PdfSigner(InputFile, OutputFile, selectedCert.X509);
                signer.Reason = string.Format(Resources.Content90, selectedCert.ToString());
                signer.Location = selectedCert.Location;
                signer.Contact = SupportHelpers.SettingFour;
                string description = PdfSigner.GetDefaultDescription(selectedCert.X509, selectedProfile.ShowLabel, selectedProfile.ShowEmail, selectedProfile.ShowOrg, selectedProfile.ShowDate);
                signer.SignatureDescription = description;
                // Mode 0 draws only the description, mode 1 only the image, and any other mode
                // draws both.
                switch (selectedProfile.Mode)
                {
                    case 0:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                        break;
                    case 1:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        signer.SignatureImage = CryptoConfig.BitmapToImage(image);
                        break;
                    default:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        signer.SignatureImage = CryptoConfig.BitmapToImage(image);
                        break;
                }
                signer.RSAPSSMode = cryptoConfig.IsPss;
                signer.DescriptionFontSize = selectedProfile.FontSize;
                iText.Signatures.ITSAClient tsaClient = null;
                if (cryptoConfig.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 8192, StringLookup.c005715b94efb9e27ad938743e43c26e9(3348));
                }
                if (cryptoConfig.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                // Unlike the stamp passes, this pass takes the box size straight from the
                // profile's SignatureWidth and SignatureHeight.
                signer.Sign(page, x, y, selectedProfile.SignatureWidth, selectedProfile.SignatureHeight, tsaClient, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringLookup.c005715b94efb9e27ad938743e43c26e9(28102), ex.Message), ex);
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Signs a short text next to a marker. Occurrences with X below 200 are skipped and the
        /// first remaining one is used; the flag ends the outer loop after that one signature. If
        /// markers exist but all lie left of 200, it throws a different message than when no marker
        /// is found.
        /// </summary>
        private void StampText(string inputFile, string outputFile, string marker, string text)
        {
            List<PdfTextFinder.PageMatches> matches = PdfTextFinder.FindPagesWithText(inputFile, marker, 99999, true);
            if (matches.Count == 0) throw new Exception(Resources.Content76);

            bool flag = false;

            foreach (PdfTextFinder.PageMatches match in matches)
            {
                foreach (PdfTextFinder.TextBounds l in match.Locations)
                {
                    if (l.X < 200) continue;

                    flag = true;

                    var signer = new PdfSigner(inputFile, outputFile, selectedCert.X509);
                    signer.SignatureDescription = text;
                    signer.Reason = string.Format(Resources.Content90, selectedCert.ToString());
                    signer.Location = selectedCert.Location;
                    signer.Contact = SupportHelpers.SettingFour;
                    signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                    signer.DescriptionFontSize = stampProfile.FontSize;
                    signer.DescriptionStyleItalic = true;
                    signer.RSAPSSMode = cryptoConfig.IsPss;
                    iText.Signatures.ITSAClient tsaClient = null;
                    if (cryptoConfig.UsedTsa)
                    {
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 8192, StringLookup.c005715b94efb9e27ad938743e43c26e9(3348));
                    }
                    if (cryptoConfig.UsedCAdES)
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }

                    // A location at X 320 with width 40 puts the box at X 368. With font size 0,
                    // delta is 8, so the Y passed is the marker's Y minus 11. Width and height
                    // each add 5 to the measured text size.
                    var sigW = (int)PdfTextFinder.GetTextWidth((float)stampProfile.FontSize, text);
                    var sigH = (int)PdfTextFinder.GetLineHeight((float)stampProfile.FontSize, text);
                    var delta = stampProfile.FontSize == 0 ? 8 : (int)Math.Ceiling(Numbers.c8b020907edd2de7a112553c74c93e8d1(31016) / stampProfile.FontSize);
                    signer.Sign(match.Page, (int)(l.X + l.Width + 8), (int)l.Y - delta - 3, sigW + 5, sigH + 5, tsaClient, null);
                    break;
                }
                if (flag)
                {
                    break;
                }
            }

            if (!flag)
            {
                throw new Exception(Resources.Content77);
            }
        }

        /// <summary>
        /// Also called with null arguments from CheckCertificate_RunWorkerCompleted. Checks run in
        /// a fixed order, and the first failure writes its message to the status label and returns.
        /// The order is: a running check, a running signing, the marker text and type-1 profile
        /// when signing, the date and type-2 profile when any date stamp is on. Then come the
        /// profile list and selection, the certificate list and selection, and a passed check.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            Application.DoEvents();
            statusMessage = "";
            if (certCheckWorker.IsBusy)
            {
                lbDoing.Text = Resources.Content30;
                return;
            }
            if (signWorker.IsBusy)
            {
                lbDoing.Text = Resources.Content78;
                return;
            }
           
            if (this.signDocument)
            {
                if (string.IsNullOrEmpty(signatureText))
                {
                    lbDoing.Text = Resources.Content21;
                    return;
                }
                if (signProfile == null)
                {
                    lbDoing.Text = Resources.Content68;
                    return;
                }
            }
            // The signer-name pass is not covered here; it depends on the selected profile checked
            // below.
            if (this.stampDay || this.stampMonth
                || this.stampYear)
            {
                if (stampDate == DateTime.MinValue)
                {
                    lbDoing.Text = Resources.Content82;
                    return;
                }
                if (stampProfile == null)
                {
                    lbDoing.Text = Resources.Content43;
                    return;
                }
            }
            if (cbStamponfiles.Items.Count <= 0)
            {
                lbDoing.Text = Resources.Content17;
                return;
            }
            if (cbStamponfiles.SelectedItem == null)
            {
                lbDoing.Text = Resources.Content16;
                return;
            }
            // Stored here so that StampSignerName, which runs later, uses the profile selected
            // when signing began.
            selectedProfile = cbStamponfiles.SelectedItem as SignatureProfile;
            if (cbCertificates.Items.Count <= 0)
            {
                lbDoing.Text = Resources.Content45;
                return;
            }
            if (cbCertificates.SelectedItem == null)
            {
                lbDoing.Text = Resources.Content44;
                return;
            }
            // certValid is set only by completed checks, so a certificate that failed, or whose
            // check has not finished, stops here.
            if (!certValid)
            {
                statusMessage = Resources.Content74;
                lbDoing.Text = Resources.Content84;
                return;
            }
            StartSigning();
        }
        /// <summary>
        /// Keeps any earlier failure message for the caller and fills in the close text only when
        /// there is none.
        /// </summary>
        private void btnCancelSign_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(statusMessage))
            {
                statusMessage = Resources.Menu2_Close19;
            }
            Close();
        }

        /// <summary>
        /// Runs on every close. The preview image is disposed and the queued intermediate files are
        /// deleted. A failure ends the loop silently, leaving the later files in place. tempPath is
        /// not in the list, so the final output remains.
        /// </summary>
        private void WaitErrorProcessFile(object sender, FormClosingEventArgs e)
        {
            try
            {
                pbSign.Image.Dispose();
                foreach (string inputfile in tempFiles)
                {
                    File.Delete(inputfile);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rereads the store each time the list opens, so certificates added while the form is open
        /// appear.
        /// </summary>
        private void cbCertificates_DropDown(object sender, EventArgs e)
        {
            LoadCertificates();
        }

        /// <summary>
        /// Whatever the dialog returns, the configuration is reread and the selectable profile list
        /// rebuilt, leaving the profile combo with no selection. signProfile and stampProfile are
        /// not rescanned here and keep the objects found at Shown.
        /// </summary>
        private void btnCAConfig_Click(object sender, EventArgs e)
        {
            FormConfig formConfig = new FormConfig();
            DialogResult dr = formConfig.ShowDialog(this);
            cryptoConfig = new CryptoConfig();
            LoadSignatureProfiles();
        }
    }
}
