/*
 * Shows a PDF for review, lets the user add signatures, and uploads the final signed version to a
 * server endpoint. It opens either a local file or one downloaded in the background, depending on
 * the constructor's last flag. Each signing step writes a new file, appended to filesToReview, so
 * the newest entry is always the version shown, signed further, reverted or uploaded. One
 * BackgroundWorker serves both download and upload. Each run attaches its own handlers and
 * detaches them when it completes. Every outcome is recorded in `result` for the caller to read
 * through SignResult after the form closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using PdfSigning;
using VELTARA.Config;
using VGCA.PdfViewer;
using VGCACrypto;
using ObsaNor.Services;

namespace ObsaNor.Crypto
{
    public class FormAttestation : Form
    {
        /// <summary>
        /// Label shown on BTN_COMPLETE once at least one signature exists; a click then uploads
        /// instead of opening the certificate signing dialog.
        /// </summary>
        private const string BUTTON_SIGN_NAME = "KÝ SỐ";
        /// <summary>
        /// Initial label of BTN_COMPLETE; BTN_COMPLETE_Click compares the button text against this
        /// to choose the signing step over the upload step.
        /// </summary>
        private const string BUTTON_COMPLETE_NAME = "HOÀN THÀNH";
        private CryptoConfig config;
        private BackgroundWorker backgroundWorkerActions;
        /// <summary>
        /// Versions of the document, oldest first. Index 0 is the local input file or the
        /// downloaded temp copy, and each signing step appends its output, so the last entry is the
        /// current version.
        /// </summary>
        private List<string> filesToReview = new List<string>();
        /// <summary>
        /// Every temp or signed output path created by this form, deleted by CleanGarbage on close;
        /// the local input file is never added here.
        /// </summary>
        private List<string> garbageFiles = new List<string>();
        /// <summary>
        /// Despite its name, this is set from isOnlineFile in the constructor; when true,
        /// Form1_Load downloads the file instead of opening a local path.
        /// </summary>
        private bool ENABLE_DEBUG = false;
        private string fileUploadHandler;
        private string sessionid;
        private string jWTToken;
        private string fileName;
        /// <summary>
        /// Optional key/value pairs sent as form fields with the upload; null means none are sent.
        /// </summary>
        private List<KeyValue> metaData;
        private string showfileName;
        /// <summary>
        /// Outcome exposed through SignResult; FormClosing fills in a 400 result if no step set
        /// one.
        /// </summary>
        private FileSignResult result;
        private IContainer components = null;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lb_Message;
        private Panel panelButtons;
        private Button BTN_GotoFirstPage;
        private Button BTN_COMPLETE;
        private Button BTN_EXIT;
        private ToolStripProgressBar progress;
        private VGCA.PdfViewer.PdfViewer pdfv;
        /// <summary>
        /// The worker is created before InitializeComponent and configured for progress and
        /// cancellation. The viewer receives certificate-checking options from CryptoConfig, and
        /// its signature and date events are wired here, so signing works as soon as a file is
        /// open.
        /// </summary>
        public FormAttestation(string fileUploadHandler, string fileName, string sessionID = "", string jwtToken = "",List<KeyValue> metaData = null, bool isOnlineFile = true)
        {
            backgroundWorkerActions = new BackgroundWorker();
            InitializeComponent();
            UploadClient.EnableCertificateValidation();
            this.Tag = "vi";
            BTN_COMPLETE.Text = "HOÀN THÀNH";
            config = new CryptoConfig();
            pdfv.AllowedOnlineChecking = config.AllowedOnlineCheckingCert;
            pdfv.AllowedOCSPChecking = config.AllowedOCSPForCheckingSigningCert;
            pdfv.AdditionalCRLs = config.AdditionalCrls;
            backgroundWorkerActions.WorkerReportsProgress = true;
            backgroundWorkerActions.WorkerSupportsCancellation = true;
            this.fileUploadHandler = fileUploadHandler;
            this.sessionid = sessionID;
            this.jWTToken = jwtToken;
            this.fileName = fileName;
            this.metaData = metaData;
            // Picks the load path used by Form1_Load: true downloads fileName from the server,
            // false treats it as a local path.
            this.ENABLE_DEBUG = isOnlineFile;
            pdfv.SignatureAdded += Pdfv_SignatureAdded;
            pdfv.DateAdded += Pdfv_DateAdded;

        }
        /// <summary>
        /// Read by the caller after the form closes; it holds the last status set by signing,
        /// upload or failure handling.
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                return result;
            }
        }
        /// <summary>
        /// Uses the first signer profile whose ProfileType is 1 to set the viewer's signature image
        /// and size. Any failure while decoding or applying the image is swallowed, and the viewer
        /// is zoomed in either way.
        /// </summary>
        private void Pdfv_DateAdded(object sender, EventArgs e)
        {
            try
            {
                foreach (SignatureProfile signerProfile in config.PdfSignerProfiles)
                {
                    if (signerProfile.ProfileType == 1)
                    {
                        Image tempImage = CryptoConfig.Base64ToBitmap(signerProfile.Image);
                        pdfv.SetSignatureImage(tempImage, signerProfile.SignatureWidth, signerProfile.SignatureHeight);
                        break;
                    }
                }
            }
            catch
            {

            }
            pdfv.ZoomIn();
        }

        /// <summary>
        /// Forwards the page and position chosen in the viewer to the signing dialog.
        /// </summary>
        private void Pdfv_SignatureAdded(object sender, AddSignatureEventArgs e)
        {
            AppearanceVisibleSignature(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }

        /// <summary>
        /// Runs from the Shown event rather than Load, so the window is already visible when error
        /// dialogs or the download status appear.
        /// </summary>
        private void Form1_Load()
        {
            try
            {
                if (!ENABLE_DEBUG)
                {
                    try
                    {
                        // The local path becomes the first version in filesToReview; it is not
                        // added to garbageFiles, so closing never deletes the user's input.
                        filesToReview.Add(fileName);
                        showfileName = Path.GetFileName(fileName);
                        Text = string.Format("{0} - {1}", SupportHelpers.SettingTwo, showfileName);
                        // Rejects non-PDF input before the viewer tries to open it; the exception
                        // lands in the catch below.
                        if (!VGCACrypto.PdfSigner.IsPDF(fileName))
                        {
                            throw new Exception("File cần ký không phải là định dạng PDF.");
                        }
                        else
                        {
                            pdfv.OpenFile(fileName, true);
                        }
                        // Returns so the download path further down is skipped for local files.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Result is set before Close so FormClosing keeps this message instead of
                        // writing its generic default.
                        result = new FileSignResult()
                        {
                            FileName = this.fileName,
                            FileServer = "",
                            Message = "File cần ký lỗi",
                            Status = 400
                        };
                        DialogResult dialogResult = MessageBox.Show("File cần ký lỗi", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        // Ghi log
                        SupportHelpers.LogException(new Exception("Lỗi Form1_Load. Phereduyet. Khi mở file", ex), false);
                        // Dong form hien tai
                        Close();
                        return;
                    }
                }

                // Lay file tu hien vien
                Utils_Debug_SetDevelopmentMode();

            }
            catch (Exception ex)
            {
                result = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không thể tải file phê duyệt",
                    Status = 400
                };
                DialogResult dialogResult = MessageBox.Show("Không thể tải file phê duyệt", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Ghi log 
                SupportHelpers.LogException(new Exception("ExceptionC001", ex), false);
                // Dong form hien tai
                Close();
            }
        }
        /// <summary>
        /// Download server File
        /// </summary>
        private void Utils_Debug_SetDevelopmentMode()
        {
            this.Cursor = Cursors.WaitCursor;
            // Bat ke qua trinh dang chay
            if (backgroundWorkerActions.IsBusy)
            {
                // CancelAsync only raises a flag; the DoWork methods here never read it, so the
                // loop below waits until the flag clears.
                backgroundWorkerActions.CancelAsync();
            }
            // Bat phai doi
            while (backgroundWorkerActions.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            lb_Message.Text = "Đang tải file từ dịch vụ ký...";
            // Chi dinh job va thiet lap thong so
            backgroundWorkerActions.DoWork += new DoWorkEventHandler(backgroundWorkerActions_DoWork_Download);
            backgroundWorkerActions.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerActions_ProgressChanged);
            backgroundWorkerActions.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerActions_RunWorkerCompleted_Download);
            // Khoi dong job
            backgroundWorkerActions.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the UI thread after the download job ends. The progress bar is forced to its
        /// maximum because the worker reports only twice. Each report advances the bar by one step,
        /// which is 10 by default, so it would stop at 20 of 100.
        /// </summary>
        private void backgroundWorkerActions_RunWorkerCompleted_Download(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            progress.Value = progress.Maximum;
            // Bat job
            backgroundWorkerActions.DoWork -= backgroundWorkerActions_DoWork_Download;
            backgroundWorkerActions.ProgressChanged -= backgroundWorkerActions_ProgressChanged;
            backgroundWorkerActions.RunWorkerCompleted -= backgroundWorkerActions_RunWorkerCompleted_Download;
            // Xu ly ket qua tra ve
            lb_Message.Text = "Không đồng bộ được file từ hệ thống ký số...";
            // DoWork catches its own exceptions and stores them in e.Result, so a non-null Result
            // is the usual failure signal; it is checked before Cancelled and Error.
            if (e.Result != null) // Neu xay ra loi
            {
                try
                {
                    Exception error = e.Result as Exception;
                    // Ghi log                
                    SupportHelpers.LogException(new Exception("C001", error), false);
                    // Hien thi thong bao loi
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Không đồng bộ được file từ hệ thống ký số",
                        Status = 400
                    };
                    DialogResult dialogResult = MessageBox.Show("Không đồng bộ được file từ hệ thống ký số", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                catch (Exception ex)
                {
                    // Ghi log  
                    SupportHelpers.LogException(ex, false);
                    // Hien thi thong bao loi
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Loi: Không đồng bộ được file từ hệ thống ký số",
                        Status = 400
                    };
                    DialogResult dialogResult = MessageBox.Show("Loi: Không đồng bộ được file từ hệ thống ký số", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                // Dong form hien hanh
                Close();
            }
            else if (e.Cancelled)
            {
                result = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không đồng bộ được file từ hệ thống ký số",
                    Status = 400
                };
                lb_Message.Text = "Không đồng bộ được file từ hệ thống ký số";
                MessageBox.Show("Không đồng bộ được file từ hệ thống ký số", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Ket thuc lap tinh hien tai
                DialogResult = DialogResult.Retry;

            }
            else if (e.Error != null)
            {
                result = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không đồng bộ được file từ hệ thống ký số",
                    Status = 400
                };
                lb_Message.Text = "Không đồng bộ được file từ hệ thống ký số";
                DialogResult dialogResult = MessageBox.Show("Không đồng bộ được file từ hệ thống ký số", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Ghi log 
                SupportHelpers.LogException(new Exception("C001.2:DownloadServerFile.", e.Error), false);
                // Ket thuc lap tinh hien tai
                DialogResult = DialogResult.Retry;

            }
            else
            {
                try
                {
                    // In download mode the local path was never added, so index 0 is the temp file
                    // written by the download job.
                    if (!VGCACrypto.PdfSigner.IsPDF(filesToReview[0]))
                    {
                        throw new Exception("File cần ký không phải là định dạng PDF.");
                    }
                    pdfv.OpenFile(filesToReview[0], true);
                    // showfileName was set by the worker from the server's file ID, or from
                    // fileName when the server gave none.
                    Text = string.Format("{0} - {1}", SupportHelpers.SettingTwo, showfileName);
                }
                catch (Exception ex)
                {
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "File tải về không hợp lệ",
                        Status = 400
                    };
                    DialogResult dialogResult = MessageBox.Show("File tải về không hợp lệ, không thể mở file", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    // Ghi log
                    SupportHelpers.LogException(new Exception("ExceptionC001.3:" + ex.Message, ex), false);
                    // Dong form hien tai
                    Close();
                }
            }
        }
        /// <summary>
        /// Each report advances the bar by one step whatever its percentage; the label changes for
        /// any percentage from 0 to 100.
        /// </summary>
        private void backgroundWorkerActions_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progress.PerformStep();
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                lb_Message.Text = "Đã nộp file...";
            }
        }
        /// <summary>
        /// Runs on the worker thread and downloads fileName into a new temp file. It writes
        /// showfileName, filesToReview and garbageFiles, which the completed handler later reads on
        /// the UI thread. Errors become e.Result rather than propagating.
        /// </summary>
        private void backgroundWorkerActions_DoWork_Download(object sender, DoWorkEventArgs e)
        {
            try
            {
                new CryptoConfig();
                backgroundWorkerActions.ReportProgress(0);
                // Do du lieu
                CookieCollection cookies = new CookieCollection();
                // The session string is parsed as a cookie header; its return value is not
                // checked, so the download goes ahead with whatever collection the parser
                // produced.
                if (!string.IsNullOrEmpty(sessionid))
                {
                    bool tmp = CookieParser.TryParseCookieHeader(sessionid, out cookies);
                }

                string tempFile = Path.GetTempFileName();
                // Registered for deletion before downloading, so the temp file is removed on close
                // even if the download throws.
                garbageFiles.Add(tempFile);
                string fileID = null;
                // A JWT takes priority; cookies are used only when no token was given.
                if (!string.IsNullOrEmpty(jWTToken))
                {
                    fileID = UploadClient.DownloadWithToken(fileName, tempFile, jWTToken);
                }
                else
                {
                    fileID = UploadClient.DownloadToFile(fileName, tempFile, cookies, "");
                }

                // Uses the server-returned ID as the display name when present, for example a
                // non-empty ID replaces the last path segment of fileName.
                if (string.IsNullOrEmpty(fileID))
                {
                    showfileName = Path.GetFileName(fileName);
                }
                else
                {
                    showfileName = fileID;
                }
                // Added only after a successful download, so on failure filesToReview stays empty
                // and BTN_COMPLETE_Click does nothing.
                filesToReview.Add(tempFile);
                e.Result = null;
                backgroundWorkerActions.ReportProgress(100);
            }
            catch (Exception ex)
            {
                backgroundWorkerActions.ReportProgress(100, ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Opens the signing dialog on the newest version at the position chosen in the viewer. On
        /// OK, the signed output becomes the newest version, is queued for deletion, and switches
        /// the button to upload. On cancel, the lists stay unchanged and the dialog's status
        /// message is recorded with status 400.
        /// </summary>
        private void AppearanceVisibleSignature(int pageIndex, int lowerLeftX, int lowerLeftY, int rotation)
        {
            using (SigningForm form = new SigningForm(filesToReview[filesToReview.Count - 1], pageIndex, lowerLeftX, lowerLeftY, rotation))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    pdfv.OpenFile(form.OutputPath, true);
                    // Reopening a file resets the view, so the page just signed is shown again.
                    pdfv.GotoPage(pageIndex);
                    filesToReview.Add(form.OutputPath);
                    garbageFiles.Add(form.OutputPath);
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "",
                        Status = 200
                    };
                    BTN_COMPLETE.Text = BUTTON_SIGN_NAME;
                }
                else
                {
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = form.StatusMessage,
                        Status = 400
                    };
                }
            }
        }
        /// <summary>
        /// Starts the upload job, using the same cancel-and-wait sequence as the download and a
        /// separate set of handlers.
        /// </summary>
        private void Utils_Debug_To_do_complete_signed()
        {
            this.Cursor = Cursors.WaitCursor;
            // Bat ke qua trinh dang chay
            if (backgroundWorkerActions.IsBusy)
            {
                backgroundWorkerActions.CancelAsync();
            }
            // Bat phai doi
            while (backgroundWorkerActions.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            lb_Message.Text = "Đang sign file...";
            // Resets the bar left at maximum by the download run, so progress starts from the
            // minimum again.
            progress.Value = progress.Minimum;
            // Disabled until the completed handler re-enables it, so a second click cannot start
            // another upload while this one runs.
            BTN_COMPLETE.Enabled = false;
            // Chi dinh job va thiet lap thong so
            backgroundWorkerActions.DoWork += new DoWorkEventHandler(backgroundWorkerActions_DoWork);
            backgroundWorkerActions.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerActions_ProgressChanged_Completed);
            backgroundWorkerActions.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerActions_RunWorkerCompleted_Signed);
            // Khoi dong job
            backgroundWorkerActions.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the UI thread after the upload job. Handlers are removed first so the worker is
        /// free for reuse. Exception, cancel and error outcomes record 400, and a clean run ends
        /// the dialog with OK. The 200 result set by DoWork is kept in that case.
        /// </summary>
        private void backgroundWorkerActions_RunWorkerCompleted_Signed(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            BTN_COMPLETE.Enabled = true;
            progress.Value = progress.Maximum;
            // Bat job
            backgroundWorkerActions.DoWork -= backgroundWorkerActions_DoWork;
            backgroundWorkerActions.ProgressChanged -= backgroundWorkerActions_ProgressChanged_Completed;
            backgroundWorkerActions.RunWorkerCompleted -= backgroundWorkerActions_RunWorkerCompleted_Signed;
            // Xu ly ket qua tra ve
            // Neu xay ra loi
            if (e.Result != null)
            {
                try
                {
                    Exception error = e.Result as Exception;
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Không tải lên được file lên hệ thống server...",
                        Status = 400
                    };
                    // Thong bao loi
                    MessageBox.Show("Không tải lên được file lên hệ thống server...", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    // Ghi log                
                    SupportHelpers.LogException(new Exception("C002", error), false);
                }
                catch (Exception ex)
                {
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "Không tải lên được file lên hệ thống server",
                        Status = 400
                    };
                    // Thong bao loi
                    MessageBox.Show("Không tải lên được file lên hệ thống server...", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    // Ghi log  
                    SupportHelpers.LogException(new Exception("C002.0", ex), false);
                }
                // Dong form hien tai
                Close();
            }
            else if (e.Cancelled)
            {
                result = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không tải lên được file lên hệ thống server",
                    Status = 400
                };
                lb_Message.Text = "Không tải lên được file lên hệ thống server";
                MessageBox.Show("Không tải lên được file lên hệ thống server", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Ghi log                
                SupportHelpers.LogException(new Exception("C002.1"), false);
                // Ket thuc lap tinh hien tai
                DialogResult = DialogResult.Retry;
            }
            else if (e.Error != null)
            {
                result = new FileSignResult()
                {
                    FileName = this.fileName,
                    FileServer = "",
                    Message = "Không tải lên được file lên hệ thống server",
                    Status = 400
                };
                lb_Message.Text = "Không tải lên được file lên hệ thống server";
                MessageBox.Show("Không tải lên được file lên hệ thống server", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // Ghi log                
                SupportHelpers.LogException(new Exception("C002.2", e.Error), false);
                // Ket thuc lap tinh hien tai
                DialogResult = DialogResult.Retry;
            }
            else
            {
                // Ket thuc lap tinh hien tai
                DialogResult = DialogResult.OK;
            }
        }
        private void backgroundWorkerActions_ProgressChanged_Completed(object sender, ProgressChangedEventArgs e)
        {
            progress.PerformStep();
        }
        /// <summary>
        /// Runs on the worker thread and posts the newest version under the original fileName, with
        /// metaData as extra form fields. The server reply is read as JSON into UploadResult. A
        /// false Status is turned into an exception so every failure ends up in e.Result.
        /// </summary>
        private void backgroundWorkerActions_DoWork(object sender, DoWorkEventArgs e)
        {
            // Declared outside the try so the catch can log the raw server reply, or null if the
            // post itself threw.
            String err_msg = null;
            try
            {
                backgroundWorkerActions.ReportProgress(0);
                // Do du lieu
                NameValueCollection nv = new NameValueCollection();
                // A null metaData list sends no extra fields rather than failing.
                if (metaData != null)
                {
                    foreach (KeyValue k in metaData)
                    {
                        nv.Add(k.Key, k.Value);
                    }
                }
                // Authentication follows the download rule: the token if present, otherwise the
                // session string.
                if (!string.IsNullOrEmpty(jWTToken))
                {
                    err_msg = UploadClient.PostMultipartFileWithToken(fileUploadHandler, filesToReview[filesToReview.Count - 1], fileName, "path", "package", nv, jWTToken);
                }
                else
                {
                    err_msg = UploadClient.PostMultipartFile(fileUploadHandler, filesToReview[filesToReview.Count - 1], fileName, "path", "package", nv, sessionid);
                }
                // The local variable shadows the field of the same name, which is why the success
                // branch writes this.result explicitly.
                UploadResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<UploadResult>(err_msg);
                if (result.Status)
                {
                    this.result = new FileSignResult()
                    {
                        Status = 200,
                        Message = "",
                        FileName = this.fileName,
                        FileServer = result.FileServer,
                    };
                    e.Result = null;
                    backgroundWorkerActions.ReportProgress(100);
                }
                else
                {
                    // The server's message becomes the exception text, stored in e.Result by the
                    // catch below.
                    throw new Exception(result.Message);

                }
            }
            catch (Exception ex)
            {

                backgroundWorkerActions.ReportProgress(100, ex);
                e.Result = ex;
                // Ghi log   
                SupportHelpers.LogException(new Exception(err_msg), false);
            }
        }
        /// <summary>
        /// TopMost is set only while Form1_Load runs, raising the window above others during
        /// loading; afterwards it stacks normally.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            Form1_Load();
            TopMost = false;
        }
        /// <summary>
        /// Entries removed by the back button may already be gone, so each path is checked before
        /// deleting.
        /// </summary>
        private void CleanGarbage()
        {
            foreach (string fileName in garbageFiles)
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }
        /// <summary>
        /// Guarantees the caller never reads a null SignResult, then deletes the temp and signed
        /// files. The GC calls force a collection, run pending finalizers, then collect what those
        /// finalizers released. Any exception here is logged and does not stop the form from
        /// closing.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (result == null)
                {
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "File không hợp lệ",
                        Status = 400
                    };
                }
                CleanGarbage();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception ex)
            {

                SupportHelpers.LogException(new Exception("Exception2339", ex), false);
            }
        }
        private void BTN_EXIT_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// The button text acts as state: the initial label opens the certificate signing dialog on
        /// the newest version, and any other label uploads.
        /// </summary>
        private void BTN_COMPLETE_Click(object sender, EventArgs e)
        {
            // Nothing is loaded, for example after a failed download, so there is nothing to sign
            // or upload.
            if (filesToReview.Count == 0)
            {
                return;
            }
            if (BTN_COMPLETE.Text == BUTTON_COMPLETE_NAME)
            {
                // Disabled while the modal dialog is open and re-enabled afterwards whatever its
                // outcome.
                BTN_COMPLETE.Enabled = false;
                CertificateSignForm2 form = new CertificateSignForm2(filesToReview[filesToReview.Count - 1]);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    pdfv.OpenFile(form.TempOutputPath, true);
                    filesToReview.Add(form.TempOutputPath);
                    garbageFiles.Add(form.TempOutputPath);
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = "",
                        Status = 200
                    };
                    BTN_COMPLETE.Text = BUTTON_SIGN_NAME;
                }
                else
                {
                    result = new FileSignResult()
                    {
                        FileName = this.fileName,
                        FileServer = "",
                        Message = form.StatusMessage,
                        Status = 400
                    };
                }
                BTN_COMPLETE.Enabled = true;
                // The dialog is not in a using block, so it is disposed explicitly after its
                // output path has been read.
                form.Dispose();
            }
            else
            {
                Utils_Debug_To_do_complete_signed();
            }
        }
        /// <summary>
        /// Undoes the latest signing step. While the worker is busy it does nothing. Otherwise it
        /// reopens the previous version, deletes the newest file and removes it from the list. For
        /// example, [input, signed1, signed2] becomes [input, signed1] with signed1 shown. A list
        /// holding only the first entry is never shortened, so the input or downloaded copy is
        /// never deleted here.
        /// </summary>
        private void BTN_GotoFirstPage_Click(object sender, EventArgs e)
        {
            if (backgroundWorkerActions.IsBusy)
            {
                return;
            }
            if (filesToReview.Count > 1)
            {
                pdfv.OpenFile(filesToReview[filesToReview.Count - 2], true);
                string fileName = filesToReview[filesToReview.Count - 1];
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                filesToReview.RemoveAt(filesToReview.Count - 1);
            }
            // One remaining entry means no signatures remain, so the button returns to the signing
            // step; more than one keeps it on upload.
            if (filesToReview.Count > 1)
            {
                BTN_COMPLETE.Text = BUTTON_SIGN_NAME;
            }
            else
            {
                BTN_COMPLETE.Text = BUTTON_COMPLETE_NAME;
            }
        }
        /// <summary>
        /// Disposes designer-created components when disposing from managed code, then lets the
        /// base form release the rest.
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
        /// Builds the layout: the status strip and button panel dock to the bottom, and the PDF
        /// viewer fills the rest. The viewer is added to Controls first, so it is docked last and
        /// takes only the space left by the other two.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAttestation));
            this.statusStrip = new StatusStrip();
            this.progress = new ToolStripProgressBar();
            this.lb_Message = new ToolStripStatusLabel();
            this.panelButtons = new Panel();
            this.BTN_EXIT = new Button();
            this.BTN_GotoFirstPage = new Button();
            this.BTN_COMPLETE = new Button();
            this.pdfv = new VGCA.PdfViewer.PdfViewer();
            this.statusStrip.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.progress,
            this.lb_Message});
            this.statusStrip.Location = new Point(0, 639);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new Size(1008, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip";
            // 
            // progress
            // 
            this.progress.Name = "progress";
            this.progress.Size = new Size(200, 16);
            // 
            // lb_Message
            // 
            this.lb_Message.Name = "lb_Message";
            this.lb_Message.Size = new Size(59, 17);
            this.lb_Message.Text = "Sẵn sàng";
            // 
            // panelButtons
            // 
            this.panelButtons.BorderStyle = BorderStyle.FixedSingle;
            this.panelButtons.Controls.Add(this.BTN_EXIT);
            this.panelButtons.Controls.Add(this.BTN_GotoFirstPage);
            this.panelButtons.Controls.Add(this.BTN_COMPLETE);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Location = new Point(0, 590);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(1008, 49);
            this.panelButtons.TabIndex = 1;
            // 
            // BTN_EXIT
            // 
            this.BTN_EXIT.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.BTN_EXIT.Location = new Point(900, 10);
            this.BTN_EXIT.Name = "BTN_EXIT";
            this.BTN_EXIT.Size = new Size(95, 28);
            this.BTN_EXIT.TabIndex = 2;
            this.BTN_EXIT.Text = "Đóng";
            this.BTN_EXIT.UseVisualStyleBackColor = true;
            this.BTN_EXIT.Click += new EventHandler(this.BTN_EXIT_Click);
            // 
            // BTN_GotoFirstPage
            // 
            this.BTN_GotoFirstPage.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.BTN_GotoFirstPage.Location = new Point(10, 10);
            this.BTN_GotoFirstPage.Name = "BTN_GotoFirstPage";
            this.BTN_GotoFirstPage.Size = new Size(95, 28);
            this.BTN_GotoFirstPage.TabIndex = 1;
            this.BTN_GotoFirstPage.Text = "QUAY LẠI";
            this.BTN_GotoFirstPage.UseVisualStyleBackColor = true;
            this.BTN_GotoFirstPage.Click += new EventHandler(this.BTN_GotoFirstPage_Click);
            // 
            // BTN_COMPLETE
            // 
            this.BTN_COMPLETE.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.BTN_COMPLETE.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.BTN_COMPLETE.Location = new Point(760, 10);
            this.BTN_COMPLETE.Name = "BTN_COMPLETE";
            this.BTN_COMPLETE.Size = new Size(130, 28);
            this.BTN_COMPLETE.TabIndex = 0;
            this.BTN_COMPLETE.Text = "HOÀN THÀNH";
            this.BTN_COMPLETE.UseVisualStyleBackColor = true;
            this.BTN_COMPLETE.Click += new EventHandler(this.BTN_COMPLETE_Click);
            // 
            // pdfv
            // 
            this.pdfv.AdditionalCerts = null;
            this.pdfv.AdditionalCRLs = null;
            this.pdfv.AllowedOnlineChecking = false;
            this.pdfv.BackColor = SystemColors.Control;
            this.pdfv.Dock = DockStyle.Fill;
            this.pdfv.Location = new Point(0, 0);
            this.pdfv.MaxZoomFactor = 5F;
            this.pdfv.MinimumSize = new Size(200, 200);
            this.pdfv.MinZoomFactor = 0.1F;
            this.pdfv.Name = "pdfv";
            this.pdfv.PageMargin = new Padding(2, 2, 4, 2);
            this.pdfv.Rotation = ImageRotation.None;
            this.pdfv.Size = new Size(1008, 590);
            this.pdfv.TabIndex = 2;
            this.pdfv.ZoomStep = 1.2F;
            // 
            // FormAttestation
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1008, 661);
            this.Controls.Add(this.pdfv);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormAttestation";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormAttestation";
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new EventHandler(this.Form1_Shown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
