/*
 * Shows a PDF in a viewer so the user can place one or more signatures on it, then uploads the
 * last signed version to a server and reports the outcome through SignResult. The file either
 * comes from a local path and is opened at once, or is downloaded on a background worker into a
 * temp file. Downloads and uploads use a JWT token when one is given, else cookies parsed from the
 * session string. Each accepted signature dialog pushes a new file onto the filenames stack, undo
 * pops it, and the sign button uploads the top entry. One BackgroundWorker serves both download
 * and upload: handlers are attached before each run and detached when it completes, and temp files
 * are deleted when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using PdfSigning;
using VELTARA.Config;
using VGCA.PdfViewer;
using ObsaNor.Services;
using VGCACrypto;
namespace ObsaNor.Crypto
{
    /// <summary>
    /// Status values written to fileSignResult: 0 uploaded, -1 upload or signing failure, -3
    /// signature dialog not accepted, -5 worker cancelled, -10 file could not be opened, downloaded
    /// or shown, -99 closed with no outcome recorded.
    /// </summary>
    public class FormSignComment : Form
    {
        private const string btnTextSignCaption = "KÝ SỐ";
        private const string btnTextPreviousCaption = "HOÀN THÀNH";
        private VELTARA.Config.CryptoConfig cConfig;
        private BackgroundWorker worker;
        /// <summary>
        /// Stack of document versions: index 0 is the opened file (the local path or the downloaded
        /// temp file), and each accepted signature appends its output; the last entry is the one
        /// shown, signed next and uploaded.
        /// </summary>
        private List<string> filenames;
        /// <summary>
        /// Temp files created here (the download target and each signature output), deleted on
        /// close; a local input file is only put in filenames, never here, so it is not deleted.
        /// </summary>
        private List<string> filenameRemoves;
        private bool isOnline;

        //fileUploadHandler: Đường dẫn của API upload file
        private string fileUploadHandler;
        //sessionID: id nếu sử dụng Session
        private string sessionID;//if session, value is not empty
        private string jwtToken;//if jwt - token, value is not empty
        //filename: Đường dẫn file trên server hoặc trên máy
        private string fileName;
        // metaData: dữ liệu thêm tùy ý
        private List<KeyValue> metaData;
        /// <summary>
        /// Null until an outcome is recorded, and reset to null after each accepted signature; the
        /// closing handler turns a remaining null into -99.
        /// </summary>
        private FileSignResult fileSignResult;
        /// <summary>
        /// Name shown in the window title: the name returned by the download, else the last path
        /// segment of fileName.
        /// </summary>
        private string sname;
        private IContainer components;
        private StatusStrip strStatus;
        private ToolStripStatusLabel tsbarMessage;
        private ToolStripProgressBar tspbar;
        private Panel panel1;
        private Button btnViewPrev;
        private Button btnViewNext;
        private Button btnSigned;
        private PdfViewer4Cmnt pdfVieweCmnt;

        /// <summary>
        /// Only stores the inputs and configures the viewer; loading starts in the Shown handler.
        /// An empty jwttoken makes download and upload use the session string instead, and
        /// isOnlineFile false treats fileName as a local path rather than a server address.
        /// </summary>
        public FormSignComment(string fileUploadHandler, string fileName, string sessionID = "", string jwttoken = "", List<KeyValue> metaData = null, bool isOnlineFile = true)
        {
            this.worker = new BackgroundWorker();
            this.filenames = new List<string>();
            this.filenameRemoves = new List<string>();
            this.components = (IContainer)null;
            this.isOnline = true;
            this.InitializeComponent();
            UploadClient.EnableCertificateValidation();
            string windowTitle = SupportHelpers.GetWindowTitle(SupportHelpers.SettingTwo);
            this.Tag = (object)windowTitle;
            this.btnSigned.Text = "KÝ SỐ";
            this.btnSigned.Enabled = false;
            this.cConfig = new VELTARA.Config.CryptoConfig();
            // These certificate checking options come from CryptoConfig and replace the designer
            // values that InitializeComponent set just above.
            this.pdfVieweCmnt.AllowedOnlineChecking = this.cConfig.AllowedOnlineCheckingCert;
            this.pdfVieweCmnt.AdditionalCRLs = this.cConfig.AdditionalCrls;
            this.pdfVieweCmnt.AllowedOCSPeChecking = this.cConfig.AllowedOCSPForCheckingSigningCert;
            this.worker.WorkerReportsProgress = true;
            this.worker.WorkerSupportsCancellation = true;
            this.fileUploadHandler = fileUploadHandler;
            this.sessionID = sessionID;
            this.jwtToken = jwttoken;
            this.fileName = fileName;
            this.metaData = metaData;
            this.isOnline = isOnlineFile;
            // The viewer reports the page and rectangle the user picked for a signature;
            // ShowWindow4Signature takes it from there.
            this.pdfVieweCmnt.FileLoaded += new EventHandler(this.PdfViewer_FileLoaded);
            this.pdfVieweCmnt.SignatureAdded += new AddSignatureEventHandler(this.PdfViewer_AddSignature);
        }

        /// <summary>
        /// Read by the caller once the form has closed; the closing handler makes sure it is not
        /// null by then.
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                return this.fileSignResult;
            }
        }
        #region " PdfViewer "

        private void PdfViewer_FileLoaded(object sender, EventArgs e)
        {
            // Zooms in one step each time the viewer reports a loaded file, which includes the
            // reloads after each signature or undo.
            this.pdfVieweCmnt.ZoomIn();
        }

        private void PdfViewer_AddSignature(
          object sender,
          AddSignatureEventArgs e)
        {
            this.ShowWindow4Signature(e.PageIndex, e.Llx, e.Lly, e.Width, e.Height, e.Rotation);
        }

        #endregion

        private void Form1_Shown(object sender, EventArgs e)
        {
            try
            {
                // Local file: it is opened synchronously and recorded as filenames[0]; the return
                // skips downloadFile.
                if (!this.isOnline)
                {
                    try
                    {
                        // Added before the PDF check, so a failed open still leaves one entry, but
                        // the form closes anyway.
                        filenames.Add(fileName);
                        sname = Path.GetFileName(this.fileName);
                        this.Text = $"{SupportHelpers.SettingTwo} - {this.sname}";
                        if (!PdfSigner.IsPDF(this.fileName)) throw new Exception("File cần ký không phải là tập tin dạng PDF");
                        this.pdfVieweCmnt.OpenFile(this.fileName, true);
                        return;
                    }
                    catch (Exception ex)
                    {
                        this.fileSignResult = new FileSignResult()
                        {
                            FileName = this.fileName,
                            FileServer = "",
                            Message = "Không thể mở tập tin cần ký",
                            Status = -10
                        };
                        DialogResult dialogResult = MessageBox.Show("Không thể mở tập tin cần ký", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        SupportHelpers.LogException(new Exception("Không thể mở tập tin cần ký", ex), true);
                        this.Close();
                        return;
                    }
                }
                // Online file: the download runs on the worker and CompletedFileOpenProcess opens
                // the result later, so this returns before anything is shown.
                downloadFile();
            }
            catch (Exception ex)
            {
                // Reached only by failures while starting the download; errors inside the worker
                // come back through CompletedFileOpenProcess instead.
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không thể tải tập tin cần ký",
                    Status = -10
                };
                MessageBox.Show("Không thể tải tập tin cần ký", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SupportHelpers.LogException(new Exception("Không thể tải tập tin cần ký", ex), true);
                this.Close();
            }
        }
        /// <summary>
        /// Download file tu server ve thu muc tam local
        /// </summary>
        private void downloadFile()
        {

            this.Cursor = Cursors.WaitCursor;

            if (this.worker.IsBusy)
            {
                this.worker.CancelAsync();
                while (this.worker.CancellationPending)
                    Thread.Sleep(150);
            }
            this.tsbarMessage.Text = "Đang tải dữ liệu.....";
            // Handlers are attached for this run and removed in CompletedFileOpenProcess, so the
            // signing run can reuse the worker without the download handlers firing again.
            this.worker.DoWork += new DoWorkEventHandler(this.MyFileOpenProcess);
            this.worker.ProgressChanged += new ProgressChangedEventHandler(this.FileOpenProgressChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedFileOpenProcess);
            this.worker.RunWorkerAsync();
        }

        private void MyFileOpenProcess(object sender, DoWorkEventArgs e)
        {
            try
            {
                new VELTARA.Config.CryptoConfig();

                this.worker.ReportProgress(11);

                CookieCollection cookie_array = new CookieCollection();
                // The session string is handed to CookieParser as a cookie header; when it is
                // empty, the collection stays empty.
                if (!string.IsNullOrEmpty(this.sessionID))
                    CookieParser.TryParseCookieHeader(this.sessionID, out cookie_array);

                // GetTempFileName creates the file immediately, so it is listed for removal before
                // the download has a chance to fail.
                string str2 = Path.GetTempFileName();
                this.filenameRemoves.Add(str2);
                string result = null;
                // The token takes precedence: a non-empty jwtToken selects the token download and
                // the cookies are ignored.
                if (!string.IsNullOrEmpty(this.jwtToken))
                {
                    result = UploadClient.DownloadWithToken(this.fileName, str2, this.jwtToken);
                }
                else
                {
                    result = UploadClient.DownloadToFile(this.fileName, str2, cookie_array, "");
                }
                // A null or empty return falls back to the last segment of fileName; for example,
                // a fileName ending in /docs/a.pdf gives a.pdf.
                if (string.IsNullOrEmpty(result))
                {
                    sname = Path.GetFileName(this.fileName);
                }
                else
                {
                    sname = result;
                }
                // Added only after a successful download, so after a failure filenames stays empty
                // and the completion handler closes before it reads filenames[0].
                this.filenames.Add(str2);
                e.Result = null;
                this.worker.ReportProgress(15);
            }
            catch (Exception ex)
            {
                // Errors are handed back through e.Result rather than rethrown, so the completion
                // handler finds them in e.Result, which it checks before e.Error.
                this.worker.ReportProgress(0, (object)ex);
                e.Result = (object)ex;
            }
        }

        private void FileOpenProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Each report advances the bar by one step, whatever its percentage.
            this.tspbar.PerformStep();
            // The message changes only for percentages from 70 to 85 inclusive.
            if (e.ProgressPercentage < 70 || e.ProgressPercentage > 85)
                return;
            this.tsbarMessage.Text = "Đang hiển thị tài liệu....";
        }

        private void CompletedFileOpenProcess(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. The worker is cleaned up first, so it is ready for reuse
            // whichever branch below is taken.
            this.Cursor = Cursors.Default;
            this.tspbar.Value = this.tspbar.Maximum;
            this.worker.DoWork -= new DoWorkEventHandler(this.MyFileOpenProcess);
            this.worker.ProgressChanged -= new ProgressChangedEventHandler(this.FileOpenProgressChanged);
            this.worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.CompletedFileOpenProcess);
            this.tsbarMessage.Text = "Hoàn tất";

            // An exception stored by MyFileOpenProcess arrives here as a non-null e.Result, and
            // the form closes with -10.
            if (e.Result != null)
            {
                try
                {
                    Exception result = e.Result as Exception;
                    SupportHelpers.LogException(new Exception("Không thể mở tập tin cần ký từ cổng văn bản", result), true);
                    this.fileSignResult = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Không thể mở tập tin cần ký từ cổng văn bản",
                        Status = -10
                    };
                    DialogResult dialogResult = MessageBox.Show("Không thể mở tập tin cần ký từ cổng văn bản", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                    this.fileSignResult = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Không thể mở tập tin cần ký từ cổng văn bản",
                        Status = -10
                    };
                    DialogResult dialogResult = MessageBox.Show("Không thể mở tập tin cần ký từ cổng văn bản", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                this.Close();
                return;
            }
            // The Cancelled and Error branches set DialogResult.Abort instead of calling Close;
            // when the form was shown with ShowDialog, that also closes it.
            if (e.Cancelled)
            {
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Người dùng hủy yêu cầu ký số",
                    Status = -5
                };
                this.tsbarMessage.Text = "Người dùng hủy yêu cầu ký số";
                DialogResult dialogResult = MessageBox.Show("Người dùng hủy yêu cầu ký số", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            if (e.Error != null)
            {
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Ký số thất bại",
                    Status = -1
                };
                this.tsbarMessage.Text = "Ký số thất bại";
                MessageBox.Show("Ký số thất bại", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SupportHelpers.LogException(new Exception("Người dùng hủy yêu cầu ký số", e.Error), true);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            try
            {
                // filenames[0] is the downloaded temp file here; it must pass the PDF check before
                // it is shown.
                if (!PdfSigner.IsPDF(this.filenames[0])) throw new Exception("File cần ký không phải là tập tin dạng PDF");
                this.pdfVieweCmnt.OpenFile(this.filenames[0], true);
                this.Text = $"{SupportHelpers.SettingTwo} - {this.sname}";
            }
            catch (Exception ex)
            {
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không thể hiển thị tập tin cần ký",
                    Status = -10
                };
                DialogResult dialogResult = MessageBox.Show("Không thể hiển thị tập tin cần ký", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SupportHelpers.LogException(new Exception("Không thể hiển thị tập tin cần ký", ex), true);
                this.Close();
            }
        }
        /// <summary>
        /// Hiển thị cửa sổ thêm chữ ký tại vị trí đã chọn
        /// </summary>
        /// <param name="pagenumber"></param>
        /// <param name="llx"></param>
        /// <param name="lly"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="rotation"></param>
        private void ShowWindow4Signature(
          int pagenumber,
          int llx,
          int lly,
          int width,
          int height,
          int rotation)
        {
            // The dialog always signs the newest version, so signatures stack: a second signature
            // is placed on the output of the first.
            CertificateSignForm3 viewVisibleComment = new CertificateSignForm3(this.filenames[this.filenames.Count - 1], pagenumber, llx, lly, width, height, rotation);
            
            if (viewVisibleComment.ShowDialog(this) == DialogResult.OK)
            {
                // The viewer switches to the signed output and goes back to the page that was
                // signed.
                this.pdfVieweCmnt.OpenFile(viewVisibleComment.TempOutputPath, true);
                this.pdfVieweCmnt.GotoPage(pagenumber);
                // The output becomes the new top of the stack and is also listed for deletion on
                // close.
                this.filenames.Add(viewVisibleComment.TempOutputPath);
                this.filenameRemoves.Add(viewVisibleComment.TempOutputPath);
                // Clears any earlier -3; until an upload succeeds, closing the form now yields
                // -99.
                this.fileSignResult = null;
                this.btnSigned.Enabled = true;
            }
            else
            {
                // A declined or failed dialog records -3, but keeps the
                // versions already stacked.
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = viewVisibleComment.StatusMessage,
                    Status = -3
                };
            }
            // Disposed only after TempOutputPath has been read.
            viewVisibleComment.Dispose();
        }
        /// <summary>
        /// Xử lý chữ ký
        /// </summary>
        private void SignTextCommentProcessHandler()
        {
            // Starts the upload on the same worker the download used; the sign button is disabled
            // until the completion handler has run.
            this.Cursor = Cursors.WaitCursor;

            if (this.worker.IsBusy)
            {
                this.worker.CancelAsync();
                while (this.worker.CancellationPending)
                    Thread.Sleep(150);
            }
            this.tsbarMessage.Text = "Đang ký số";
            this.tspbar.Value = this.tspbar.Minimum;
            this.btnSigned.Enabled = false;
            // Attached here and detached in CompletedCommentProcess, in the same way as in
            // downloadFile.
            this.worker.DoWork += new DoWorkEventHandler(this.MyTextCommentProcess);
            this.worker.ProgressChanged += new ProgressChangedEventHandler(this.ProcessChanged);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CompletedCommentProcess);
            this.worker.RunWorkerAsync();
        }

        private void CompletedCommentProcess(
          object sender,
          RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            // The sign button is left disabled on every outcome; only an accepted signature
            // dialog, or an undo that leaves more than one version, enables it again.
            this.btnSigned.Enabled = false;
            this.tspbar.Value = this.tspbar.Maximum;
            this.worker.DoWork -= new DoWorkEventHandler(this.MyTextCommentProcess);
            this.worker.ProgressChanged -= new ProgressChangedEventHandler(this.ProcessChanged);
            this.worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.CompletedCommentProcess);
            // Upload failures stored by MyTextCommentProcess land here; they overwrite the result
            // with -1 and close the form.
            if (e.Result != null)
            {
                try
                {
                    this.fileSignResult = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Văn bản đã ký có vấn đề",
                        Status = -1
                    };
                    DialogResult dialogResult = MessageBox.Show("Không thể mở tập tin cần ký từ cổng văn bản", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Exception result = e.Result as Exception;
                    SupportHelpers.LogException(new Exception("Không thể mở tập tin cần ký từ CloudCA", result), true);
                }
                catch (Exception ex)
                {
                    this.fileSignResult = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Văn bản đã ký có vấn đề",
                        Status = -10
                    };
                    DialogResult dialogResult = MessageBox.Show("Văn bản đã ký có vấn đề", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    SupportHelpers.LogException(new Exception("Văn bản đã ký có vấn đề", ex), true);
                }
                this.Close();
            }
            else if (e.Cancelled)
            {
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Người dùng hủy yêu cầu ký số",
                    Status = -5
                };
                this.tsbarMessage.Text = "Người dùng hủy yêu cầu ký số";
                DialogResult dialogResult = MessageBox.Show("Người dùng hủy yêu cầu ký số", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SupportHelpers.LogException(new Exception("Người dùng hủy yêu cầu ký số"), true);
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Error != null)
            {
                this.fileSignResult = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Ký số thất bại",
                    Status = -1
                };
                this.tsbarMessage.Text = "Ký số thất bại";
                DialogResult dialogResult = MessageBox.Show("Ký số thất bại", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SupportHelpers.LogException(new Exception("Ký số thất bại", e.Error), true);
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                // On success the worker has already set fileSignResult to 0 with the server path,
                // so only the dialog result is set here.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void ProcessChanged(object sender, ProgressChangedEventArgs e)
        {
            this.tspbar.PerformStep();
        }

        /// <summary>
        /// Runs on the worker thread. Sends the top version of the stack as a multipart upload,
        /// with metaData as form fields, under the original fileName rather than the temp path.
        /// </summary>
        private void MyTextCommentProcess(object sender, DoWorkEventArgs e)
        {
            string result = null;
            try
            {
                this.worker.ReportProgress(10);
                NameValueCollection parameters = new NameValueCollection();
                // Null metaData sends no extra fields; a repeated key has its values appended by
                // NameValueCollection.
                if (this.metaData != null)
                {
                    foreach (var s in metaData)
                    {
                        parameters.Add(s.Key, s.Value);
                    }
                }
                if (!string.IsNullOrEmpty(this.jwtToken))
                {
                    result = UploadClient.PostMultipartFileWithToken(this.fileUploadHandler, this.filenames[this.filenames.Count - 1], fileName, "FileUpload", "01", parameters, this.jwtToken);
                }
                else
                {
                    result = UploadClient.PostMultipartFile(this.fileUploadHandler, this.filenames[this.filenames.Count - 1], fileName, "FileUpload", "01", parameters, this.sessionID);
                }

                // The response is parsed as JSON into UploadResult; a false Status turns its
                // Message into an exception, which the catch below stores in e.Result.
                UploadResult uploadResult = JsonConvert.DeserializeObject<UploadResult>(result);
                if (uploadResult.Status)
                {
                    // Written from the worker thread; the completion handler reads it only after
                    // the run has ended.
                    this.fileSignResult = new FileSignResult()
                    {
                        Status = 0,
                        Message = "",
                        FileName = this.fileName,
                        FileServer = uploadResult.FileServer
                    };
                    e.Result = null;
                    this.worker.ReportProgress(100);
                }
                else
                    throw new Exception(uploadResult.Message);
            }
            catch (Exception ex)
            {
                this.worker.ReportProgress(0, (object)ex);
                e.Result = (object)ex;
                // Logs the raw response text, which is null when the upload call itself threw.
                SupportHelpers.LogException(new Exception(result), true);
            }
        }

        private void FormSignComment_Shown(object sender, EventArgs e)
        {
            // TopMost is off while Form1_Shown runs, including any message box it shows, and is
            // turned on afterwards; for an online file the download is still running at that
            // point.
            TopMost = false;
            Form1_Shown(sender, e);
            TopMost = true;
        }

        private void DeleteTemporaryFiles()
        {
            // Deletes every listed path that still exists. Versions undone by btnPrevious_Click
            // were already deleted but are still listed, and the existence check covers that.
            foreach (var p in filenameRemoves)
            {
                if (File.Exists(p))
                    File.Delete(p);
            }
        }

        private void FormSignComment_FormClosing(
          object sender,
          FormClosingEventArgs e)
        {
            try
            {
                // Any close with no recorded outcome becomes -99, including signing without
                // uploading.
                if (this.fileSignResult == null)
                    this.fileSignResult = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Tiến trình ký bị hủy",
                        Status = -99
                    };

                // Runs after the result has been fixed, so a failed delete is only logged and does
                // not change the result.
                this.DeleteTemporaryFiles();

            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception("Xảy ra lỗi khi xóa file tạm trước khi đóng form", ex), true);
            }
        }

        /// <summary>
        /// Wired to btnViewPrev ("Quay lại"): closes the form without uploading.
        /// </summary>
        private void btnDestroy_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Wired to btnSigned. Uploads only when at least one signature has been added, meaning the
        /// stack holds more than the opened file.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (this.filenames.Count > 1)
            {
                this.btnSigned.Enabled = true;
                this.SignTextCommentProcessHandler();
            }
            else
                this.btnSigned.Enabled = false;
        }

        /// <summary>
        /// Wired to btnViewNext ("Bỏ qua"): undoes the last signature by reopening the previous
        /// version and deleting the top file. It is ignored while the worker runs, so an upload in
        /// progress keeps its file.
        /// </summary>
        private void btnPrevious_Click(object sender, EventArgs e)
        {
            if (this.worker.IsBusy)
                return;
            if (this.filenames.Count > 1)
            {
                // Example: with the stack [original, sig1, sig2], this shows sig1, deletes sig2
                // and leaves two entries with the sign button enabled; with only [original],
                // nothing changes and the button stays disabled.
                this.pdfVieweCmnt.OpenFile(this.filenames[this.filenames.Count - 2], true);
                string path = this.filenames[this.filenames.Count - 1];
                if (File.Exists(path))
                    File.Delete(path);
                this.filenames.RemoveAt(this.filenames.Count - 1);
            }
            if (this.filenames.Count > 1)
                this.btnSigned.Enabled = true;
            else
                this.btnSigned.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Button wiring: btnViewPrev closes the form, btnViewNext undoes the last
        /// signature, and btnSigned uploads.
        /// </summary>
        private void InitializeComponent()
        {
            this.pdfVieweCmnt = new PdfViewer4Cmnt();
            strStatus = new System.Windows.Forms.StatusStrip();
            tspbar = new System.Windows.Forms.ToolStripProgressBar();
            tsbarMessage = new System.Windows.Forms.ToolStripStatusLabel();
            panel1 = new System.Windows.Forms.Panel();
            btnViewPrev = new System.Windows.Forms.Button();
            btnViewNext = new System.Windows.Forms.Button();
            btnSigned = new System.Windows.Forms.Button();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSignComment));
            strStatus.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pdfVieweCmnt
            // 
            this.pdfVieweCmnt.AdditionalCerts = null;
            this.pdfVieweCmnt.AdditionalCRLs = null;
            this.pdfVieweCmnt.AllowedOnlineChecking = false;
            this.pdfVieweCmnt.BackColor = System.Drawing.SystemColors.Control;
            this.pdfVieweCmnt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfVieweCmnt.Location = new System.Drawing.Point(0, 24);
            this.pdfVieweCmnt.MaxZoomFactor = 3F;
            this.pdfVieweCmnt.MinimumSize = new System.Drawing.Size(20, 20);
            this.pdfVieweCmnt.MinZoomFactor = 0.1F;
            this.pdfVieweCmnt.Name = "pdfVieweCmnt";
            this.pdfVieweCmnt.PageMargin = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this.pdfVieweCmnt.Rotation = VGCA.PdfViewer.ImageRotation.None;
            this.pdfVieweCmnt.Size = new System.Drawing.Size(866, 507);
            this.pdfVieweCmnt.TabIndex = 3;
            this.pdfVieweCmnt.ZoomStep = 0.5F;
            // 
            // strStatus
            // 
            this.strStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspbar,
            this.tsbarMessage});
            this.strStatus.Location = new System.Drawing.Point(0, 531);
            this.strStatus.Name = "statusStrip1";
            this.strStatus.Size = new System.Drawing.Size(866, 25);
            this.strStatus.TabIndex = 10;
            this.strStatus.Text = "statusStrip1";
            // 
            // tspbar
            // 
            this.tspbar.Name = "tspbar";
            this.tspbar.Size = new System.Drawing.Size(200, 19);
            // 
            // tsbarMessage
            // 
            this.tsbarMessage.Name = "tsbarMessage";
            this.tsbarMessage.Size = new System.Drawing.Size(0, 20);
            this.tsbarMessage.Text = "VGCA";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.btnViewPrev);
            this.panel1.Controls.Add(this.btnViewNext);
            this.panel1.Controls.Add(this.btnSigned);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(866, 24);
            this.panel1.TabIndex = 11;
            // 
            // btnViewPrev
            // 
            this.btnViewPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewPrev.Location = new System.Drawing.Point(611, 2);
            this.btnViewPrev.Name = "btnViewPrev";
            this.btnViewPrev.Size = new System.Drawing.Size(119, 19);
            this.btnViewPrev.TabIndex = 2;
            this.btnViewPrev.Text = "Quay lại";
            this.btnViewPrev.UseVisualStyleBackColor = true;
            this.btnViewPrev.Click += new System.EventHandler(this.btnDestroy_Click);
            // 
            // btnViewNext
            // 
            this.btnViewNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewNext.Location = new System.Drawing.Point(736, 2);
            this.btnViewNext.Name = "btnViewNext";
            this.btnViewNext.Size = new System.Drawing.Size(119, 19);
            this.btnViewNext.TabIndex = 1;
            this.btnViewNext.Text = "Bỏ qua";
            this.btnViewNext.UseVisualStyleBackColor = true;
            this.btnViewNext.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnSigned
            // 
            this.btnSigned.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSigned.Enabled = false;
            this.btnSigned.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.btnSigned.Location = new System.Drawing.Point(486, 2);
            this.btnSigned.Name = "btnSigned";
            this.btnSigned.Size = new System.Drawing.Size(119, 19);
            this.btnSigned.TabIndex = 0;
            this.btnSigned.Text = "Ký số";
            this.btnSigned.UseVisualStyleBackColor = true;
            this.btnSigned.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // FormSignComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(866, 556);
            this.Controls.Add(this.pdfVieweCmnt);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.strStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormSignComment";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ký số";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSignComment_FormClosing);
            this.Shown += new System.EventHandler(this.FormSignComment_Shown);
            strStatus.ResumeLayout(false);
            strStatus.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
