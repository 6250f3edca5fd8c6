/*
 * A WinForms dialog that shows a PDF, lets the user place digital signatures on it one at a time,
 * and uploads the final signed copy, recording the outcome in SignResult. When the form is shown
 * it opens a local file directly or, for an online file, downloads it to a temp file on a
 * background worker. Each signature placed in the viewer opens a signing dialog on the newest
 * version, and that dialog's output becomes the next entry in a version history that Undo can step
 * back through. Pressing the sign button uploads the newest version on the same worker, which is
 * rewired with a different trio of handlers for each job. Result statuses set here: 0 upload
 * success; 1 open, signing or signature-dialog failure; 2 download failure, download cancel or
 * upload error; 3 and 4 upload cancelled or faulted; 5 closed with no outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

using PdfSigning;
using VELTARA.Config;
using VGCA.PdfViewer;
using ObsaNor.Services;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// Form cho ký số 
    /// </summary>
    public class FormComment : Form
    {
        /// <summary>
        /// Caption the constructor puts on the sign button, replacing the designer's text.
        /// </summary>
        private const string BTN_SIGN_NAME = "KÝ SỐ";
        private const string BTN_FINISH_NAME = "HOÀN THÀNH";
        #region Private field

        /// <summary>
        /// Supplies the viewer's certificate-checking options in the constructor.
        /// </summary>
        private CryptoConfig m_CryptoConfig;

        /// <summary>
        /// One worker serves both the download and the upload, one job at a time; each job attaches
        /// its own handlers before starting and detaches them on completion.
        /// </summary>
        private BackgroundWorker m_BackGroundWorker = new BackgroundWorker();

        /// <summary>
        /// Version history of the document: index 0 is the original (local path or downloaded temp
        /// file) and the last entry is what the viewer shows and what gets signed next or uploaded.
        /// Undo never removes index 0.
        /// </summary>
        private List<string> m_ListHandled = new List<string>();

        /// <summary>
        /// Files created by this form that FormClosingEvent deletes: the download target and every
        /// signed output. The local original of an offline file is never added here.
        /// </summary>
        private List<string> m_ListTempFiles = new List<string>();

        /// <summary>
        /// False means m_FileName is a local path opened directly; true (the constructor default)
        /// means it is fetched with UploadClient first.
        /// </summary>
        private bool m_isOnlineFile = false;
        private string _fileUploadHandler;
        /// <summary>
        /// Used as a cookie header for the download and passed as-is to the session-based upload.
        /// </summary>
        private string _sessionID;
        /// <summary>
        /// When non-empty, both download and upload use the token-based UploadClient calls instead
        /// of the session ones.
        /// </summary>
        private string m_jwttoken;
        /// <summary>
        /// Source of the document; it is also the FileName of every result this form records.
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// Extra form fields sent with the upload; may be null, in which case none are sent.
        /// </summary>
        private List<KeyValue> m_MetaData = new List<KeyValue>();
        /// <summary>
        /// Name shown in the caption: the local file name, or the name the server reported for a
        /// download.
        /// </summary>
        private string m_OriginalFileName;

        /// <summary>
        /// Null means no outcome yet; FormClosingEvent turns a null into status 5, so the property
        /// is set once the form has closed.
        /// </summary>
        private FileSignResult m_SignResult;
        #endregion

        #region Components
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip ssrMain;
        private System.Windows.Forms.ToolStripStatusLabel tslMessage;
        private System.Windows.Forms.ToolStripProgressBar pbrMeter;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnUndo;
        private System.Windows.Forms.Button btnSign;
        /// <summary>
        /// Viewer that raises FileLoaded and SignatureAdded, both wired in the constructor.
        /// </summary>
        private PdfViewer4Cmnt pdfViewer;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileName"></param>
        public FormComment(string fileUploadHandler, string fileName, string sessionID = "", string jwttoken = "", List<KeyValue> metaData = null, bool isOnlineFile = true)
        {
            // Must run first, since the lines below configure controls it creates.
            this.InitializeComponent();
            UploadClient.EnableCertificateValidation();

            this.Tag = SettingsKey.FORM_CAPTION;
            this.btnSign.Text = FormComment.BTN_SIGN_NAME;
            this.btnSign.Enabled = false;

            //Khởi tạo cấu hình cho form
            m_CryptoConfig = new CryptoConfig();

            // The viewer's revocation and online-checking options are copied from config before
            // any file is opened in it.
            pdfViewer.AllowedOnlineChecking = m_CryptoConfig.AllowedOnlineCheckingCert;
            pdfViewer.AdditionalCRLs = m_CryptoConfig.AdditionalCrls;
            pdfViewer.AllowedOCSPeChecking = m_CryptoConfig.AllowedOCSPForCheckingSigningCert;

            // Progress reporting must be enabled or the ReportProgress calls in both DoWork
            // handlers would throw.
            m_BackGroundWorker.WorkerReportsProgress = true;
            m_BackGroundWorker.WorkerSupportsCancellation = true;

            // The constructor only stores these; nothing is opened until the Shown event calls
            // Verify.
            this._fileUploadHandler = fileUploadHandler;
            this._sessionID = sessionID;
            this.m_jwttoken = jwttoken;
            this.m_FileName = fileName;
            this.m_MetaData = metaData;
            this.m_isOnlineFile = isOnlineFile;
            // A signature placed in the viewer starts the signing dialog through
            // AddSignatureEventHandler.
            this.pdfViewer.FileLoaded += this.FileLoaded;
            this.pdfViewer.SignatureAdded += this.AddSignatureEventHandler;
        }
        #endregion

        #region Public function
        /// <summary>
        /// Kết quả sau khi kiểm tra và ký hàng loạt
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                // Read by the caller after the form closes.
                return this.m_SignResult;
            }
        }
        #endregion

        #region Private function
        private void FileLoaded(object sender, EventArgs e)
        {
            // Runs on each load the viewer reports, including reloads after signing or undo.
            this.pdfViewer.ZoomIn();
        }

        private void AddSignatureEventHandler(object sender, AddSignatureEventArgs e)
        {
            // Forwards the page and the placement rectangle chosen in the viewer unchanged.
            this.ShowAddSignForm(e.PageIndex, e.Llx, e.Lly, e.Width, e.Height, e.Rotation);
        }

        /// <summary>
        /// Hàm xử lý kiểm tra chữ ký
        /// </summary>
        private void Verify()
        {
            // The outer catch covers the online path, where ReportProcess can throw while starting
            // the worker; it records status 2 and closes.
            try
            {
                if (!m_isOnlineFile)
                {
                    try
                    {
                        // The local original becomes history[0]; it is not put in m_ListTempFiles,
                        // so closing leaves it on disk.
                        this.m_ListHandled.Add(this.m_FileName);
                        //show file
                        this.m_OriginalFileName = Path.GetFileName(this.m_FileName);
                        this.Text = string.Format(Share.FormCaption.VerifyForm, SupportHelpers.SettingTwo, m_OriginalFileName);

                        // Rejects a non-PDF before the viewer tries to open it; the throw lands in
                        // the inner catch.
                        if (!VGCACrypto.PdfSigner.IsPDF(this.m_FileName))
                        {
                            throw new Exception(Share.Message.VERIFY_FILE_SIGN_NOT_PDF);
                        }

                        this.pdfViewer.OpenFile(this.m_FileName, false);
                    }
                    catch (Exception ex)
                    {
                        // Status 1 here means the local file could not be opened; the form closes
                        // straight away with that result.
                        this.m_SignResult = new FileSignResult
                        {
                            FileName = this.m_FileName,
                            FileServer = "",
                            Message = Share.Message.OPEN_FILE_ERROR,
                            Status = 1
                        };
                        MessageBox.Show(
                            Share.Message.OPEN_FILE_ERROR,
                            SupportHelpers.SettingTwo,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        SupportHelpers.LogException(new Exception(Share.Message.OPEN_FILE_ERROR_MESSAGE, ex), true);
                        this.Close();
                        return;
                    }
                }
                else
                {
                    // Online files are downloaded in the background; the viewer is filled in
                    // SignRunWorkerComplete.
                    this.ReportProcess();
                }
            }
            catch (Exception ex)
            {
                this.m_SignResult = new FileSignResult
                {
                    FileName = this.m_FileName,
                    FileServer = "",
                    Message = Share.Message.FILE_UPLOAD_ERROR,
                    Status = 2
                };
                DialogResult rtlMessage = MessageBox.Show(
                    Share.Message.FILE_UPLOAD_ERROR,
                    SupportHelpers.SettingTwo,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                SupportHelpers.LogException(new Exception(Share.Message.FILE_UPLOAD_ERROR_MESSAGE, ex), true);
                this.Close();
            }
        }

        /// <summary>
        /// Hàm xử lý tải file về
        /// </summary>
        private void ReportProcess()
        {
            //Hiển thị thông tin trên form
            this.Cursor = Cursors.WaitCursor;

            //Hủy process đang chạy
            if (this.m_BackGroundWorker.IsBusy)
            {
                // Requests cancellation of any job still running on the shared worker before a new
                // one is attached.
                this.m_BackGroundWorker.CancelAsync();
            }

            //Đợi cho đến khi process trước kết thúc
            while (this.m_BackGroundWorker.CancellationPending)
            {
                // Blocks the UI thread in half-second sleeps while the CancellationPending flag is
                // set.
                System.Threading.Thread.Sleep(500);
            }

            //Hiển thị các thông tin trên form
            this.tslMessage.Text = Share.Message.UPLOADING_PROCESS;

            // Handlers are added per run and removed in SignRunWorkerComplete, so the later upload
            // run does not also execute the download code.
            this.m_BackGroundWorker.DoWork += new DoWorkEventHandler(this.SignDowork);
            this.m_BackGroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.SignProgressChageEvent);
            this.m_BackGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.SignRunWorkerComplete);
            this.m_BackGroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Hàm xử lý khi nhấn đánh dấu trang
        /// </summary>
        /// <param name="pageNumber"></param>
        private void ShowAddSignForm(int pageNumber, int llx, int lly, int width, int height, int rotation)
        {
            // The dialog works on the newest version, so each new signature stacks on top of the
            // ones already applied.
            CertificateSignForm3 form = new CertificateSignForm3(this.m_ListHandled[this.m_ListHandled.Count - 1],
                                                                pageNumber,
                                                                llx, lly, width, height, rotation);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // Shows the signed copy at the page where the signature was placed.
                this.pdfViewer.OpenFile(form.TempOutputPath, false);
                this.pdfViewer.GotoPage(pageNumber);
                // The signed copy becomes the newest history entry and is also queued for deletion
                // on close.
                this.m_ListHandled.Add(form.TempOutputPath);
                this.m_ListTempFiles.Add(form.TempOutputPath);

                // No outcome yet: only a successful upload records status 0.
                this.m_SignResult = null;

                // Enabled because the history now holds more than the original, which
                // SignClickEvent requires.
                this.btnSign.Enabled = true;
            }
            else
            {
                // A cancelled or failed dialog records status 1, but
                // signed versions already in the history remain.
                this.m_SignResult = new FileSignResult
                {
                    FileName = this.m_FileName,
                    FileServer = "",
                    Message = form.StatusMessage,
                    Status = 1
                };
            }
            // Disposed here because ShowDialog does not dispose the dialog; its output file stays
            // on disk.
            form.Dispose();
        }
        
        /// <summary>
        /// Hàm xử lý khi nhấn nút ký
        /// </summary>
        private void Sign()
        {
            //Hiển thị thông tin trên form
            this.Cursor = Cursors.WaitCursor;

            //Hủy process đang chạy
            if (this.m_BackGroundWorker.IsBusy)
            {
                // Same cancel-and-wait preamble as ReportProcess, since both jobs share one
                // worker.
                this.m_BackGroundWorker.CancelAsync();
            }

            //Đợi cho đến khi process trước kết thúc
            while (this.m_BackGroundWorker.CancellationPending)
            {
                System.Threading.Thread.Sleep(500);
            }

            //Hiển thị các thông tin trên form
            this.tslMessage.Text = Share.Message.SIGN_PROCESS;
            // Resets the bar; each ProgressChanged during the upload adds one step.
            this.pbrMeter.Value = this.pbrMeter.Minimum;
            // Kept disabled so the upload cannot be started twice; CheckUploadRunWorkerComplete
            // enables it again.
            this.btnSign.Enabled = false;

            // Handlers for the upload job; CheckUploadRunWorkerComplete detaches them.
            this.m_BackGroundWorker.DoWork += new DoWorkEventHandler(this.CheckUploadDoWork);
            this.m_BackGroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.CheckUploadProgressChanged);
            this.m_BackGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CheckUploadRunWorkerComplete);
            this.m_BackGroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Hàm xử lý khi tiến trình tải file kết thúc
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SignRunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread when the download job ends.
            this.Cursor = Cursors.Default;
            this.pbrMeter.Value = this.pbrMeter.Maximum;
            // Detaching with new delegate instances works because delegates compare equal when
            // target and method match.
            this.m_BackGroundWorker.DoWork -= new DoWorkEventHandler(this.SignDowork);
            this.m_BackGroundWorker.ProgressChanged -= new ProgressChangedEventHandler(this.SignProgressChageEvent);
            this.m_BackGroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.SignRunWorkerComplete);
            this.tslMessage.Text = "";

            // SignDowork puts the caught exception in Result, so a non-null Result means the
            // download failed; the form closes with status 1.
            if (e.Result != null)
            {
                try
                {
                    // Result is only ever null or the exception SignDowork caught.
                    Exception ex = e.Result as Exception;
                    SupportHelpers.LogException(new Exception(Share.Message.SIGN_PROCESS_ERROR_MESSAGE, ex), true);
                    this.m_SignResult = new FileSignResult
                    {
                        FileName = this.m_FileName,
                        FileServer = "",
                        Message = Share.Message.SIGN_PROCESS_ERROR,
                        Status = 1
                    };
                    DialogResult rtlMessage = MessageBox.Show(
                        Share.Message.SIGN_PROCESS_ERROR,
                        SupportHelpers.SettingTwo,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                    this.m_SignResult = new FileSignResult
                    {
                        FileName = this.m_FileName,
                        FileServer = "",
                        Message = Share.Message.SIGN_PROCESS_ERROR_UNKNOWN,
                        Status = 1
                    };
                    MessageBox.Show(
                        Share.Message.SIGN_PROCESS_ERROR_UNKNOWN,
                        SupportHelpers.SettingTwo,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }

                // A failed download leaves nothing to show or sign, so the form closes.
                this.Close();
            }
            else if (e.Cancelled)
            {
                // A cancelled download is recorded as status 2 and ends the dialog with Cancel.
                this.m_SignResult = new FileSignResult
                {
                    FileName = this.m_FileName,
                    FileServer = "",
                    Message = Share.Message.SIGN_PROCESS_CANCEL,
                    Status = 2
                };
                this.tslMessage.Text = Share.Message.SIGN_PROCESS_CANCEL;
                DialogResult rtlMessage = MessageBox.Show(
                    Share.Message.SIGN_PROCESS_CANCEL,
                    SupportHelpers.SettingTwo,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                // Setting DialogResult closes the form when it was opened with ShowDialog.
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                // An exception escaping the worker is recorded as status 1, yet the dialog still
                // returns OK, so callers must check SignResult.
                this.m_SignResult = new FileSignResult
                {
                    FileName = this.m_FileName,
                    FileServer = "",
                    Message = Share.Message.SIGN_PROCESS_ERROR_UNKNOWN,
                    Status = 1
                };
                this.tslMessage.Text = Share.Message.SIGN_PROCESS_ERROR;
                DialogResult rtlMessage = MessageBox.Show(
                    Share.Message.SIGN_PROCESS_ERROR_UNKNOWN,
                    SupportHelpers.SettingTwo,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                SupportHelpers.LogException(new Exception(CryptoContain.MESSAGE_ERROR, e.Error), true);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                try
                {
                    // On success history[0] is the downloaded temp file; it is checked as a PDF
                    // before it is shown.
                    if (!VGCACrypto.PdfSigner.IsPDF(this.m_ListHandled[0]))
                    {
                        throw new Exception(Share.Message.VERIFY_FILE_SIGN_NOT_PDF);
                    }

                    this.pdfViewer.OpenFile(this.m_ListHandled[0], false);
                    // m_OriginalFileName was set by SignDowork, so the caption shows the server's
                    // name when one was given.
                    this.Text = string.Format(Share.FormCaption.VerifyForm, SupportHelpers.SettingTwo, m_OriginalFileName);
                }
                catch(Exception ex)
                {
                    this.m_SignResult = new FileSignResult
                    {
                        FileName = this.m_FileName,
                        FileServer = "",
                        Message = Share.Message.OPEN_FILE_ERROR,
                        Status = 1
                    };
                    DialogResult rtlMessage = MessageBox.Show(
                        Share.Message.OPEN_FILE_ERROR,
                        SupportHelpers.SettingTwo,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                   
                    SupportHelpers.LogException(new Exception(Share.Message.OPEN_FILE_ERROR_MESSAGE, ex), true);
                    this.Close();
                }
            }
        }

        private void SignProgressChageEvent(object sender, ProgressChangedEventArgs e)
        {
            // Each report adds one step; with the bar's designer defaults (0 to 100, step 10) the
            // two reports of a good download leave it at 20, then completion sets it to Maximum.
            this.pbrMeter.PerformStep();
            // The status text changes only for percentages 25 to 50.
            if (e.ProgressPercentage >= 25 && e.ProgressPercentage <= 50)
            {
                this.tslMessage.Text = Share.Message.SIGN_MESSAGE;
            }
        }

        private void SignDowork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CryptoConfig config = new CryptoConfig();

                // Runs on the worker thread; ReportProgress passes the event to the UI thread for
                // the bar.
                m_BackGroundWorker.ReportProgress(0);

                CookieCollection cookieContainer = new CookieCollection();
                //Nếu có session thì đi tìm các cookies trước
                if (!string.IsNullOrEmpty(this._sessionID))
                {
                    // A session value is parsed as a cookie header into the collection the
                    // cookie-based download uses.
                    CookieParser.TryParseCookieHeader(this._sessionID, out cookieContainer);
                }

                // GetTempFileName creates an empty file on disk, so it is registered for deletion
                // before the download, and is cleaned up on close even if the download fails.
                string tempFileName = Path.GetTempFileName();
                m_ListTempFiles.Add(tempFileName);
                string fileDownloadNameFromServer = null;
                // A token takes priority; the cookie route is used only when no token is given.
                if (!string.IsNullOrEmpty(this.m_jwttoken))
                {
                    fileDownloadNameFromServer = UploadClient.DownloadWithToken(this.m_FileName, tempFileName, this.m_jwttoken);
                }
                else
                {
                    fileDownloadNameFromServer = UploadClient.DownloadToFile(this.m_FileName, tempFileName, cookieContainer, "");
                }

                // Falls back to the last segment of m_FileName when the server gives no file name.
                if (string.IsNullOrEmpty(fileDownloadNameFromServer))
                {
                    this.m_OriginalFileName = Path.GetFileName(this.m_FileName);//Gọn tên file đang mở
                }
                else
                {
                    this.m_OriginalFileName = fileDownloadNameFromServer;//Lấy tên file đã decode
                }
                // Added only after a successful download, so history[0] exists only when the file
                // arrived.
                m_ListHandled.Add(tempFileName);

                // A null Result is how SignRunWorkerComplete tells success from failure.
                e.Result = null;
                m_BackGroundWorker.ReportProgress(0);
            }
            catch (Exception ex)
            {
                // The exception rides along as progress user state, but SignProgressChageEvent
                // does not read it.
                this.m_BackGroundWorker.ReportProgress(0, ex);
                e.Result = ex;
            }
        }

        private void CheckUploadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Moves the bar one step per report; CheckUploadDoWork reports at start and on success
            // or failure.
            this.pbrMeter.PerformStep();
        }

        /// <summary>
        /// Hàm xử lý khi tiến trình upload kết thúc
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckUploadRunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enabled here for every outcome; on success the dialog closes anyway.
            this.Cursor = Cursors.Default;
            this.btnSign.Enabled = true;
            this.pbrMeter.Value = this.pbrMeter.Maximum;
            // Detached so a later job on the shared worker does not run the upload code again.
            this.m_BackGroundWorker.DoWork -= new DoWorkEventHandler(this.CheckUploadDoWork);
            this.m_BackGroundWorker.ProgressChanged -= new ProgressChangedEventHandler(this.CheckUploadProgressChanged);
            this.m_BackGroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.CheckUploadRunWorkerComplete);

            // A non-null Result is the exception CheckUploadDoWork caught, covering both network
            // errors and a server reply with Status false; recorded as status 2 and the form
            // closes.
            if (e.Result != null)
            {
                try
                {
                    Exception ex = e.Result as Exception;
                    this.m_SignResult = new FileSignResult
                    {
                        FileName = this.m_FileName,
                        FileServer = "",
                        Message = Share.Message.FILE_UPLOAD_ERROR,
                        Status = 2
                    };
                    DialogResult rtlMessage = MessageBox.Show(
                        Share.Message.FILE_UPLOAD_ERROR,
                        SupportHelpers.SettingTwo,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    SupportHelpers.LogException(new Exception(Share.Message.UPLOAD_PROCESS_ERROR_MESSAGE, ex), true);
                }
                catch (Exception ex)
                {
                    this.m_SignResult = new FileSignResult
                    {
                        FileName = this.m_FileName,
                        FileServer = "",
                        Message = Share.Message.FILE_UPLOAD_ERROR,
                        Status = 2
                    };
                    MessageBox.Show(
                        Share.Message.FILE_UPLOAD_ERROR,
                        SupportHelpers.SettingTwo,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    SupportHelpers.LogException(new Exception(Share.Message.UPLOAD_PROCESS_ERROR_MESSAGE, ex), true);
                }
                this.Close();
            }
            else if (e.Cancelled)
            {
                // Recorded as status 3 and the dialog ends with Cancel.
                this.m_SignResult = new FileSignResult
                {
                    FileName = this.m_FileName,
                    FileServer = "",
                    Message = Share.Message.FILE_UPLOAD_ERROR,
                    Status = 3
                };
                this.tslMessage.Text = Share.Message.FILE_UPLOAD_ERROR;
                DialogResult rtlMessage = MessageBox.Show(
                    Share.Message.FILE_UPLOAD_ERROR,
                    SupportHelpers.SettingTwo,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                SupportHelpers.LogException(new Exception(Share.Message.FILE_UPLOAD_ERROR), true);
                this.DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                // An exception escaping the worker is recorded as status 4, though the dialog
                // returns OK.
                this.m_SignResult = new FileSignResult
                {
                    FileName = this.m_FileName,
                    FileServer = "",
                    Message = Share.Message.FILE_UPLOAD_ERROR,
                    Status = 4
                };
                this.tslMessage.Text = Share.Message.FILE_UPLOAD_ERROR;
                DialogResult rtlMessage = MessageBox.Show(
                    Share.Message.FILE_UPLOAD_ERROR,
                    SupportHelpers.SettingTwo,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                SupportHelpers.LogException(new Exception(CryptoContain.MESSAGE_ERROR, e.Error), true);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                // Success: CheckUploadDoWork has already stored the status 0 result carrying the
                // server's FileServer value.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Hàm xử lý khi tiến trình upload xử lý file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckUploadDoWork(object sender, DoWorkEventArgs e)
        {
            // Declared outside the try so the catch can log whatever the server returned, which
            // stays null when the post itself threw.
            string strResult = null;
            try
            {
                this.m_BackGroundWorker.ReportProgress(0);

                NameValueCollection properties = new NameValueCollection();
                // NameValueCollection.Add keeps every value, so duplicate keys in the metadata are
                // sent together under one key rather than overwritten.
                if (this.m_MetaData != null)
                {
                    foreach (KeyValue keyValue in m_MetaData)
                    {
                        properties.Add(keyValue.Key, keyValue.Value);
                    }
                }

                if (!string.IsNullOrEmpty(this.m_jwttoken))
                {
                    // Uploads the newest history entry, the fully signed version, passing
                    // m_FileName with it.
                    strResult = UploadClient.PostMultipartFileWithToken(this._fileUploadHandler, this.m_ListHandled[this.m_ListHandled.Count - 1], this.m_FileName, "", "", properties, this.m_jwttoken);
                }
                else
                {
                    strResult = UploadClient.PostMultipartFile(this._fileUploadHandler, this.m_ListHandled[this.m_ListHandled.Count - 1], this.m_FileName, "", "", properties, this._sessionID);
                }

                // Any failure here, such as an unparsable or empty reply, is handled by the catch
                // below like a rejected upload.
                UploadResult res = Newtonsoft.Json.JsonConvert.DeserializeObject<UploadResult>(strResult);
                if (res.Status == true)
                {
                    // Written from the worker thread; the completion handler reads it later on the
                    // UI thread.
                    this.m_SignResult = new FileSignResult
                    {
                        Status = 0,
                        Message = "",
                        FileName = this.m_FileName,
                        FileServer = res.FileServer,
                    };
                    e.Result = null;
                    this.m_BackGroundWorker.ReportProgress(0);
                }
                else
                {
                    // A rejection from the server becomes an exception carrying its message, so it
                    // follows the same path as a network error.
                    throw new Exception(res.Message);
                }
            }
            catch (Exception ex)
            {
                // e.Result holding the exception is what CheckUploadRunWorkerComplete checks
                // first.
                this.m_BackGroundWorker.ReportProgress(0, ex);
                e.Result = ex;

                // The raw reply is logged with false as the second argument, unlike the other log
                // calls in this form.
                SupportHelpers.LogException(new Exception(strResult), false);
            }
        }

        /// <summary>
        /// Hàm xử lý sự kiện load form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLoadEvent(object sender, EventArgs e)
        {
            // Keeps the form on top while the first file is opened or the download starts, then
            // releases it.
            this.TopMost = true;
            this.Verify();
            this.TopMost = false;
        }

        /// <summary>
        /// Hàm xóa các file tạm
        /// </summary>
        private void DeleteTempFile()
        {
            // Missing files are skipped; an exception on one file ends the loop and is logged by
            // FormClosingEvent.
            foreach (string fileName in this.m_ListTempFiles)
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }

        /// <summary>
        /// Hàm xử lý khi Form close
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormClosingEvent(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Any close path that recorded nothing (the close button, the window's close box)
                // ends up as status 5.
                if (this.m_SignResult == null)
                {
                    this.m_SignResult = new FileSignResult
                    {
                        FileName = this.m_FileName,
                        FileServer = "",
                        Message = "Huỷ bỏ ký số.",
                        Status = 5
                    };
                }
                // Runs on every close, so signed copies and the download target are removed once
                // the result is recorded.
                this.DeleteTempFile();
            }
            catch (Exception ex)
            {
                // A failure while deleting is logged and does not stop the close.
                SupportHelpers.LogException(new Exception(CryptoContain.LOG_EVENT_CLEAR_TEMP_FAIL, ex), true);
            }
        }

        /// <summary>
        /// Hàm xử lý khi click vào nút đóng
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseClickEvent(object sender, EventArgs e)
        {
            // Goes through FormClosingEvent, which records status 5 if no outcome exists yet.
            this.Close();
        }

        /// <summary>
        /// Hàm xử lý khi click vào nút ký
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SignClickEvent(object sender, EventArgs e)
        {
            // More than one history entry means at least one signature was applied on top of the
            // original.
            if (this.m_ListHandled.Count > 1)
            {
                this.btnSign.Enabled = false;
                this.Sign();
            }
            else
            {
                this.btnSign.Enabled = false;
            }
        }

        /// <summary>
        /// Hàm xử lý khi click vào nút undo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UndoClickEvent(object sender, EventArgs e)
        {
            // Ignored while a job runs, because the worker may be reading the history.
            if (this.m_BackGroundWorker.IsBusy)
            {
                return;
            }
            // Example: history [original, signed1, signed2] shows signed1, deletes signed2 from
            // disk and drops it, leaving two entries.
            if (this.m_ListHandled.Count > 1)
            {
                this.pdfViewer.OpenFile(this.m_ListHandled[this.m_ListHandled.Count - 2], false);
                string deleteFile = this.m_ListHandled[this.m_ListHandled.Count - 1];
                // The removed version is deleted now; its entry stays in m_ListTempFiles, but the
                // existence check in DeleteTempFile skips it on close.
                if (File.Exists(deleteFile))
                {
                    File.Delete(deleteFile);
                }
                this.m_ListHandled.RemoveAt(this.m_ListHandled.Count - 1);
            }

            // Signing stays possible only while a signed version remains above the original.
            if (this.m_ListHandled.Count > 1)
            {
                this.btnSign.Enabled = true;
            }
            else
            {
                this.btnSign.Enabled = false;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container along with the form.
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
        /// Designer-built layout: status bar with progress meter and message, bottom panel with
        /// sign, undo and close buttons, and the viewer filling the rest; it also wires FormClosing
        /// and Shown.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormComment));
            this.ssrMain = new System.Windows.Forms.StatusStrip();
            this.pbrMeter = new System.Windows.Forms.ToolStripProgressBar();
            this.tslMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnUndo = new System.Windows.Forms.Button();
            this.btnSign = new System.Windows.Forms.Button();
            this.pdfViewer = new VGCA.PdfViewer.PdfViewer4Cmnt();
            this.ssrMain.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // ssrMain
            // 
            this.ssrMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pbrMeter,
            this.tslMessage});
            this.ssrMain.Location = new System.Drawing.Point(0, 473);
            this.ssrMain.Name = "ssrMain";
            this.ssrMain.Size = new System.Drawing.Size(727, 22);
            this.ssrMain.TabIndex = 0;
            this.ssrMain.Text = "ssrMain";
            // 
            // pbrMeter
            // 
            this.pbrMeter.Name = "pbrMeter";
            this.pbrMeter.Size = new System.Drawing.Size(100, 16);
            // 
            // tslMessage
            // 
            this.tslMessage.Name = "tslMessage";
            this.tslMessage.Size = new System.Drawing.Size(0, 17);
            this.tslMessage.Text = "";
            // 
            // pnlBottom
            // 
            this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBottom.Controls.Add(this.btnClose);
            this.pnlBottom.Controls.Add(this.btnUndo);
            this.pnlBottom.Controls.Add(this.btnSign);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 435);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(727, 38);
            this.pnlBottom.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnClose.Location = new System.Drawing.Point(638, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 30);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Đóng";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.CloseClickEvent);
            // 
            // btnUndo
            // 
            this.btnUndo.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnUndo.Location = new System.Drawing.Point(557, 3);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(75, 30);
            this.btnUndo.TabIndex = 1;
            this.btnUndo.Text = "Quay lại";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Click += new System.EventHandler(this.UndoClickEvent);
            // 
            // btnSign
            // 
            this.btnSign.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnSign.Enabled = false;
            this.btnSign.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSign.Location = new System.Drawing.Point(476, 3);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(75, 30);
            this.btnSign.TabIndex = 0;
            this.btnSign.Text = "Chữ ký";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.SignClickEvent);
            // 
            // pdfViewer
            // 
            this.pdfViewer.AdditionalCerts = null;
            this.pdfViewer.AdditionalCRLs = null;
            this.pdfViewer.AllowedOnlineChecking = false;
            this.pdfViewer.BackColor = System.Drawing.SystemColors.Control;
            this.pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewer.Location = new System.Drawing.Point(0, 0);
            this.pdfViewer.MaxZoomFactor = 8F;
            this.pdfViewer.MinimumSize = new System.Drawing.Size(500, 500);
            this.pdfViewer.MinZoomFactor = 0.5F;
            this.pdfViewer.Name = "pdfViewer";
            this.pdfViewer.PageMargin = new System.Windows.Forms.Padding(20, 20, 20, 20);
            this.pdfViewer.Rotation = VGCA.PdfViewer.ImageRotation.Clockwise0;
            this.pdfViewer.Size = new System.Drawing.Size(727, 435);
            this.pdfViewer.TabIndex = 2;
            this.pdfViewer.ZoomStep = 0.1F;
            // 
            // FormComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(727, 495);
            this.Controls.Add(this.pdfViewer);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.ssrMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmVerify";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Xem trước";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormClosingEvent);
            this.Shown += new System.EventHandler(this.FormLoadEvent);
            this.ssrMain.ResumeLayout(false);
            this.ssrMain.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
