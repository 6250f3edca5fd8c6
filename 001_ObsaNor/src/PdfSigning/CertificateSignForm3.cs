/*
 * Runs a modal dialog that signs one PDF: the user picks a certificate from the current user's
 * personal store, a background worker checks it, and a second background worker writes the signed
 * copy to a temporary file. When the form is shown, it loads the certificate list and selects the
 * first entry, and that selection change starts the check. The check's progress reports set
 * certificateValid and enable or disable the sign button. The sign button checks the description
 * and that state, then starts the signing worker; a run that ends without an exception sets
 * DialogResult to OK. Each worker's handlers are attached just before a run and detached in its
 * completion handler, and callers read TempOutputPath, SignDescription and StatusMessage
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
namespace PdfSigning
{
    using System.Drawing;
    using VELTARA.Config;
    using ObsaNor.Properties;

    internal class CertificateSignForm3 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Trimmed text of the description box, captured on each sign click before the remaining
        /// checks; it is the text drawn in the signature appearance.
        /// </summary>
        public string SignDescription
        {
            get { return signDescription; }
        }
        /// <summary>
        /// Read by the signing worker at the start of DoWork, so it must be set before signing
        /// starts.
        /// </summary>
        public string InputPath
        {
            get { return inputPath; }
            set { inputPath = value; }
        }
        /// <summary>
        /// After a successful sign, this holds the path of the signed PDF. After a failed sign, it
        /// is the empty string. It stays null until signing is first attempted.
        /// </summary>
        public string TempOutputPath
        {
            get { return tempOutputPath; }
            set { tempOutputPath = value; }
        }
        /// <summary>
        /// Reset to empty on each sign click. It is filled by a signing error, by an invalid
        /// certificate, or with the cancel text on close, so the caller can tell why the dialog
        /// ended.
        /// </summary>
        public System.String StatusMessage
        {
            get { return statusMessage; }
            set { statusMessage = value; }
        }
        #region Private method

        /// <summary>
        /// Runs on the worker thread. It reports back only through ReportProgress: 100 for a usable
        /// certificate, -1 with the exception for any failure. Cancellation is checked only here,
        /// before the checker runs. The 0-percent report it sends carries a string, which
        /// ProgressChanged ignores.
        /// </summary>
        private void CertCheckWorker_DoWork(System.Object sender,
            System.ComponentModel.DoWorkEventArgs e)
        {
            // doing work
            if (certCheckWorker.CancellationPending)
            {
                e.Cancel = true;

                // update progress
                certCheckWorker.ReportProgress(0, "Dừng kiểm tra chứng thư số.");

                // và thoát hàm
                return;
            }

            try
            {
                if (selectedCert == null)
                    // bi loi xay ra tra ve 
                    throw new Exception("Nhận được chứng thư số đã bị xóa.");

                // The .NET certificate's raw DER bytes are re-parsed into a BouncyCastle
                // certificate for the checker. Validity is judged at the current local time, and
                // the online, OCSP and extra-CRL options come from the config loaded at
                // construction or after the config dialog.
                int retCode = new VGCACrypto.CertChecker(
                    // doi tu .NET certificate  qua  bouncy certificate de dung dc trong kiem tra
                    new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(selectedCert.X509.RawData),
                    // thoi gian kiem tra hieu luc
                    DateTime.Now,
                    // co kiem tra chung thu so cua chinh quyen hay khong ?
                    true,
                    // có kiểm tra cnalias hay không ? ( nếu là true, thì hệ thống sẽ bỏ qua cnalias)
                    false)
                {
                    // cho phep kiem tra online cho cau hinh
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    // cho phep su dung OCSP cho cau hinh
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    // cho phep su dung them crl addition cho cau hinh
                    CrlURLs = cryptoConfig.AdditionalCrls
                }.Verify();
                // Each known failure code becomes an exception so the catch below reports it as
                // -1. Its message becomes the tooltip and status text.
                switch (retCode)
                {
                    case VGCACrypto.CertChecker.CERT_REVOKED:
                        throw new Exception("Chứng thư số này đã bị thu hồi.");
                    case VGCACrypto.CertChecker.CERT_PARSER_ERROR:
                        throw new Exception("Chứng thư số bị lỗi không parser được.");
                    case VGCACrypto.CertChecker.INVALID_CERT:
                        throw new Exception("Chứng thư số hết hạn.");
                    case VGCACrypto.CertChecker.INVALID_CHAIN:
                        throw new Exception("Chứng thư số này không đúng cấu trúc chuỗi niềm tin.");
                    case VGCACrypto.CertChecker.INVALID_EXTENDED_KEY_USAGE:
                        throw new Exception("Chứng thư số này không hợp lệ.");
                    case VGCACrypto.CertChecker.INVALID_GOV_CA:
                        throw new Exception("Chứng thư số của chính quyền không hợp lệ.");
                    case VGCACrypto.CertChecker.INVALID_KEYUSAGE:
                        throw new Exception("Chứng thư số này bị hạn chế chức năng kiểm tra chữ ký.");
                    case VGCACrypto.CertChecker.INVALID_REQUIRED_INFO:
                        throw new Exception("Chứng thư số này có thông tin không hợp lệ.");
                    case VGCACrypto.CertChecker.INVALID_SIGNATURE:
                        throw new Exception("Chứng thư số này bị thay đổi.");
                    case VGCACrypto.CertChecker.RESULT_OK - 3:
                        throw new Exception("Không kiểm tra được chứng thư số.");
                    case VGCACrypto.CertChecker.RESULT_OK:
                        // update progress
                        certCheckWorker.ReportProgress(
                            100,
                            "Chứng thư số này có thể sử dụng.");
                        return;
                    // Any code not listed reports 100 with a null state, which ProgressChanged
                    // treats as usable with the unknown-status tooltip.
                    default:
                        // update progress chi thong bo hoan thanh chu ky bat dong bo
                        certCheckWorker.ReportProgress(
                            // ReportsProgress = true
                            100);
                        return;
                }

            }
            catch (Exception ex)
            {
                certCheckWorker.ReportProgress(
                    // ReportsProgress = true thong bao co loi xay ra
                    -1,
                    // co user state truyen vao la thong bao loi kem theo
                    ex);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started the run, here the UI thread, so
        /// it can touch controls directly.
        /// </summary>
        private void CertCheckWorker_ProgressChanged(System.Object sender,
            System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Reports at 100 and error reports change the certificate display. A null state means
            // the check gave no message, and a string is the checker's OK text.
            if (e.ProgressPercentage == 100)
            {
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certStatePictureBox, Resources.certificateStatus_unknow);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = Resources.certificateStatus_wait;
                    certStatePictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;
                    return;
                }

                // string
                if (e.UserState is String)
                {
                    toolTip.SetToolTip(certStatePictureBox, (string)e.UserState);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;

                    statusLabel.Text = (string)e.UserState;
                    certStatePictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;
                    certificateValid = true;

                    return;
                }
            }

            // exception
            if (e.UserState is System.Exception)
            {
                System.Exception ex = e.UserState as System.Exception;

                // co loi xay ra trong check certificate
                toolTip.SetToolTip(certStatePictureBox, ex.Message);
                // An error report disables signing and clears certificateValid, so
                // SignButton_Click refuses until another check succeeds.
                toolTip.ToolTipIcon = ToolTipIcon.Error;
                signButton.Enabled = false;
                statusLabel.Text = "Lỗi chứng thư số: " + ex.Message;
                certStatePictureBox.Image = Resources.alert2;
                certificateValid = false;
            }
        }

        /// <summary>
        /// Handlers are removed here because StartCertificateCheck adds them again on every run.
        /// Without this, a second check would fire each handler twice.
        /// </summary>
        private void CertCheckWorker_RunWorkerCompleted(System.Object sender,
            System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            certComboBox.Enabled = true;
            certCheckWorker.DoWork -=
                new System.ComponentModel.DoWorkEventHandler(this.CertCheckWorker_DoWork);
            certCheckWorker.ProgressChanged -=
                new System.ComponentModel.ProgressChangedEventHandler(this.CertCheckWorker_ProgressChanged);
            certCheckWorker.RunWorkerCompleted -=
                new System.ComponentModel.RunWorkerCompletedEventHandler(this.CertCheckWorker_RunWorkerCompleted);

            // With exactly one certificate in the list, signing is attempted right after the
            // check. It still goes through every guard in SignButton_Click, so an empty
            // description or failed check just shows a message.
            if (certComboBox.Items.Count == 1)
            {
                // tien hanh ky chu ky
                SignButton_Click(null, null);
            }
        }

        /// <summary>
        /// Ignores the request while a check is running. The combo box is disabled during a run,
        /// which keeps the user from starting another.
        /// </summary>
        private void StartCertificateCheck()
        {
            // neu thread van dang ton tai thi dung lai(aka. cancel)
            if (certCheckWorker.IsBusy)
                return;

            System.Windows.Forms.Application.DoEvents();

            // The handlers must be attached before RunWorkerAsync, or the run would do nothing and
            // report nothing.
            certCheckWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.CertCheckWorker_DoWork);
            certCheckWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.CertCheckWorker_ProgressChanged);
            // xay ra khi da thuc thi xong su kien RunWorkerAsync
            certCheckWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.CertCheckWorker_RunWorkerCompleted);

            certCheckWorker.RunWorkerAsync(); // start the async-operation
            // update certificate status
            certStatePictureBox.Image = Resources.loading2;
            // Signing stays off until ProgressChanged receives a 100 report. The combo box stays
            // locked until RunWorkerCompleted.
            signButton.Enabled = false;
            certComboBox.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the list from the current user's personal store, opened read-only. Only
        /// certificates whose key usage includes digital signature are kept, each wrapped in a
        /// CertInfo, which is what the combo box displays and holds.
        /// </summary>
        private void LoadCertificates()
        {
            certComboBox.Items.Clear();

            X509Store store =
                // mo nguon
                new System.Security.Cryptography.X509Certificates.X509Store(
                    System.Security.Cryptography.X509Certificates.StoreName.My,
                System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
            foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 certificate
                in store.Certificates)
            {
                try
                {
                    VGCACrypto.CertInfo certInfo =
                        // new certificate
                        new VGCACrypto.CertInfo(certificate);

                    // Bit test on the key usage flags: a certificate whose usages include
                    // digitalSignature gives a non-zero AND and is added; one with only, say, key
                    // encipherment gives 0 and is skipped.
                    if ((certInfo.KeyUsages &
                        VGCACrypto.KeyUsages.digitalSignature) != 0)
                    {
                        // add item
                        certComboBox.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    // A certificate that CertInfo cannot read is logged and skipped, so one bad
                    // entry does not empty the whole list.
                    SupportHelpers.LogException(ex, true);
                }
            }
            // clean up
            store.Close();
        }

        /// <summary>
        /// Fires with no selected item when the list is cleared by a reload; that case does
        /// nothing.
        /// </summary>
        private void CertComboBox_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (certComboBox.SelectedItem == null)
                return;

            // If the item is not a CertInfo, selectedCert becomes null, and the check then fails
            // with the removed-certificate error.
            selectedCert = certComboBox.SelectedItem as VGCACrypto.CertInfo;
            // reset
            certStatePictureBox.Image = Resources.loading2;
            StartCertificateCheck();
        }

        /// <summary>
        /// The combo box is a drop-down list, so empty text means nothing is selected, as after a
        /// reload clears the items.
        /// </summary>
        private void CertComboBox_TextChanged(System.Object sender, System.EventArgs e)
        {
            // chuc nang nay ngan chn user text nguyen tu danh sach certificate
            if (string.IsNullOrEmpty(certComboBox.Text))
            {
                selectedCert = null;
                certStatePictureBox.Image = Resources.alert2;
                toolTip.SetToolTip(certStatePictureBox, Resources.invalid_certificate);
                toolTip.ToolTipIcon = ToolTipIcon.Error;
                statusLabel.Text = Resources.invalid_certificate;
            }
        }

        /// <summary>
        /// Loading after the form is visible lets the dialog paint first. Selecting index 0 raises
        /// SelectedIndexChanged, which starts the certificate check with no click from the user.
        /// </summary>
        private void Form_Shown(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.DoEvents();
            LoadCertificates();

            if (certComboBox.Items.Count > 0)
            {
                certComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Same pattern as StartCertificateCheck: guard on IsBusy, attach handlers, start, then
        /// lock the buttons until RunWorkerCompleted.
        /// </summary>
        private void StartSigning()
        {
            // neu thread van dang ton tai thi dung lai(aka. cancel)
            if (signWorker.IsBusy)
                return;

            System.Windows.Forms.Application.DoEvents();

            signWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SignWorker_DoWork);
            signWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.SignWorker_ProgressChanged);

            // xay ra khi da thuc thi xong su kien RunWorkerAsync
            signWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.SignWorker_RunWorkerCompleted);

            signWorker.RunWorkerAsync(); // start the async-operation
            signButton.Enabled = false;
            certComboBox.Enabled = false;
            statusLabel.Text = Resources.signProcess1;
            this.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// DoWork puts the exception into e.Result on failure, so a null result means the PDF was
        /// signed. On a modal form, setting DialogResult closes the dialog. On failure the dialog
        /// stays open with the buttons re-enabled so the user can retry.
        /// </summary>
        private void SignWorker_RunWorkerCompleted(System.Object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;

            signButton.Enabled = true;
            certComboBox.Enabled = true;

            signWorker.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.SignWorker_DoWork);
            signWorker.ProgressChanged -= new System.ComponentModel.ProgressChangedEventHandler(this.SignWorker_ProgressChanged);
            signWorker.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.SignWorker_RunWorkerCompleted);

            if (e.Result == null)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        /// <summary>
        /// An exception state means signing failed. The partial temp file is deleted and the path
        /// blanked so the caller never reads a half-written PDF. A string state is a step message.
        /// The final 100 report has no state and changes nothing.
        /// </summary>
        private void SignWorker_ProgressChanged(System.Object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (e.UserState is System.Exception)
            {
                System.Exception ex = e.UserState as System.Exception;

                // co loi xay ra trong qua trinh ky
                statusMessage = String.Format(Resources.signProcess2, ex.Message);
                statusLabel.Text = statusMessage;

                SupportHelpers.LogException(ex, true);

                if (File.Exists(tempOutputPath))
                {
                    File.Delete(tempOutputPath);
                }
                tempOutputPath = "";
                return;
            }

            // neu progress alert
            if (e.UserState != null)
            {
                string message = (string)e.UserState;
                statusLabel.Text = message;
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// GetTempFileName creates an empty file and returns its path; SignPdf then writes the
        /// signed PDF there. Exceptions are caught rather than left to e.Error, so
        /// RunWorkerCompleted checks e.Result instead.
        /// </summary>
        private void SignWorker_DoWork(System.Object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // bao hieu bat dau ky
                signWorker.ReportProgress(0, Resources.signProcess3);
                string inputfile = inputPath;

                // tao file tam de ky
                tempOutputPath = System.IO.Path.GetTempFileName();
                // bat dau ky
                SignPdf(inputfile, tempOutputPath);
                // bao hieu da ky xong
                signWorker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // there was an error during signing
                e.Result = ex; // feed back Error to completion event
                // report this exception status to  progress
                signWorker.ReportProgress(-1, ex);
            }
        }

        /// <summary>
        /// Builds a signer from the selected certificate and the current config and places a
        /// text-only appearance on the page and rectangle given to the constructor. Any failure is
        /// rethrown with the signContent message and the original as inner exception.
        /// </summary>
        private void SignPdf(string inputFile, string outputFile)
        {
            System.Drawing.Bitmap bitmap = null;
            try
            {
                // tao ra va ap dung chu ky
                VGCACrypto.PdfSigner signer =
                    // ctor
                    new VGCACrypto.PdfSigner(inputFile, outputFile, selectedCert.X509);
                // The reason text is the signReason resource with the certificate's display text
                // filled in.
                signer.Reason = String.Format(Resources.signReason,
                selectedCert.ToString());
                signer.Location = selectedCert.Location;
                signer.Contact = SupportHelpers.SettingFour;
                // The DESCRIPTION mode draws only the description text in the signature box, here
                // at 8 point in blue.
                signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                signer.SignatureDescription = signDescription;
                signer.DescriptionFontSize = 8;
                signer.TextColor = iText.Kernel.Colors.ColorConstants.BLUE;
                // Chooses RSA-PSS padding when the config asks for it.
                signer.RSAPSSMode = cryptoConfig.IsPSS;

                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                // A timestamp is requested only when the config enables a TSA. The two nulls are
                // the username and password, so no credentials are sent; the request hashes with
                // SHA-1. When the TSA is off, the signer receives a null client.
                if (cryptoConfig.UsedTsa)
                {
                    tsaClient =
                    // ctor of internel tsa client  
                    new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null,
                        // estimated usage after hashed
                        8192, "SHA-1");
                }

                // kí vào PDF.
                signer.Sign(
                    signPage,
                    signX,
                    signY,
                    signWidth,
                    signHeight,
                    tsaClient,
                    // no ocsp
                    null);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format(Resources.signContent, ex.Message), ex);
            }
            finally
            {
                if (bitmap != null)
                    bitmap.Dispose();
            }
        }

        /// <summary>
        /// Also called with null arguments from the check's completion handler. The guards run in
        /// order, and the first that fails shows its message and stops, so a busy worker or empty
        /// list never reaches StartSigning.
        /// </summary>
        private void SignButton_Click(System.Object sender, System.EventArgs e)
        {
            System.Windows.Forms.Application.DoEvents();
            statusMessage = "";
            if (string.IsNullOrEmpty(descTextBox.Text.Trim()))
            {
                statusLabel.Text = Resources.signDesc;
                return;
            }

            signDescription = descTextBox.Text.Trim();

            if (certCheckWorker.IsBusy)
            {
                statusLabel.Text = Resources.signError_s2;
                return;
            }
            if (signWorker.IsBusy)
            {
                statusLabel.Text = Resources.signError_s1;
                return;
            }
            if (certComboBox.Items.Count <= 0)
            {
                statusLabel.Text = Resources.signError_s3;
                return;
            }
            if (certComboBox.SelectedItem == null)
            {
                statusLabel.Text = Resources.signError_s4;
                return;
            }
            // certificateValid is set true only by a check report at 100, so signing waits for a
            // completed check.
            if (!certificateValid)
            {
                // StatusMessage gets the detail text so the caller can see why signing was refused
                // if the dialog is then closed.
                statusMessage = Resources.certificateStatus_detail;
                statusLabel.Text = Resources.signError_s5;
                return;
            }

            // bat ký file
            StartSigning();
        }

        /// <summary>
        /// Keeps an earlier error message and otherwise records the cancel text. The button is also
        /// the form's CancelButton, so Esc runs this too.
        /// </summary>
        private void CloseButton_Click(System.Object sender, System.EventArgs e)
        {
            if (string.IsNullOrEmpty(statusMessage))
                statusMessage = Resources.cancel;
            Close();
        }

        /// <summary>
        /// Deletes each path in tempFiles, and the first failure ends the loop silently so closing
        /// is never blocked. tempOutputPath is not deleted here, so the signed file outlives the
        /// dialog for the caller.
        /// </summary>
        private void Form_FormClosing(System.Object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                // delete all temps
                foreach (string tempFile in tempFiles)
                    // delete temp
                    System.IO.File.Delete(tempFile);
            }
            catch (Exception)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Re-reads the store each time the list opens, so certificates added while the dialog is
        /// open appear. The reload clears the current selection.
        /// </summary>
        private void CertComboBox_DropDown(object sender, EventArgs e)
        {
            // reload
            LoadCertificates();
        }

        /// <summary>
        /// After the modal config dialog closes, the config is re-read so the next check or sign
        /// uses the new settings. The certificate already checked is not checked again.
        /// </summary>
        private void ConfigButton_Click(object sender, EventArgs e)
        {
            // config
            ObsaNor.Crypto.FormConfig configForm = new ObsaNor.Crypto.FormConfig();
            configForm.ShowDialog(this);
            // khoi tao lai
            cryptoConfig = new CryptoConfig();
        }

        #endregion

        #region Windows method

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CertificateSignForm3));
            this.certGroupBox = new System.Windows.Forms.GroupBox();
            this.certStatePictureBox = new System.Windows.Forms.PictureBox();
            this.certComboBox = new System.Windows.Forms.ComboBox();
            this.signButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.configButton = new System.Windows.Forms.Button();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.logoPictureBox = new System.Windows.Forms.PictureBox();
            this.titleLabel = new System.Windows.Forms.Label();
            this.descGroupBox = new System.Windows.Forms.GroupBox();
            this.descTextBox = new System.Windows.Forms.TextBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.certInfoLabel = new System.Windows.Forms.Label();
            this.certGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.certStatePictureBox)).BeginInit();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).BeginInit();
            this.descGroupBox.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // certGroupBox
            // 
            this.certGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.certGroupBox.Controls.Add(this.certInfoLabel);
            this.certGroupBox.Controls.Add(this.certStatePictureBox);
            this.certGroupBox.Controls.Add(this.certComboBox);
            this.certGroupBox.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)
            | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.certGroupBox.Location = new System.Drawing.Point(12, 81);
            this.certGroupBox.Name = "groupBox";
            this.certGroupBox.Size = new System.Drawing.Size(479, 59);
            this.certGroupBox.TabIndex = 0;
            this.certGroupBox.TabStop = false;
            this.certGroupBox.Text = "Chứng thư số";
            // 
            // certStatePictureBox
            // 
            this.certStatePictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.certStatePictureBox.Image = global::ObsaNor.Properties.Resources.alert2;
            this.certStatePictureBox.Location = new System.Drawing.Point(436, 14);
            this.certStatePictureBox.Name = "certCtrlState";
            this.certStatePictureBox.Size = new System.Drawing.Size(36, 38);
            this.certStatePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.certStatePictureBox.TabIndex = 2;
            this.certStatePictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.certStatePictureBox, "Trạng thái của chứng thư số đang chọn");
            // 
            // certComboBox
            // 
            this.certComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.certComboBox.BackColor = System.Drawing.SystemColors.Control;
            this.certComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.certComboBox.FormattingEnabled = true;
            this.certComboBox.Location = new System.Drawing.Point(6, 19);
            this.certComboBox.Name = "certCtrlCombo";
            this.certComboBox.Size = new System.Drawing.Size(466, 27);
            this.certComboBox.TabIndex = 0;
            this.certComboBox.DropDown += new System.EventHandler(this.CertComboBox_DropDown);
            this.certComboBox.SelectedIndexChanged += new System.EventHandler(this.CertComboBox_SelectedIndexChanged);
            this.certComboBox.TextChanged += new System.EventHandler(this.CertComboBox_TextChanged);
            // 
            // signButton
            // 
            this.signButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.signButton.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)
            | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.signButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.signButton.Location = new System.Drawing.Point(358, 283);
            this.signButton.Name = "signButton";
            this.signButton.Size = new System.Drawing.Size(61, 28);
            this.signButton.TabIndex = 3;
            this.signButton.Text = "&Ký";
            this.signButton.UseVisualStyleBackColor = true;
            this.signButton.Click += new System.EventHandler(this.SignButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)
            | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.closeButton.Location = new System.Drawing.Point(425, 283);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(66, 28);
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "&Đóng";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            // 
            // configButton
            // 
            this.configButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.configButton.Font = new System.Drawing.Font("Tahoma", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.configButton.Location = new System.Drawing.Point(12, 283);
            this.configButton.Name = "configButton";
            this.configButton.Size = new System.Drawing.Size(121, 28);
            this.configButton.TabIndex = 2;
            this.configButton.Text = "&Cấu hình";
            this.configButton.UseVisualStyleBackColor = true;
            this.configButton.Click += new System.EventHandler(this.ConfigButton_Click);
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.headerPanel.Controls.Add(this.logoPictureBox);
            this.headerPanel.Controls.Add(this.titleLabel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "panel1";
            this.headerPanel.Size = new System.Drawing.Size(503, 75);
            this.headerPanel.TabIndex = 6;
            // 
            // logoPictureBox
            // 
            this.logoPictureBox.Image = global::ObsaNor.Properties.Resources.vgca;
            this.logoPictureBox.Location = new System.Drawing.Point(13, 8);
            this.logoPictureBox.Name = "pictureBox1";
            this.logoPictureBox.Size = new System.Drawing.Size(59, 55);
            this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.logoPictureBox.TabIndex = 0;
            this.logoPictureBox.TabStop = false;
            // 
            // titleLabel
            // 
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)
            | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.titleLabel.Location = new System.Drawing.Point(83, 29);
            this.titleLabel.Name = "label1";
            this.titleLabel.Size = new System.Drawing.Size(403, 16);
            this.titleLabel.TabIndex = 0;
            this.titleLabel.Text = "Ký số tài liệu PDF";
            // 
            // descGroupBox
            // 
            this.descGroupBox.Controls.Add(this.descTextBox);
            this.descGroupBox.Location = new System.Drawing.Point(12, 146);
            this.descGroupBox.Name = "groupBox1";
            this.descGroupBox.Size = new System.Drawing.Size(479, 131);
            this.descGroupBox.TabIndex = 1;
            this.descGroupBox.TabStop = false;
            this.descGroupBox.Text = "Mô tả & Nhãn";
            // 
            // descTextBox
            // 
            this.descTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descTextBox.Location = new System.Drawing.Point(6, 19);
            this.descTextBox.Multiline = true;
            this.descTextBox.Name = "desc";
            this.descTextBox.Size = new System.Drawing.Size(466, 106);
            this.descTextBox.TabIndex = 1;
            this.descTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 323);
            this.statusStrip.Name = "statusStrip1";
            this.statusStrip.Size = new System.Drawing.Size(503, 22);
            this.statusStrip.TabIndex = 7;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(23, 15);
            this.statusLabel.Text = "......";
            // 
            // certInfoLabel
            // 
            this.certInfoLabel.AutoSize = true;
            this.certInfoLabel.Location = new System.Drawing.Point(6, 15);
            this.certInfoLabel.Name = "label2";
            this.certInfoLabel.Size = new System.Drawing.Size(23, 16);
            this.certInfoLabel.TabIndex = 3;
            // 
            // CertificateSignForm3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(503, 345);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.descGroupBox);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.configButton);
            this.Controls.Add(this.signButton);
            this.Controls.Add(this.certGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(512, 380);
            this.Name = "CertificateSignForm3";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Kí chữ ký số";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_FormClosing);
            this.Shown += new System.EventHandler(this.Form_Shown);
            this.certGroupBox.ResumeLayout(false);
            this.certGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.certStatePictureBox)).EndInit();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoPictureBox)).EndInit();
            this.descGroupBox.ResumeLayout(false);
            this.descGroupBox.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The default placement is page 1 with a 150 by 50 box at 0,0. The workers are created
        /// before InitializeComponent and configured after it: the check worker can be cancelled,
        /// the sign worker cannot, and both report progress.
        /// </summary>
        public CertificateSignForm3(string inputPath, int page = 1, int x = 0, int y = 0, int width = 150, int height = 50, int option = 0)
        {
            // backgound working 1
            certCheckWorker = new System.ComponentModel.BackgroundWorker();
            // backgound working 2
            signWorker = new System.ComponentModel.BackgroundWorker();

            signPage = 0;
            signWidth = 0;
            signHeight = 0;

            // giam tham so tu thien
            SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            // khoi tao form
            InitializeComponent();

            // cho phep update  background
            certCheckWorker.WorkerReportsProgress = true;
            // danh cho cancellable
            certCheckWorker.WorkerSupportsCancellation = true;

            // cho phep update  background
            signWorker.WorkerReportsProgress = true;
            // danh cho cancellable
            signWorker.WorkerSupportsCancellation = false;
            this.inputPath = inputPath;
            // The status icon starts with the unknown-status tooltip until the first check
            // reports.
            toolTip.SetToolTip(certStatePictureBox, Resources.certificateStatus_unknow);
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            tempFiles = new List<string>();
            // khoi tao
            cryptoConfig = new CryptoConfig();

            signPage = page;
            signX = x;
            signY = y;
            // another one
            signWidth = width;
            signHeight = height;
            signOption = option;

            signDescription = "";
            // Replaces the designer's title with a value from the settings.
            this.Text = SupportHelpers.SettingTwo;
        }

        #region Private fields & shit

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.GroupBox certGroupBox;
        private System.Windows.Forms.ComboBox certComboBox;
        private System.Windows.Forms.Button signButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.PictureBox certStatePictureBox;

        // back ground certificate checker
        private System.ComponentModel.BackgroundWorker certCheckWorker;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button configButton;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.GroupBox descGroupBox;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.PictureBox logoPictureBox;

        // back ground process signer
        private System.ComponentModel.BackgroundWorker signWorker;
        private System.Windows.Forms.TextBox descTextBox;
        private System.Windows.Forms.Label certInfoLabel;

        // config
        private CryptoConfig cryptoConfig;

        // local
        private VGCACrypto.CertInfo selectedCert;
        /// <summary>
        /// True only after a check reports 100, false after a check error. SignButton_Click
        /// requires it.
        /// </summary>
        private bool certificateValid;
        private System.Collections.Generic.List<string> tempFiles;
        /// <summary>
        /// Page and box position and size passed unchanged to the signer's Sign call.
        /// </summary>
        private int signPage;
        private int signX;
        private int signY;
        private int signWidth;
        private int signHeight;
        private int signOption;
        private string signDescription;

        // IN & OUT
        private string inputPath;
        /// <summary>
        /// Written on the signing worker thread and blanked on failure. It is read by the caller
        /// after the dialog closes.
        /// </summary>
        private string tempOutputPath;
        private string statusMessage;

        private ObsaNor.Crypto.SignatureProfile signatureProfile;

        #endregion
    }
}
