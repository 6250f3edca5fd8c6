/*
 * A Windows Forms dialog that signs a dossier with a certificate from the current user's personal
 * store and uploads the signed copy. When the form is shown it loads the signature profiles
 * allowed for the dossier's TrangThai and lists the certificates. Selecting a certificate verifies
 * it and refreshes a preview. It then downloads the dossier PDF to a temp file. The Sign button
 * computes a detached PKCS#7 signature over HashHoSo, stamps one or more visible signatures into
 * the PDF, and uploads the newest temp file. Combo events set mySelectedCert and signProfile, the
 * signing methods read them, and the outcome is left in SignResult.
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
using QRCoder;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.net;
using ObsaNor.Services;
using Properties = ObsaNor.Properties;

namespace PdfSigning
{
    /// <summary>
    /// Modal signing dialog. Callers are expected to show it, wait for it to close, and read
    /// SignResult. The form closes itself through Close or DialogResult on every success and
    /// failure path that sets a result.
    /// </summary>
    internal class SigningForm7 : Form
    {
        #region Init
        #region Constructor
        /// <summary>
        /// Crypto settings (TSA, CAdES, PSS, online and OCSP checking, profiles). Reloaded from a
        /// fresh CryptoConfig after the settings dialog closes, so later signing calls use the new
        /// values.
        /// </summary>
        private CryptoConfig _config;
        /// <summary>
        /// Set by updateTemplatePreview from the verification outcome: true for VerifyResult.Good
        /// and for results outside the listed failure cases.
        /// </summary>
        private Boolean _isValidCert = false;
        /// <summary>
        /// Certificate chosen in comboThumbprint. Null until a selection is made and reset to null
        /// when the combo text is cleared. Every signing method dereferences it, so
        /// buttonXuatChuKy_Click checks it first.
        /// </summary>
        private CertInfo mySelectedCert;
        /// <summary>
        /// Chain of temp files. The downloaded PDF is added first, and each signing step appends
        /// its output. The last entry is always the input of the next step and the file that
        /// uploadKetQua sends.
        /// </summary>
        private List<string> temps;
        /// <summary>
        /// Outcome handed back through SignResult. Status 0 is set on success and Status 2 on local
        /// errors; HTTP failures copy the client's own result object.
        /// </summary>
        private FileSignResult result;
        /// <summary>
        /// Profile last picked in comboSignatureProfile. It drives image, text, size and rendering
        /// mode for loaiMot and ApplySignToPDFText, and it must be non-null except when TrangThai
        /// is 1.
        /// </summary>
        private SignatureProfile signProfile;
        /// <summary>
        /// Request data for this run: file name and token for the download, HashHoSo to sign,
        /// TrangThai to choose the branch, plus the text anchors (NguoiKy, NoiNhan, So) searched in
        /// the PDF.
        /// </summary>
        private SignHoSoParameter signHoSoParameter;

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private ComboBox comboThumbprint;
        private Button buttonSeclectPdfFile;
        private Button Cancel_Button;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private GroupBox groupBox2;
        private Label label1;
        private ToolTip toolTip1;
        private Panel panel1;
        private ComboBox comboSignatureProfile;
        private Button buttonConfig;
        private Panel panelHeader;
        private Label labelTitle;
        private Panel panel2;
        private GroupBox groupBox3;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private PictureBox pictureBoxLogo;
        private Label label2;

        /// <summary>
        /// Controls must exist before the tooltip and preview are touched, so InitializeComponent
        /// runs first. Calling updateTemplatePreviewByProfile with a null profile hides the preview
        /// area when TrangThai is 1; for other states it returns early, because no profile is
        /// chosen yet.
        /// </summary>
        public SigningForm7(SignHoSoParameter signHoSoParameter)
        {
            temps = new List<String>();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            this.signHoSoParameter = signHoSoParameter;
            toolTip1.SetToolTip(pictureBox1, Global.RESOURCE.getString("tipHinhRaCuaChukySo"));
            toolTip1.ToolTipIcon = ToolTipIcon.Info;

            this._config = new CryptoConfig();
            this.Text = SupportHelpers.SettingTwo;
            updateTemplatePreviewByProfile(null, null);
        }
        #endregion

        /// <summary>
        /// Null if the dialog was closed without any path assigning a result, for example by
        /// Cancel.
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                return this.result;
            }
        }

        #region dowloadTaiLieu

        /// <summary>
        /// Downloads the dossier into a fresh temp file and, on success, records it as the first
        /// entry of temps, which the signing steps read. The async call is wrapped in Task.Run and
        /// then blocked on with .Result, so the await runs on a thread-pool thread and not on the
        /// blocked UI thread. A non-zero Status or any exception stores a result and closes the
        /// form.
        /// </summary>
        private void downloadTaiLieu()
        {
            this.Cursor = Cursors.WaitCursor;
            ShowStatus(Global.RESOURCE.getString("downloadTaiLieu"));

            var tempFile = Path.GetTempFileName();

            try
            {
                var result = Task.Run(async () =>
                {
                    return await FileHttpClient.HttpDownload(signHoSoParameter.FileName, tempFile, signHoSoParameter.JWTToken, "");
                }).Result;

                this.Cursor = Cursors.Default;

                // Status 0 is the success code from FileHttpClient. Any other value is passed back
                // unchanged through this.result.
                if (result.Status == 0)
                {
                    temps.Add(tempFile);

                    ShowStatus(Global.RESOURCE.getString("downloadTaiLieuSuccess"));
                    return;
                }
                else
                {
                    ShowStatus(Global.RESOURCE.getString("downloadTaiLieuError"));
                    this.result = result;
                    this.Close();
                    return;
                }
            }
            catch (Exception ex)
            {
                // The message is composed with the inner exception's text, when present, so the
                // log shows the underlying network or IO error.
                SupportHelpers.LogException(new Exception(String.Format(Global.RESOURCE.getString("downloadTaiLieuError"), ex.Message + " " + ex.InnerException?.Message)), true);
                this.Cursor = Cursors.Default;
                this.result = new FileSignResult
                {
                    Message = String.Format(Global.RESOURCE.getString("downloadTaiLieuError"), ex.Message + " " + ex.InnerException?.Message),
                    Status = 2
                };
                this.Close();
            }
        }

        #endregion

        #region uploadKetQua
        /// <summary>
        /// Uploads the newest entry of temps, the final signed PDF, together with
        /// signHoSoParameter. Returns true only when the server answers Status 0. On a failed
        /// status or an exception it stores the result and closes the form, and the caller must
        /// stop when it gets false.
        /// </summary>
        private bool uploadKetQua()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                ShowStatus(Global.RESOURCE.getString("uploadHoSoKy"));

                // Relies on temps being non-empty, which holds once downloadTaiLieu succeeded and
                // the signing steps appended their outputs.
                var file = temps[temps.Count - 1];

                var result = Task.Run(async () =>
                {
                    return await FileHttpClient.HttpUploadHoSo(signHoSoParameter, file, "");
                }).Result;

                this.Cursor = Cursors.Default;

                if(result.Status == 0)
                {
                    ShowStatus(Global.RESOURCE.getString("uploadHoSoKySuccess"));
                }
                else
                {
                    ShowStatus(Global.RESOURCE.getString("uploadHoSoKyError"));
                    this.result = result;

                    this.Close();
                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, true);

                this.result = new FileSignResult
                {
                    Message = Global.RESOURCE.getString("uploadHoSoKyError") + ex.Message,
                    Status = 2
                };

                this.Close();
                return false;
            }
            finally
            {
                // Restores the cursor on every path, including the early return after a failed
                // upload status.
                this.Cursor = Cursors.Default;
            }
        }


        #endregion

        /// <summary>
        /// Lấy các thông tin chứng thư số
        /// </summary>
        private void getSelectCertList()
        {
            // Rebuilt from scratch on every call, because the dropdown handler calls this each
            // time the list opens.
            comboThumbprint.Items.Clear();

            // Opened read-only, so enumerating certificates never changes the store.
            X509Store pkiStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            pkiStore.Open(OpenFlags.ReadOnly);
            var pkiCerts = pkiStore.Certificates.GetEnumerator();
            while (pkiCerts.MoveNext())
            {
                X509Certificate2 mCert = (X509Certificate2)pkiCerts.Current;
                // A certificate that CertInfo cannot wrap is logged and skipped, so one bad entry
                // does not empty the list.
                try
                {
                    var c = new CertInfo(mCert);
                    comboThumbprint.Items.Add(c);

                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                }
            }
            pkiStore.Close();

            // Setting index 0 raises SelectedIndexChanged, which runs certSelected and therefore
            // verification of the first certificate.
            if (comboThumbprint.Items.Count > 0)
            {
                comboThumbprint.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Cho uu tien chu ky
        /// </summary>
        private void getSignatureProfile()
        {
            // Filters profiles by dossier state. TrangThai 2 lists only ProfileType 1; every other
            // state lists only ProfileType 0. A profile of another type is never offered.
            comboSignatureProfile.Items.Clear();
            foreach (SignatureProfile profile in _config.PdfSignerProfiles)
            {
                if (signHoSoParameter.TrangThai == 2)
                {
                    if (profile.ProfileType == 1)
                    {
                        comboSignatureProfile.Items.Add(profile);
                    }
                }
                else if (profile.ProfileType == 0)
                {
                    comboSignatureProfile.Items.Add(profile);
                }
            }
        }

        /// <summary>
        /// Rebuilds the signature preview (label1 for text, pictureBox2 for the image) from a
        /// certificate and a profile. For TrangThai 1 the preview is hidden and the profile combo
        /// is disabled. Otherwise a null profile leaves the preview unchanged. Mode 0 shows text
        /// only, 1 shows the image only, 2 shows both side by side. A null certinfo falls back to
        /// fixed sample text. Errors store a result and set DialogResult.No, which closes the form
        /// when it is shown as a dialog.
        /// </summary>
        private void updateTemplatePreviewByProfile(CertInfo certinfo, SignatureProfile profile)
        {
            try
            {
                if (signHoSoParameter.TrangThai == 1)
                {
                    comboSignatureProfile.Enabled = false;

                    label1.Visible = false;
                    pictureBox2.Visible = false;

                    pictureBox2.Dock = DockStyle.None;
                }
                else
                {
                    if (profile == null)
                    {
                        return;
                    }

                    // Mode 0 docks the label to fill the panel and hides the picture. Only the
                    // label is laid out.
                    if (profile.Mode == 0)
                    {
                        label1.Visible = true;
                        label1.Dock = DockStyle.Fill;
                        pictureBox2.Visible = false;
                    }
                    else
                    if (profile.Mode == 1)
                    {
                        label1.Visible = false;
                        pictureBox2.Visible = true;
                        pictureBox2.Dock = DockStyle.Fill;
                    }
                    else
                    if (profile.Mode == 2)
                    {
                        // Fixed side-by-side geometry: the label spans x 0 to 155 and the picture
                        // x 155 to 265, both 99 high, inside panel1's 269 by 101 area.
                        label1.Visible = true;
                        label1.Dock = DockStyle.None;
                        label1.Location = new Point(0, 0);
                        label1.Size = new Size(155, 99);
                        pictureBox2.Visible = true;
                        pictureBox2.Dock = DockStyle.None;
                        pictureBox2.Location = new Point(155, 0);
                        pictureBox2.Size = new Size(110, 99);
                    }

                    // Text is built for modes 0 and 1, and for any other mode value except 2. In
                    // mode 1 the label is hidden, so the text is prepared but not shown.
                    if (profile.Mode != 2)
                    {
                        //Text
                        float size = 6;

                        // Loaded but not used by the text building that follows.
                        byte[] f = Properties.Resources.times;

                        string CN;
                        string E;
                        string O;

                        if (certinfo == null)
                        {
                            CN = "Demo PDF Viewer";
                            E = "Email: support@pdf-viewer.example";
                            O = "Organization: https://pdf-viewer.example/viewer";
                        }
                        else
                        {
                            CN = certinfo.CommonName;
                            E = certinfo.Email;
                            O = certinfo.O;
                        }

                        StringBuilder sb = new StringBuilder();
                        // ProfileType 1 and 0 use fixed resource text and a font size read from
                        // resources. A non-numeric resource value makes Int32.Parse throw, which
                        // the outer catch turns into an error result. Other types build a
                        // multi-line text from the certificate fields.
                        switch (profile.ProfileType)
                        {
                            case 1:
                                sb.Append(Global.RESOURCE.getString("tenChuKy"));
                                size = (float)Int32.Parse(Global.RESOURCE.getString("chuKyKySoVBDT"));

                                label1.Font = new Font(Global.RESOURCE.getString("font_name"), size, FontStyle.Regular, GraphicsUnit.Point);
                                break;

                            case 0:
                                sb.Append(DateTime.Now.ToString(Global.RESOURCE.getString("DATEFORMAT_PIAS")));
                                size = (float)Int32.Parse(Global.RESOURCE.getString("chuKyPiasXacThuc"));
                                label1.Font = new Font(Global.RESOURCE.getString("font_name"), size, FontStyle.Regular, GraphicsUnit.Point);
                                break;

                            default:
                                // With ShowLabel, the first line carries the resource prefix and
                                // later lines are indented with spaces to line up under it.
                                // Without it, lines are stacked with no prefix or indent. The
                                // email line is skipped when the certificate has no email, even if
                                // ShowEmail is set.
                                if (profile.ShowLabel)
                                {
                                    sb.Append(Global.RESOURCE.getString("nguoi_ky") + CN);
                                    if (profile.ShowEmail && !string.IsNullOrEmpty(E))
                                    {
                                        sb.Append(Environment.NewLine);
                                        sb.Append("                ");
                                        sb.Append(E);
                                    }

                                    if (profile.ShowOrg)
                                    {
                                        sb.Append(Environment.NewLine);
                                        sb.Append("                ");
                                        sb.Append(O);
                                    }

                                    if (profile.ShowDate)
                                    {
                                        sb.Append(Environment.NewLine);
                                        sb.Append("               ");
                                        sb.Append(DateTime.Now.ToString(Global.RESOURCE.getString("DATEFORMAT"), CultureInfo.CreateSpecificCulture(Global.RESOURCE.getString("CultureInfo"))));
                                    }
                                }
                                else
                                {
                                    sb.Append(CN);
                                    if (profile.ShowEmail && !string.IsNullOrEmpty(E))
                                    {
                                        sb.Append(Environment.NewLine);
                                        sb.Append(E);
                                    }
                                    if (profile.ShowOrg)
                                    {
                                        sb.Append(Environment.NewLine);
                                        sb.Append(O);
                                    }
                                    if (profile.ShowDate)
                                    {
                                        sb.Append(Environment.NewLine);
                                        sb.Append(DateTime.Now.ToString(Global.RESOURCE.getString("DATEFORMAT"), CultureInfo.CreateSpecificCulture(Global.RESOURCE.getString("CultureInfo"))));
                                    }
                                }

                                // Default-case labels use a fixed 8-point font (6 + 2),
                                // left-aligned vertically centred.
                                size = 6;
                                label1.Font = new Font(Global.RESOURCE.getString("font_name"), size + 2, FontStyle.Regular, GraphicsUnit.Point);
                                label1.TextAlign = ContentAlignment.MiddleLeft;
                                break;
                        }

                        label1.Text = sb.ToString();
                    }

                    // Modes 1 and 2 need an image. A profile with Image set is decoded from
                    // base64; otherwise the built-in emblem resource is shown.
                    if (profile.Mode != 0)
                    {
                        if (!string.IsNullOrEmpty(profile.Image))
                        {
                            try
                            {
                                // The old preview bitmap is disposed before it is replaced so its
                                // GDI handle is released. Any decode or dispose error is swallowed
                                // and leaves the previous image in place.
                                pictureBox2.Image.Dispose();
                                pictureBox2.Image = CryptoConfig.Base64ToBitmap(profile.Image);
                            }
                            catch (Exception)
                            {

                            }

                        }
                        else
                        {
                            try
                            {
                                pictureBox2.Image.Dispose();
                                pictureBox2.Image = Properties.Resources.quoc_huy_vietnam;
                            }
                            catch (Exception)
                            {

                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, true);

                this.result = new FileSignResult
                {
                    Message = Global.RESOURCE.getString("updateTemplatePreviewError") + ex.Message,
                    Status = 2
                };

                DialogResult = DialogResult.No;
                return;
            }
        }

        /// <summary>
        /// Verifies the selected certificate with CertChecker and reflects the outcome in the
        /// status strip, the icon and the Sign button. While the check runs, the button and
        /// certificate combo are disabled. The finally block re-enables only the combo; the button
        /// stays enabled only when the result counts as valid. Exceptions store an error result and
        /// close the form.
        /// </summary>
        private void updateTemplatePreview()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                pictureBox1.Image = (Image)Properties.Resources.loading2;
                ShowStatus(Global.RESOURCE.getString("dangKiemTraChungThuSo"));
                buttonSeclectPdfFile.Enabled = false;
                comboThumbprint.Enabled = false;
                if (mySelectedCert == null)
                {
                    ShowStatus(Global.RESOURCE.getString("chuaChonChungThuSo"));
                }

                // CertChecker works on a BouncyCastle certificate, so the .NET certificate's DER
                // bytes are reparsed. The check time is the current local time.
                var checker = new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(this.mySelectedCert.X509.RawData), DateTime.Now, false, false);

                // Online, OCSP and extra CRL sources come from _config, so changing settings
                // changes the outcome of later checks.
                checker.OnlineCheckingAllowed = this._config.AllowedOnlineCheckingCert;
                checker.OCSPCheckingAllowed = this._config.AllowedOCSPForCheckingSigningCert;
                checker.CrlURLs = this._config.AdditionalCrls;

                var verifyResult = checker.Verify();
                label2.Text = "";
                label2.BackColor = Color.White;
                if (verifyResult == VerifyResult.Good)
                {
                    buttonSeclectPdfFile.Enabled = true;
                    ShowStatus(Global.RESOURCE.getString("chungThuSoHopLe"));
                    pictureBox1.Image = (Image)Properties.Resources.ok16;
                    buttonSeclectPdfFile.Enabled = true;
                    _isValidCert = true;

                    // Expiry warning threshold: a certificate valid for 10 days or fewer still
                    // passes but shows a yellow warning. For example, NotAfter 7.5 days ahead
                    // gives TotalDays 7.5, which is at most 10, so the warning text is shown.
                    if ((this.mySelectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 10)
                    {
                        String warning = String.Format(Global.RESOURCE.getString("chungThuExpireWarning"), this.mySelectedCert.X509.NotAfter.ToString("dd/MM/yyyy HH:mm:ss"));
                        label2.Text = warning;
                        label2.BackColor = Color.Yellow;
                    }

                }
                else
                {
                    buttonSeclectPdfFile.Enabled = false;
                    pictureBox1.Image = (Image)Properties.Resources.alert2;
                    _isValidCert = false;
                    // Each listed failure keeps the button disabled and shows its own message. Any
                    // result not listed here falls into default and is treated as valid, exactly
                    // like Good.
                    switch (verifyResult)
                    {
                        case VerifyResult.CheckOnline_Fail:
                            ShowStatus(Global.RESOURCE.getString("verifyOnlineError"));
                            break;
                        case VerifyResult.IdenticalTrusted:
                            ShowStatus(Global.RESOURCE.getString("chungThuTrustError"));
                            break;
                        case VerifyResult.Inconsistent:
                            ShowStatus(Global.RESOURCE.getString("chungThuInvalidFormatError"));
                            break;
                        case VerifyResult.Inconsistent_OID:
                            ShowStatus(Global.RESOURCE.getString("chungThuInvalidOIDError"));
                            break;
                        case VerifyResult.Inconsistent_Org_Unit:
                            ShowStatus(Global.RESOURCE.getString("chungThuInvalidOrgUnitError"));
                            break;
                        case VerifyResult.Inssuficient_Revocation_Info:
                            ShowStatus(Global.RESOURCE.getString("chungThuInsuffRevokInfoError"));
                            break;
                        case VerifyResult.Revoked:
                            ShowStatus(Global.RESOURCE.getString("chungThuRevokedError"));
                            break;
                        case VerifyResult.Root_Untrusted:
                            ShowStatus(Global.RESOURCE.getString("rootChungThuUntrustedError"));
                            break;
                        case VerifyResult.Unknown:
                            ShowStatus(Global.RESOURCE.getString("verifyResultUnknown"));
                            break;
                        case VerifyResult.Expired:
                            ShowStatus(Global.RESOURCE.getString("chungthuExpirdError"));
                            break;
                        default:
                            buttonSeclectPdfFile.Enabled = true;
                            ShowStatus(Global.RESOURCE.getString("chungThuSoHopLe"));
                            pictureBox1.Image = (Image)Properties.Resources.ok16;
                            buttonSeclectPdfFile.Enabled = true;
                            _isValidCert = true;
                            break;
                    }
                }

                return;

            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, true);

                result = new FileSignResult
                {
                    Message = Global.RESOURCE.getString("updateTemplatePreviewError") + ex.Message,
                    Status = 2
                };

                this.Close();

                return;
            }
            finally
            {
                comboThumbprint.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Certificate combo selection handler. Runs verification first, then refreshes the preview
        /// with the currently selected profile. The early return covers the moments when the list
        /// is cleared and the combo has no selection.
        /// </summary>
        private void certSelected(object sender, EventArgs e)
        {
            if (comboThumbprint.SelectedItem == null)
            {
                return;
            }

            mySelectedCert = comboThumbprint.SelectedItem as CertInfo;

            updateTemplatePreview();
            try
            {
                SignatureProfile profile = comboSignatureProfile.SelectedItem as SignatureProfile;
                updateTemplatePreviewByProfile(mySelectedCert, profile);
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, true);
                this.result = new FileSignResult
                {
                    Message = Global.RESOURCE.getString("updateTemplatePreviewError") + ex.Message,
                    Status = 2
                };
                this.Close();
            }
        }

        /// <summary>
        /// Text-changed handler. It acts only when the combo text becomes empty, clearing the
        /// selected certificate and showing the invalid-signature state. A non-empty text is
        /// handled by certSelected.
        /// </summary>
        private void selectedCert(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(comboThumbprint.Text))
            {
                mySelectedCert = null;
                pictureBox1.Image = (Image)Properties.Resources.alert2;
                toolTip1.SetToolTip(pictureBox1, Global.RESOURCE.getString("chuKyKhongHopLe"));
                toolTip1.ToolTipIcon = ToolTipIcon.Error;
                toolStripStatusLabel1.Text = Global.RESOURCE.getString("chuKyKhongHopLe");
            }
        }

        /// <summary>
        /// Records the chosen profile for the signing steps and refreshes the preview with the
        /// current certificate, which may still be null.
        /// </summary>
        private void chooseSignatureProfile(object sender, EventArgs e)
        {
            if (comboSignatureProfile.SelectedItem != null)
            {
                if (comboSignatureProfile.SelectedItem is SignatureProfile)
                {
                    var profile = (SignatureProfile)comboSignatureProfile.SelectedItem;
                    signProfile = profile;
                    updateTemplatePreviewByProfile(mySelectedCert, profile);
                }
            }
        }

        private delegate void StatusCallback(string t);

        /// <summary>
        /// cap nhat thong bao trang thai
        /// </summary>
        /// <param name="t"></param>
        public void ShowStatus(String t)
        {
            // Invoke runs setCallbackText on the UI thread that owns the form and waits for it.
            // Calls already on the UI thread run synchronously. It requires the window handle to
            // exist, so it is not usable before the form is created.
            StatusCallback callBack = new StatusCallback(setCallbackText);
            Invoke(callBack, new Object[] { t });
        }


        /// <summary>
        /// Startup sequence once the form is visible. TopMost and DoEvents bring the dialog forward
        /// and paint it before the slower work. Profiles are loaded before certificates so the
        /// cert-selection preview finds a selected profile. The download comes last, which means
        /// temps is empty until Shown finishes.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            this.TopMost = true;
            Application.DoEvents();
            getSignatureProfile();
            if (comboSignatureProfile.Items.Count > 0)
            {
                comboSignatureProfile.SelectedIndex = 0;
            }
            Application.DoEvents();
            getSelectCertList();
            if (comboThumbprint.Items.Count > 0)
            {
                comboThumbprint.SelectedIndex = 0;
            }

            // Blocks the UI thread until the download finishes. On failure this closes the form
            // before TopMost is reset.
            this.downloadTaiLieu();

            this.TopMost = false;
        }

        #endregion

        /// <summary>
        /// Builds a detached PKCS#7 signature over HashHoSo and returns it base64-encoded for the
        /// upload. The signer class is chosen by the certificate's public-key OID (RSA or ECDSA,
        /// both SHA-256); any other key type throws. Authenticated attributes are built over the
        /// digest, signed externally with the certificate's key, then packed with the certificate
        /// and an optional timestamp. Every failure is logged and rethrown wrapped, with the
        /// original as inner exception.
        /// </summary>
        private string FileSign()
        {
            try
            {
                VGCACrypto.pdf.ISignatureHash sigHash = null;
                if (mySelectedCert.X509.PublicKey.Oid.Value == Global.SIGN_OIDS[0])
                {
                    sigHash = new RSASignature(mySelectedCert.X509, "SHA256");
                }else if (mySelectedCert.X509.PublicKey.Oid.Value == Global.SIGN_OIDS[1])
                {
                    sigHash = new ECDSASignature(mySelectedCert.X509, "SHA256");
                }
                else
                {
                    throw new Exception(Global.RESOURCE.getString("chuKyMatchOIDError"));
                }

                // HashHoSo must be valid base64; otherwise Convert throws and the catch below
                // wraps it.
                byte[] content = Convert.FromBase64String(this.signHoSoParameter.HashHoSo);

                var certParser = new Org.BouncyCastle.X509.X509CertificateParser();

                var certs = new Org.BouncyCastle.X509.X509Certificate[] { certParser.ReadCertificate(mySelectedCert.X509.RawData) };

                String tsaAddress = "";

                // An empty address means no TSA client is created and the PKCS#7 carries no
                // timestamp token.
                if (_config.UsedTsa)
                {
                    tsaAddress = _config.TsaAddress;
                }
                else
                {
                    tsaAddress = "";
                }

                iText.Signatures.ITSAClient tsaClient = null;

                if (!string.IsNullOrEmpty(tsaAddress))
                {
                    try
                    {
                        // The timeout is read from resources as an integer. A bad value or a
                        // failing client constructor is turned into a signing error.
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(tsaAddress, null, null, Int32.Parse(Global.RESOURCE.getString("timestampTimeout")), "SHA256");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(Global.RESOURCE.getString("chuKyDigestTokenError") + ex.Message);
                    }

                }
                var digest = Org.BouncyCastle.Security.DigestUtilities.GetDigest("SHA256");

                ObsaNor.Crypto.PKCS7SignedData p7 = new ObsaNor.Crypto.PKCS7SignedData(null, certs, "SHA256", true);

                var signingTime = DateTime.UtcNow;

                // Input already 32 bytes long is taken as a SHA-256 digest and used as is. Any
                // other length is hashed first. For example, 100 decoded bytes become their
                // 32-byte SHA-256 digest, while a 32-byte value is never hashed again.
                if (content.Length != digest.GetDigestSize())
                {
                    content = Org.BouncyCastle.Security.DigestUtilities.CalculateDigest("SHA256", content);
                }
                // The same signingTime is passed here and to GetEncodedPKCS7, so the signed
                // attributes and the encoded structure agree.
                var authAttrib = p7.getAuthenticatedAttributeBytes(content, signingTime, null, null);

                // Only the authenticated-attribute bytes are signed, not the content, as CMS
                // requires when signed attributes are present.
                var authSignature = ((iText.Signatures.IExternalSignature)sigHash).Sign(authAttrib);

                p7.SetExternalDigest(authSignature, null, ((iText.Signatures.IExternalSignature)sigHash).GetEncryptionAlgorithm());

                var encodedSig = p7.GetEncodedPKCS7(null, content, signingTime, tsaClient, null, null);

                return Convert.ToBase64String(encodedSig);
            }catch( Exception e)
            {
                SupportHelpers.LogException(e, true);
                throw new Exception(String.Format(Global.RESOURCE.getString("chuKyDigestTokenError"), e.Message), e);
            }
            
        }

        /// <summary>
        /// Places one visible text-only signature showing text (the document number, So) just right
        /// of the first match of the resource label in the PDF. Throws when the label is absent.
        /// Only the first matching page is used, because the loop breaks after one signature.
        /// Errors are logged and rethrown wrapped.
        /// </summary>
        private void ApplySignToPdfWithType1(string input, string output, string text)
        {
            try
            {
                string label = Global.RESOURCE.getString("nhanSoVanBan");

                List<PdfTextFinder.PageMatches> locations = PdfTextFinder.FindPagesWithText(input, label, 0, true);

                if (locations.Count == 0)
                {
                    throw new Exception(Global.RESOURCE.getString("viTriStringKhongTonTai"));
                }

                foreach (PdfTextFinder.PageMatches item in locations)
                {
                    PdfSigner signer = new PdfSigner(input, output, mySelectedCert.X509);
                    signer.SignatureDescription = text;
                    signer.Reason = String.Format(Global.RESOURCE.getString("pdfSignReason"), mySelectedCert.ToString());
                    signer.Location = mySelectedCert.Location;
                    signer.Contact = SupportHelpers.SettingFour;
                    signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                    signer.DescriptionFontSize = 0;
                    signer.RSAPSSMode = _config.IsPss;

                    iText.Signatures.TSAClientBouncyCastle tsaClient = null;

                    if (this._config.UsedTsa)
                    {
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(this._config.TsaAddress, null, null, Int32.Parse(Global.RESOURCE.getString("timestampTimeout")), "SHA256");
                    }

                    if (_config.UsedCAdES)
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }

                    // The box is sized from the text at 11 points. Width is the text width plus
                    // 10. The fixed height of 20 is offset downward so the text baseline lines up
                    // with the label: with lineHeight 12, offset is 20 - 12 - 2 = 6 and the box
                    // starts 6 units below the label's Y.
                    int textWidth = (int)PdfTextFinder.GetTextWidth(11f, text);
                    int lineHeight = (int)(PdfTextFinder.GetLineHeight(11f, text) - 2f);
                    int labelWidth = (int)PdfTextFinder.GetTextWidth(11f, label);
                    int height = 20;
                    int offset = height - lineHeight - 2;

                    // X starts at the label's X plus its width, so the signature sits right after
                    // the label on the same line.
                    signer.Sign(item.Page, (int)(item.Locations[0].X + labelWidth), (int)item.Locations[0].Y - offset, textWidth + 10, height, tsaClient, null);

                    break;
                }
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, true);
                throw new Exception(String.Format(Global.RESOURCE.getString("signToPDFError"), ex.Message), ex);
            }
        }

        /// <summary>
        /// Places one visible profile-styled signature near the first match of NguoiKy. Throws when
        /// the name is absent. The profile image, or the built-in emblem when none is set, is
        /// written to a temp file and reloaded for the signer. The method returns after the first
        /// page, and the finally block removes the temp image even on failure.
        /// </summary>
        private void ApplySignToPDFText(string input, string output)
        {
            var items = PdfTextFinder.FindPagesWithText(input, signHoSoParameter.NguoiKy, 0, true);

            if (items.Count == 0)
            {
                throw new Exception(Global.RESOURCE.getString("viTriReplacerKhongTonTai"));
            }

            foreach (PdfTextFinder.PageMatches item in items)
            {
                Bitmap image = null;
                string imagePath = "";
                try
                {
                    imagePath = Path.GetTempFileName();
                    Bitmap source = null;
                    // Any failure while decoding or saving the source image is replaced by a
                    // single image-error message. The source bitmap is disposed either way.
                    try
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(signProfile.Image))
                            {
                                source = CryptoConfig.Base64ToBitmap(signProfile.Image);
                            }
                            else
                            {
                                source = Properties.Resources.quoc_huy_vietnam;
                            }
                            source.Save(imagePath);
                        }
                        catch
                        {
                            throw new Exception(Global.RESOURCE.getString("chuKyImageError"));
                        }
                    }
                    finally
                    {
                        if (source != null)
                        {
                            source.Dispose();
                        }
                    }

                    image = (Bitmap)Image.FromFile(imagePath);

                    PdfSigner signer = new PdfSigner(input, output, mySelectedCert.X509);
                    signer.Reason = String.Format(Global.RESOURCE.getString("pdfSignReason"), mySelectedCert.ToString());
                    signer.Location = mySelectedCert.Location;
                    signer.Contact = SupportHelpers.SettingFour;
                    signer.SignatureDescription = PdfSigner.GetDefaultDescription(mySelectedCert.X509, signProfile.ShowLabel, signProfile.ShowEmail, signProfile.ShowOrg, signProfile.ShowDate);

                    // Mode 0 renders description only, 1 the image only, and every other value
                    // both image and description.
                    switch (signProfile.Mode)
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

                    signer.RSAPSSMode = _config.IsPss;
                    signer.DescriptionFontSize = signProfile.FontSize;

                    iText.Signatures.TSAClientBouncyCastle tsaClient = null;

                    if (this._config.UsedTsa)
                    {
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(this._config.TsaAddress, null, null, Int32.Parse(Global.RESOURCE.getString("timestampTimeout")), "SHA256");
                    }

                    if (_config.UsedCAdES)
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }

                    // Horizontal offset from the match: its X minus half of SignatureHeight minus
                    // 5. For example, X 200 with SignatureHeight 60 gives 200 - 30 - 5 = 165.
                    int x = (int)(item.Locations[0].X - signProfile.SignatureHeight / 2) - 5;
                    // Vertical position is Y plus the resource multiplier times the match height,
                    // plus a resource padding, both parsed as integers. A multiplier of -3 with
                    // height 10 and padding 0 puts the box 30 units below Y.
                    int y = (int)(item.Locations[0].Y + Int32.Parse(Global.RESOURCE.getString("pdfSignY")) * item.Locations[0].Height) + Int32.Parse(Global.RESOURCE.getString("pdfSignYPadding"));

                    signer.Sign(item.Page, x, y, signProfile.SignatureWidth, signProfile.SignatureHeight, tsaClient, null);
                    return;
                }
                catch (Exception e)
                {
                    SupportHelpers.LogException(e, true);
                    throw new Exception(String.Format(Global.RESOURCE.getString("signToPDFError"), e.Message), e);
                }
                finally
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                    if (File.Exists(imagePath))
                    {
                        File.Delete(imagePath);
                    }
                }
            }
        }

        /// <summary>
        /// Main signing flow behind the Sign button and the Enter key. Validates the selections and
        /// the optional serial match, disables the inputs, then runs the branch for TrangThai. Each
        /// PDF step reads the last temp file and writes a new one appended to temps. Finally it
        /// uploads and sets a success result with DialogResult.OK. Exceptions set an error result
        /// and DialogResult.No. Inputs are re-enabled in finally on every path.
        /// </summary>
        private void buttonXuatChuKy_Click()
        {
            try
            {
                // TrangThai 1 needs only a certificate, because the QR stamp does not use a
                // profile. Every other state also needs signProfile.
                if (signHoSoParameter.TrangThai == 1)
                {
                    if (mySelectedCert == null)
                    {
                        MessageBox.Show(Global.RESOURCE.getString("khongTimDuocChuKy"));
                        return;
                    }
                }
                else if (mySelectedCert == null || signProfile == null)
                {
                    MessageBox.Show(Global.RESOURCE.getString("chuaChonChuKy"));
                    return;
                }

                // When the request names a certificate serial, the selected certificate must match
                // it, compared case-insensitively through ToUpper. An empty SerialCTS skips the
                // check.
                if (!string.IsNullOrEmpty(signHoSoParameter.SerialCTS))
                {
                    if (mySelectedCert.X509.GetSerialNumberString().ToUpper() != signHoSoParameter.SerialCTS.ToUpper())
                    {
                        MessageBox.Show(Global.RESOURCE.getString("chuKyKhongTrungKhop"));
                        return;
                    }
                }

                buttonSeclectPdfFile.Enabled = false;
                comboThumbprint.Enabled = false;
                comboSignatureProfile.Enabled = false;
                ShowStatus(Global.RESOURCE.getString("dangKySo"));

                // Requires the download to have succeeded. The output path is registered in temps
                // before writing, so uploadKetQua picks up the file the steps below produce.
                String input = temps[temps.Count - 1];

                var output = Path.GetTempFileName();

                temps.Add(output);


                // TrangThai 1 signs the hash and then stamps a QR code. TrangThai 2 stamps the
                // profile signature via loaiMot and then signs the hash. Any other state signs the
                // hash, stamps the number when So is set, and then stamps the profile signature at
                // NguoiKy.
                if (signHoSoParameter.TrangThai == 1)
                {
                    signHoSoParameter.Signature = FileSign();

                    taoQr(input, output);

                }else if (signHoSoParameter.TrangThai == 2)
                {
                    loaiMot(input, output);

                    signHoSoParameter.Signature = FileSign();
                }
                else
                {
                    signHoSoParameter.Signature = FileSign();

                    if (!string.IsNullOrEmpty(signHoSoParameter.So))
                    {
                        ApplySignToPdfWithType1(input, output, signHoSoParameter.So);

                        // Chains the steps: the number-stamped file becomes the input, and a new
                        // temp file becomes the output for ApplySignToPDFText.
                        input = temps[temps.Count - 1];
                        output = Path.GetTempFileName();
                        temps.Add(output);
                    }
                    ApplySignToPDFText(input, output);
                }

                // uploadKetQua has already stored the result and closed the form when it returns
                // false.
                if (!this.uploadKetQua())
                {
                    return;
                }

                this.result = new FileSignResult
                {
                    Message = Global.RESOURCE.getString("dangKySoSuccess"),
                    Status = 0
                };

                DialogResult = DialogResult.OK;
                return;

            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, true);

                this.result = new FileSignResult
                {
                    Message = Global.RESOURCE.getString("uploadHoSoKyError") + ex.Message,
                    Status = 2
                };

                DialogResult = DialogResult.No;
                return;
            }
            finally
            {
                buttonSeclectPdfFile.Enabled = true;
                comboThumbprint.Enabled = true;
                comboSignatureProfile.Enabled = true;
            }
        }

        /// <summary>
        /// Stamps a QR-code signature just left of the last line of NoiNhan as found in the PDF,
        /// using the first match. The code encodes the signer's name and email, the current local
        /// time, HoSoId and a short hash of HashHoSo. Missing text throws a SignatureException.
        /// Other failures are logged and rethrown wrapped.
        /// </summary>
        private void taoQr(string input, string output)
        {
            List<string> lines = SplitLines(signHoSoParameter.NoiNhan);

            if (lines.Count == 0)
            {
                throw new Org.BouncyCastle.Security.SignatureException(Global.RESOURCE.getString("viTriReplacerKhongTonTai"));
            }

            // Only the last line of NoiNhan is searched. With NoiNhan "A\r\nB" the anchor text is
            // "B".
            string lastLine = lines[lines.Count - 1];

            var items = PdfTextFinder.FindPagesWithText(input, lastLine, 0, true);

            if (items.Count == 0)
            {
                throw new Org.BouncyCastle.Security.SignatureException(Global.RESOURCE.getString("viTriReplacerKhongTonTai"));
            }

            PdfTextFinder.TextBounds location = items[0].Locations[0];
            int page = items[0].Page;
            // The QR box starts 10 units left of the matched text and at its Y. Its height is
            // subtracted below, once the bitmap size is known.
            int x = (int)location.X - 10;
            int y = (int)location.Y;

            try
            {
                var hashHoSo = getShortHash(signHoSoParameter.HashHoSo);

                QRCoder.QRCodeGenerator qr = new QRCodeGenerator();
                String dd = mySelectedCert.CommonName + " - " + mySelectedCert.Email + " - " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " - " +
                    signHoSoParameter.HoSoId + " - " + hashHoSo;
                // Error-correction level Q and 5 pixels per module set the bitmap size, which is
                // also the size of the signature box.
                QRCodeGenerator.ECCLevel _saveas = QRCodeGenerator.ECCLevel.Q;
                QRCode code = new QRCode(qr.CreateQrCode(dd, _saveas, false, false, QRCodeGenerator.EciMode.Iso8859_1, -1));
                Bitmap bmp = code.GetGraphic(5);

                // A Bitmap built from a stream needs that stream for its whole life. The copy made
                // with new Bitmap(decoded) detaches it, so the MemoryStream can be disposed.
                using (MemoryStream memory = new MemoryStream())
                {                    
                    bmp.Save(memory, ImageFormat.Png);
                    using (Bitmap decoded = new Bitmap(memory))
                    {
                        bmp = new Bitmap(decoded);
                    }
                }

                // Moves the box origin down by the full image height, so the image spans from y -
                // height up to the matched text's Y.
                y -= bmp.Height;

                PdfSigner signer = new PdfSigner(input, output, mySelectedCert.X509);
                signer.Reason = String.Format(Global.RESOURCE.getString("pdfSignReason"), mySelectedCert.ToString());
                signer.Location = mySelectedCert.Location;
                signer.Contact = SupportHelpers.SettingFour;

                signer.SignatureImage = CryptoConfig.BitmapToImage(bmp);
                signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                signer.DescriptionFontSize = 0;
                signer.RSAPSSMode = _config.IsPss;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;

                if (this._config.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(this._config.TsaAddress, null, null, Int32.Parse(Global.RESOURCE.getString("timestampTimeout")), "SHA256");
                }

                if (_config.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                signer.Sign(page, x, y, bmp.Width, bmp.Height, tsaClient, null);
                bmp.Dispose();
            }
            catch (Exception e)
            {
                SupportHelpers.LogException(e, true);
                throw new Exception(String.Format(Global.RESOURCE.getString("chuKyDigestTokenError"), e.Message), e);
            }
        }

        /// <summary>
        /// Condenses a string into four characters for the QR text. It sums every fourth byte
        /// weighted by its position + 1, starting from 5381. Each of the four low bytes of the sum
        /// is mapped to its low 7 bits plus 65599, truncated to a byte: 65599 is 63 modulo 256, so
        /// each byte is 63 to 190. ASCII decoding turns bytes above 127 into '?'.
        /// </summary>
        private string getShortHash(string value)
        {
            uint hashedValue = 5381;

            uint prime = 65599;

            byte[] source = ASCIIEncoding.ASCII.GetBytes(value);

            // Only indexes 0, 4, 8 and so on contribute. For "AAAA" only index 0 counts: 65 × 1
            // added to 5381 gives 5446.
            for (int i = 0; i < source.Length; i+=4)
            {
                int element = source[i] & 0x7FFFFFFF;
                element *= i + 1;
                hashedValue += (uint)element;
            }

            byte[] temp = new byte[4];
            // Continuing "AAAA": 5446 & 127 = 70, and 70 + 63 = 133, which decodes to '?'. Then
            // 5446 >> 8 = 21, giving 84, 'T'. The last two bytes are 0 and give 63, '?'. The
            // result is "?T??".
            for (int i = 0; i < 4; i ++)
            {
                uint part = hashedValue & 127;
                part = part + prime;
                temp[i] = (byte)part;
                hashedValue = hashedValue >> 8;
            }
            return Encoding.ASCII.GetString(temp);
        }

        /// <summary>
        /// Places the profile-styled signature at NguoiKy for TrangThai 2. When the resource anchor
        /// text exists, only matches on the anchor's first page count. On that page the last match
        /// with X of at least 250 lying below the anchor's first Y is preferred. The signature is
        /// centred horizontally on the chosen match. Throws a SignatureException when NguoiKy is
        /// absent or no match lies on the anchor page.
        /// </summary>
        private void loaiMot(string input, string output)
        {
            bool useAnchor = true;
            int page = 0;
            int x = 0;
            int y = 0;

            var anchors = PdfTextFinder.FindPagesWithText(input, Global.RESOURCE.getString("viTriNoiNhan"), 0, true);
            var items = PdfTextFinder.FindPagesWithText(input, signHoSoParameter.NguoiKy, 0, true);

            if (items.Count == 0)
            {
                throw new Org.BouncyCastle.Security.SignatureException(Global.RESOURCE.getString("viTriReplacerKhongTonTai"));
            }

            if (anchors.Count == 0)
            {
                useAnchor = false;
            }

            bool found = false;

            // Pages are scanned from the last match backwards, and the first eligible page wins.
            for (int j = items.Count - 1; j >= 0; j--)
            {
                PdfTextFinder.PageMatches item = items[j];
                if (useAnchor && item.Page != anchors[0].Page)
                {
                    continue;
                }

                PdfTextFinder.TextBounds selected = item.Locations[0];
                // Scans that page's matches from last to first. Without an anchor the last match
                // is taken at once. With an anchor, if no match passes both tests, selected stays
                // at the page's first match and that one is used.
                for (int m = item.Locations.Count - 1; m >= 0; m--)
                {
                    PdfTextFinder.TextBounds location = item.Locations[m];
                    if (useAnchor)
                    {
                        if (location.X < 250f)
                        {
                            continue;
                        }
                        if (!(location.Y < anchors[0].Locations[0].Y))
                        {
                            continue;
                        }
                    }
                    selected = location;
                    break;
                }

                page = item.Page;
                // Centres the signature box on the match. X 300, width 80 and SignatureWidth 120
                // give 300 + (80 - 120) / 2 = 280.
                x = (int)(selected.X + (selected.Width - signProfile.SignatureWidth) / 2f);
                // Same vertical rule as ApplySignToPDFText: Y plus the resource multiplier times
                // the match height, plus the resource padding.
                y = (int)(selected.Y + Int32.Parse(Global.RESOURCE.getString("pdfSignY")) * selected.Height) + Int32.Parse(Global.RESOURCE.getString("pdfSignYPadding"));
                found = true;
                break;
            }

            if (!found)
            {
                throw new Org.BouncyCastle.Security.SignatureException(Global.RESOURCE.getString("viTriReplacerKhongTonTai"));
            }

            Bitmap image = null;
            string imagePath = "";
            try
            {
                // The image is round-tripped through a temp file, as in ApplySignToPDFText. The
                // finally block below deletes the file and disposes the loaded bitmap on every
                // path.
                imagePath = Path.GetTempFileName();
                Bitmap source = null;
                try
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(signProfile.Image))
                        {
                            source = CryptoConfig.Base64ToBitmap(signProfile.Image);
                        }
                        else
                        {
                            source = Properties.Resources.quoc_huy_vietnam;
                        }
                        source.Save(imagePath);
                    }
                    catch
                    {
                        throw new Exception(Global.RESOURCE.getString("chuKyImageError"));
                    }
                }
                finally
                {
                    if (source != null)
                    {
                        source.Dispose();
                    }
                }

                image = (Bitmap)Image.FromFile(imagePath);

                PdfSigner signer = new PdfSigner(input, output, mySelectedCert.X509);
                signer.Reason = String.Format(Global.RESOURCE.getString("pdfSignReason"), mySelectedCert.ToString());
                signer.Location = mySelectedCert.Location;
                signer.Contact = SupportHelpers.SettingFour;
                signer.SignatureDescription = PdfSigner.GetDefaultDescription(mySelectedCert.X509, signProfile.ShowLabel, signProfile.ShowEmail, signProfile.ShowOrg, signProfile.ShowDate);

                switch (signProfile.Mode)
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

                signer.DescriptionFontSize = signProfile.FontSize;
                signer.RSAPSSMode = _config.IsPss;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;

                if (this._config.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(this._config.TsaAddress, null, null, Int32.Parse(Global.RESOURCE.getString("timestampTimeout")), "SHA256");
                }

                if (_config.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                signer.Sign(page, x, y, signProfile.SignatureWidth, signProfile.SignatureHeight, tsaClient, null);
                return;
            }
            catch (Exception e)
            {
                SupportHelpers.LogException(e, true);
                throw new Exception(String.Format(Global.RESOURCE.getString("signToPDFError"), e.Message), e);
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (File.Exists(imagePath))
                {
                    File.Delete(imagePath);
                }
            }
        }

        /// <summary>
        /// The Sign button and the form's AcceptButton both reach the signing flow through this
        /// handler.
        /// </summary>
        private void buttonSeclectPdfFile_Click(object sender, EventArgs e)
        {
            buttonXuatChuKy_Click();
        }

        /// <summary>
        /// Closes without setting a result, so SignResult stays null unless an earlier step set it.
        /// </summary>
        private void Cancel_Button_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Handle Windows control

        /// <summary>
        /// Releases the preview bitmap and forces two collections around pending finalizers, so GDI
        /// handles and temp-file image locks are freed when the dialog ends. Any failure here is
        /// ignored so closing is never blocked.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                pictureBox2.Image.Dispose();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch(Exception)
            {

            }

        }

        /// <summary>
        /// Splits text into lines with StringReader, which accepts \n, \r and \r\n. Null input
        /// returns null and an empty string returns an empty list. A trailing line break adds no
        /// empty last line: "a\r\nb\r\n" gives ["a", "b"].
        /// </summary>
        public List<string> SplitLines(string s)
        {
            if (s == null)
            {
                return null;
            }
            else
            {
                List<string> content = new List<string>();

                using (StringReader reader = new StringReader(s))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        content.Add(line);
                    }
                }

                return content;
            }
        }

        /// <summary>
        /// Rereads the certificate store each time the list opens, so newly inserted tokens appear.
        /// The rebuild reselects the first certificate and verifies it again.
        /// </summary>
        private void cx_DropDown(object sender, EventArgs e)
        {
            this.getSelectCertList();
        }

        /// <summary>
        /// Cap nhat Status
        /// </summary>
        /// <param name="t"></param>
        void setCallbackText(string t)
        {
            toolStripStatusLabel1.Text = t;
        }

        /// <summary>
        /// The settings dialog's answer is ignored. The configuration is always reloaded and the
        /// profile list rebuilt, so profile changes appear at once.
        /// </summary>
        private void buttonConfig_Click(object sender, EventArgs e)
        {
            FormConfig cfg = new FormConfig(); 
            DialogResult rs = cfg.ShowDialog(this);

            _config = new CryptoConfig();
            getSignatureProfile();
        }
        #endregion

        /// <summary>
        /// Standard designer disposal of the components container, which owns toolTip1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also wires the behaviour: opening the certificate dropdown reloads
        /// the list, a selection change verifies, a text change handles clearing, a profile change
        /// updates the preview, and Shown and FormClosing run startup and cleanup. Sign is the
        /// AcceptButton and Cancel the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigningForm7));
            this.groupBox1 = new GroupBox();
            this.pictureBox1 = new PictureBox();
            this.comboThumbprint = new ComboBox();
            this.groupBox2 = new GroupBox();
            this.panel2 = new Panel();
            this.panel1 = new Panel();
            this.pictureBox2 = new PictureBox();
            this.label1 = new Label();
            this.comboSignatureProfile = new ComboBox();
            this.buttonSeclectPdfFile = new Button();
            this.Cancel_Button = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.buttonConfig = new Button();
            this.panelHeader = new Panel();
            this.pictureBoxLogo = new PictureBox();
            this.labelTitle = new Label();
            this.groupBox3 = new GroupBox();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.label2 = new Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.comboThumbprint);
            this.groupBox1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new Point(12, 66);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(410, 75);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Certificate";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBox1.Image = Properties.Resources.alert2;
            this.pictureBox1.Location = new Point(382, 21);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(22, 22);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, "Certificate status");
            // 
            // comboThumbprint
            // 
            this.comboThumbprint.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboThumbprint.BackColor = SystemColors.Control;
            this.comboThumbprint.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboThumbprint.FormattingEnabled = true;
            this.comboThumbprint.Location = new Point(6, 21);
            this.comboThumbprint.Name = "comboThumbprint";
            this.comboThumbprint.Size = new Size(370, 23);
            this.comboThumbprint.TabIndex = 0;
            this.comboThumbprint.DropDown += new EventHandler(this.cx_DropDown);
            this.comboThumbprint.SelectedIndexChanged += new EventHandler(this.certSelected);
            this.comboThumbprint.TextChanged += new EventHandler(this.selectedCert);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox2.Controls.Add(this.panel2);
            this.groupBox2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new Point(6, 48);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(398, 178);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Preview";
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.White;
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Location = new Point(6, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(386, 150);
            this.panel2.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.ControlLightLight;
            this.panel1.BorderStyle = BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new Point(58, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(269, 101);
            this.panel1.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Cursor = Cursors.Hand;
            this.pictureBox2.Image = Properties.Resources.quoc_huy_vietnam;
            this.pictureBox2.Location = new Point(155, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(110, 99);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 1;
            this.pictureBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new Font("Times New Roman", 6F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(155, 99);
            this.label1.TabIndex = 0;
            this.label1.Text = "";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboSignatureProfile
            // 
            this.comboSignatureProfile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.comboSignatureProfile.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboSignatureProfile.Font = new Font(Global.RESOURCE.getString("font_name"), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.comboSignatureProfile.FormattingEnabled = true;
            this.comboSignatureProfile.Location = new Point(6, 19);
            this.comboSignatureProfile.Name = "comboSignatureProfile";
            this.comboSignatureProfile.Size = new Size(398, 23);
            this.comboSignatureProfile.TabIndex = 0;
            this.comboSignatureProfile.SelectedIndexChanged += new EventHandler(this.chooseSignatureProfile);
            // 
            // buttonSeclectPdfFile
            // 
            this.buttonSeclectPdfFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSeclectPdfFile.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonSeclectPdfFile.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonSeclectPdfFile.Location = new Point(266, 391);
            this.buttonSeclectPdfFile.Name = "buttonSeclectPdfFile";
            this.buttonSeclectPdfFile.Size = new Size(75, 30);
            this.buttonSeclectPdfFile.TabIndex = 2;
            this.buttonSeclectPdfFile.Text = "Sign";
            this.buttonSeclectPdfFile.UseVisualStyleBackColor = true;
            this.buttonSeclectPdfFile.Click += new EventHandler(this.buttonSeclectPdfFile_Click);
            // 
            // Cancel_Button
            // 
            this.Cancel_Button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.Cancel_Button.DialogResult = DialogResult.Cancel;
            this.Cancel_Button.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Cancel_Button.ImageAlign = ContentAlignment.MiddleLeft;
            this.Cancel_Button.Location = new Point(347, 391);
            this.Cancel_Button.Name = "Cancel_Button";
            this.Cancel_Button.Size = new Size(75, 30);
            this.Cancel_Button.TabIndex = 3;
            this.Cancel_Button.Text = "Cancel";
            this.Cancel_Button.UseVisualStyleBackColor = true;
            this.Cancel_Button.Click += new EventHandler(this.Cancel_Button_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
            // 
            // buttonConfig
            // 
            this.buttonConfig.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonConfig.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttonConfig.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonConfig.Location = new Point(12, 391);
            this.buttonConfig.Name = "buttonConfig";
            this.buttonConfig.Size = new Size(90, 30);
            this.buttonConfig.TabIndex = 4;
            this.buttonConfig.Text = "Settings";
            this.buttonConfig.UseVisualStyleBackColor = true;
            this.buttonConfig.Click += new EventHandler(this.buttonConfig_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = SystemColors.ButtonHighlight;
            this.panelHeader.Controls.Add(this.pictureBoxLogo);
            this.panelHeader.Controls.Add(this.labelTitle);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.ForeColor = SystemColors.ControlLightLight;
            this.panelHeader.Location = new Point(0, 0);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new Size(434, 60);
            this.panelHeader.TabIndex = 6;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = Properties.Resources.vgca;
            this.pictureBoxLogo.Location = new Point(12, 6);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new Size(48, 48);
            this.pictureBoxLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabIndex = 0;
            this.pictureBoxLogo.TabStop = false;
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.ForeColor = Color.MidnightBlue;
            this.labelTitle.Location = new Point(66, 20);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new Size(150, 20);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "Digital signature";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboSignatureProfile);
            this.groupBox3.Controls.Add(this.groupBox2);
            this.groupBox3.Location = new Point(12, 147);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(410, 232);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Signature profile";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new Point(0, 439);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(434, 22);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(118, 17);
            this.toolStripStatusLabel1.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 50);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0, 15);
            this.label2.TabIndex = 2;
            // 
            // SigningForm7
            // 
            this.AcceptButton = this.buttonSeclectPdfFile;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ButtonHighlight;
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new Size(434, 461);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.Cancel_Button);
            this.Controls.Add(this.buttonConfig);
            this.Controls.Add(this.buttonSeclectPdfFile);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(450, 500);
            this.Name = "SigningForm7";
            this.ShowInTaskbar = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Sign document";
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new EventHandler(this.Form1_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
