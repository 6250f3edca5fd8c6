/*
 * Runs a Windows Forms dialog that signs one server-hosted document with a certificate from the
 * current user's personal store. When shown, it loads the signature profiles and certificates, and
 * then downloads the document into a temp file. Selecting a certificate runs a revocation and
 * validity check that decides whether the sign button is enabled. Signing branches on
 * input.TrangThai, stamps the PDF near located text, and stores a detached PKCS#7 signature over
 * input.HashHoSo in input.Signature. Each signing step writes a new temp file appended to
 * temFiles, whose last entry is always the current document; UploadFile sends that entry back and
 * kq carries the outcome out through Result.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using VELTARA.Config;
using VGCACrypto;
using VGCACrypto.pdf;
using ObsaNor.Crypto;
using ObsaNor.net;
using ObsaNor.Services;

namespace PdfSigning
{
    /// <summary>
    /// Callers construct the dialog with a request, show it, and read Result after it closes;
    /// Result stays null if the user closes the form before any step sets kq.
    /// </summary>
    internal class SignDocumentForm : Form
    {
        /// <summary>
        /// Read once in the constructor and rebuilt after the config dialog closes; supplies the
        /// profile list, TSA, CAdES, PSS and online-checking settings to every signing method.
        /// </summary>
        private CryptoConfig objFormConfig;
        /// <summary>
        /// Set to true when the certificate check returns 0 or 7, and to false for any other code.
        /// </summary>
        private bool flag;
        /// <summary>
        /// The certificate entry currently chosen in cboToken. It is set to null when the combo
        /// text empties, and SignDocument refuses to sign while it is null.
        /// </summary>
        private CertInfo checkCerts;
        /// <summary>
        /// Returned through Result; success, download and upload failures, and caught exceptions
        /// each assign it before the form closes.
        /// </summary>
        private FileSignResult kq;
        /// <summary>
        /// Assigned only in cboProfile_SelectedIndexChanged, so reloading the profile list leaves
        /// the earlier object in place. SignPdf and SignNhieuNguoiKy read its size, mode, font and
        /// image.
        /// </summary>
        private SignatureProfile checkProfile;
        /// <summary>
        /// Request parameters; SignDocument writes the computed PKCS#7 into its Signature before
        /// UploadFile sends it.
        /// </summary>
        private SignHoSoParameter input;
        /// <summary>
        /// Container for designer components that need disposal (toolTip1); released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox groupControlUsbToken;
        private ComboBox cboToken;
        private Button btnSign;
        private Button btnClose;
        private PictureBox picError;
        private PictureBox picImage;
        private GroupBox group1;
        private Label lblDescription;
        private ToolTip toolTip1;
        private Panel panel1;
        private ComboBox cboProfile;
        private Button btnConfig;
        private Panel panel2;
        private Label lblTitle;
        private Panel panelSignProfile;
        private GroupBox groupControlProfileTemple;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatus;
        private PictureBox pictureBox1;
        private Label lblInfoCert;
        /// <summary>
        /// Temp paths in creation order: the downloaded file first, then each signing output.
        /// Readers take the last entry as the current document, so an entry must be added before
        /// the step that writes it.
        /// </summary>
        List<string> temFiles = new List<string>();

        /// <summary>
        /// Form ky so
        /// </summary>
        public SignDocumentForm(SignHoSoParameter input)
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            // Must be set before ShowInfo below, which reads input.TrangThai.
            this.input = input;
            // Replaces the designer tooltip and its Info icon with a warning until a certificate
            // passes the check.
            this.toolTip1.SetToolTip(picError, StringResources.DecodeString(29389));
            this.toolTip1.ToolTipIcon = ToolTipIcon.Warning;
            // Loaded here so GetSignatureProfile has data when the Shown handler runs.
            this.objFormConfig = new CryptoConfig();
            // Overrides the title that InitializeComponent assigned.
            this.Text = ServiceHelper.SecondaryLabel;
            // With no certificate and no profile, this only changes the layout when TrangThai is
            // 100; any other value returns at the null-profile check.
            ShowInfo(null, null);
        }

        /// <summary>
        /// Ket qua tra ve
        /// </summary>
        public FileSignResult Result { get { return kq; } }

        /// <summary>
        /// Downloads input.FileName into a fresh temp file with the request's JWT. It blocks the UI
        /// thread until done so that signing can assume the file exists.
        /// </summary>
        private void DownloadTempFile()
        {
            this.Cursor = Cursors.WaitCursor;
            ShowStatus(StringResources.DecodeString(24513));
            string tempFile = Path.GetTempFileName();
            // Task.Run moves the async call off the UI synchronization context, so waiting on
            // .Result does not deadlock; exceptions arrive wrapped in AggregateException and are
            // not caught in this method.
            FileSignResult result = Task.Run(async () => await FileHttpClient.HttpDownload(input.FileName, tempFile, input.JWTToken, "")).Result;
            this.Cursor = Cursors.Default;
            if (result.Status == 0)
            {
                // Only a successful download is recorded, so an empty temFiles means no source
                // document.
                temFiles.Add(tempFile);
                ShowStatus(StringResources.DecodeString(24562));
            }
            else
            {
                ShowStatus(StringResources.DecodeString(24623));
                // The server's own result becomes the dialog result before closing, so the caller
                // sees its status and message.
                this.kq = result;
                this.Close();
            }
        }

        /// <summary>
        /// Uploads the newest temp file, which is the last signing output, together with input and
        /// its Signature. A non-zero status or an exception sets kq and closes the form.
        /// </summary>
        private void UploadFile()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ShowStatus(StringResources.DecodeString(24696));
                // Throws when temFiles is empty; the catch below turns that into Status 1.
                string tempFile = temFiles[temFiles.Count - 1];
                FileSignResult result = Task.Run(async () => await FileHttpClient.HttpUploadHoSo(input, tempFile, "")).Result;
                this.Cursor = Cursors.Default;
                if (result.Status != 0)
                {
                    ShowStatus(StringResources.DecodeString(24822));
                    this.kq = result;
                    this.Close();
                    return;
                }
                // Reached only when the upload returned Status 0.
                ShowStatus(StringResources.DecodeString(24753));
            }
            catch (Exception ex)
            {
                this.kq = new FileSignResult
                {
                    Message = StringResources.DecodeString(24903) + ex.Message,
                    Status = 1
                };
                this.Close();
            }
            finally
            {
                // Runs on every path, including the early return and the exception, so the wait
                // cursor never stays.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Validates the selected certificate at the current time and updates the button, the icon
        /// and the status. Code 0 or 7 enables signing, and any other code disables it; an
        /// exception sets kq and closes the form.
        /// </summary>
        private void CheckCerts()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // An animated image shows while the check runs; the result branch replaces it with
                // an OK or alert icon.
                this.picError.Image = ObsaNor.Properties.Resources.loading2;
                ShowStatus(StringResources.DecodeString(24936));
                // Both controls stay disabled during the check; the finally block re-enables only
                // cboToken, and btnSign keeps whatever the result branch set.
                this.btnSign.Enabled = false;
                this.cboToken.Enabled = false;
                if (this.checkCerts == null)
                {
                    ShowStatus(StringResources.DecodeString(24997));
                }
                // The certificate is re-parsed into a BouncyCastle certificate from its DER bytes
                // (RawData). Whether CRLs and OCSP are consulted depends on the three config
                // values set on the checker.
                int code = new CertChecker(new X509CertificateParser().ReadCertificate(this.checkCerts.X509.RawData), DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = this.objFormConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = this.objFormConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = this.objFormConfig.AdditionalCrls
                }.Verify();
                // Cleared for each check so an expiry warning from a previously selected
                // certificate does not carry over.
                this.lblInfoCert.Text = "";
                this.lblInfoCert.BackColor = Color.White;
                if (code == 0)
                {
                    this.btnSign.Enabled = true;
                    ShowStatus(StringResources.DecodeString(25060));
                    this.picError.Image = ObsaNor.Properties.Resources.ok16;
                    this.btnSign.Enabled = true;
                    this.flag = true;
                    // A certificate expiring within 60 days still signs but gets a yellow warning;
                    // for example NotAfter 45 days ahead gives 45 ≤ 60, so the label shows the
                    // formatted date.
                    if ((this.checkCerts.X509.NotAfter - DateTime.Now).TotalDays <= 60.0)
                    {
                        string text = string.Format(StringResources.DecodeString(25133), this.checkCerts.X509.NotAfter.ToString(StringResources.DecodeString(25256)));
                        this.lblInfoCert.Text = text;
                        this.lblInfoCert.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    this.btnSign.Enabled = false;
                    this.picError.Image = ObsaNor.Properties.Resources.alert2;
                    this.flag = false;
                    // Each listed code maps to its own status text. A code not listed, such as 12,
                    // leaves the earlier checking status in place with btnSign disabled.
                    switch (code)
                    {
                        case 8:
                            ShowStatus(StringResources.DecodeString(25277));
                            break;
                        case 1:
                            ShowStatus(StringResources.DecodeString(25362));
                            break;
                        case 2:
                            ShowStatus(StringResources.DecodeString(25457));
                            break;
                        case 6:
                            ShowStatus(StringResources.DecodeString(25548));
                            break;
                        case 9:
                            ShowStatus(StringResources.DecodeString(25657));
                            break;
                        case 3:
                            ShowStatus(StringResources.DecodeString(25748));
                            break;
                        case 10:
                            ShowStatus(StringResources.DecodeString(25847));
                            break;
                        case 5:
                            ShowStatus(StringResources.DecodeString(25954));
                            break;
                        case 11:
                            ShowStatus(StringResources.DecodeString(26120));
                            break;
                        case 4:
                            ShowStatus(StringResources.DecodeString(26223));
                            break;
                        // Code 7 is handled like success (enabled button, OK icon, flag true) but
                        // skips the 60-day expiry warning.
                        case 7:
                            this.btnSign.Enabled = true;
                            ShowStatus(StringResources.DecodeString(26308));
                            this.picError.Image = ObsaNor.Properties.Resources.ok16;
                            this.btnSign.Enabled = true;
                            this.flag = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.kq = new FileSignResult
                {
                    Message = StringResources.DecodeString(26427) + ex.Message,
                    Status = 1
                };
                this.Close();
            }
            finally
            {
                // Lets the user pick another certificate even after a failed check.
                this.cboToken.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds cboToken from the CurrentUser personal store. Each certificate is wrapped in
        /// CertInfo; a certificate whose wrapping throws is logged and left out instead of aborting
        /// the list.
        /// </summary>
        private void GetNguoiKy()
        {
            this.cboToken.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // OpenExistingOnly opens the store without creating it; an open failure is not caught
            // in this method.
            store.Open(OpenFlags.OpenExistingOnly);
            foreach (X509Certificate2 publicKey in store.Certificates)
            {
                try
                {
                    CertInfo item = new CertInfo(publicKey);
                    this.cboToken.Items.Add(item);
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                }
            }
            store.Close();
            // Clear leaves the index at -1, so setting 0 here always raises SelectedIndexChanged
            // and runs a fresh CheckCerts.
            if (this.cboToken.Items.Count > 0)
            {
                this.cboToken.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills cboProfile with only the profiles for the current request: ProfileType 3 when
        /// TrangThai is 101, and ProfileType 4 for any other value. No item is selected here; the
        /// caller chooses one.
        /// </summary>
        private void GetSignatureProfile()
        {
            this.cboProfile.Items.Clear();
            foreach (SignatureProfile item in this.objFormConfig.PdfSignerProfiles)
            {
                if (this.input.TrangThai == 101)
                {
                    if (item.ProfileType == 3)
                    {
                        this.cboProfile.Items.Add(item);
                    }
                }
                else if (item.ProfileType == 4)
                {
                    this.cboProfile.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Redraws the signature preview for the given certificate and profile. Either argument may
        /// be null: a null certificate shows placeholder text, and a null profile leaves the
        /// preview unchanged except when TrangThai is 100.
        /// </summary>
        private void ShowInfo(CertInfo publicKey, SignatureProfile profile)
        {
            try
            {
                // TrangThai 100 signs through SignToken, which does not use a profile, so profile
                // choice is disabled and only the image is shown.
                if (this.input.TrangThai == 100)
                {
                    this.cboProfile.Enabled = false;
                    this.lblDescription.Visible = false;
                    this.picImage.Visible = true;
                    this.picImage.Dock = DockStyle.Fill;
                }
                else
                {
                    if (profile == null)
                    {
                        return;
                    }
                    // Mode 0 shows text only and Mode 1 shows the image only. Mode 2 puts the
                    // image at 1,2 (118×100) and the text at 120,3 (130×98), matching the designer
                    // layout. Any other mode keeps the previous layout.
                    if (profile.Mode == 0)
                    {
                        this.lblDescription.Visible = true;
                        this.lblDescription.Dock = DockStyle.Fill;
                        this.picImage.Visible = false;
                    }
                    else if (profile.Mode == 1)
                    {
                        this.lblDescription.Visible = false;
                        this.picImage.Visible = true;
                        this.picImage.Dock = DockStyle.Fill;
                    }
                    else if (profile.Mode == 2)
                    {
                        this.lblDescription.Visible = true;
                        this.lblDescription.Dock = DockStyle.None;
                        this.lblDescription.Location = new Point(120, 3);
                        this.lblDescription.Size = new Size(130, 98);
                        this.picImage.Visible = true;
                        this.picImage.Dock = DockStyle.None;
                        this.picImage.Location = new Point(1, 2);
                        this.picImage.Size = new Size(118, 100);
                    }
                    // Every mode except the image-only mode 1 needs description text.
                    if (profile.Mode != 1)
                    {
                        float fontSize = 5f;
                        string commonName, email, orgName;
                        if (publicKey == null)
                        {
                            commonName = StringResources.DecodeString(14109);
                            email = StringResources.DecodeString(14201);
                            orgName = StringResources.DecodeString(14305);
                        }
                        else
                        {
                            commonName = publicKey.CommonName;
                            email = publicKey.Email;
                            orgName = publicKey.O;
                        }
                        StringBuilder sbDescription = new StringBuilder();
                        // ProfileType 1 shows a fixed text and ProfileType 2 shows the current
                        // date, both at 14 px; every other type builds name, email, organisation
                        // and date lines.
                        switch (profile.ProfileType)
                        {
                            case 1:
                                sbDescription.Append(StringResources.DecodeString(26480));
                                fontSize = 14f;
                                this.lblDescription.Font = new Font(StringResources.DecodeString(14023), fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                                break;
                            case 2:
                                sbDescription.Append(DateTime.Now.ToString(StringResources.DecodeString(26503)));
                                fontSize = 14f;
                                this.lblDescription.Font = new Font(StringResources.DecodeString(14023), fontSize, FontStyle.Italic, GraphicsUnit.Pixel);
                                break;
                            default:
                                if (profile.ShowLabel)
                                {
                                    sbDescription.Append(StringResources.DecodeString(26524) + commonName);
                                    // Email is added only when the profile asks for it and the
                                    // certificate has one; the organisation line is added even if
                                    // the name is empty.
                                    if (profile.ShowEmail && !string.IsNullOrEmpty(email))
                                    {
                                        sbDescription.Append(Environment.NewLine);
                                        sbDescription.Append(StringResources.DecodeString(26541));
                                        sbDescription.Append(email);
                                    }
                                    if (profile.ShowOrg)
                                    {
                                        sbDescription.Append(Environment.NewLine);
                                        sbDescription.Append(StringResources.DecodeString(26556));
                                        sbDescription.Append(orgName);
                                    }
                                    if (profile.ShowDate)
                                    {
                                        sbDescription.Append(Environment.NewLine);
                                        sbDescription.Append(StringResources.DecodeString(14352));
                                        sbDescription.Append(DateTime.Now.ToString(StringResources.DecodeString(26575), CultureInfo.CreateSpecificCulture(StringResources.DecodeString(26618))));
                                    }
                                }
                                else
                                {
                                    sbDescription.Append(commonName);
                                    if (profile.ShowEmail && !string.IsNullOrEmpty(email))
                                    {
                                        sbDescription.Append(Environment.NewLine);
                                        sbDescription.Append(email);
                                    }
                                    if (profile.ShowOrg)
                                    {
                                        sbDescription.Append(Environment.NewLine);
                                        sbDescription.Append(orgName);
                                    }
                                    if (profile.ShowDate)
                                    {
                                        sbDescription.Append(Environment.NewLine);
                                        sbDescription.Append(DateTime.Now.ToString(StringResources.DecodeString(26629), CultureInfo.CreateSpecificCulture(StringResources.DecodeString(26618))));
                                    }
                                }
                                // The font is created at fontSize + 1, so this branch renders at 9
                                // px.
                                fontSize = 8f;
                                this.lblDescription.Font = new Font(StringResources.DecodeString(14023), fontSize + 1f, FontStyle.Regular, GraphicsUnit.Pixel);
                                this.lblDescription.TextAlign = ContentAlignment.TopLeft;
                                break;
                        }
                        this.lblDescription.Text = sbDescription.ToString();
                    }
                    // Modes 1 and 2 refresh the image: a base64 profile image when present,
                    // otherwise the built-in default resource. The old image is disposed first,
                    // and errors are swallowed so the preview cannot abort the dialog.
                    if (profile.Mode != 0)
                    {
                        if (!string.IsNullOrEmpty(profile.Image))
                        {
                            try
                            {
                                this.picImage.Image.Dispose();
                                this.picImage.Image = CryptoConfig.Base64ToBitmap(profile.Image);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            try
                            {
                                this.picImage.Image.Dispose();
                                this.picImage.Image = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Setting DialogResult on a modal form closes it, with kq holding the error text.
                this.kq = new FileSignResult
                {
                    Message = StringResources.DecodeString(26676) + ex.Message,
                    Status = 1
                };
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Runs the certificate check before refreshing the preview, so the preview shows the newly
        /// chosen certificate's name even when the check fails.
        /// </summary>
        private void cboToken_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboToken.SelectedItem == null)
            {
                return;
            }
            // The as cast yields null for any item that is not a CertInfo.
            this.checkCerts = this.cboToken.SelectedItem as CertInfo;
            this.CheckCerts();
            try
            {
                SignatureProfile profile = this.cboProfile.SelectedItem as SignatureProfile;
                ShowInfo(this.checkCerts, profile);
            }
            catch (Exception ex)
            {
                this.kq = new FileSignResult
                {
                    Message = StringResources.DecodeString(26723) + ex.Message,
                    Status = 1
                };
                this.Close();
            }
        }

        /// <summary>
        /// With DropDownList style the text is empty only when nothing is selected, for example
        /// right after GetNguoiKy clears the list. The certificate reference is then dropped so
        /// SignDocument refuses to sign.
        /// </summary>
        private void cboToken_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.cboToken.Text))
            {
                this.checkCerts = null;
                this.picError.Image = ObsaNor.Properties.Resources.alert2;
                this.toolTip1.SetToolTip(this.picError, StringResources.DecodeString(26764));
                this.toolTip1.ToolTipIcon = ToolTipIcon.Warning;
                this.toolStripStatus.Text = StringResources.DecodeString(26764);
            }
        }

        /// <summary>
        /// The only place checkProfile changes; the preview is redrawn with the current
        /// certificate, which may be null.
        /// </summary>
        private void cboProfile_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cboProfile.SelectedItem != null && this.cboProfile.SelectedItem is SignatureProfile)
            {
                SignatureProfile profile = this.cboProfile.SelectedItem as SignatureProfile;
                this.checkProfile = profile;
                ShowInfo(this.checkCerts, profile);
            }
        }

        /// <summary>
        /// Target of the StatusUpdateHandler delegate that ShowStatus invokes.
        /// </summary>
        private void SetStatusText(string s)
        {
            this.toolStripStatus.Text = s;
        }

        /// <summary>
        /// Control.Invoke runs SetStatusText on the UI thread and waits; from the UI thread it runs
        /// inline. It needs the window handle, and the callers in this file run from Shown or user
        /// events.
        /// </summary>
        public void ShowStatus(string text)
        {
            this.Invoke(new StatusUpdateHandler(SetStatusText), new object[]
            {
                text
            });
        }

        /// <summary>
        /// Startup sequence after the form first appears. TopMost brings the dialog forward, and
        /// DoEvents lets it paint before the blocking work.
        /// </summary>
        private void FrmSignChungTu_Shown(object sender, EventArgs e)
        {
            this.TopMost = true;
            Application.DoEvents();
            // Profiles load before certificates so checkProfile is set before the certificate
            // selection redraws the preview.
            this.GetSignatureProfile();
            if (this.cboProfile.Items.Count > 0)
            {
                // Raises cboProfile_SelectedIndexChanged, which stores checkProfile and draws the
                // preview.
                this.cboProfile.SelectedIndex = 0;
            }
            Application.DoEvents();
            this.GetNguoiKy();
            if (this.cboToken.Items.Count > 0)
            {
                // GetNguoiKy already selected index 0, and assigning the same index raises no
                // second event.
                this.cboToken.SelectedIndex = 0;
            }
            // The document downloads last, after the certificate check, while the form is still
            // topmost.
            this.DownloadTempFile();
            this.TopMost = false;
        }

        /// <summary>
        /// Validates the selections, signs according to input.TrangThai, uploads the result and
        /// sets kq and DialogResult. Every exception becomes Status 1 with DialogResult Cancel.
        /// </summary>
        private void SignDocument()
        {
            try
            {
                // TrangThai 100 needs only a certificate; other values also need a profile.
                if (this.input.TrangThai == 100)
                {
                    if (this.checkCerts == null)
                    {
                        MessageBox.Show(StringResources.DecodeString(26819));
                        return;
                    }
                }
                else if (this.checkCerts == null || this.checkProfile == null)
                {
                    MessageBox.Show(StringResources.DecodeString(26872));
                    return;
                }
                // When the request names a certificate serial, the selected certificate's hex
                // serial must match it ignoring case; for example "0a1b" matches "0A1B".
                if (!string.IsNullOrEmpty(this.input.SerialCTS) && this.checkCerts.X509.GetSerialNumberString().ToUpper() != this.input.SerialCTS.ToUpper())
                {
                    MessageBox.Show(StringResources.DecodeString(26953));
                    return;
                }
                // Controls are locked during signing; the finally block unlocks them on success
                // and on failure.
                this.btnSign.Enabled = false;
                this.cboToken.Enabled = false;
                this.cboProfile.Enabled = false;
                ShowStatus(StringResources.DecodeString(27054));
                // The source is the newest temp file, and the destination is a new temp registered
                // at once so it becomes the file UploadFile sends.
                string sourceFile = temFiles[temFiles.Count - 1];
                string destFile = Path.GetTempFileName();
                temFiles.Add(destFile);
                // GetHashHoSo reads only input.HashHoSo and the certificate, not the PDF, so its
                // position relative to the PDF signing only decides which step fails first.
                if (this.input.TrangThai == 100)
                {
                    this.input.Signature = this.GetHashHoSo();
                    SignToken(sourceFile, destFile);
                }
                else if (this.input.TrangThai == 101)
                {
                    SignPdf(sourceFile, destFile);
                    this.input.Signature = this.GetHashHoSo();
                }
                else
                {
                    this.input.Signature = this.GetHashHoSo();
                    // With So set, two signatures are chained. For example temFiles [d, t1]:
                    // SignNoiNhan writes d to t1, t2 is added, SignNhieuNguoiKy writes t1 to t2,
                    // and t2 is uploaded.
                    if (!string.IsNullOrEmpty(this.input.So))
                    {
                        this.SignNoiNhan(sourceFile, destFile, this.input.So);
                        sourceFile = temFiles[temFiles.Count - 1];
                        destFile = Path.GetTempFileName();
                        temFiles.Add(destFile);
                    }
                    SignNhieuNguoiKy(sourceFile, destFile);
                }
                // Sends the last temp file, which is the final signed output.
                UploadFile();
                this.kq = new FileSignResult
                {
                    Message = StringResources.DecodeString(27151),
                    Status = 0
                };
                // Closes the modal dialog; the caller reads the outcome through Result.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                this.kq = new FileSignResult
                {
                    Message = StringResources.DecodeString(27184) + ex.Message,
                    Status = 1
                };
                this.DialogResult = DialogResult.Cancel;
            }
            finally
            {
                this.btnSign.Enabled = true;
                this.cboToken.Enabled = true;
                this.cboProfile.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a detached PKCS#7 signature over the hash in input.HashHoSo with the selected
        /// certificate and returns it as base64. The signer class is chosen by comparing the public
        /// key OID with two decoded values; any other key type throws.
        /// </summary>
        private string GetHashHoSo()
        {
            try
            {
                ISignatureHash signatureHash = null;
                if (this.checkCerts.X509.PublicKey.Oid.Value == StringResources.DecodeString(27207))
                {
                    signatureHash = new RSASignature(this.checkCerts.X509, StringResources.DecodeString(3245));
                }
                else if (this.checkCerts.X509.PublicKey.Oid.Value == StringResources.DecodeString(27248))
                {
                    signatureHash = new ECDSASignature(this.checkCerts.X509, StringResources.DecodeString(3245));
                }
                else
                {
                    throw new Exception(StringResources.DecodeString(27283));
                }
                // Invalid base64 throws here and is rewrapped by the catch at the end.
                byte[] hash = Convert.FromBase64String(this.input.HashHoSo);
                X509CertificateParser x509CertificateParser = new X509CertificateParser();
                // The chain holds only the signer certificate; no intermediates are included.
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[]
                {
                    x509CertificateParser.ReadCertificate(this.checkCerts.X509.RawData)
                };
                // An empty address means no timestamp token is requested.
                string tsaAddress = "";
                if (this.objFormConfig.UsedTsa)
                {
                    tsaAddress = this.objFormConfig.TsaAddress;
                }
                else
                {
                    tsaAddress = "";
                }
                iText.Signatures.ITSAClient tsa = null;
                if (!string.IsNullOrEmpty(tsaAddress))
                {
                    try
                    {
                        // The timestamp client uses no credentials and an estimated token size of
                        // 4096 bytes; a constructor failure is rethrown with its own prefix.
                        tsa = new iText.Signatures.TSAClientBouncyCastle(tsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(StringResources.DecodeString(27338) + ex.Message);
                    }
                }
                Org.BouncyCastle.Crypto.IDigest digest = DigestUtilities.GetDigest(StringResources.DecodeString(3245));
                PKCS7SignedData pkcs7SignedData = new PKCS7SignedData(null, chain, StringResources.DecodeString(3245), false);
                DateTime signingTime = DateTime.UtcNow;
                // A value whose length differs from the digest size is treated as raw data and
                // hashed first. For example, if the digest is 32 bytes, a 100-byte input is hashed
                // down to 32, while a 32-byte input is used as is.
                if (hash.Length != digest.GetDigestSize())
                {
                    hash = DigestUtilities.CalculateDigest(StringResources.DecodeString(3245), hash);
                }
                // The authenticated attributes embed the hash and signing time, and it is these
                // bytes that get signed; the same signingTime goes to GetEncodedPKCS7 so the
                // encoded attributes match the signature.
                byte[] authenticatedAttributeBytes = pkcs7SignedData.getAuthenticatedAttributeBytes(hash, signingTime, null, null);
                byte[] signedBytes = signatureHash.Sign(authenticatedAttributeBytes);
                pkcs7SignedData.SetExternalDigest(signedBytes, null, signatureHash.GetEncryptionAlgorithm());
                byte[] encodedPKCS = pkcs7SignedData.GetEncodedPKCS7(null, hash, signingTime, tsa, null, null);
                return Convert.ToBase64String(encodedPKCS);
            }
            catch (Exception ex2)
            {
                // Rethrown with a formatted message, keeping the original as the inner exception.
                throw new Exception(string.Format(StringResources.DecodeString(27373), ex2.Message), ex2);
            }
        }

        /// <summary>
        /// Signs at the first occurrence of a fixed label in the source, drawing the text so as a
        /// description-only signature just right of the label; later occurrences are ignored.
        /// </summary>
        private void SignNoiNhan(string source, string dest, string so)
        {
            try
            {
                List<PdfLocator.PdfMatch> matches = PdfLocator.FindText(source, StringResources.DecodeString(27448), 0, true);
                if (matches.Count == 0)
                {
                    throw new Exception(StringResources.DecodeString(27457));
                }
                foreach (PdfLocator.PdfMatch match in matches)
                {
                    VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(source, dest, this.checkCerts.X509)
                    {
                        SignatureDescription = so,
                        Reason = string.Format(StringResources.DecodeString(27597), this.checkCerts.ToString()),
                        Location = this.checkCerts.Location,
                        Contact = ServiceHelper.QuaternaryLabel,
                        RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION,
                        DescriptionFontSize = 13,
                        RSAPSSMode = this.objFormConfig.IsPss
                    };
                    iText.Signatures.TSAClientBouncyCastle tsa = null;
                    if (this.objFormConfig.UsedTsa)
                    {
                        tsa = new iText.Signatures.TSAClientBouncyCastle(this.objFormConfig.TsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                    }
                    if (this.objFormConfig.UsedCAdES)
                    {
                        pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }
                    // Box width is the width of so at 13 plus 10, and its height is 30. X starts
                    // past the label measured at 14. Y is moved by 30 − textHeight − 9; for
                    // example a text height of 13 gives an offset of 8.
                    int textWidth = (int)TextMetrics.GetTextWidth(13f, so);
                    int textHeight = (int)(TextMetrics.GetTextHeight(13f, so) - 0.5f);
                    int labelWidth = (int)TextMetrics.GetTextWidth(14f, StringResources.DecodeString(27448));
                    int boxHeight = 30;
                    int offsetY = boxHeight - textHeight - 9;
                    pdfSigner.Sign(match.Page, (int)(match.Locations[0].X + labelWidth), (int)match.Locations[0].Y - offsetY, textWidth + 10, boxHeight, tsa, null);
                    // Stops after the first match, so only one signature is added.
                    break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringResources.DecodeString(27650), ex.Message), ex);
            }
        }

        /// <summary>
        /// Signs at the first occurrence of input.NguoiKy and returns. Signatures with no match
        /// throw. The profile image is written to a temp file, reloaded for the signer, and the
        /// temp file is deleted in finally.
        /// </summary>
        private void SignNhieuNguoiKy(string source, string dest)
        {
            List<PdfLocator.PdfMatch> matches = PdfLocator.FindText(source, this.input.NguoiKy, 0, true);
            if (matches.Count == 0)
            {
                throw new Exception(StringResources.DecodeString(27727));
            }
            foreach (PdfLocator.PdfMatch match in matches)
            {
                Bitmap image = null;
                string fileTemp = "";
                try
                {
                    fileTemp = Path.GetTempFileName();
                    Bitmap sourceImage = null;
                    try
                    {
                        try
                        {
                            // Any failure decoding or saving the image is replaced by one fixed
                            // message, which the outer catch wraps again.
                            if (!string.IsNullOrEmpty(this.checkProfile.Image))
                            {
                                sourceImage = CryptoConfig.Base64ToBitmap(this.checkProfile.Image);
                            }
                            else
                            {
                                sourceImage = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                            }
                            sourceImage.Save(fileTemp);
                        }
                        catch
                        {
                            throw new Exception(StringResources.DecodeString(2153));
                        }
                    }
                    finally
                    {
                        if (sourceImage != null)
                        {
                            sourceImage.Dispose();
                        }
                    }
                    // Image.FromFile keeps the file open until the bitmap is disposed, which is
                    // why the finally block disposes before deleting.
                    image = (Bitmap)Image.FromFile(fileTemp);
                    VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(source, dest, this.checkCerts.X509);
                    pdfSigner.Reason = string.Format(StringResources.DecodeString(27597), this.checkCerts.ToString());
                    pdfSigner.Location = this.checkCerts.Location;
                    pdfSigner.Contact = ServiceHelper.QuaternaryLabel;
                    // Built from the certificate and profile flags; used by the description and
                    // combined rendering modes.
                    string signatureDescription = VGCACrypto.PdfSigner.GetDefaultDescription(this.checkCerts.X509, this.checkProfile.ShowLabel, this.checkProfile.ShowEmail, this.checkProfile.ShowOrg, this.checkProfile.ShowDate);
                    pdfSigner.SignatureDescription = signatureDescription;
                    // Mode 0 draws text only and mode 1 draws the image only; any other value
                    // draws both.
                    switch (this.checkProfile.Mode)
                    {
                        case 0:
                            pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                            break;
                        case 1:
                            pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                            pdfSigner.SignatureImage = CryptoConfig.BitmapToImage(image);
                            break;
                        default:
                            pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                            pdfSigner.SignatureImage = CryptoConfig.BitmapToImage(image);
                            break;
                    }
                    pdfSigner.RSAPSSMode = this.objFormConfig.IsPss;
                    pdfSigner.DescriptionFontSize = this.checkProfile.FontSize;
                    iText.Signatures.TSAClientBouncyCastle tsa = null;
                    if (this.objFormConfig.UsedTsa)
                    {
                        tsa = new iText.Signatures.TSAClientBouncyCastle(this.objFormConfig.TsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                    }
                    if (this.objFormConfig.UsedCAdES)
                    {
                        pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }
                    // X is the match X minus half the profile height minus 20, and Y is the match
                    // Y plus twice the match height plus 10. For example X 300, height 80 gives
                    // 240, and Y 500 with match height 12 gives 534.
                    int mocX = (int)(match.Locations[0].X - this.checkProfile.SignatureHeight / 2) - 20;
                    int mocY = (int)(match.Locations[0].Y + 2f * match.Locations[0].Height) + 10;
                    pdfSigner.Sign(match.Page, mocX, mocY, this.checkProfile.SignatureWidth, this.checkProfile.SignatureHeight, tsa, null);
                    // Returns after the first match, so at most one signature is placed.
                    return;
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format(StringResources.DecodeString(27873), ex.Message), ex);
                }
                finally
                {
                    // Dispose comes before delete so the file lock taken by FromFile is released.
                    if (image != null)
                    {
                        image.Dispose();
                    }
                    if (File.Exists(fileTemp))
                    {
                        File.Delete(fileTemp);
                    }
                }
            }
        }

        /// <summary>
        /// Splits on any newline form through StringReader. Null gives null and an empty string
        /// gives an empty list, and a trailing newline adds no empty entry: "a\nb\n" gives ["a",
        /// "b"].
        /// </summary>
        public List<string> SplitLines(string text)
        {
            if (text == null)
            {
                return null;
            }
            List<string> list = new List<string>();
            using (StringReader stringReader = new StringReader(text))
            {
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    list.Add(line);
                }
            }
            return list;
        }

        /// <summary>
        /// Sums each ASCII byte (masked to 7 bits) times its 1-based position, then emits the low
        /// 32 bits as 8 characters, one nibble each, least significant first, offset from '0'. For
        /// example "AB" gives 65·1 + 66·2 = 197 = 0xC5, then "5&lt;000000"; nibbles 10–15 map to
        /// ':' through '?'.
        /// </summary>
        private string ComputeChecksum(string s)
        {
            uint sum = 0u;
            uint offset = 48u;
            // Characters outside ASCII encode as '?'; a null string throws here.
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            for (int i = 0; i < bytes.Length; i++)
            {
                int value = bytes[i] & 127;
                value *= i + 1;
                // uint addition wraps silently in the default unchecked context, so very long
                // inputs keep only the low 32 bits.
                sum += (uint)value;
            }
            byte[] digits = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                uint value = sum & 15u;
                value += offset;
                digits[i] = (byte)value;
                sum >>= 4;
            }
            return Encoding.ASCII.GetString(digits);
        }

        /// <summary>
        /// Image-only signature anchored at the last line of input.NoiNhan. An empty receiver list
        /// or no match for that line throws SignatureException.
        /// </summary>
        private void SignToken(string source, string dest)
        {
            List<string> list = this.SplitLines(this.input.NoiNhan);
            if (list.Count == 0)
            {
                throw new Org.BouncyCastle.Security.SignatureException(StringResources.DecodeString(27982));
            }
            // The last receiver line is the text searched for in the PDF.
            string lastReceiver = list[list.Count - 1];
            List<PdfLocator.PdfMatch> matches = PdfLocator.FindText(source, lastReceiver, 0, true);
            if (matches.Count == 0)
            {
                throw new Org.BouncyCastle.Security.SignatureException(StringResources.DecodeString(27982));
            }
            // Only the first match and its first rectangle are used.
            PdfLocator.PdfRect locationSign = matches[0].Locations[0];
            int pageSign = matches[0].Page;
            // X is the match X minus 2.
            int mocX = (int)locationSign.X - 2;
            int mocY = (int)locationSign.Y;
            try
            {
                this.ComputeChecksum(this.input.HashHoSo);
                Bitmap image = null;
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    image.Save(memoryStream, ImageFormat.Png);
                    image = new Bitmap(memoryStream);
                }
                // Shifts Y by the image height; for example a match Y of 400 with an image 120
                // high gives 280.
                mocY -= image.Height;
                VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(source, dest, this.checkCerts.X509)
                {
                    Reason = string.Format(StringResources.DecodeString(27597), this.checkCerts.ToString()),
                    Location = this.checkCerts.Location,
                    Contact = ServiceHelper.QuaternaryLabel,
                    SignatureImage = CryptoConfig.BitmapToImage(image),
                    RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC,
                    DescriptionFontSize = 12,
                    RSAPSSMode = this.objFormConfig.IsPss
                };
                iText.Signatures.TSAClientBouncyCastle tsa = null;
                if (this.objFormConfig.UsedTsa)
                {
                    tsa = new iText.Signatures.TSAClientBouncyCastle(this.objFormConfig.TsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                }
                if (this.objFormConfig.UsedCAdES)
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                // The signature box is exactly the image size.
                pdfSigner.Sign(pageSign, mocX, mocY, image.Width, image.Height, tsa, null);
                image.Dispose();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringResources.DecodeString(28109), ex.Message), ex);
            }
        }

        /// <summary>
        /// Signs at an occurrence of input.NguoiKy, chosen relative to a fixed anchor text. Matches
        /// are scanned from last to first. With an anchor, only the anchor's first page counts, and
        /// within a match the last rectangle with X ≥ 200 and Y below the anchor's Y is taken, or
        /// else the first rectangle.
        /// </summary>
        private void SignPdf(string source, string dest)
        {
            int noAnchor = 0;
            int page = 1;
            int index = 0;
            int height = 0;
            List<PdfLocator.PdfMatch> anchors = PdfLocator.FindText(source, StringResources.DecodeString(28182), 0, true);
            List<PdfLocator.PdfMatch> signers = PdfLocator.FindText(source, this.input.NguoiKy, 0, true);
            if (signers.Count == 0)
            {
                throw new Org.BouncyCastle.Security.SignatureException(StringResources.DecodeString(28201));
            }
            if (anchors.Count == 0)
            {
                // With no anchor found, every signer match qualifies.
                noAnchor = 1;
            }
            bool flagKySo = false;
            for (int i = signers.Count - 1; i >= 0; i--)
            {
                PdfLocator.PdfMatch traverse = signers[i];
                if (noAnchor == 0)
                {
                    // A match on another page is skipped; if every match is skipped, flagKySo
                    // stays false and the method throws.
                    if (traverse.Page != anchors[0].Page)
                    {
                        continue;
                    }
                }
                PdfLocator.PdfRect locationEnd = traverse.Locations[0];
                // Without an anchor the first pass takes the last rectangle at once.
                for (int j = traverse.Locations.Count - 1; j >= 0; j--)
                {
                    PdfLocator.PdfRect location = traverse.Locations[j];
                    if (noAnchor == 0)
                    {
                        if (location.X < 200f)
                        {
                            continue;
                        }
                        if (!(location.Y < anchors[0].Locations[0].Y))
                        {
                            continue;
                        }
                    }
                    locationEnd = location;
                    break;
                }
                page = traverse.Page;
                // Centers the signature on the text: for example X 300, width 100, signature width
                // 160 gives 300 + (100 − 160)/2 = 270. Y is the match Y plus three match heights
                // plus 10; Y 500 with height 12 gives 546.
                index = (int)(locationEnd.X + (locationEnd.Width - this.checkProfile.SignatureWidth) / 2f);
                height = (int)(locationEnd.Y + 3f * locationEnd.Height) + 10;
                flagKySo = true;
                // Stops at the first qualifying match, counted from the end.
                break;
            }
            if (!flagKySo)
            {
                throw new Org.BouncyCastle.Security.SignatureException(StringResources.DecodeString(28335));
            }
            Bitmap image = null;
            string fileTemp = "";
            try
            {
                fileTemp = Path.GetTempFileName();
                Bitmap sourceImage = null;
                try
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(this.checkProfile.Image))
                        {
                            sourceImage = CryptoConfig.Base64ToBitmap(this.checkProfile.Image);
                        }
                        else
                        {
                            sourceImage = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                        }
                        sourceImage.Save(fileTemp);
                    }
                    catch
                    {
                        throw new Exception(StringResources.DecodeString(2153));
                    }
                }
                finally
                {
                    if (sourceImage != null)
                    {
                        sourceImage.Dispose();
                    }
                }
                // FromFile holds the temp file open; the finally block disposes the image before
                // deleting it.
                image = (Bitmap)Image.FromFile(fileTemp);
                VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(source, dest, this.checkCerts.X509)
                {
                    Reason = string.Format(StringResources.DecodeString(27597), this.checkCerts.ToString()),
                    Location = this.checkCerts.Location,
                    Contact = ServiceHelper.QuaternaryLabel
                };
                string signatureDescription = VGCACrypto.PdfSigner.GetDefaultDescription(this.checkCerts.X509, this.checkProfile.ShowLabel, this.checkProfile.ShowEmail, this.checkProfile.ShowOrg, this.checkProfile.ShowDate);
                pdfSigner.SignatureDescription = signatureDescription;
                switch (this.checkProfile.Mode)
                {
                    case 0:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                        break;
                    case 1:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        pdfSigner.SignatureImage = CryptoConfig.BitmapToImage(image);
                        break;
                    default:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        pdfSigner.SignatureImage = CryptoConfig.BitmapToImage(image);
                        break;
                }
                pdfSigner.DescriptionFontSize = this.checkProfile.FontSize;
                pdfSigner.RSAPSSMode = this.objFormConfig.IsPss;
                iText.Signatures.TSAClientBouncyCastle tsa = null;
                if (this.objFormConfig.UsedTsa)
                {
                    tsa = new iText.Signatures.TSAClientBouncyCastle(this.objFormConfig.TsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                }
                if (this.objFormConfig.UsedCAdES)
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                // Signs on the chosen page at the computed corner with the profile's width and
                // height.
                pdfSigner.Sign(page, index, height, this.checkProfile.SignatureWidth, this.checkProfile.SignatureHeight, tsa, null);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format(StringResources.DecodeString(28462), ex.Message), ex);
            }
            finally
            {
                // Dispose before delete so the file handle is free.
                if (image != null)
                {
                    image.Dispose();
                }
                if (File.Exists(fileTemp))
                {
                    File.Delete(fileTemp);
                }
            }
        }

        /// <summary>
        /// Because btnSign is also the AcceptButton, pressing Enter signs as well.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            this.SignDocument();
        }

        /// <summary>
        /// btnClose also carries DialogResult Cancel, so a close leaves kq as it was.
        /// </summary>
        private void btnDong_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Releases the preview image and forces two collections with finalizers run in between, so
        /// objects freed by finalizers are collected too; every error is ignored.
        /// </summary>
        private void FrmChuKySo_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.picImage.Image.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The certificate list reloads each time it opens, so newly inserted tokens appear; the
        /// reload selects index 0 again and re-runs the check.
        /// </summary>
        private void cboToken_DropDown(object sender, EventArgs e)
        {
            this.GetNguoiKy();
        }

        /// <summary>
        /// After the settings dialog closes, config is re-read and the profile list rebuilt. No
        /// profile is selected afterwards, so checkProfile and the preview keep their earlier
        /// values.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            FormConfig formConfig = new FormConfig();
            formConfig.ShowDialog(this);
            this.objFormConfig = new CryptoConfig();
            this.GetSignatureProfile();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases components, which holds toolTip1.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed-size dialog layout. Control names and texts come from StringResources,
        /// and the handlers are wired here: DropDown, SelectedIndexChanged and TextChanged on
        /// cboToken, SelectedIndexChanged on cboProfile, the three buttons, FormClosing and Shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(SignDocumentForm));
            this.groupControlUsbToken = new System.Windows.Forms.GroupBox();
            this.picError = new System.Windows.Forms.PictureBox();
            this.cboToken = new System.Windows.Forms.ComboBox();
            this.group1 = new System.Windows.Forms.GroupBox();
            this.panelSignProfile = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.picImage = new System.Windows.Forms.PictureBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.cboProfile = new System.Windows.Forms.ComboBox();
            this.btnSign = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnConfig = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.groupControlProfileTemple = new System.Windows.Forms.GroupBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblInfoCert = new System.Windows.Forms.Label();
            this.groupControlUsbToken.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.picError).BeginInit();
            this.group1.SuspendLayout();
            this.panelSignProfile.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.picImage).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            this.groupControlProfileTemple.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            this.groupControlUsbToken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControlUsbToken.Controls.Add(this.lblInfoCert);
            this.groupControlUsbToken.Controls.Add(this.picError);
            this.groupControlUsbToken.Controls.Add(this.cboToken);
            this.groupControlUsbToken.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupControlUsbToken.Location = new System.Drawing.Point(12, 280);
            this.groupControlUsbToken.Name = StringResources.DecodeString(5700);
            this.groupControlUsbToken.Size = new System.Drawing.Size(536, 65);
            this.groupControlUsbToken.TabIndex = 0;
            this.groupControlUsbToken.TabStop = false;
            this.groupControlUsbToken.Text = StringResources.DecodeString(28555);
            this.picError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picError.Image = global::ObsaNor.Properties.Resources.alert2;
            this.picError.Location = new System.Drawing.Point(496, 16);
            this.picError.Name = StringResources.DecodeString(28624);
            this.picError.Size = new System.Drawing.Size(24, 24);
            this.picError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picError.TabIndex = 2;
            this.picError.TabStop = false;
            this.toolTip1.SetToolTip(this.picError, StringResources.DecodeString(28649));
            this.cboToken.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboToken.BackColor = System.Drawing.SystemColors.Control;
            this.cboToken.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboToken.FormattingEnabled = true;
            this.cboToken.Location = new System.Drawing.Point(17, 19);
            this.cboToken.Name = StringResources.DecodeString(28698);
            this.cboToken.Size = new System.Drawing.Size(464, 21);
            this.cboToken.TabIndex = 0;
            this.cboToken.DropDown += new System.EventHandler(cboToken_DropDown);
            this.cboToken.SelectedIndexChanged += new System.EventHandler(cboToken_SelectedIndexChanged);
            this.cboToken.TextChanged += new System.EventHandler(cboToken_TextChanged);
            this.group1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.group1.Controls.Add(this.panelSignProfile);
            this.group1.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.group1.Location = new System.Drawing.Point(17, 58);
            this.group1.Name = StringResources.DecodeString(19219);
            this.group1.Size = new System.Drawing.Size(503, 152);
            this.group1.TabIndex = 4;
            this.group1.TabStop = false;
            this.group1.Text = StringResources.DecodeString(17470);
            this.panelSignProfile.BackColor = System.Drawing.Color.White;
            this.panelSignProfile.Controls.Add(this.panel1);
            this.panelSignProfile.Location = new System.Drawing.Point(43, 23);
            this.panelSignProfile.Name = StringResources.DecodeString(28727);
            this.panelSignProfile.Size = new System.Drawing.Size(427, 116);
            this.panelSignProfile.TabIndex = 6;
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.picImage);
            this.panel1.Controls.Add(this.lblDescription);
            this.panel1.Location = new System.Drawing.Point(90, 5);
            this.panel1.Name = StringResources.DecodeString(15858);
            this.panel1.Size = new System.Drawing.Size(252, 106);
            this.panel1.TabIndex = 4;
            this.picImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picImage.Image = global::ObsaNor.Properties.Resources.quoc_huy_vietnam;
            this.picImage.Location = new System.Drawing.Point(1, 2);
            this.picImage.Name = StringResources.DecodeString(28740);
            this.picImage.Size = new System.Drawing.Size(118, 100);
            this.picImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picImage.TabIndex = 2;
            this.picImage.TabStop = false;
            this.lblDescription.Font = new System.Drawing.Font(StringResources.DecodeString(28763), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(120, 3);
            this.lblDescription.Name = StringResources.DecodeString(17714);
            this.lblDescription.Size = new System.Drawing.Size(130, 98);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = StringResources.DecodeString(28776);
            this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cboProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProfile.Font = new System.Drawing.Font(StringResources.DecodeString(14023), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboProfile.FormattingEnabled = true;
            this.cboProfile.Location = new System.Drawing.Point(17, 25);
            this.cboProfile.Name = StringResources.DecodeString(29042);
            this.cboProfile.Size = new System.Drawing.Size(503, 27);
            this.cboProfile.TabIndex = 5;
            this.cboProfile.SelectedIndexChanged += new System.EventHandler(cboProfile_SelectedIndexChanged);
            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSign.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSign.Location = new System.Drawing.Point(214, 357);
            this.btnSign.Name = StringResources.DecodeString(24355);
            this.btnSign.Size = new System.Drawing.Size(129, 37);
            this.btnSign.TabIndex = 1;
            this.btnSign.Text = StringResources.DecodeString(29077);
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(btnSign_Click);
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(466, 362);
            this.btnClose.Name = StringResources.DecodeString(6252);
            this.btnClose.Size = new System.Drawing.Size(82, 27);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = StringResources.DecodeString(5347);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(btnDong_Click);
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.btnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConfig.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnConfig.Location = new System.Drawing.Point(12, 362);
            this.btnConfig.Name = StringResources.DecodeString(29088);
            this.btnConfig.Size = new System.Drawing.Size(75, 27);
            this.btnConfig.TabIndex = 1;
            this.btnConfig.Text = StringResources.DecodeString(29107);
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(btnConfig_Click);
            this.panel2.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.lblTitle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = StringResources.DecodeString(29124);
            this.panel2.Size = new System.Drawing.Size(568, 55);
            this.panel2.TabIndex = 5;
            this.pictureBox1.Image = global::ObsaNor.Properties.Resources.vgca;
            this.pictureBox1.Location = new System.Drawing.Point(462, 2);
            this.pictureBox1.Name = StringResources.DecodeString(5356);
            this.pictureBox1.Size = new System.Drawing.Size(102, 52);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTitle.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblTitle.Location = new System.Drawing.Point(12, 16);
            this.lblTitle.Name = StringResources.DecodeString(2404);
            this.lblTitle.Size = new System.Drawing.Size(413, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = StringResources.DecodeString(29145);
            this.groupControlProfileTemple.Controls.Add(this.cboProfile);
            this.groupControlProfileTemple.Controls.Add(this.group1);
            this.groupControlProfileTemple.Location = new System.Drawing.Point(12, 64);
            this.groupControlProfileTemple.Name = StringResources.DecodeString(19355);
            this.groupControlProfileTemple.Size = new System.Drawing.Size(536, 210);
            this.groupControlProfileTemple.TabIndex = 7;
            this.groupControlProfileTemple.TabStop = false;
            this.groupControlProfileTemple.Text = StringResources.DecodeString(29222);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 426);
            this.statusStrip1.Name = StringResources.DecodeString(24208);
            this.statusStrip1.Size = new System.Drawing.Size(568, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = StringResources.DecodeString(24208);
            this.toolStripStatus.Name = StringResources.DecodeString(29259);
            this.toolStripStatus.Size = new System.Drawing.Size(54, 17);
            this.toolStripStatus.Text = StringResources.DecodeString(20601);
            this.lblInfoCert.AutoSize = true;
            this.lblInfoCert.Location = new System.Drawing.Point(14, 48);
            this.lblInfoCert.Name = StringResources.DecodeString(29278);
            this.lblInfoCert.Size = new System.Drawing.Size(0, 13);
            this.lblInfoCert.TabIndex = 3;
            this.AcceptButton = this.btnSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(568, 448);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupControlProfileTemple);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.groupControlUsbToken);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject(StringResources.DecodeString(2498))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(386, 460);
            this.Name = StringResources.DecodeString(29297);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(29334);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(FrmChuKySo_FormClosing);
            this.Shown += new System.EventHandler(FrmSignChungTu_Shown);
            this.groupControlUsbToken.ResumeLayout(false);
            this.groupControlUsbToken.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.picError).EndInit();
            this.group1.ResumeLayout(false);
            this.panelSignProfile.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.picImage).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            this.groupControlProfileTemple.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Delegate type used by ShowStatus to marshal SetStatusText onto the UI thread.
        /// </summary>
        private delegate void StatusUpdateHandler(string t);
    }
}
