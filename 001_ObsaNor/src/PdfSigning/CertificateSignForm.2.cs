/*
 * Lets the user pick a certificate from the current user's personal store, checks its validity,
 * and then either signs a downloaded PDF or signs a hash supplied in the parameter, uploading the
 * result with FileHttpClient. When the form is shown, the store is read into the combo box.
 * Selecting an entry runs the validity check, which turns the sign button on or off. In file mode
 * the PDF is downloaded to a temp file first. The sign click builds a detached PKCS#7 over the
 * supplied hash, signs the newest temp file into a new temp file and uploads. The tempFiles list
 * is shared by these steps, and every path in it is deleted when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.Net.Security;

using VELTARA.Config;
using VGCACrypto;
using VGCACrypto.pdf;

using iText.Kernel.Pdf;
using iText.Signatures;
using Org.BouncyCastle.X509;
using ObsaNor.Crypto;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using ObsaNor.Services;
using ObsaNor.net;
using ObsaNor.Properties;

namespace PdfSigning
{
    /// <summary>
    /// Used as a modal dialog. The caller reads SignResult after it closes. DialogResult becomes OK
    /// only after the sign click finishes without an upload failure.
    /// </summary>
    internal class CertificateSignForm : Form
    {
        /// <summary>
        /// Replaced by a new instance after the configuration dialog closes, so the next check and
        /// signature read the settings again.
        /// </summary>
        private VELTARA.Config.CryptoConfig cryptoConfig;
        /// <summary>
        /// Ordered temp paths. The last entry is the newest file: the downloaded PDF, then the
        /// signed copy. Signing and upload both read `tempFiles[Count - 1]`.
        /// </summary>
        private List<string> tempFiles = new List<string>();

        /// <summary>
        /// Set by LoadCertificate. It is true for check status 0 or 7 and false for every other
        /// status it handles.
        /// </summary>
        private bool isCertificateValid;
        /// <summary>
        /// Set from the combo selection and cleared when the combo text becomes empty. btSign_Click
        /// refuses to sign while it is null.
        /// </summary>
        private CertInfo selectedCert;
        /// <summary>
        /// Stays null until an outcome is recorded. Failed uploads, caught exceptions and a
        /// successful sign each overwrite it. Status 0 means success and 1 means an error caught
        /// here.
        /// </summary>
        private FileSignResult signResult;
        private SignatureProfile signatureProfile;
        /// <summary>
        /// Supplies the mode, file name, token, expected serial and hash to sign. btSign_Click
        /// writes the base64 signature back into it.
        /// </summary>
        private SignHoSoParameter parameter;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboCertsForSign;
        private System.Windows.Forms.Button btnSignProfile;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox picViewCert;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lbStatus;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label lbMessage;

        public CertificateSignForm(SignHoSoParameter param)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // SetStyle is called before the designer code so that transparent back colors set
            // there are accepted.
            InitializeComponent();

            this.parameter = param;
            // No certificate is selected yet, so the picture box starts with a warning tooltip.
            // comboCertsForSign_TextChanged restores this state when the selection is cleared.
            toolTip1.SetToolTip(this.picViewCert, Resources.MainForm_constructor_Not_selected_a_signing_certificate);
            toolTip1.ToolTipIcon = ToolTipIcon.Warning;

            cryptoConfig = new CryptoConfig();

            this.Text = ServiceHelper.SecondaryLabel;
            label1.Text = Resources.MainForm_constructor_Signing_certificate;
            // The header text depends on the mode: one text for SIGN_FILE and another for every
            // other type.
            if(parameter.Type != Constants.SIGN_FILE)
                label1.Text = Resources.MainForm_constructor_Signing_certificate___1;
        }

        /// <summary>
        /// May still be null if the form closes without a sign attempt, and without an error from
        /// the check or an upload.
        /// </summary>
        public FileSignResult SignResult
        {
            get { return signResult; }
        }

        /// <summary>
        /// Downloads parameter.FileName into a new temp file while the UI thread waits under a wait
        /// cursor. The download runs on the thread pool and the method blocks on Result. Only on
        /// status 0 is the path appended to tempFiles, which makes it the file btSign_Click signs.
        /// A non-zero status or an exception only updates the status bar and shows a message box.
        /// </summary>
        private void UploadData()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            lbStatus.Text = Resources.MainForm_UploadData_Download_file_from_server__;

            // GetTempFileName creates an empty file and returns its path. The download writes into
            // that path.
            string tempFile = System.IO.Path.GetTempFileName();
            try
            {
                ///#..Tải file từ server
                var task = Task.Run(() => FileHttpClient.HttpDownload(parameter.FileName, tempFile, parameter.JWTToken, parameter.SerialCTS));

                // Records the requested file name in the log before waiting on the download.
                ServiceHelper.LogException(new Exception(parameter.FileName), true);

                // Exceptions from the task surface as an AggregateException, so the real cause is
                // in InnerException, which is what the message below reports.
                var result = task.Result;

                this.Cursor = System.Windows.Forms.Cursors.Default;

                // Status 0 is the success value for every FileHttpClient result checked in this
                // form.
                if (result.Status == 0)
                {
                    tempFiles.Add(tempFile);
                    lbStatus.Text = Resources.MainForm_UploadData_Download_file_form_server_successful;
                }
                else
                {
                    lbStatus.Text = Resources.MainForm_UploadData_An_error_occurred_while_downloading_file;
                    MessageBox.Show(Resources.MainForm_UploadData_An_error_occurred_while_downloading_file,
                        ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
            }
            catch (Exception ex)
            {
                // The log joins the outer and inner messages. The message box shows the inner
                // exception's message when there is one, which is usually the real cause behind an
                // AggregateException.
                ServiceHelper.LogException(new Exception(string.Format(Resources.MainForm_UploadData__0__, ex.Message + "Stack:" + ex.InnerException?.Message)), true);
                this.Cursor = System.Windows.Forms.Cursors.Default;
                lbStatus.Text = Resources.MainForm_UploadData_An_error_occurred_while_downloading_file;
                MessageBox.Show(string.Format(Resources.MainForm_UploadData__0__, (ex.InnerException ?? ex).Message),
                    ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
            }

        }

        /// <summary>
        /// Awaiting version of the download. After the download it rejects content that
        /// PdfSigner.IsPDF does not accept. It checks tempFiles[0], which is the file just added
        /// only when the list was empty before. Because the method is async void, the exception it
        /// rethrows cannot be caught by the caller. It is raised on the UI synchronization context
        /// instead.
        /// </summary>
        private async void LoadData()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            ShowStatus(Resources.MainForm_LoadData_Download_file_from_server__);

            string tempFile = System.IO.Path.GetTempFileName();

            try
            {
                var result = await FileHttpClient.HttpDownload(parameter.FileName, tempFile, parameter.JWTToken, parameter.SerialCTS);

                this.Cursor = System.Windows.Forms.Cursors.Default;

                if (result.Status == 0)
                {
                    tempFiles.Add(tempFile);
                    if (!VGCACrypto.PdfSigner.IsPDF(tempFiles[0]))
                    {
                        throw new Exception(StringResources.DecodeString(19778));
                    }
                    ShowStatus(Resources.MainForm_UploadData_Download_file_form_server_successful);
                    tempFiles.Add(tempFile);
                }
                else
                {
                    ShowStatus(Resources.MainForm_UploadData_An_error_occurred_while_downloading_file);
                    MessageBox.Show(Resources.MainForm_UploadData_An_error_occurred_while_downloading_file, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception(string.Format(Resources.MainForm_UploadData__0__, ex.Message + StringResources.DecodeString(29503) + ex.InnerException?.Message)), true);
                // The new message is formatted from InnerException. When that is null the
                // formatted value is empty.
                throw new Exception(string.Format(Resources.MainForm_UploadData__0__, ex.InnerException));
            }
        }

        /// <summary>
        /// Uploads after signing and blocks until the upload completes. In SIGN_FILE mode the
        /// newest temp file (the signed PDF) goes through HttpUploadHoSo. Otherwise
        /// UploadSignMobile sends the request that carries parameter.Signature. A failure stores
        /// the result in signResult, shows a message and closes the form. btSign_Click then sees a
        /// non-zero status and stops.
        /// </summary>
        private void UploadSignedData()
        {
            try
            {
                if (parameter.Type == Constants.SIGN_FILE)
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    ShowStatus(Resources.MainForm_UploadDataToken_Upload_file_to_server_file_signed);
                    string filePath = tempFiles[tempFiles.Count - 1];

                    // The call runs on the thread pool, so its awaits do not capture the UI
                    // context. Blocking on Result therefore does not wait on the UI thread this
                    // method is holding.
                    var result = Task.Run(() => FileHttpClient.HttpUploadHoSo(parameter, filePath, parameter.SerialCTS)).Result;

                    this.Cursor = System.Windows.Forms.Cursors.Default;

                    if (result.Status == 0)
                    {
                        ShowStatus(Resources.MainForm_LoadData_Upload_data_file_to_server_successful);
                    }
                    else
                    {
                        ShowStatus(Resources.MainForm_LoadData_An_error_upload_data_to_server);
                        // Storing the failed result is what lets btSign_Click detect the failure
                        // after this method returns.
                        signResult = result;
                        MessageBox.Show(Resources.MainForm_LoadData_An_error_upload_data_to_server, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        Close();
                    }
                }
                else
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    ShowStatus(Resources.MainForm_UploadDataToken_Upload_file_to_server_file_signed);

                    // Same thread-pool pattern as the file branch. Here the result is stored even
                    // on success.
                    var resultUploadToken = Task.Run(() => UploadSignMobile()).Result;

                    this.Cursor = System.Windows.Forms.Cursors.Default;

                    if (resultUploadToken.Status == 0)
                    {
                        ShowStatus(Resources.MainForm_LoadData_Upload_data_file_to_server_successful);
                        signResult = resultUploadToken;
                    }
                    else
                    {
                        ShowStatus(Resources.MainForm_LoadData_An_error_upload_data_to_server);
                        signResult = resultUploadToken;

                        ServiceHelper.LogException(new Exception(resultUploadToken.Message), true);

                        MessageBox.Show(Resources.MainForm_LoadData_An_error_upload_data_to_server,
                            ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Status 1 marks the failure so that btSign_Click returns before overwriting
                // signResult with a success result.
                signResult = new FileSignResult()
                {
                    Message = Resources.Loi_bat_ky + ex.Message,
                    Status = 1
                };
                ServiceHelper.LogException(new Exception(Resources.MessageBox_Show__Stack__ + ex.Message + StringResources.DecodeString(29503) + ex.InnerException?.Message), true);
                MessageBox.Show(Resources.MainForm_LoadData_An_error_upload_data_to_server, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                Close();
            }
            finally
            {
                // Restores the cursor on every path, including after Close has been requested.
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Variant of UploadSignedData that awaits the file upload but still blocks on the non-file
        /// upload. Because it is async void, a caller continues as soon as the first await yields.
        /// A caller therefore cannot rely on signResult having been set when the call returns.
        /// </summary>
        async private void UploadDataToken()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                if (parameter.Type == Constants.SIGN_FILE)
                {
                    ShowStatus(Resources.MainForm_UploadDataToken_Upload_file_to_server_file_signed);
                    string filePath = tempFiles[tempFiles.Count - 1];

                    var result = await FileHttpClient.HttpUploadHoSo(parameter, filePath, parameter.SerialCTS);

                    this.Cursor = System.Windows.Forms.Cursors.Default;

                    if (result.Status == 0)
                    {
                        ShowStatus(Resources.MainForm_LoadData_Upload_data_file_to_server_successful);
                    }
                    else
                    {
                        ShowStatus(Resources.MainForm_LoadData_An_error_upload_data_to_server);
                        MessageBox.Show(Resources.MainForm_LoadData_An_error_upload_data_to_server, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);

                        signResult = result;
                        Close();
                    }
                }
                else
                {
                    ShowStatus(Resources.MainForm_UploadDataToken_Upload_file_to_server_file_signed);
                    var resultUploadToken = Task.Run(() => UploadSignMobile()).Result;

                    this.Cursor = System.Windows.Forms.Cursors.Default;

                    if (resultUploadToken.Status == 0)
                    {
                        ShowStatus(Resources.MainForm_LoadData_Upload_data_file_to_server_successful);
                        signResult = resultUploadToken;
                    }
                    else
                    {
                        ShowStatus(Resources.MainForm_LoadData_An_error_upload_data_to_server);
                        signResult = resultUploadToken;

                        MessageBox.Show(Resources.MainForm_LoadData_An_error_upload_data_to_server,
                            ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult()
                {
                    Message = Resources.Loi_bat_ky + ex.Message,
                    Status = 1
                };

                ServiceHelper.LogException(ex, true);
                MessageBox.Show(Resources.MainForm_LoadData_An_error_upload_data_to_server, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                Close();
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Sends the non-file request with the parameter, whose Signature is already set by
        /// btSign_Click, and the expected serial.
        /// </summary>
        private async Task<FileSignResult> UploadSignMobile()
        {
            var result = await FileHttpClient.HttpUploadYeuCau(parameter, parameter.SerialCTS);
            return result;
        }

        /// <summary>
        /// Checks the selected certificate and reflects the outcome in the UI. The sign button and
        /// combo are disabled during the check. The combo is always re-enabled in finally, but the
        /// sign button is turned back on only for status 0 or 7. Any exception is logged and stored
        /// in signResult without closing the form.
        /// </summary>
        private void LoadCertificate()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                picViewCert.Image = Resources.loading2;
                ShowStatus(Resources.MainForm_LoadCertificate_Checking_the_validity_of_certificates);
                btnSignProfile.Enabled = false;
                comboCertsForSign.Enabled = false;

                if (selectedCert == null)
                {
                    ShowStatus(Resources.MainForm_LoadCertificate_Not_selected_a_signing_certificate);
                }

                //#..Kiem tra hieu luc cua CKS
                CertChecker checker = new CertChecker(
                                   new X509CertificateParser().ReadCertificate(selectedCert.X509.RawData),
                                                                           DateTime.Now, true, true);
                // Online checking, OCSP and the extra CRL URLs come from cryptoConfig, so changes
                // made in the configuration dialog apply to the next check.
                checker.OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert;
                checker.OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert;
                checker.CrlURLs = cryptoConfig.AdditionalCrls;

                // Integer result: 0 means the certificate passed, and the switch below maps the
                // other known codes to messages.
                int status = checker.Verify();

                // Clears any expiry warning left from a previously selected certificate.
                this.lbMessage.Text = "";
                this.lbMessage.BackColor = Color.White;

                if (status == 0)
                {
                    ShowStatus(Resources._1osec_Sign_active);
                    this.picViewCert.Image = Resources.ok16;

                    btnSignProfile.Enabled = true;
                    isCertificateValid = true;

                    //#..Kiem tra neu CKS se het han trong vong 60 ngay thi canh bao
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 60)
                    {
                        // Reached when NotAfter is at most 60 days ahead. For example, NotAfter 30
                        // days from now gives TotalDays ≈ 30, so the date is shown as dd/MM/yyyy
                        // on a yellow label. At 61 days ahead the label stays blank.
                        string message = string.Format(Resources.MainForm_LoadCertificate_Certificate_CA_will_expire_on__0_, selectedCert.X509.NotAfter.ToString("dd/MM/yyyy"));
                        lbMessage.Text = message;
                        lbMessage.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    btnSignProfile.Enabled = false;
                    this.picViewCert.Image = Resources.alert2;
                    isCertificateValid = false;

                    // Each known code only selects a status message, and signing stays disabled.
                    // Codes not listed fall to default and leave the "checking" status text in
                    // place.
                    switch (status)
                    {
                        case 8:
                            ShowStatus(Resources.MainForm_LoadCertificate_Sign_error_no_revocation_verification_of_CA_certificate);
                            break;

                        case 1:
                            ShowStatus(Resources.MainForm_LoadCertificate_Sign_error_certificate_valid_expires);
                            break;

                        case 2:
                            ShowStatus(Resources.MainForm_LoadCertificate_Sign_failed_certificate_is_not_valid);
                            break;

                        case 6:
                            ShowStatus(Resources.MainForm_LoadCertificate_Sign_error_password);
                            break;

                        case 9:
                            {
                                ShowStatus(Resources.MainForm_LoadCertificate_Sign_error_certificates_through_the_USB_Token);
                                break;
                            }
                        case 3:
                            {
                                ShowStatus(Resources.MainForm_LoadCertificate_License_error_);
                                break;
                            }
                        case 10:
                            {
                                ShowStatus(Resources.MainForm_LoadCertificate_Sign_failed_time_stamp_is_invalid_time_on_the_certificate_are_not_following_the_validity_period_);
                                break;
                            }

                        case 5:
                            {
                                ShowStatus(Resources.MainForm_LoadCertificate_Sign_failed_unable_to_check_certificates_signed);
                                break;
                            }
                        case 11:
                            {
                                ShowStatus(Resources.MainForm_LoadCertificate_Sign_failed_you_have_not_selected_a_certificate_);
                                break;
                            }
                        case 4:
                            {
                                ShowStatus(StringResources.DecodeString(26223));
                                break;
                            }
                        case 7:
                            {
                                // Code 7 is handled like success: the sign button, OK icon and
                                // valid flag are restored. The 60-day expiry warning is not
                                // applied here.
                                btnSignProfile.Enabled = true;
                                ShowStatus(StringResources.DecodeString(26308));
                                this.picViewCert.Image = Resources.ok16;
                                isCertificateValid = true;
                                break;
                            }

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is recorded for the caller, but the form stays open with signing
                // disabled until another certificate is checked.
                signResult = new FileSignResult()
                {
                    Message = Resources.MainForm_LoadCertificate_An_error_loading_license__ + ex.Message,
                    Status = 1
                };
                ServiceHelper.LogException(ex, true);
            }
            finally
            {
                // Runs on every path so the user can choose another certificate after a failed
                // check.
                comboCertsForSign.Enabled = true;
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the combo from the current user's personal store. A certificate is kept if its
        /// key usage includes NonRepudiation, or is exactly DigitalSignature. For example,
        /// DigitalSignature|NonRepudiation and DigitalSignature alone are kept.
        /// DigitalSignature|KeyEncipherment is skipped, and so is a usage value of 0.
        /// </summary>
        private void LoadCertificates()
        {
            comboCertsForSign.Items.Clear();

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // OpenExistingOnly does not create the store. If the store is absent, Open throws and
            // the combo stays empty.
            store.Open(OpenFlags.OpenExistingOnly);

            X509Certificate2Enumerator e = store.Certificates.GetEnumerator();
            while (e.MoveNext())
            {
                X509Certificate2 cert = e.Current;

                try
                {
                    CertInfo ci = new CertInfo(cert);

                    if ((ci.KeyUsages & X509KeyUsageFlags.NonRepudiation) == 0
                        && ci.KeyUsages != X509KeyUsageFlags.DigitalSignature)
                    {
                        continue; //#..Chu ky so phai la KEY_USAGE_NON_REPUDIATION hoac DigitalSignature
                    }
                    comboCertsForSign.Items.Add(ci);
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                }
            }
            store.Close();

            if (comboCertsForSign.Items.Count > 0)
            {
                // Clearing the items reset the selection, so setting index 0 raises
                // SelectedIndexChanged and runs LoadCertificate for the first entry.
                comboCertsForSign.SelectedIndex = 0;
            }
        }

        private void comboCertsForSign_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null while the list is being cleared or is empty, so no check runs
            // then.
            if (comboCertsForSign.SelectedItem == null)
                return;

            selectedCert = comboCertsForSign.SelectedItem as CertInfo;

            LoadCertificate();
        }

        private void comboCertsForSign_TextChanged(object sender, EventArgs e)
        {
            // With the DropDownList style the text is empty only when nothing is selected. The UI
            // then returns to its "not selected" state, matching the constructor.
            if (String.IsNullOrEmpty(comboCertsForSign.Text))
            {
                selectedCert = null;
                this.picViewCert.Image = Resources.alert2;
                toolTip1.SetToolTip(this.picViewCert, Resources.MainForm_constructor_Not_selected_a_signing_certificate);
                toolTip1.ToolTipIcon = ToolTipIcon.Warning;
                lbStatus.Text = Resources.MainForm_constructor_Not_selected_a_signing_certificate;
            }
        }

        /// <summary>
        /// Invoke runs UpdateStatus on the UI thread and waits for it. From the UI thread it runs
        /// directly. It needs the window handle to exist, so it cannot be used before the form is
        /// created.
        /// </summary>
        public void ShowStatus(string status)
        {
            this.Invoke(new StatusCallback(UpdateStatus), new object[] { status });
        }

        private delegate void StatusCallback(string t);

        private void UpdateStatus(string status)
        {
            lbStatus.Text = status;
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // TopMost is set briefly to bring the dialog to the front, and DoEvents lets it paint
            // before the blocking work below.
            this.TopMost = true;
            Application.DoEvents();
            LoadCertificates();

            if (comboCertsForSign.Items.Count > 0)
            {
                // LoadCertificates has already selected index 0, so this assignment does not
                // change the index or run a second check.
                comboCertsForSign.SelectedIndex = 0;
            }

            if (parameter.Type == Constants.SIGN_FILE)
            {
                this.TopMost = false;

                // In file mode the download happens here, after the certificate check, and blocks
                // the UI until it completes.
                UploadData();
            }
            else
            {
                this.TopMost = false;
            }
        }

        /// <summary>
        /// Sign flow, in this order: require a selection, then match the expected serial if one is
        /// given. Next, build the base64 PKCS#7 into parameter.Signature, which happens in both
        /// modes. In file mode the newest temp file is signed into a new one. Finally the upload
        /// runs. The whole body is guarded so any exception becomes a Status 1 result and closes
        /// the dialog with Cancel.
        /// </summary>
        private void btSign_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedCert == null)
                {
                    DialogResult resultMsg = MessageBox.Show(Resources.btSign_Click_the_sign_without_selecting_hard_certificate);
                    return;
                }

                if (!string.IsNullOrEmpty(parameter.SerialCTS))
                {
                    // Serials are compared without regard to case. GetSerialNumberString returns
                    // hexadecimal, so "0a1b" matches "0A1B".
                    if (selectedCert.X509.GetSerialNumberString().ToUpper()
                        != parameter.SerialCTS.ToUpper())
                    {
                        MessageBox.Show(Resources.btSign_Click_the_sign_without_right_email);
                        return;
                    }
                }
                btnSignProfile.Enabled = false;
                comboCertsForSign.Enabled = false;

                ShowStatus(Resources.MainForm_btnSignProfile_Click_Calculate_signatures___);
                //#..Ky file
                parameter.Signature = Sign();

                if (parameter.Type == Constants.SIGN_FILE)
                {
                    string file = tempFiles[tempFiles.Count - 1];
                    string newfile = System.IO.Path.GetTempFileName();
                    // The new path is registered before signing, so it is deleted on close even if
                    // SignFile throws. It then becomes the last entry that UploadSignedData
                    // uploads.
                    tempFiles.Add(newfile);
                    SignFile(file, newfile);
                }

                // UploadSignedData waits for the upload to finish; a failed upload sets signResult
                // and closes the form, so the success result below is not set.
                signResult = null;
                UploadSignedData();
                if (signResult != null && signResult.Status != 0)
                {
                    return;
                }

                signResult = new FileSignResult()
                {
                    Message = Resources.btSign_Click_Signature_data_message_has_been_uploaded_to_the_server_,
                    Status = 0
                };
                // Setting DialogResult on a modal form closes it with OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult()
                {
                    Message = Resources.Loi_bat_ky + ex.Message,
                    Status = 1
                };
                ServiceHelper.LogException(new Exception(Resources.Loi_bat_ky, ex), true);
                // Closes the modal dialog with Cancel, and signResult carries the error text.
                DialogResult = DialogResult.Cancel;
            }
            finally
            {
                // Runs on every outcome, so a retry is possible if the form is still open.
                btnSignProfile.Enabled = true;
                comboCertsForSign.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a detached CMS signature over the hash in parameter.HashHoSo and returns it
        /// base64-encoded. The signer class is chosen from the public key algorithm. The
        /// authenticated attributes are built for the hash and signing time, and those attribute
        /// bytes are what get signed. The external signature and an optional timestamp are then
        /// packed into the PKCS#7. Any failure is logged and rethrown with the original as inner
        /// exception.
        /// </summary>
        private string Sign()
        {
            try
            {
                //Ky số
                ISignatureHash signHash = null;
                // Public key OID 1.2.840.113549.1.1.1 is RSA encryption and 1.2.840.10045.2.1 is
                // an EC public key. Any other key type throws below.
                if (selectedCert.X509.PublicKey.Oid.Value == "1.2.840.113549.1.1.1")
                {
                    signHash = new RSASignature(selectedCert.X509, "SHA-256");
                }
                else if (selectedCert.X509.PublicKey.Oid.Value == "1.2.840.10045.2.1")
                {
                    signHash = new ECDSASignature(selectedCert.X509, "SHA-256");
                }
                else
                    throw new Exception(Resources.MainForm_Sign_This_signing_certificate_has_not_been_supported_by_this_software_);

                byte[] hashToBeSign = Convert.FromBase64String(parameter.HashHoSo);
                X509CertificateParser cp = new X509CertificateParser();
                // The chain holds only the signing certificate, parsed from its DER bytes. No
                // intermediates are added.
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[] { cp.ReadCertificate(selectedCert.X509.RawData) };

                ///#..Thiết lập server TSA
                string tsaServer = "";
                // A TSA address is used only when timestamping is switched on in the
                // configuration. Otherwise no timestamp client is created.
                if (cryptoConfig.UsedTsa)
                {
                    tsaServer = cryptoConfig.TsaAddress;
                }
                else
                {
                    tsaServer = "";
                }
                ///#..Tạo gói TSA Client
                ITSAClient tsaClient = null;
                if (!string.IsNullOrEmpty(tsaServer))
                {
                    try
                    {
                        // iText's BouncyCastle client, with no user name or password, a 4096-byte
                        // estimate of the token size, and SHA-256 for the timestamp imprint.
                        tsaClient = new TSAClientBouncyCastle(tsaServer, null, null, 4096, "SHA-256");
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(Resources.MainForm_Sign_Unable_to_connect_to_the_server_Timestamp__ + ex.Message);
                    }
                }

                IDigest hash = DigestUtilities.GetDigest("SHA-256");

                //  Tạo cấu trúc ký số PKCS7
                PKCS7SignedData sgn = new PKCS7SignedData(
                    null,/*privKey*/
                    chain,
                    "SHA-256",
                    false);

                // One timestamp is reused for the attributes and for the final encoding, so the
                // signing time inside the signed bytes matches the packed structure. The private
                // key argument is null because the signature value is supplied later through
                // SetExternalDigest.
                DateTime signTime = DateTime.UtcNow;

                //  Tạo danh sách thuộc tính cho chữ ký số
                if (hashToBeSign.Length != hash.GetDigestSize())
                {
                    // A value that is not exactly 32 bytes, the SHA-256 size, is treated as
                    // content and hashed first. For example, a 100-byte value becomes its 32-byte
                    // digest, while a 32-byte value is used as it is.
                    hashToBeSign = DigestUtilities.CalculateDigest("SHA-256", hashToBeSign);
                }
                byte[] authenticatedAttributeBytes = sgn.getAuthenticatedAttributeBytes(hashToBeSign, signTime, null, null);

                // The signer signs the DER attribute bytes, not the raw hash, producing the raw
                // signature value that goes into the PKCS#7.
                byte[] signHashValue = signHash.Sign(authenticatedAttributeBytes);
                //  Gói chữ ký số + giấy chứng nhận số + nội dung thông điệp
                sgn.SetExternalDigest(signHashValue, null, signHash.GetEncryptionAlgorithm());
                // The same hash and time are passed again. When tsaClient is not null, the
                // timestamp token is obtained while encoding.
                return Convert.ToBase64String(sgn.GetEncodedPKCS7(null, hashToBeSign, signTime, tsaClient, null, null));
            }
            catch (Exception ex)
            {
                // Both the log entry and the rethrown exception keep the original as
                // InnerException for diagnosis.
                ServiceHelper.LogException(new Exception(string.Format(Resources.MainForm_Sign_Can_t_sign_with_this_certificate__0_, ex.Message), ex), true);
                throw new Exception(string.Format(Resources.MainForm_Sign_Can_t_sign_with_this_certificate__0_, ex.Message), ex);
            }
        }

        /// <summary>
        /// #..Ky so PDF
        /// </summary>
        /// <param name="src"></param>
        /// <param name="dst"></param>
        private void SignFile(string src, string dst)
        {
            try
            {
                // PdfSigner reads src and writes the signed copy to dst using the selected
                // certificate.
                VGCACrypto.PdfSigner signer = new VGCACrypto.PdfSigner(src, dst, selectedCert.X509);

                //#..Toa do -> horizontal panel in sign widget
                iText.Kernel.Geom.Rectangle rec = (new PdfDocument(new PdfReader(src))).GetFirstPage().GetPageSize();

                //#..Thiết lập các thuộc tính cho widget chữ ký
                signer.Reason = string.Format(Resources.MainForm_Sign_Sign_document_with_the_signature__0_, selectedCert);

                // The widget's location and contact text come from the certificate and
                // ServiceHelper, and its reason names the certificate.
                signer.Location = selectedCert.Location;
                signer.Contact = ServiceHelper.QuaternaryLabel;

                String signDescription = VGCACrypto.PdfSigner.GetDefaultDescription(selectedCert.X509, true, true, true, true);
                signer.SignatureDescription = signDescription;
                signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;

                // The RSA-PSS choice comes from the configuration, so it follows the settings last
                // loaded into cryptoConfig.
                signer.RSAPSSMode = cryptoConfig.IsPss;
                signer.DescriptionFontSize = 10;

                //#..Goi đến server cap thời gian
                TSAClientBouncyCastle _tsaClient = null;
                // A separate timestamp client from the one in Sign, built from the same
                // configuration values.
                if (cryptoConfig.UsedTsa)
                {
                    _tsaClient = new TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 4096, "SHA-256");
                }

                //#..Sử dụng ký CADES
                if (cryptoConfig.UsedCAdES)
                {
                    // CAdES is used when switched on in the configuration, and plain CMS
                    // otherwise.
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES; //Ky theo chuan CAdES
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;// Mac dinh theo chuan CMS
                }

                // Places a 300×70 box 2 points from the right and top edges of page 1, because PDF
                // coordinates start at the bottom left. For A4 at 595×842, x = 595 − 302 = 293 and
                // y = 842 − 72 = 770.
                float x = rec.GetWidth() - 300f - 2f;
                float y = rec.GetHeight() - 70f - 2f;

                // Arguments are page 1, the box position and size truncated to int, and the
                // optional timestamp client.
                signer.Sign(1, (int)x, (int)y, (int)300, (int)70, _tsaClient, null);
            }
            catch (Exception ex)
            {
                // The failure is logged, then wrapped with its message so that btSign_Click
                // reports it and cancels.
                ServiceHelper.LogException(new Exception(string.Format(Resources.MainForm_SignFile_Could_not_sign_with_the_PDF_file__0_, ex.Message), ex), true);
                throw new Exception(string.Format(Resources.MainForm_SignFile_Could_not_sign_with_the_PDF_file__0_, ex.Message), ex);
            }
        }

        /// <summary>
        /// Splits text into lines using StringReader.ReadLine, which accepts \r\n, \n or \r. Null
        /// input returns null, and an empty string returns an empty list. A trailing newline adds
        /// no empty line, so "a\nb\n" gives ["a", "b"].
        /// </summary>
        public List<string> SplitLines(string profile)
        {
            if (profile == null)
                return null;
            List<string> ret = new List<string>();
            using (StringReader sr = new StringReader(profile))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    ret.Add(line);
                }
            }
            return ret;
        }

        /// <summary>
        /// #..Cau hinh chu ky so
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btConfig_Click(object sender, EventArgs e)
        {
            // The dialog result is ignored. The configuration is reloaded either way, but the
            // current certificate is not rechecked until it is selected again.
            FormConfig formConfig = new FormConfig();
            DialogResult dialogResult = formConfig.ShowDialog(this);
            cryptoConfig = new CryptoConfig();
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Deletes every recorded temp path, both the downloads and the signed copies. Any
        /// exception is swallowed so closing always proceeds, but an exception also ends deletion
        /// of the remaining files. It then runs a full collection, waits for pending finalizers and
        /// collects again.
        /// </summary>
        void MainFormFormClosing(object sender, FormClosingEventArgs e)
        {
            //#..Xoá file tạm
            try
            {
                foreach (string f in tempFiles)
                {
                    if (File.Exists(f))
                    {
                        File.Delete(f);
                    }
                }
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
            }
            catch (Exception)
            {
            }
        }

        private void comboCertsForSign_DropDown(object sender, EventArgs e)
        {
            // Opening the list rebuilds it and reselects the first entry. This runs the validity
            // check again and replaces any earlier choice.
            this.LoadCertificates();
        }

        /// <summary>
        /// Standard designer disposal: it releases the components container, which holds the
        /// tooltip, and then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also wires the handlers the flow relies on: DropDown,
        /// SelectedIndexChanged and TextChanged on the combo, the three button clicks, FormClosing
        /// and Shown. Enter triggers the sign button as AcceptButton and Escape the cancel button.
        /// The cancel button's DialogResult closes the modal dialog even without its click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSignForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbMessage = new System.Windows.Forms.Label();
            this.picViewCert = new System.Windows.Forms.PictureBox();
            this.comboCertsForSign = new System.Windows.Forms.ComboBox();
            this.btnSignProfile = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnConfig = new System.Windows.Forms.Button();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picViewCert)).BeginInit();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lbMessage);
            this.groupBox1.Controls.Add(this.picViewCert);
            this.groupBox1.Controls.Add(this.comboCertsForSign);
            this.groupBox1.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(13, 151);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.groupBox1.Name = StringResources.DecodeString(5700);
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.groupBox1.Size = new System.Drawing.Size(1072, 125);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = StringResources.DecodeString(29618);
            // 
            // lbMessage
            // 
            this.lbMessage.AutoSize = true;
            this.lbMessage.Location = new System.Drawing.Point(28, 92);
            this.lbMessage.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lbMessage.Name = StringResources.DecodeString(29278);
            this.lbMessage.Size = new System.Drawing.Size(0, 26);
            this.lbMessage.TabIndex = 3;
            // 
            // picViewCert
            // 
            this.picViewCert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picViewCert.Image = Resources.alert2;
            this.picViewCert.Location = new System.Drawing.Point(992, 31);
            this.picViewCert.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.picViewCert.Name = StringResources.DecodeString(28624);
            this.picViewCert.Size = new System.Drawing.Size(48, 46);
            this.picViewCert.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picViewCert.TabIndex = 2;
            this.picViewCert.TabStop = false;
            this.toolTip1.SetToolTip(this.picViewCert, StringResources.DecodeString(28649));
            // 
            // comboCertsForSign
            // 
            this.comboCertsForSign.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboCertsForSign.BackColor = System.Drawing.SystemColors.Control;
            this.comboCertsForSign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCertsForSign.FormattingEnabled = true;
            this.comboCertsForSign.Location = new System.Drawing.Point(34, 37);
            this.comboCertsForSign.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.comboCertsForSign.Name = StringResources.DecodeString(28698);
            this.comboCertsForSign.Size = new System.Drawing.Size(924, 34);
            this.comboCertsForSign.TabIndex = 0;
            this.comboCertsForSign.DropDown += new System.EventHandler(this.comboCertsForSign_DropDown);
            this.comboCertsForSign.SelectedIndexChanged += new System.EventHandler(this.comboCertsForSign_SelectedIndexChanged);
            this.comboCertsForSign.TextChanged += new System.EventHandler(this.comboCertsForSign_TextChanged);
            // 
            // btnSignProfile
            // 
            this.btnSignProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSignProfile.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnSignProfile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSignProfile.Location = new System.Drawing.Point(419, 288);
            this.btnSignProfile.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnSignProfile.Name = StringResources.DecodeString(24355);
            this.btnSignProfile.Size = new System.Drawing.Size(258, 71);
            this.btnSignProfile.TabIndex = 1;
            this.btnSignProfile.Text = StringResources.DecodeString(29077);
            this.btnSignProfile.UseVisualStyleBackColor = true;
            this.btnSignProfile.Click += new System.EventHandler(this.btSign_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(921, 297);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnCancel.Name = StringResources.DecodeString(6252);
            this.btnCancel.Size = new System.Drawing.Size(164, 52);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = StringResources.DecodeString(5347);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btCancel_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // btnConfig
            // 
            this.btnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnConfig.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfig.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnConfig.Location = new System.Drawing.Point(15, 297);
            this.btnConfig.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.btnConfig.Name = StringResources.DecodeString(29088);
            this.btnConfig.Size = new System.Drawing.Size(150, 52);
            this.btnConfig.TabIndex = 1;
            this.btnConfig.Text = StringResources.DecodeString(29107);
            this.btnConfig.UseVisualStyleBackColor = true;
            this.btnConfig.Click += new System.EventHandler(this.btConfig_Click);
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panelHeader.Controls.Add(this.picLogo);
            this.panelHeader.Controls.Add(this.label1);
            this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelHeader.Location = new System.Drawing.Point(0, 0);
            this.panelHeader.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.panelHeader.Name = StringResources.DecodeString(29124);
            this.panelHeader.Size = new System.Drawing.Size(1136, 106);
            this.panelHeader.TabIndex = 5;
            // 
            // picLogo
            // 
            this.picLogo.Image = Resources.vgca;
            this.picLogo.Location = new System.Drawing.Point(924, 4);
            this.picLogo.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.picLogo.Name = StringResources.DecodeString(5356);
            this.picLogo.Size = new System.Drawing.Size(204, 100);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 3;
            this.picLogo.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(24, 31);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = StringResources.DecodeString(2404);
            this.label1.Size = new System.Drawing.Size(797, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = StringResources.DecodeString(29145);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 392);
            this.statusStrip1.Name = StringResources.DecodeString(24208);
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(2, 0, 28, 0);
            this.statusStrip1.Size = new System.Drawing.Size(1136, 42);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = StringResources.DecodeString(24208);
            // 
            // lbStatus
            // 
            this.lbStatus.Name = StringResources.DecodeString(29259);
            this.lbStatus.Size = new System.Drawing.Size(110, 32);
            this.lbStatus.Text = StringResources.DecodeString(20601);
            // 
            // CertificateSignForm
            // 
            this.AcceptButton = this.btnSignProfile;
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1136, 434);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnSignProfile);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.DecodeString(2498))));
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(746, 400);
            this.Name = StringResources.DecodeString(29681);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(29334);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picViewCert)).EndInit();
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
