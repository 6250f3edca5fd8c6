/*
 * Runs a modal dialog that signs one PDF with a certificate from the current user's personal store
 * and posts the signed copy to a server. Once the form is shown, a local source is used in place
 * and a remote one is downloaded on a background worker. Both paths then fill the profile and
 * certificate lists, and selecting a certificate starts a second worker that verifies it. Signing
 * writes a numbered copy beside the input and hands it to the same transfer worker for a multipart
 * upload. Outcomes are recorded in a FileSignResult, and closing the form deletes the files the
 * dialog produced.
 */
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.Properties;
using ObsaNor.Services;

namespace PdfSigning
{
    /// <summary>
    /// Dialog whose caller reads Result after it closes; the fields at the end of the class carry
    /// state between the UI thread and the two background workers.
    /// </summary>
    internal class SignatureForm2 : Form
    {
        /// <summary>
        /// Stores the transfer credentials and source location for later use; no file work starts
        /// here, because LoadSourceFile runs from the Shown handler. A cookie string and a bearer
        /// token may both be given, but the upload uses the token whenever it is non-empty.
        /// </summary>
        public SignatureForm2(string filePath, string uploadUrl, string cookieText = "", string bearerToken = "", List<KeyValue> formFields = null)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();

            // Both workers report progress and accept cancellation; their DoWork and completion
            // handlers are attached per run rather than here, so that transferWorker can serve the
            // download and the upload in turn.
            certCheckWorker.WorkerReportsProgress = true;
            certCheckWorker.WorkerSupportsCancellation = true;
            transferWorker.WorkerReportsProgress = true;
            transferWorker.WorkerSupportsCancellation = true;

            this.uploadUrl = uploadUrl;

            this.cookieText = cookieText;
            this.bearerToken = bearerToken;

            this.formFields = formFields;

            sourcePath = filePath;
            // A rooted local path such as C:\docs\a.pdf parses as a file URI and is used in place;
            // an http or https address makes the file remote and leads to a download. A relative
            // path makes the Uri constructor throw, so callers pass absolute paths or URLs.
            Uri sourceUri = new Uri(sourcePath);
            isRemoteFile = !sourceUri.IsFile;

            toolTip.SetToolTip(txtSourcePath, filePath);
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            txtSourcePath.Text = filePath;

            // The status icon keeps this warning tooltip until a certificate is selected and
            // checked; cboCertificates_TextChanged sets the same text when the selection is
            // emptied.
            toolTip.SetToolTip(picCertStatus, "Đường dẫn lưu mẫu chữ ký rỗng");
            toolTip.ToolTipIcon = ToolTipIcon.Warning;
        }

        public string CookieText { get { return cookieText; } set { cookieText = value; } }
        public string SourcePath { get { return sourcePath; } set { sourcePath = value; } }
        /// <summary>
        /// Null until some path assigns it. Each failure path stores a status number and message
        /// here, success stores status 0 with the server's file location, and btnClose_Click fills
        /// in status 14 only when nothing else has been stored.
        /// </summary>
        public FileSignResult Result { get { return result; } }
        /// <summary>
        /// Prepares the file to sign. Remote sources go to StartDownload and finish in
        /// DownloadWorker_RunWorkerCompleted, which repeats the steps done here for local files:
        /// check the extension, record the file in workingFiles, then fill the profile and
        /// certificate lists.
        /// </summary>
        private void LoadSourceFile()
        {
            try
            {
                isSigned = false;

                if (isRemoteFile)
                {
                    StartDownload();
                }
                else
                {
                    try
                    {
                        localFilePath = sourcePath;

                        fileName = Path.GetFileName(sourcePath);
                        Text = string.Format("{0}: {1}", ServiceHelper.SecondaryLabel, fileName);

                        // The extension is lowercased before comparing, so Report.PDF passes; any
                        // other extension shows the message and closes the dialog without
                        // assigning result.
                        if (!Path.GetExtension(sourcePath).ToLower().Equals(".pdf"))
                        {
                            DialogResult dlgRes = MessageBox.Show("Danh sách file ký không hợp lệ\n\nNguyên nhân do\n\n1. Các file ký không phải ở định dạng PDF \n2. Danh sách ký có chứa đường dẫn file không hợp lệ\n\nVui lòng kiểm tra lại", ServiceHelper.SecondaryLabel);
                            Close();
                            return;
                        }

                        // For a local source this first entry is the user's own file;
                        // DeleteWorkingFiles skips index 0 in that case so the original survives.
                        workingFiles.Add(localFilePath);

                        // Profiles are loaded and selected before certificates because selecting a
                        // certificate fires cboCertificates_SelectedIndexChanged, which builds the
                        // preview from cboProfiles.SelectedItem.
                        LoadProfiles();

                        // Moving from -1 to 0 raises SelectedIndexChanged and draws the preview
                        // with placeholder signer values, since no certificate is selected yet; an
                        // empty list stays at -1 and raises nothing.
                        cboProfiles.SelectedIndex = cboProfiles.Items.Count == 0 ? -1 : 0;

                        LoadCertificates();

                        // Selecting the first certificate starts the background check; if it is
                        // the only one, the check's completion handler goes straight on to
                        // signing.
                        cboCertificates.SelectedIndex = cboCertificates.Items.Count == 0 ? -1 : 0;
                    }
                    catch (Exception ex)
                    {
                        // Status 21 is shared by this failure and the outer catch below; the
                        // transfer handlers use 23 to 31.
                        result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Tập tin ký số không hợp lệ: " + ex.Message, Status = 21 };
                        DialogResult dlgRes = MessageBox.Show("Tập tin ký số không hợp lệ: " + ex.Message, ServiceHelper.SecondaryLabel);
                        Close();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể mở tập tin: " + ex.Message, Status = 21 };
                DialogResult dlgRes = MessageBox.Show("Tập tin ký số không hợp lệ: " + ex.Message, ServiceHelper.SecondaryLabel);
                Close();
            }
        }
        /// <summary>
        /// Starts the download on the shared transferWorker. If a previous run is still busy it
        /// requests cancellation and blocks the UI thread, polling every 100 ms, until the request
        /// clears, and only then attaches the download handlers.
        /// </summary>
        private void StartDownload()
        {
            Cursor = Cursors.WaitCursor;

            if (transferWorker.IsBusy) transferWorker.CancelAsync();
            while (transferWorker.CancellationPending) Thread.Sleep(100);

            // The download folder under the temp path is created on demand; CreateDirectory builds
            // every missing level of it.
            if (!Directory.Exists(downloadFolder))
            {
                DirectoryInfo di = Directory.CreateDirectory(downloadFolder);
            }

            lblStatus.Text = "Đang tải tập tin xuống ...";
            // These handlers are attached for this run only and removed in
            // DownloadWorker_RunWorkerCompleted; without that removal the next RunWorkerAsync, the
            // upload, would also run the download code.
            transferWorker.DoWork += DownloadWorker_DoWork;
            transferWorker.ProgressChanged += DownloadWorker_ProgressChanged;
            transferWorker.RunWorkerCompleted += DownloadWorker_RunWorkerCompleted;

            transferWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls; it writes localFilePath and fileName,
        /// which the completion handler reads on the UI thread. Exceptions are caught and handed
        /// back as e.Result instead of escaping, so a non-null Result means the download failed.
        /// </summary>
        private void DownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                VELTARA.Config.CryptoConfig config = new VELTARA.Config.CryptoConfig();

                string endpointAddress = config.EndpointAddress;

                transferWorker.ReportProgress(10);

                UploadClient client = new UploadClient();

                CookieCollection cookieCollection = new CookieCollection();
                // A cookie header string, when given, is parsed into the collection passed to
                // DownloadFile together with the bearer token; otherwise an empty collection is
                // passed.
                if (!string.IsNullOrEmpty(cookieText))
                {
                    bool parsed = CookieParser.TryParseCookieHeader(cookieText, out cookieCollection);
                }

                // DownloadFile returns the path it saved to inside downloadFolder; the file name,
                // and hence the later extension check, comes from that saved path rather than from
                // the URL.
                localFilePath = client.DownloadFile(sourcePath, downloadFolder, cookieCollection, bearerToken);

                fileName = Path.GetFileName(localFilePath);

                e.Result = null;
                transferWorker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                transferWorker.ReportProgress(100, ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Only updates the status text, ignoring out-of-range percentages. The exception passed as
        /// user state on failure is not read here, so a failed download also shows 100%.
        /// </summary>
        private void DownloadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
            {
                return;
            }

            lblStatus.Text = string.Format("Đang tải xuống file ({0}%)", e.ProgressPercentage);
        }

        /// <summary>
        /// Runs on the UI thread after the download. It first detaches the download handlers so the
        /// worker is free for the upload, then handles a failure returned in e.Result, a
        /// cancellation and an escaped exception in that order, each deleting the downloaded file.
        /// Only when none applies does it continue with the setup LoadSourceFile does for local
        /// files.
        /// </summary>
        private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.AppStarting;

            transferWorker.DoWork -= DownloadWorker_DoWork;
            transferWorker.ProgressChanged -= DownloadWorker_ProgressChanged;
            transferWorker.RunWorkerCompleted -= DownloadWorker_RunWorkerCompleted;

            if (e.Result != null)
            {
                try
                {
                    // The inner try covers the cast, logging and message; if reporting the failure
                    // itself throws, status 24 is stored instead of 23.
                    Exception ex = e.Result as Exception;
                    ServiceHelper.LogException(ex, true);
                    result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể tải xuống: " + ex.Message, Status = 23 };
                    DialogResult dlgRes = MessageBox.Show("Không thể tải xuống: " + ex.Message, ServiceHelper.SecondaryLabel);
                }
                catch (Exception innerEx)
                {
                    ServiceHelper.LogException(innerEx, true);
                    result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể tải xuống: " + innerEx.Message, Status = 24 };
                    DialogResult dlgRes = MessageBox.Show("Không thể tải xuống: " + innerEx.Message, ServiceHelper.SecondaryLabel);
                }

                DeleteDownloadedFile();

                Close();

                return;
            }

            // The cancellation and error paths set DialogResult instead of calling Close; when the
            // form was opened with ShowDialog this closes it with Cancel or Abort respectively.
            if (e.Cancelled)
            {
                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Tải xuống bị hủy bỏ", Status = 25 };
                lblStatus.Text = "Tải xuống bị hủy bỏ";
                MessageBox.Show("Tải xuống bị hủy bỏ", ServiceHelper.SecondaryLabel);

                DeleteDownloadedFile();

                DialogResult = DialogResult.Cancel;

                return;
            }

            if (e.Error != null)
            {
                DeleteDownloadedFile();

                ServiceHelper.LogException(e.Error, true);

                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể tải xuống: " + e.Error.Message, Status = 26 };
                lblStatus.Text = "Không thể tải xuống: " + e.Error.Message;
                DialogResult dlgRes = MessageBox.Show("Không thể tải xuống: " + e.Error.Message, ServiceHelper.SecondaryLabel);

                DialogResult = DialogResult.Abort;

                return;
            }

            try
            {
                // The saved name is checked after the download, so a file saved under any
                // extension other than .pdf is rejected, deleted, and recorded with status 27.
                if (!Path.GetExtension(fileName).ToLower().Equals(".pdf"))
                {
                    throw new Exception("File tải xuống không đúng định dạng pdf");
                }

                Text = string.Format("{0}: {1}", ServiceHelper.SecondaryLabel, fileName);

                // For a remote source index 0 is the downloaded copy, which DeleteWorkingFiles
                // removes along with the signed outputs.
                workingFiles.Add(localFilePath);

                LoadProfiles();
                cboProfiles.SelectedIndex = cboProfiles.Items.Count == 0 ? -1 : 0;

                LoadCertificates();
                cboCertificates.SelectedIndex = cboCertificates.Items.Count == 0 ? -1 : 0;
            }
            catch (Exception ex)
            {
                DeleteDownloadedFile();

                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Tập tin ký số không hợp lệ: " + ex.Message, Status = 27 };
                DialogResult dlgRes = MessageBox.Show("Tập tin ký số không hợp lệ: " + ex.Message, ServiceHelper.SecondaryLabel);

                Close();
            }
        }

        /// <summary>
        /// Removes only the downloaded copy; used on download failures, before any signed output
        /// exists.
        /// </summary>
        private void DeleteDownloadedFile()
        {
            if (File.Exists(localFilePath))
            {
                File.Delete(localFilePath);
            }
        }

        /// <summary>
        /// Mirrors StartDownload with the upload handlers; btnSign_Click calls it after a
        /// successful Sign, so the file posted is the last entry in workingFiles.
        /// </summary>
        private void StartUpload()
        {
            Cursor = Cursors.WaitCursor;

            if (transferWorker.IsBusy) transferWorker.CancelAsync();
            while (transferWorker.CancellationPending) Thread.Sleep(100);

            lblStatus.Text = "Đang tải lên file ký . . .";
            transferWorker.DoWork += UploadWorker_DoWork;
            transferWorker.ProgressChanged += UploadWorker_ProgressChanged;
            transferWorker.RunWorkerCompleted += UploadWorker_RunWorkerCompleted;

            transferWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Completion side of the upload. It re-enables the sign button that btnSign_Click
        /// disabled, detaches the upload handlers, then checks e.Result, cancellation and e.Error
        /// in turn; each failure deletes the working files and stores a status from 28 to 31.
        /// </summary>
        private void UploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;

            transferWorker.DoWork -= UploadWorker_DoWork;
            transferWorker.ProgressChanged -= UploadWorker_ProgressChanged;
            transferWorker.RunWorkerCompleted -= UploadWorker_RunWorkerCompleted;

            btnSign.Enabled = true;

            if (e.Result != null)
            {
                try
                {
                    Exception ex = e.Result as Exception;
                    ServiceHelper.LogException(ex, true);
                    result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể tải xuống: " + ex.Message, Status = 28 };
                    DialogResult dlgRes = MessageBox.Show("Không thể tải xuống: " + ex.Message, ServiceHelper.SecondaryLabel);
                }
                catch (Exception innerEx)
                {
                    ServiceHelper.LogException(innerEx, true);
                    result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể tải xuống: " + innerEx.Message, Status = 29 };
                    DialogResult dlgRes = MessageBox.Show("Không thể tải xuống: " + innerEx.Message, ServiceHelper.SecondaryLabel);
                }

                DeleteWorkingFiles();

                Close();

                return;
            }

            if (e.Cancelled)
            {
                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Tải xuống bị hủy bỏ", Status = 30 };
                lblStatus.Text = "Tải xuống bị hủy bỏ";
                MessageBox.Show("Tải xuống bị hủy bỏ", ServiceHelper.SecondaryLabel);

                DeleteWorkingFiles();

                DialogResult = DialogResult.Cancel;

                return;
            }

            if (e.Error != null)
            {
                DeleteWorkingFiles();

                ServiceHelper.LogException(e.Error, true);

                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Không thể tải xuống: " + e.Error.Message, Status = 31 };
                lblStatus.Text = "Không thể tải xuống: " + e.Error.Message;
                DialogResult dlgRes = MessageBox.Show("Không thể tải xuống: " + e.Error.Message, ServiceHelper.SecondaryLabel);

                DialogResult = DialogResult.Abort;

                return;
            }

            // On success result already holds status 0 and the server's file location, set by
            // UploadWorker_DoWork, so only the dialog result is set here.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Upload progress is reported by the worker but not shown.
        /// </summary>
        private void UploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the worker thread. It copies the caller's form fields into a
        /// NameValueCollection, where a repeated key gathers several values instead of replacing
        /// one, posts the newest signed file under the original file name with the field name
        /// UploadSignedFile, and parses the JSON reply into UploadResult.
        /// </summary>
        private void UploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string response = null;

            try
            {
                transferWorker.ReportProgress(10);

                NameValueCollection fields = new NameValueCollection();
                if (formFields != null)
                {
                    foreach (KeyValue field in formFields)
                    {
                        fields.Add(field.Key, field.Value);
                    }
                }

                // A non-empty bearer token selects the token variant; otherwise the cookie string
                // is sent, which may be empty.
                if (!string.IsNullOrEmpty(bearerToken))
                {
                    response = UploadClient.PostMultipartFileWithToken(uploadUrl,
                                                            workingFiles[workingFiles.Count - 1], fileName, "UploadSignedFile", "POST",
                                                            fields, bearerToken);
                }
                else
                {
                    response = UploadClient.PostMultipartFile(uploadUrl,
                        workingFiles[workingFiles.Count - 1], fileName, "UploadSignedFile", "POST",
                        fields, cookieText);
                }

                UploadResult uploadResult = Newtonsoft.Json.JsonConvert.DeserializeObject<UploadResult>(response);
                // A false Status is turned into an exception carrying the server's message, so it
                // follows the same e.Result path as a transport failure.
                if (uploadResult.Status)
                {
                    result = new FileSignResult
                    {
                        Status = 0,
                        Message = "",
                        FileName = fileName,
                        FileServer = uploadResult.FileServer
                    };
                    e.Result = null;
                    transferWorker.ReportProgress(100);
                }
                else
                {
                    throw new Exception(uploadResult.Message);
                }
            }
            catch (Exception ex)
            {
                // The raw response text is logged as well; it is null when the post itself threw
                // before any reply.
                transferWorker.ReportProgress(100, ex);
                e.Result = ex;

                ServiceHelper.LogException(new Exception(response), true);
            }
        }

        /// <summary>
        /// Deletes files produced by the dialog. For a remote source every entry goes, including
        /// the download at index 0; for a local source the loop starts at 1 so the user's file is
        /// kept. Example: the local list [C:\d\a.pdf, C:\d\a.1, C:\d\a.2] loses a.1 and a.2 only.
        /// Entries that no longer exist are skipped.
        /// </summary>
        private void DeleteWorkingFiles()
        {
            if (isRemoteFile)
            {
                foreach (string path in workingFiles)
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
            else
            {
                int i = 1;
                while (i < workingFiles.Count)
                {
                    if (File.Exists(workingFiles[i]))
                    {
                        File.Delete(workingFiles[i]);
                    }
                    i++;
                }
            }

        }

        /// <summary>
        /// Checks the selected certificate on a worker thread and reports the outcome only through
        /// ReportProgress at 100: no user state for a pass, a string for a pass with a notice, or
        /// an exception for a failure.
        /// </summary>
        private void CertCheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (certCheckWorker.CancellationPending)
            {
                e.Cancel = true;
                certCheckWorker.ReportProgress(0, "Kiểm tra huỷ bỏ.");
                return;
            }

            try
            {
                if (selectedCert == null)
                {
                    throw new Exception("Vui lòng tải chứng thư số cần ký!");
                }

                // The certificate's DER bytes are parsed into a BouncyCastle certificate for the
                // checker; the online, OCSP and extra CRL settings come from cryptoConfig.
                VGCACrypto.CertChecker checker = new VGCACrypto.CertChecker(new X509CertificateParser().ReadCertificate(selectedCert.X509.RawData),
                    DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                };
                int verifyResult = checker.Verify();
                // Codes 1 to 6 and 8 to 11 each throw with their own message, which the catch
                // below reports as a failure; 7 reports a string, which the progress handler
                // treats as a pass with a notice; any other value is a plain pass.
                switch (verifyResult)
                {
                    case 8:
                        throw new Exception("Chứng thư số bên gửi đã hết hạn, vui lòng thay đổi chứng thư số!");

                    case 1:
                        throw new Exception("Không thể kết nối tới máy chủ kiểm tra thu hồi của CA, vui lòng kiểm tra kết nối mạng, tường lửa!");

                    case 2:
                        throw new Exception("Không thể tải các điểm phân phối CRLs, vui lòng kiểm tra kết nối mạng, tường lửa !");

                    case 6:
                        throw new Exception("Chứng thư số bên gửi đã bị thu hồi, vui lòng thay đổi chứng thư số!");

                    case 9:
                        throw new Exception("Duyệt danh sách thu hồi lỗi, vui lòng kiểm tra lại kết nối mạng");

                    case 3:
                        throw new Exception("Không thể kích hoạt user net, vui lòng kiểm tra kết nối mạng !");

                    case 10:
                        throw new Exception("Không thể kiểm tra chứng thư số bên nhận, vui lòng kiểm tra kết nối mạng, tường lửa!");

                    case 5:
                        throw new Exception("Chứng thư số bên nhận không thuộc về doanh nghiệp có mã MST 0103491243!");

                    case 11:
                        throw new Exception("Chứng thư số bên nhận sai tên giao dịch điện tử, vui lòng dăng nhập sử dụng chứng thư số có Tên giao dịch điện tử là CN");

                    case 4:
                        throw new Exception("Chứng thư số bên nhận sai mã số thuế, vui lòng dăng nhập sử dụng chứng thư số có mã số thuế 0103491243!");

                    case 7:
                        certCheckWorker.ReportProgress(100, "!Lỗi tên truy cập máy chủ!");
                        break;
                    default:
                        certCheckWorker.ReportProgress(100);
                        break;
                }
            }
            catch (Exception ex)
            {
                certCheckWorker.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Applies the check result on the UI thread and sets certificateValid, which btnSign_Click
        /// requires. Only progress of exactly 100 is acted on, so the cancellation report at 0
        /// changes nothing.
        /// </summary>
        private void CertCheckWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                lblExpiryWarning.Text = "";
                lblExpiryWarning.BackColor = Color.White;

                if (e.UserState == null)
                {
                    toolTip.SetToolTip(picCertStatus, "Thông tin đầy đủ chứng thư số");
                    toolTip.ToolTipIcon = ToolTipIcon.Info;

                    btnSign.Enabled = true;

                    lblStatus.Text = "Kiểm tra chứng chỉ số hợp lệ";
                    picCertStatus.Image = Resources.ok16;
                    btnSign.Enabled = true;

                    certificateValid = true;

                    // A passing certificate that expires within 60 days gets a yellow warning:
                    // with NotAfter 45 days ahead, TotalDays is about 45 and the label shows the
                    // expiry date and time.
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 60)
                    {
                        string a = "! Chứng thư số sẽ hết hạn ngày {0}";
                        string b = string.Format(a, selectedCert.X509.NotAfter.ToString("yyyy-MM-dd 'lúc' HH:mm:ss"));
                        lblExpiryWarning.Text = b;
                        lblExpiryWarning.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    if (e.UserState is string)
                    {
                        toolTip.SetToolTip(picCertStatus, (string)e.UserState);
                        toolTip.ToolTipIcon = ToolTipIcon.Info;

                        btnSign.Enabled = true;

                        lblStatus.Text = (string)e.UserState;
                        picCertStatus.Image = Resources.ok16;
                        btnSign.Enabled = true;

                        certificateValid = true;
                    }
                    else if (e.UserState is Exception)
                    {
                        // A failed check disables signing and puts the message both in the status
                        // line and in its tooltip, because the status label cuts long text off
                        // with an ellipsis.
                        Exception error = e.UserState as Exception;
                        toolTip.SetToolTip(picCertStatus, error.Message);
                        toolTip.ToolTipIcon = ToolTipIcon.Warning;

                        btnSign.Enabled = false;

                        lblStatus.Text = "Lỗi kiểm tra chứng thư số: " + error.Message;
                        toolTip.SetToolTip(lblStatus, lblStatus.Text);
                        toolTip.ToolTipIcon = ToolTipIcon.Warning;
                        picCertStatus.Image = Resources.alert2;

                        certificateValid = false;
                    }
                }
            }
        }

        /// <summary>
        /// Detaching the check handlers lets the next StartCertificateCheck attach them again
        /// without running them twice.
        /// </summary>
        private void CertCheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cboCertificates.Enabled = true;

            certCheckWorker.DoWork -= CertCheckWorker_DoWork;
            certCheckWorker.ProgressChanged -= CertCheckWorker_ProgressChanged;
            certCheckWorker.RunWorkerCompleted -= CertCheckWorker_RunWorkerCompleted;

            // With a single certificate in the list the dialog signs without waiting for a click;
            // btnSign_Click still stops if the check left certificateValid false.
            if (cboCertificates.Items.Count == 1)
            {
                btnSign_Click(null, null);
            }
        }

        /// <summary>
        /// Starts a check unless one is running, so a selection made during a running check is not
        /// checked again. DoEvents lets pending UI messages run before the handlers are attached.
        /// </summary>
        private void StartCertificateCheck()
        {
            if (certCheckWorker.IsBusy)
            {
                return;
            }

            Application.DoEvents();
            certCheckWorker.DoWork += CertCheckWorker_DoWork;
            certCheckWorker.ProgressChanged += CertCheckWorker_ProgressChanged;
            certCheckWorker.RunWorkerCompleted += CertCheckWorker_RunWorkerCompleted;
            certCheckWorker.RunWorkerAsync();

            // The spinner and disabled controls stay until the progress and completion handlers
            // restore them.
            picCertStatus.Image = Resources.loading2;
            btnSign.Enabled = false;
            cboCertificates.Enabled = false;
        }

        /// <summary>
        /// Refills the list from the current user's personal store, keeping only certificates whose
        /// key usage includes non-repudiation. A certificate CertInfo cannot read is logged and
        /// skipped rather than stopping the loop. It also runs on each drop-down, so certificates
        /// added while the dialog is open appear.
        /// </summary>
        private void LoadCertificates()
        {
            cboCertificates.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);

            foreach (X509Certificate2 c in store.Certificates)
            {
                try
                {
                    VGCACrypto.CertInfo certInfo = new VGCACrypto.CertInfo(c);

                    if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                    {
                        int i = cboCertificates.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                }
            }
            store.Close();
        }

        /// <summary>
        /// Lists only profiles with ProfileType 0 from the current cryptoConfig;
        /// btnAddProfile_Click reloads the config before calling this.
        /// </summary>
        private void LoadProfiles()
        {
            cboProfiles.Items.Clear();
            foreach (SignatureProfile profile in cryptoConfig.PdfSignerProfiles)
            {
                if (profile.ProfileType == 0)
                {
                    int i = cboProfiles.Items.Add(profile);
                }
            }
        }

        /// <summary>
        /// Returns the first free name made of the directory, the base name without its extension,
        /// and a counter from 1. Example: for C:\d\a.pdf it tries C:\d\a.1, then a.2 if that
        /// exists. Because the extension is dropped, signing again from C:\d\a.1 gives base name a
        /// and lands on C:\d\a.2.
        /// </summary>
        private string GetUniqueFileName(string path)
        {
            int counter = 1;
            string directory = Path.GetDirectoryName(path);
            string baseName = Path.GetFileNameWithoutExtension(path);

            string candidate = string.Format("{0}\\{1}.{2}", directory, baseName, counter.ToString());
            while (File.Exists(candidate))
            {
                counter++;
                candidate = string.Format("{0}\\{1}.{2}", directory, baseName, counter.ToString());
            }

            return candidate;
        }

        /// <summary>
        /// Redraws the preview for a profile and an optional certificate. Mode picks the layout: 0
        /// text only, 1 image only, 2 image on the left and text on the right; other values keep
        /// the current layout but still update both text and image. A null profile makes it throw,
        /// which cboCertificates_SelectedIndexChanged catches.
        /// </summary>
        private void UpdateSignaturePreview(CertInfo certInfo, SignatureProfile profile)
        {
            SignatureProfile currentProfile = profile;

            if (currentProfile.Mode == 0)
            {
                lblSignatureInfo.Visible = true;
                lblSignatureInfo.Dock = DockStyle.Fill;
                picSignatureImage.Visible = false;
            }

            if (currentProfile.Mode == 1)
            {
                lblSignatureInfo.Visible = false;
                picSignatureImage.Visible = true;
                picSignatureImage.Dock = DockStyle.Fill;
            }

            if (currentProfile.Mode == 2)
            {
                lblSignatureInfo.Visible = true;
                lblSignatureInfo.Dock = DockStyle.None;
                lblSignatureInfo.Location = new Point(120, 3);
                lblSignatureInfo.Size = new Size(130, 98);

                picSignatureImage.Visible = true;
                picSignatureImage.Dock = DockStyle.None;
                picSignatureImage.Location = new Point(1, 2);
                picSignatureImage.Size = new Size(118, 100);
            }

            // Text is built for every mode except 1; without a certificate, placeholder signer,
            // email and organization values are used so the layout can still be previewed.
            if (currentProfile.Mode != 1)
            {
                StringBuilder description = new StringBuilder();

                string signerName;
                string signerEmail;
                string organization;
                if (certInfo == null)
                {
                    signerName = "Bên nhận";
                    signerEmail = "contact@docsign.example";
                    organization = "Đơn vị chứng thực chữ ký số công cộng";
                }
                else
                {
                    signerName = certInfo.CommonName;
                    signerEmail = certInfo.Email;
                    // The organization reads as 'OU - O' when an OU exists, otherwise O alone.
                    organization = string.IsNullOrEmpty(certInfo.OU) ? certInfo.O : certInfo.OU + " - " + certInfo.O;
                }

                // With ShowLabel each line gets a caption; without it the same values are listed
                // bare. Email is added only when the profile asks for it and the certificate has
                // one; organization and date are added whenever their flags are set.
                if (currentProfile.ShowLabel)
                {
                    StringBuilder sb1 = description.Append("Được ký bởi: " + signerName);

                    if (currentProfile.ShowEmail && !string.IsNullOrEmpty(signerEmail))
                    {
                        StringBuilder sb2 = description.Append(Environment.NewLine);
                        StringBuilder sb3 = description.Append("Email: ");
                        StringBuilder sb4 = description.Append(signerEmail);
                    }

                    if (currentProfile.ShowOrg)
                    {
                        StringBuilder sb5 = description.Append(Environment.NewLine);
                        StringBuilder sb6 = description.Append("Tổ chức: ");
                        StringBuilder sb7 = description.Append(organization);
                    }

                    if (currentProfile.ShowDate)
                    {
                        StringBuilder sb8 = description.Append(Environment.NewLine);
                        StringBuilder sb9 = description.Append("Ngày: ");
                        StringBuilder sb10 = description.Append(DateTime.Now.ToString("yyyy-MM-dd 'lúc' HH:mm:ss", CultureInfo.CreateSpecificCulture("vi-VN")));
                    }
                }
                else
                {
                    description.Append(signerName);

                    if (currentProfile.ShowEmail && !string.IsNullOrEmpty(signerEmail))
                    {
                        StringBuilder sb11 = description.Append(Environment.NewLine);
                        description.Append(signerEmail);
                    }

                    if (currentProfile.ShowOrg)
                    {
                        StringBuilder sb12 = description.Append(Environment.NewLine);
                        StringBuilder sb13 = description.Append(organization);
                    }

                    if (currentProfile.ShowDate)
                    {
                        StringBuilder sb14 = description.Append(Environment.NewLine);
                        StringBuilder sb15 = description.Append(DateTime.Now.ToString("yyyy-MM-dd 'lúc' HH:mm:ss", CultureInfo.CreateSpecificCulture("vi-VN")));
                    }
                }

                // Grows the font one pixel at a time from 7 until the text, measured bold and
                // word-wrapped in a square box whose side is the smaller of the label's height and
                // half its width, is taller than the label, or the size passes 30. Example: a
                // 130×98 label gives a side of 65, measured within 65×55.
                float fontSize = 7;
                while (true)
                {
                    int boxSize = lblSignatureInfo.Width / 2 > lblSignatureInfo.Height ? lblSignatureInfo.Height : lblSignatureInfo.Width / 2;
                    if (TextRenderer.MeasureText(description.ToString(), new Font("Microsoft Sans Serif", fontSize, FontStyle.Bold, GraphicsUnit.Pixel), new Size(boxSize, boxSize - 10), TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak).Height > lblSignatureInfo.Height)
                    {
                        break;
                    }

                    if (fontSize > 30f)
                    {
                        break;
                    }

                    fontSize++;
                }
                // The label gets one pixel more than where the loop stopped, in regular weight.
                lblSignatureInfo.Font = new Font("Microsoft Sans Serif", fontSize + 1f, FontStyle.Regular, GraphicsUnit.Pixel);
                lblSignatureInfo.Text = description.ToString();
            }

            // Modes other than 0 show the profile's base64 image; any error while disposing the
            // old bitmap or decoding the new one is swallowed, leaving the rest of the preview as
            // updated.
            if (currentProfile.Mode != 0)
            {
                if (!string.IsNullOrEmpty(currentProfile.Image))
                {
                    try
                    {
                        picSignatureImage.Image.Dispose();
                        picSignatureImage.Image = VELTARA.Config.CryptoConfig.Base64ToBitmap(currentProfile.Image);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stores the chosen certificate for both the check and signing, starts the check, and
        /// refreshes the preview; preview errors, such as no profile being selected, are ignored.
        /// </summary>
        private void cboCertificates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboCertificates.SelectedItem == null)
            {
                return;
            }

            selectedCert = cboCertificates.SelectedItem as CertInfo;

            picCertStatus.Image = Resources.loading2;
            StartCertificateCheck();
            try
            {
                SignatureProfile profile = cboProfiles.SelectedItem as SignatureProfile;
                UpdateSignaturePreview(selectedCert, profile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Clearing the combo text drops the selected certificate and shows the warning state.
        /// </summary>
        private void cboCertificates_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(cboCertificates.Text))
            {
                selectedCert = null;
                picCertStatus.Image = Resources.alert2;
                toolTip.SetToolTip(picCertStatus, "Đường dẫn lưu mẫu chữ ký rỗng");
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                lblStatus.Text = "Đường dẫn lưu mẫu chữ ký rỗng";
            }
        }

        /// <summary>
        /// Redraws the preview with the current certificate, which may still be null.
        /// </summary>
        private void cboProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboProfiles.SelectedItem == null) return;
            if (!(cboProfiles.SelectedItem is SignatureProfile)) return;

            SignatureProfile profile = cboProfiles.SelectedItem as SignatureProfile;
            UpdateSignaturePreview(selectedCert, profile);
        }

        /// <summary>
        /// Loading starts only once the form is shown, so the window is already visible when a
        /// download runs or an error box appears.
        /// </summary>
        private void SignatureForm2_Shown(object sender, EventArgs e)
        {
            LoadSourceFile();
        }

        /// <summary>
        /// Signs the newest working file. The guards run in order and each leaves a hint in the
        /// status line: a check or transfer still running, no profile, no certificate, and an
        /// unverified certificate, which also stores status 19. On success it starts the upload; a
        /// signing error is logged and shown, and the temporary image file is removed in both
        /// cases.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            SignatureProfile profile = null;

            if (certCheckWorker.IsBusy)
            {
                lblStatus.Text = "Đang kiểm tra thông tin chứng thư số . . .";
                return;
            }

            if (transferWorker.IsBusy)
            {
                lblStatus.Text = "Đang tải tập tin xuống ...";
                return;
            }

            if (cboProfiles.Items.Count <= 0)
            {
                lblStatus.Text = "Không có mẫu chữ ký số";
                return;
            }

            if (cboProfiles.SelectedItem == null)
            {
                lblStatus.Text = "Chưa chọn mẫu đại diện chữ ký";
                return;
            }
            else
            {
                profile = cboProfiles.SelectedItem as SignatureProfile;
            }

            if (cboCertificates.Items.Count <= 0)
            {
                lblStatus.Text = "Không có chứng thư số để ký trên máy tính";
                return;
            }

            if (cboCertificates.SelectedItem == null)
            {
                lblStatus.Text = "Chưa chọn chứng thư số";
                return;
            }

            if (!certificateValid)
            {
                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Người dùng không đồng ý sử dụng chứng chỉ số", Status = 19 };
                lblStatus.Text = "Vui lòng sử dụng chứng thư số đúng yêu cầu";
                return;
            }

            btnSign.Enabled = false;

            // The input is the newest entry, so signing twice in one session signs the previous
            // output again.
            string inputPath = workingFiles[workingFiles.Count - 1];
            // Output is the first free "<name>.<n>" beside the input, so a local file the user
            // chose is neither overwritten nor deleted with the working files.
            string outputPath = GetUniqueFileName(inputPath);
            workingFiles.Add(outputPath);

            Bitmap signatureImage = null;
            // The profile image goes through a temporary file: it is decoded, or the built-in
            // emblem used when the profile has none, saved, disposed, then reopened below.
            string tempImagePath = Path.GetTempFileName();

            try
            {
                Cursor = Cursors.WaitCursor;
                lblStatus.Text = "Đang tiến hành ký . . .";

                if (!certificateValid)
                {
                    throw new Exception("Người dùng không đồng ý sử dụng chứng thư số hết hạn");
                }

                // Any failure while decoding or saving the image becomes a single message about
                // the signature image.
                Bitmap profileImage = null;
                try
                {
                    if (!string.IsNullOrEmpty(profile.Image))
                    {
                        profileImage = VELTARA.Config.CryptoConfig.Base64ToBitmap(profile.Image);
                    }
                    else
                    {
                        profileImage = Resources.quoc_huy_vietnam;
                    }

                    profileImage.Save(tempImagePath);
                }
                catch
                {
                    throw new Exception("! Ảnh đại diện chữ ký số không hợp lệ");
                }
                finally
                {
                    if (profileImage != null)
                    {
                        profileImage.Dispose();
                        profileImage = null;
                    }
                }

                // Image.FromFile keeps the file open until the bitmap is disposed, so the finally
                // block disposes signatureImage before deleting the temp file.
                signatureImage = (Bitmap)Image.FromFile(tempImagePath);

                // The geometry below uses page 1's size even though the signature goes on
                // profile.Page.
                VGCACrypto.PdfSigner signer = new VGCACrypto.PdfSigner(inputPath, outputPath, selectedCert.X509);
                iText.Kernel.Geom.Rectangle pageSize = signer.GetPageSize(1);
                signer.Reason = string.Format("Đã ký bởi {0}", selectedCert.ToString());
                signer.Location = selectedCert.Location;
                signer.Contact = ServiceHelper.QuaternaryLabel;

                #region Ký
                // Mode 0 draws only the description, 1 only the image, and any other value both.
                switch (profile.Mode)
                {
                    case 0:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                        break;

                    case 1:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(signatureImage);
                        break;

                    default:
                        signer.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(signatureImage);
                        break;
                }

                signer.DescriptionFontSize = profile.FontSize;

                // The embedded description is built by the signing library from the certificate
                // and the profile flags, not taken from the preview label, so the two can differ.
                string signatureDescription = VGCACrypto.PdfSigner.GetDefaultDescription(selectedCert.X509, profile.ShowLabel, profile.ShowEmail, profile.ShowOrg, profile.ShowDate);
                signer.SignatureDescription = signatureDescription;

                signer.RSAPSSMode = cryptoConfig.IsPss;

                // A timestamp client is created only when the config enables one; otherwise null
                // is passed to Sign.
                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                if (cryptoConfig.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress);
                }

                // The signature container is CAdES or plain CMS, as the config chooses.
                if (cryptoConfig.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                // PDF coordinates start at the bottom-left, so top positions subtract the box
                // height from the page height with a 5-point margin. Example: a 595×842 page and a
                // 200×80 box at position 1 give x = 595 - 200 - 5 = 390 and y = 842 - 80 - 5 =
                // 757; positions 2 and 3 sit at y = 0, and unknown values fall back to top-left.
                float x = 0;
                float y = 0;
                switch (profile.DefaultPosition)
                {
                    case 0:
                        x = 0;
                        y = pageSize.GetHeight() - profile.SignatureHeight - 5;
                        break;

                    case 1:
                        x = pageSize.GetWidth() - profile.SignatureWidth - 5;
                        y = pageSize.GetHeight() - profile.SignatureHeight - 5;
                        break;

                    case 2:
                        x = 0;
                        y = 0;
                        break;

                    case 3:
                        x = pageSize.GetWidth() - profile.SignatureWidth - 5;
                        y = 0;
                        break;

                    default:
                        x = 0;
                        y = pageSize.GetHeight() - profile.SignatureHeight - 5;
                        break;
                }

                // Sign writes outputPath; the float coordinates are truncated to whole points.
                signer.Sign(profile.Page, (int)x, (int)y,
                    profile.SignatureWidth, profile.SignatureHeight, tsaClient, null);

                lblStatus.Text = "Hoàn thành quá trình ký";
                // The upload runs asynchronously: the finally block below runs once it has
                // started, and the upload handlers later set result and close the dialog.
                StartUpload();
                #endregion
            }
            catch (Exception ex)
            {
                lblStatus.Text = string.Format("Lỗi: {0}", ex.Message);
                toolTip.SetToolTip(lblStatus, lblStatus.Text);
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                ServiceHelper.LogException(ex, true);
            }
            finally
            {
                Cursor = Cursors.Default;

                if (signatureImage != null)
                {
                    signatureImage.Dispose();
                }

                File.Delete(tempImagePath);
            }
        }
        /// <summary>
        /// Stores a user-closed result only when no other outcome is stored, so an earlier success
        /// or failure is not overwritten.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (result == null)
            {
                result = new FileSignResult { FileName = fileName, FileServer = "", Message = "Người dùng đóng cửa sổ", Status = 14 };
            }

            Close();
        }

        /// <summary>
        /// Runs however the form is closed. It disposes the preview bitmap and deletes the working
        /// files, so after a successful upload the local signed copy is removed too; errors are
        /// only written to the console.
        /// </summary>
        private void SignatureForm2_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                picSignatureImage.Image.Dispose();
                DeleteWorkingFiles();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void cboCertificates_DropDown(object sender, EventArgs e)
        {
            LoadCertificates();
        }

        /// <summary>
        /// Opens the configuration dialog modally, then builds a new CryptoConfig so saved changes
        /// are read, and refills the profile list, which leaves no profile selected.
        /// </summary>
        private void btnAddProfile_Click(object sender, EventArgs e)
        {
            FormConfig configForm = new FormConfig();
            configForm.ShowDialog();
            cryptoConfig = new VELTARA.Config.CryptoConfig();
            LoadProfiles();
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. Besides placing controls it wires the combo, button, Shown and
        /// FormClosing handlers the rest of the class relies on, makes Enter press the sign button
        /// and Escape the close button, gives btnClose a Cancel dialog result, and keeps the
        /// fixed-border dialog on top.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignatureForm2));
            this.grpCertificate = new System.Windows.Forms.GroupBox();
            this.picCertStatus = new System.Windows.Forms.PictureBox();
            this.cboCertificates = new System.Windows.Forms.ComboBox();
            this.grpProfile = new System.Windows.Forms.GroupBox();
            this.pnlPreviewContainer = new System.Windows.Forms.Panel();
            this.pnlSignaturePreview = new System.Windows.Forms.Panel();
            this.picSignatureImage = new System.Windows.Forms.PictureBox();
            this.lblSignatureInfo = new System.Windows.Forms.Label();
            this.cboProfiles = new System.Windows.Forms.ComboBox();
            this.btnSign = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddProfile = new System.Windows.Forms.Button();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.txtSourcePath = new System.Windows.Forms.TextBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblExpiryWarning = new System.Windows.Forms.Label();
            this.grpCertificate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCertStatus)).BeginInit();
            this.grpProfile.SuspendLayout();
            this.pnlPreviewContainer.SuspendLayout();
            this.pnlSignaturePreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSignatureImage)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpCertificate
            // 
            this.grpCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpCertificate.Controls.Add(this.lblExpiryWarning);
            this.grpCertificate.Controls.Add(this.picCertStatus);
            this.grpCertificate.Controls.Add(this.cboCertificates);
            this.grpCertificate.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.grpCertificate.Location = new System.Drawing.Point(12, 61);
            this.grpCertificate.Name = "grpCertificate";
            this.grpCertificate.Size = new System.Drawing.Size(539, 65);
            this.grpCertificate.TabIndex = 0;
            this.grpCertificate.TabStop = false;
            this.grpCertificate.Text = "Chữ ký số";
            // 
            // picCertStatus
            // 
            this.picCertStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picCertStatus.Image = global::ObsaNor.Properties.Resources.alert2;
            this.picCertStatus.Location = new System.Drawing.Point(503, 16);
            this.picCertStatus.Name = "picCertStatus";
            this.picCertStatus.Size = new System.Drawing.Size(24, 24);
            this.picCertStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picCertStatus.TabIndex = 2;
            this.picCertStatus.TabStop = false;
            this.toolTip.SetToolTip(this.picCertStatus, "Thông tin đầy đủ chứng thư số");
            // 
            // cboCertificates
            // 
            this.cboCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboCertificates.BackColor = System.Drawing.SystemColors.Control;
            this.cboCertificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCertificates.FormattingEnabled = true;
            this.cboCertificates.Location = new System.Drawing.Point(11, 19);
            this.cboCertificates.Name = "cboCertificates";
            this.cboCertificates.Size = new System.Drawing.Size(486, 21);
            this.cboCertificates.TabIndex = 0;
            this.cboCertificates.DropDown += new System.EventHandler(this.cboCertificates_DropDown);
            this.cboCertificates.SelectedIndexChanged += new System.EventHandler(this.cboCertificates_SelectedIndexChanged);
            this.cboCertificates.TextChanged += new System.EventHandler(this.cboCertificates_TextChanged);
            // 
            // grpProfile
            // 
            this.grpProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpProfile.Controls.Add(this.pnlPreviewContainer);
            this.grpProfile.Controls.Add(this.cboProfiles);
            this.grpProfile.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.grpProfile.Location = new System.Drawing.Point(12, 132);
            this.grpProfile.Name = "grpProfile";
            this.grpProfile.Size = new System.Drawing.Size(539, 164);
            this.grpProfile.TabIndex = 4;
            this.grpProfile.TabStop = false;
            this.grpProfile.Text = "Mẫu chữ ký số";
            // 
            // pnlPreviewContainer
            // 
            this.pnlPreviewContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPreviewContainer.BackColor = System.Drawing.Color.White;
            this.pnlPreviewContainer.Controls.Add(this.pnlSignaturePreview);
            this.pnlPreviewContainer.Location = new System.Drawing.Point(11, 42);
            this.pnlPreviewContainer.Name = "pnlPreviewContainer";
            this.pnlPreviewContainer.Size = new System.Drawing.Size(517, 116);
            this.pnlPreviewContainer.TabIndex = 6;
            // 
            // pnlSignaturePreview
            // 
            this.pnlSignaturePreview.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlSignaturePreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSignaturePreview.Controls.Add(this.picSignatureImage);
            this.pnlSignaturePreview.Controls.Add(this.lblSignatureInfo);
            this.pnlSignaturePreview.Location = new System.Drawing.Point(144, 5);
            this.pnlSignaturePreview.Name = "pnlSignaturePreview";
            this.pnlSignaturePreview.Size = new System.Drawing.Size(252, 106);
            this.pnlSignaturePreview.TabIndex = 4;
            // 
            // picSignatureImage
            // 
            this.picSignatureImage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSignatureImage.Image = global::ObsaNor.Properties.Resources.quoc_huy_vietnam;
            this.picSignatureImage.Location = new System.Drawing.Point(1, 2);
            this.picSignatureImage.Name = "picSignatureImage";
            this.picSignatureImage.Size = new System.Drawing.Size(118, 100);
            this.picSignatureImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSignatureImage.TabIndex = 2;
            this.picSignatureImage.TabStop = false;
            // 
            // lblSignatureInfo
            // 
            this.lblSignatureInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblSignatureInfo.Location = new System.Drawing.Point(120, 3);
            this.lblSignatureInfo.Name = "lblSignatureInfo";
            this.lblSignatureInfo.Size = new System.Drawing.Size(130, 98);
            this.lblSignatureInfo.TabIndex = 3;
            this.lblSignatureInfo.Text = "Thông tin chữ ký";
            this.lblSignatureInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboProfiles
            // 
            this.cboProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboProfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProfiles.FormattingEnabled = true;
            this.cboProfiles.Location = new System.Drawing.Point(11, 18);
            this.cboProfiles.Name = "cboProfiles";
            this.cboProfiles.Size = new System.Drawing.Size(263, 21);
            this.cboProfiles.TabIndex = 5;
            this.cboProfiles.SelectedIndexChanged += new System.EventHandler(this.cboProfiles_SelectedIndexChanged);
            // 
            // btnSign
            // 
            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSign.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSign.Location = new System.Drawing.Point(216, 333);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(129, 27);
            this.btnSign.TabIndex = 1;
            this.btnSign.Text = "Thực hiện ký";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnClose.Location = new System.Drawing.Point(469, 333);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(82, 27);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "Đóng";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // btnAddProfile
            // 
            this.btnAddProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddProfile.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.btnAddProfile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddProfile.Location = new System.Drawing.Point(12, 333);
            this.btnAddProfile.Name = "btnAddProfile";
            this.btnAddProfile.Size = new System.Drawing.Size(75, 27);
            this.btnAddProfile.TabIndex = 1;
            this.btnAddProfile.Text = "Thêm...";
            this.btnAddProfile.UseVisualStyleBackColor = true;
            this.btnAddProfile.Click += new System.EventHandler(this.btnAddProfile_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnlHeader.Controls.Add(this.txtSourcePath);
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(570, 55);
            this.pnlHeader.TabIndex = 5;
            // 
            // txtSourcePath
            // 
            this.txtSourcePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourcePath.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtSourcePath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSourcePath.Location = new System.Drawing.Point(16, 35);
            this.txtSourcePath.Name = "txtSourcePath";
            this.txtSourcePath.ReadOnly = true;
            this.txtSourcePath.Size = new System.Drawing.Size(549, 13);
            this.txtSourcePath.TabIndex = 2;
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblHeader.Location = new System.Drawing.Point(12, 8);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(181, 20);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Ký văn bản điện tử";
            // 
            // pnlStatus
            // 
            this.pnlStatus.BackColor = System.Drawing.SystemColors.Info;
            this.pnlStatus.Controls.Add(this.lblStatus);
            this.pnlStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStatus.Location = new System.Drawing.Point(0, 392);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(570, 29);
            this.pnlStatus.TabIndex = 6;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new System.Drawing.Point(2, 8);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(549, 16);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Trạng thái";
            // 
            // lblExpiryWarning
            // 
            this.lblExpiryWarning.AutoSize = true;
            this.lblExpiryWarning.Location = new System.Drawing.Point(8, 48);
            this.lblExpiryWarning.Name = "lblExpiryWarning";
            this.lblExpiryWarning.Size = new System.Drawing.Size(0, 13);
            this.lblExpiryWarning.TabIndex = 3;
            // 
            // SignatureForm2
            // 
            this.AcceptButton = this.btnSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(570, 421);
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.grpProfile);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAddProfile);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.grpCertificate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(386, 460);
            this.Name = "SignatureForm2";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ký số văn bản";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SignatureForm2_FormClosing);
            this.Shown += new System.EventHandler(this.SignatureForm2_Shown);
            this.grpCertificate.ResumeLayout(false);
            this.grpCertificate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCertStatus)).EndInit();
            this.grpProfile.ResumeLayout(false);
            this.pnlPreviewContainer.ResumeLayout(false);
            this.pnlSignaturePreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSignatureImage)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlStatus.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region .

        /// <summary>
        /// Remote files are saved here before signing; StartDownload creates the folder if it is
        /// missing.
        /// </summary>
        private string downloadFolder = Path.Combine(Path.GetTempPath(), "DocSign", "SignService", "csih");
        /// <summary>
        /// Verifies the selected certificate; its handlers are attached per run and removed on
        /// completion.
        /// </summary>
        BackgroundWorker certCheckWorker = new BackgroundWorker();
        /// <summary>
        /// Shared by the download and the upload; each run attaches its own handlers and removes
        /// them when it completes.
        /// </summary>
        BackgroundWorker transferWorker = new BackgroundWorker();

        const string ManageProfilesText = "Quản lý mẫu chữ ký ...";
        /// <summary>
        /// Replaced by btnAddProfile_Click after the configuration dialog closes, so profile and
        /// signing settings are read afresh.
        /// </summary>
        VELTARA.Config.CryptoConfig cryptoConfig = new VELTARA.Config.CryptoConfig();
        /// <summary>
        /// Set only by the check's progress handler; btnSign_Click refuses to sign while it is
        /// false.
        /// </summary>
        bool certificateValid;
        CertInfo selectedCert;
        bool isRemoteFile;
        bool isSigned;

        string bearerToken;
        string cookieText;
        string sourcePath;

        string fileName;
        string localFilePath;

        FileSignResult result;

        string uploadUrl;

        List<KeyValue> formFields;
        /// <summary>
        /// Files the dialog works on, oldest first: index 0 is the source or its download, and each
        /// later entry is a signed output. The last entry is both the next signing input and the
        /// file that gets uploaded.
        /// </summary>
        List<string> workingFiles = new List<string>();
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpCertificate;
        private System.Windows.Forms.ComboBox cboCertificates;
        private System.Windows.Forms.Button btnSign;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.PictureBox picCertStatus;
        private System.Windows.Forms.PictureBox picSignatureImage;
        private System.Windows.Forms.GroupBox grpProfile;
        private System.Windows.Forms.Label lblSignatureInfo;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlSignaturePreview;
        private System.Windows.Forms.ComboBox cboProfiles;
        private System.Windows.Forms.Button btnAddProfile;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel pnlPreviewContainer;
        private System.Windows.Forms.TextBox txtSourcePath;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblExpiryWarning;
    }
}
