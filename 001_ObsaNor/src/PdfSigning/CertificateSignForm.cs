/*
 * Runs a modal dialog that signs a document with a certificate from the current user's store and
 * sends the result to a server. The `Shown` handler fills the certificate list, and selecting an
 * entry runs the certificate check, which turns the confirm button on or off. When `param.Type` is
 * "base64", the document is downloaded to a temp file as soon as the form is shown. On confirm,
 * `ConfirmSign` builds a detached PKCS#7 signature over the supplied hash, signs the downloaded
 * PDF into a second temp file, and calls `SignAsynMeTHOD` to upload. `tmpFiles` carries those temp
 * paths between steps, and the outcome is exposed through `SignResult`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using Org.BouncyCastle.Crypto;
using VGCACrypto.pdf;
using ObsaNor.Services;
using ObsaNor.net;
using ObsaNor.Common;
using iText.Signatures;
using Org.BouncyCastle.Security;

namespace PdfSigning
{
    /// <summary>
    /// Holds the state shared across one signing session, and deletes its temp files when the form
    /// closes.
    /// </summary>
    internal class CertificateSignForm : Form
    {
        private CryptoConfig config;
        /// <summary>
        /// Passed into the PDF signature description. Every path that assigns it sets it to false.
        /// </summary>
        private bool isShowContainerCert = false;
        /// <summary>
        /// The certificate currently selected in the combo box. It is null when the combo text is
        /// cleared; `ConfirmSign` checks for null and `CheckCertState` dereferences it.
        /// </summary>
        CertInfo cert;
        /// <summary>
        /// Temp files in the order they were created. Both signing and upload always use the last
        /// entry, so the downloaded file must be added before the signed copy.
        /// </summary>
        List<String> tmpFiles;
        /// <summary>
        /// Result handed to the caller; each failure path overwrites it with an error status.
        /// </summary>
        FileSignResult res;
        SignatureProfile profile;
        SignHoSoParameter param;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxCerInfo;
        private System.Windows.Forms.ComboBox cbbCertificate;
        private System.Windows.Forms.Button btnFindFile;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox imgStatusCert;
        private System.Windows.Forms.ToolTip imgErrorTip;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.Panel pnHeader;
        private System.Windows.Forms.Label lblFileToSign;
        private System.Windows.Forms.StatusStrip staStatusBar;
        private System.Windows.Forms.ToolStripStatusLabel staMain;
        private System.Windows.Forms.PictureBox picVGCA;
        private System.Windows.Forms.Label lblFileCer;

        /// <summary>
        /// Certificate validation for uploads is enabled before the controls are built. When the
        /// type is not "base64", `FileName` is shown in the header; in base64 mode it is instead
        /// the download source used by `SignExtHash`.
        /// </summary>
        public CertificateSignForm(SignHoSoParameter minvoice)
        {
            tmpFiles = new List<string>();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            UploadClient.EnableCertificateValidation();
            InitializeComponent();
            param = minvoice;
            this.imgErrorTip.SetToolTip(this.imgStatusCert, "Trạng thái chứng thư số đang chọn!");
            this.imgErrorTip.ToolTipIcon = ToolTipIcon.Info;
            config = new CryptoConfig();
            this.Text = SupportHelpers.SettingTwo;
            lblFileToSign.Text = "Hồ sơ cần ký:";
            if (param.Type != "base64")
            {
                lblFileToSign.Text = "Hồ sơ cần ký:" + param.FileName;
            }
        }

        /// <summary>
        /// Stays null until a signing, check or error path assigns `res`, so callers must handle
        /// null after the dialog closes.
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                return this.res;
            }
        }

        /// <summary>
        /// Downloads `param.FileName` into a fresh temp file, authorizing with the JWT token and
        /// certificate serial. Only on status 0 is the path appended to `tmpFiles`, where
        /// `ConfirmSign` later finds it as the file to sign. Any exception is logged and rethrown
        /// to the `Shown` handler.
        /// </summary>
        private void SignExtHash()
        {
            this.Cursor = Cursors.WaitCursor;
            this.ShowStatus("Đang ký hồ sơ, vui lòng đợi....");
            string tmpFile = System.IO.Path.GetTempFileName();
            try
            {
                // The download runs inside `Task.Run`, so its continuations use the thread pool
                // rather than the UI context, and blocking on `.Result` below does not wait on the
                // UI thread itself.
                var task = Task.Run(async () => await ObsaNor.net.FileHttpClient.HttpDownload(this.param.FileName, tmpFile, this.param.JWTToken, this.param.SerialCTS));
                SupportHelpers.LogException(new Exception(this.param.FileName), true);
                var result = task.Result;
                this.Cursor = Cursors.Default;
                if (result.Status == 0)
                {
                    this.tmpFiles.Add(tmpFile);
                    ShowStatus("Ký điện tử thành công...");
                } else
                {
                    ShowStatus("Ký điện tử thất bại");
                    MessageBox.Show("Ký điện tử thất bại", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception(string.Format("ĐẶT LỊCH HÓA ĐƠN LỖI: {0}", ex.Message + "InnerException= " + ex.InnerException?.Message)), true);
                throw new Exception(string.Format("ĐẶT LỊCH HÓA ĐƠN LỖI: {0}", ex.InnerException));
            }
        }


        /// <summary>
        /// Sends the whole parameter object, including the signature set by `ConfirmSign`, for the
        /// non-base64 flow.
        /// </summary>
        private async Task<FileSignResult> HttpUploadXmlYeuCau()
        {
            var result = await ObsaNor.net.FileHttpClient.HttpUploadYeuCau(this.param, this.param.SerialCTS);
            return result;
        }

        /// <summary>
        /// The method contains no await, so despite the async modifier it runs to completion before
        /// returning. That is why `ConfirmSign` can read `res` straight after calling it. In base64
        /// mode it uploads the last temp file, which is the signed PDF. Otherwise it uploads the
        /// request built from `param`. On a non-zero server status or an exception it stores the
        /// result and closes the dialog; closing a modal form this way gives it a Cancel result.
        /// </summary>
        private async void SignAsynMeTHOD() {
            try
            {
                if (this.param.Type == "base64")
                {
                    this.Cursor = Cursors.WaitCursor;
                    ShowStatus("Đang ký điện tử...");

                    // `ConfirmSign` appended the signed copy just before this call, so the last
                    // entry is the signed file, not the downloaded original.
                    var file = this.tmpFiles[this.tmpFiles.Count - 1];
                    var result = Task.Run(() => ObsaNor.net.FileHttpClient.HttpUploadHoSo(this.param, file, this.param.SerialCTS)).Result;
                    this.Cursor = Cursors.Default;
                    if (result.Status == 0)
                    {
                        ShowStatus("Ký điện tử thành công...");
                        this.res = result;
                    }
                    else
                    {
                        ShowStatus("Ký điện tử thất bại");
                        var t = MessageBox.Show("Ký điện tử thất bại", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        {
                            this.res = result;
                            Close();
                        }

                    }
                }
                else
                {
                    this.Cursor = Cursors.WaitCursor;
                    ShowStatus("Đang ký điện tử...");
                    var result = Task.Run(() => HttpUploadXmlYeuCau()).Result;
                    this.Cursor = Cursors.Default;
                    if (result.Status == 0)
                    {
                        ShowStatus("Ký điện tử thành công...");
                        this.res = result;
                    }
                    else
                    {
                        ShowStatus("Ký điện tử thất bại");
                        var t = MessageBox.Show("Ký điện tử thất bại", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);


                        this.res = result;
                        Close();
                    }
                }
            } catch(Exception ex)
            {
                // Replaces any earlier result, so the caller sees an error status with the
                // exception message.
                this.res = new FileSignResult()
                {
                    Message = "Lỗi: " + ex.Message,
                    Status = (int)(ObsaNor.Services.StatusCode.SignatureApp_StepOne_UnknowError)
                };
                SupportHelpers.LogException(ex, true);
                var t = MessageBox.Show("Ký điện tử thất bại", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Close();
            }
            finally {
                this.Cursor = Cursors.Default;
            }
            
        }

        /// <summary>
        /// Verifies the selected certificate with `CertChecker`, using the current config for
        /// online, OCSP and extra CRL checking. Status 0 and status 7 enable the confirm button.
        /// Every other code leaves it disabled and returns early, and the `finally` block still
        /// re-enables the combo box.
        /// </summary>
        private void CheckCertState()
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                imgStatusCert.Image = global::ObsaNor.Properties.Resources.loading2;
                ShowStatus("Đang kiểm tra chứng thư số...");
                btnFindFile.Enabled = false;
                cbbCertificate.Enabled = false;
                if (cert == null)
                {
                    ShowStatus("Vui lòng chọn chứng thư số!");
                }

                // The Windows certificate is re-parsed from its raw DER bytes into a BouncyCastle
                // certificate, because that is what the checker takes.
                var checker = new VGCACrypto.CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.X509.RawData), DateTime.Now, true, true);
                checker.OnlineCheckingAllowed = config.AllowedOnlineCheckingCert;
                checker.OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert;
                checker.CrlURLs = config.AdditionalCrls;
                int status = checker.Verify();

                lblFileCer.Text = "";
                lblFileCer.BackColor = Color.White;
                if (status == 0)
                {
                    btnFindFile.Enabled = true;
                    ShowStatus("Chứng thư số hợp lệ!");
                    imgStatusCert.Image = global::ObsaNor.Properties.Resources.ok16;
                    btnFindFile.Enabled = true;
                    isShowContainerCert = false;
                    // Warns when 30 days or fewer remain. For example, a certificate that expires
                    // 20 days from now gives 20 <= 30, so a yellow label shows the expiry date.
                    if ((cert.X509.NotAfter - DateTime.Now).TotalDays <= 30)
                    {
                        string expiryText = string.Format("Chứng thư số sẽ hết hạn vào ngày {0}!", cert.X509.NotAfter.ToString("dd/MM/yyyy"));
                        lblFileCer.Text = expiryText;
                        lblFileCer.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    btnFindFile.Enabled = false;
                    imgStatusCert.Image = global::ObsaNor.Properties.Resources.alert2;
                    isShowContainerCert = false;
                    // Each listed code shows its number in the status bar; a code not listed
                    // returns with no message. Only case 7 falls through to the "usable" state
                    // below.
                    switch (status)
                    {
                        case 8:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 8)");
                            return;
                        case 1:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 1)");
                            return;
                        case 2:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 2)");
                            return;
                        case 6:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 6)");
                            return;
                        case 9:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 9)");
                            return;
                        case 3:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 3)");
                            return;
                        case 10:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 10)");
                            return;
                        case 5:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 5)");
                            return;
                        case 11:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 11)");
                            return;
                        case 4:
                            ShowStatus("Chứng thư số không hợp lệ! (mã lỗi 4)");
                            return;
                        case 7:
                            break;
                        default:
                            return;
                    }
                    btnFindFile.Enabled = true;
                    ShowStatus("Chứng thư số có thể sử dụng để ký!");
                    imgStatusCert.Image = global::ObsaNor.Properties.Resources.ok16;
                    btnFindFile.Enabled = true;
                    isShowContainerCert = false;
                }
            }
            catch (Exception ex)
            {
                // A failed check is recorded as an error result, which `ConfirmSign` may later
                // overwrite if signing succeeds.
                this.res = new FileSignResult()
                {
                    Message = "Lỗi kiểm tra chứng thư số: " + ex.Message,
                    Status = (int)(ObsaNor.Services.StatusCode.SignatureApp_StepOne_UnknowError)
                };
                SupportHelpers.LogException(ex, true);
            }
            finally
            {
                cbbCertificate.Enabled = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the combo box from the CurrentUser "My" store. A certificate is skipped when
        /// its key usage is non-zero but lacks NonRepudiation; one with key usage 0 is kept. A
        /// certificate whose `CertInfo` construction throws is logged and skipped. Selecting index
        /// 0 at the end fires the selection handler, and so the certificate check.
        /// </summary>
        private void ShowListCert()
        {
            cbbCertificate.Items.Clear();


            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            X509Certificate2Enumerator enumerator = store.Certificates.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var certificate = enumerator.Current;

                try
                {
                    CertInfo certInfo = new CertInfo(certificate);

                    if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) == 0 && certInfo.KeyUsages != 0)
                    {
                        continue;
                    }


                    var index = cbbCertificate.Items.Add(certInfo);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                }
            }
            store.Close();

            if (cbbCertificate.Items.Count > 0)
            {
                cbbCertificate.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The null guard covers a moment with no selection, such as while the list is cleared and
        /// refilled.
        /// </summary>
        private void cbbCertificate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbbCertificate.SelectedItem == null) return;
            cert = cbbCertificate.SelectedItem as CertInfo;
            CheckCertState();
        }

        /// <summary>
        /// Clearing the text drops the selected certificate and restores the warning icon, tooltip
        /// and status message.
        /// </summary>
        private void cbbCertificate_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.cbbCertificate.Text))
            {
                cert = null;
                imgStatusCert.Image = global::ObsaNor.Properties.Resources.alert2;
                this.imgErrorTip.SetToolTip(this.imgStatusCert, "Vui lòng chọn chứng thư số!");
                this.imgErrorTip.ToolTipIcon = ToolTipIcon.Warning;
                this.staMain.Text = "Vui lòng chọn chứng thư số!";
            }
        }

        private void SetStatusText(String a)
        {
            staMain.Text = a;
        }

        /// <summary>
        /// Marshals the status update onto the thread that owns the form. `Invoke` requires the
        /// window handle to exist, so this must not be called before the form is created.
        /// </summary>
        public void ShowStatus(String t)
        {
            StatusTextDelegate d = new StatusTextDelegate(SetStatusText);
            object[] param = new object[] { t };
            Object res = this.Invoke(d, param);
        }

        /// <summary>
        /// `TopMost` brings the dialog to the front, and `DoEvents` lets it paint before the
        /// certificate store is enumerated. In base64 mode the download starts right away, so the
        /// file is ready before the user confirms.
        /// </summary>
        private void frmConfirm_Shown(object sender, EventArgs e)
		{
            this.TopMost = true;
            Application.DoEvents();
            ShowListCert();
            if (cbbCertificate.Items.Count > 0)
            {
                cbbCertificate.SelectedIndex = 0;
            }
            if (this.param.Type == "base64")
            {
                this.TopMost = false;
                SignExtHash();
                return;
            }
            this.TopMost = false;
        }

        /// <summary>
        /// Checks for a certificate and, when `SerialCTS` is set, requires it to match the
        /// certificate serial without regard to case. It then signs the hash and, in base64 mode,
        /// the PDF, and finally uploads. `DialogResult` is set to OK only if the upload left no
        /// non-success result; success replaces `res` with a generic success message. The buttons
        /// are re-enabled in every case.
        /// </summary>
        private void ConfirmSign()
        {
            
            try
            {
                if (cert == null)
                {
                    DialogResult t = MessageBox.Show("Vui lòng chọn chứng thư số để ký.");
                    return;
                }

                if (!string.IsNullOrEmpty(this.param.SerialCTS))
                {
                    // Example: a required serial of "0a1b" matches a token serial of "0A1B",
                    // because both sides are upper-cased before comparing.
                    if (cert.X509.GetSerialNumberString().ToUpper() != this.param.SerialCTS.ToUpper())
                    {
                        DialogResult t = MessageBox.Show("Serial CTS trên RIM: [" + param.SerialCTS + "] không trùng với Serial trên Token [" + cert.X509.GetSerialNumberString() + "] !");
                        return;
                    }
                }
                
                btnFindFile.Enabled = false;
                cbbCertificate.Enabled = false;
                ShowStatus("Đang ký điện tử...");
                // Must run before the upload, because both upload methods send `param` with this
                // signature attached.
                param.Signature = CreateSignature();
                if (param.Type == "base64")
                {
                    // The downloaded file is signed into a new temp file, which is appended so the
                    // upload picks it up as the last entry.
                    string fileToSign = this.tmpFiles[this.tmpFiles.Count - 1];
                    string signedFile = System.IO.Path.GetTempFileName();
                    this.tmpFiles.Add(signedFile);
                    Sign(fileToSign, signedFile);
                }
                this.SignAsynMeTHOD();
                if (this.res != null && this.res.Status != (int)ObsaNor.Services.StatusCode.Success) return;
                this.res = new FileSignResult
                {
                    Message = "Ký thành công",
                    Status = (int)(ObsaNor.Services.StatusCode.Success) 
                };
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                this.res = new FileSignResult()
                {
                    Message = "Lỗi: " + ex.Message,
                    Status = (int)(ObsaNor.Services.StatusCode.SignatureApp_StepOne_UnknowError)
                };
                SupportHelpers.LogException(new Exception("Ký điện tử lỗi:", ex), true);
                this.DialogResult = DialogResult.Cancel;
            }
            finally
            {
                btnFindFile.Enabled = true;
                cbbCertificate.Enabled = true;
            }
        }

        /// <summary>
        /// Returns a base64 PKCS#7 built over `param.HashHoSo`, using only the signer's certificate
        /// as the chain. The signer class is chosen by the public key OID: the RSA encryption OID
        /// selects RSA, the EC public key OID selects ECDSA, and any other type throws.
        /// </summary>
        private String CreateSignature()
        {
            try
            {
                ISignatureHash signature = null;
                if (cert.X509.PublicKey.Oid.Value == "1.2.840.113549.1.1.1")
                {
                    signature = new VGCACrypto.RSASignature(cert.X509, "SHA-256");
                }
                else if (cert.X509.PublicKey.Oid.Value == "1.2.840.10045.2.1")
                {
                    signature = new VGCACrypto.ECDSASignature(cert.X509, "SHA-256");
                }
                else
                {
                    throw new Exception("Loại chứng thư không được hỗ trợ!");
                }

                byte[] hash = Convert.FromBase64String(this.param.HashHoSo);

                Org.BouncyCastle.X509.X509CertificateParser parser = new Org.BouncyCastle.X509.X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate[] chains = 
                {
                    parser.ReadCertificate(cert.X509.RawData)
                };
                String tsaPublicAddress = "";
                if (config.UsedTsa)
                {
                    tsaPublicAddress = config.TsaAddress;
                }
                else
                {
                    tsaPublicAddress = "";
                }

                ITSAClient tsaClient = null;
                // A TSA client is created only when TSA use is enabled and the address is
                // non-empty; 7168 is passed as the token size estimate.
                if (!string.IsNullOrEmpty(tsaPublicAddress))
                {
                    try
                    {
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(tsaPublicAddress, null, null, 7168, "SHA-256");
                    }
                    catch(Exception ex)
                    {
                        throw new Exception("Lỗi khi tạo TSAClientBouncyCastle: " + ex.Message);                        
                    }
                }

                IDigest digest = DigestUtilities.GetDigest("SHA-256");

                ObsaNor.Crypto.PKCS7SignedData sgn = new ObsaNor.Crypto.PKCS7SignedData(null, chains, "SHA-256", false);
                DateTime signDate = DateTime.UtcNow;

                // Input that is not already SHA-256 sized is hashed first. A 32-byte value is used
                // as is, while a 20-byte value becomes a 32-byte SHA-256 digest.
                if (hash.Length != digest.GetDigestSize())
                {
                    hash = DigestUtilities.CalculateDigest("SHA-256", hash);
                }


                // The same `hash` and `signDate` are passed again to `GetEncodedPKCS7`, so the
                // encoded attributes match the bytes that were actually signed.
                byte[] authenticatedAttributeBytes = sgn.getAuthenticatedAttributeBytes(hash, signDate, null, null);
                byte[] sig = signature.Sign(authenticatedAttributeBytes);

                sgn.SetExternalDigest(sig, null, signature.GetEncryptionAlgorithm());
                return Convert.ToBase64String(sgn.GetEncodedPKCS7(null, hash, signDate, tsaClient, null, null));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception(String.Format("Lỗi khởi tạo chữ ký: {0}", ex.Message), ex), true);
                throw new Exception(String.Format("Lỗi khởi tạo chữ ký: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Signs page 1 of `pdfFile` into `destFile` with a visible, description-only appearance.
        /// It applies the config choices for PSS, TSA and CAdES versus CMS. Failures are logged and
        /// rethrown with the original exception as the inner one.
        /// </summary>
        private void Sign(String pdfFile, String destFile)
        {
            try
            {
                
                VGCACrypto.PdfSigner signer = new VGCACrypto.PdfSigner(pdfFile, destFile, cert.X509);
                var pageSize = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(pdfFile)).GetPage(1).GetPageSize();
                signer.Reason = string.Format("Ký bởi {0}", cert.ToString());
                signer.Location = cert.Location;
                signer.Contact = SupportHelpers.SettingFour;
                String description = VGCACrypto.PdfSigner.GetDefaultDescription(cert.X509, true, true, false, isShowContainerCert);
                signer.SignatureDescription = description;
                signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                signer.RSAPSSMode = config.IsPss;
                signer.DescriptionFontSize = 7;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                if (config.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(config.TsaAddress, null, null, 7168, "SHA-256");
                }

                if (config.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;

                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }
                // Places a 200x40 box 20 units in from the top-right corner, since PDF y runs
                // upward. For a 595x842 page, x = 595-200-20 = 375 and y = 842-40-20 = 782.
                float x = pageSize.GetWidth() - 200 - 20;
                float y = pageSize.GetHeight() - 40 - 20;
                signer.Sign(1, (int)x, (int)y, 200, 40, tsaClient, null);
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception(string.Format("Lỗi ký hồ sơ: {0}", ex.Message), ex), true);
                throw new Exception(string.Format("Lỗi ký hồ sơ: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Returns null for null input and an empty list for an empty string. `ReadLine` accepts
        /// \n, \r or \r\n, so "a\r\nb\n" gives ["a","b"] with no trailing empty entry.
        /// </summary>
        public List<String> SplitLines(String strToSplit)
        {
            if (strToSplit == null)
            {
                return null;
            }

            List<String> rs = new List<string>();
            using (System.IO.StringReader reader = new System.IO.StringReader(strToSplit))
            {
                String line;
                while ((line = reader.ReadLine()) != null)
                {
                    rs.Add(line);
                }
            }
            return rs;
        }

        private void btnFindFile_Click(object sender, EventArgs e)
        {
            ConfirmSign();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Deletes every temp file that still exists and then forces garbage collection. All
        /// exceptions are swallowed so closing is never blocked.
        /// </summary>
        private void frmConfirm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try { 
                foreach (String file in this.tmpFiles)
                {
                    if (System.IO.File.Exists(file))
                    {
                        System.IO.File.Delete(file);
                    }
                }
            
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            } catch (Exception) { }
            
        }

        /// <summary>
        /// Repopulating on each drop-down reselects the first entry, which runs the certificate
        /// check again.
        /// </summary>
        private void cbbCertificate_DropDown(object sender, EventArgs e)
        {
            ShowListCert();
        }

        /// <summary>
        /// After the settings dialog closes, `config` is replaced with a new instance, so later
        /// checks and signing use a fresh `CryptoConfig` rather than the one built in the
        /// constructor.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            FormConfig formConfig = new FormConfig();
            var t = formConfig.ShowDialog(this);
            config = new CryptoConfig();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their events. Enter triggers the confirm
        /// button through `AcceptButton`, and Escape triggers cancel, whose `DialogResult` is
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSignForm));
            this.gbxCerInfo = new System.Windows.Forms.GroupBox();
            this.lblFileCer = new System.Windows.Forms.Label();
            this.imgStatusCert = new System.Windows.Forms.PictureBox();
            this.cbbCertificate = new System.Windows.Forms.ComboBox();
            this.btnFindFile = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imgErrorTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnConfig = new System.Windows.Forms.Button();
            this.pnHeader = new System.Windows.Forms.Panel();
            this.picVGCA = new System.Windows.Forms.PictureBox();
            this.lblFileToSign = new System.Windows.Forms.Label();
            this.staStatusBar = new System.Windows.Forms.StatusStrip();
            this.staMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.gbxCerInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusCert)).BeginInit();
            this.pnHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVGCA)).BeginInit();
            this.staStatusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxCerInfo
            // 
            this.gbxCerInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxCerInfo.Controls.Add(this.lblFileCer);
            this.gbxCerInfo.Controls.Add(this.imgStatusCert);
            this.gbxCerInfo.Controls.Add(this.cbbCertificate);
            this.gbxCerInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxCerInfo.Location = new System.Drawing.Point(11, 95);
            this.gbxCerInfo.Margin = new System.Windows.Forms.Padding(2);
            this.gbxCerInfo.Name = "gbxCerInfo";
            this.gbxCerInfo.Padding = new System.Windows.Forms.Padding(2);
            this.gbxCerInfo.Size = new System.Drawing.Size(440, 62);
            this.gbxCerInfo.TabIndex = 8;
            this.gbxCerInfo.TabStop = false;
            this.gbxCerInfo.Text = "Chứng thư số";
            // 
            // lblFileCer
            // 
            this.lblFileCer.AutoSize = true;
            this.lblFileCer.Location = new System.Drawing.Point(32, 9);
            this.lblFileCer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFileCer.Name = "lblFileCer";
            this.lblFileCer.Size = new System.Drawing.Size(90, 16);
            this.lblFileCer.TabIndex = 15;
            // 
            // imgStatusCert
            // 
            this.imgStatusCert.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.imgStatusCert.Image = global::ObsaNor.Properties.Resources.alert2;
            this.imgStatusCert.Location = new System.Drawing.Point(11, 28);
            this.imgStatusCert.Margin = new System.Windows.Forms.Padding(2);
            this.imgStatusCert.Name = "imgStatusCert";
            this.imgStatusCert.Size = new System.Drawing.Size(16, 23);
            this.imgStatusCert.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imgStatusCert.TabIndex = 1;
            this.imgStatusCert.TabStop = false;
            this.imgErrorTip.SetToolTip(this.imgStatusCert, "Vui lòng chọn chứng thư số!");
            // 
            // cbbCertificate
            // 
            this.cbbCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbbCertificate.BackColor = System.Drawing.SystemColors.Control;
            this.cbbCertificate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbCertificate.FormattingEnabled = true;
            this.cbbCertificate.Location = new System.Drawing.Point(31, 29);
            this.cbbCertificate.Margin = new System.Windows.Forms.Padding(2);
            this.cbbCertificate.Name = "cbbCertificate";
            this.cbbCertificate.Size = new System.Drawing.Size(402, 24);
            this.cbbCertificate.TabIndex = 14;
            this.cbbCertificate.DropDown += new System.EventHandler(this.cbbCertificate_DropDown);
            this.cbbCertificate.SelectedIndexChanged += new System.EventHandler(this.cbbCertificate_SelectedIndexChanged);
            this.cbbCertificate.TextChanged += new System.EventHandler(this.cbbCertificate_TextChanged);
            // 
            // btnFindFile
            // 
            this.btnFindFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFindFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFindFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnFindFile.Location = new System.Drawing.Point(276, 239);
            this.btnFindFile.Margin = new System.Windows.Forms.Padding(2);
            this.btnFindFile.Name = "btnFindFile";
            this.btnFindFile.Size = new System.Drawing.Size(80, 29);
            this.btnFindFile.TabIndex = 7;
            this.btnFindFile.Text = "Xác nhận";
            this.btnFindFile.UseVisualStyleBackColor = true;
            this.btnFindFile.Click += new System.EventHandler(this.btnFindFile_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(358, 239);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 29);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Đóng";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imgErrorTip
            // 
            this.imgErrorTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            // 
            // btnConfig
            // 
            this.btnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnConfig.Location = new System.Drawing.Point(11, 239);
            this.btnConfig.Margin = new System.Windows.Forms.Padding(2);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(80, 29);
            this.btnConfig.TabIndex = 10;
            this.btnConfig.Text = "Cấu hình";
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // pnHeader
            // 
            this.pnHeader.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.pnHeader.Controls.Add(this.picVGCA);
            this.pnHeader.Controls.Add(this.lblFileToSign);
            this.pnHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnHeader.Location = new System.Drawing.Point(0, 0);
            this.pnHeader.Margin = new System.Windows.Forms.Padding(2);
            this.pnHeader.Name = "pnHeader";
            this.pnHeader.Size = new System.Drawing.Size(448, 69);
            this.pnHeader.TabIndex = 11;
            // 
            // picVGCA
            // 
            this.picVGCA.Image = global::ObsaNor.Properties.Resources.vgca;
            this.picVGCA.Location = new System.Drawing.Point(7, 7);
            this.picVGCA.Margin = new System.Windows.Forms.Padding(2);
            this.picVGCA.Name = "picVGCA";
            this.picVGCA.Size = new System.Drawing.Size(126, 33);
            this.picVGCA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picVGCA.TabIndex = 6;
            this.picVGCA.TabStop = false;
            // 
            // lblFileToSign
            // 
            this.lblFileToSign.AutoSize = true;
            this.lblFileToSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFileToSign.ForeColor = System.Drawing.Color.MidnightBlue;
            this.lblFileToSign.Location = new System.Drawing.Point(8, 78);
            this.lblFileToSign.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFileToSign.Name = "lblFileToSign";
            this.lblFileToSign.Size = new System.Drawing.Size(121, 16);
            this.lblFileToSign.TabIndex = 12;
            this.lblFileToSign.Text = "Hồ sơ cần ký:";
            // 
            // staStatusBar
            // 
            this.staStatusBar.ImageScalingSize = new System.Drawing.Size(16, 16);
            this.staStatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.staMain});
            this.staStatusBar.Location = new System.Drawing.Point(0, 281);
            this.staStatusBar.Name = "statusStrip1";
            this.staStatusBar.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.staStatusBar.Size = new System.Drawing.Size(448, 22);
            this.staStatusBar.TabIndex = 13;
            this.staStatusBar.Text = "statusStrip1";
            // 
            // staMain
            // 
            this.staMain.Name = "staMain";
            this.staMain.Size = new System.Drawing.Size(64, 17);
            this.staMain.Text = "Vui lòng ký";
            // 
            // CertificateSignForm
            // 
            this.AcceptButton = this.btnFindFile;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(448, 303);
            this.Controls.Add(this.staStatusBar);
            this.Controls.Add(this.pnHeader);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnFindFile);
            this.Controls.Add(this.gbxCerInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(452, 330);
            this.Name = "frmConfirm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ký hồ sơ điện tử";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmConfirm_FormClosing);
            this.Shown += new System.EventHandler(this.frmConfirm_Shown);
            this.gbxCerInfo.ResumeLayout(false);
            this.gbxCerInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgStatusCert)).EndInit();
            this.pnHeader.ResumeLayout(false);
            this.pnHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picVGCA)).EndInit();
            this.staStatusBar.ResumeLayout(false);
            this.staStatusBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Matches `SetStatusText` so `ShowStatus` can pass it to `Invoke`.
        /// </summary>
        private delegate void StatusTextDelegate(String t);
    }
}
