/*
 * Shows a PDF for commenting: it loads the document from a local path or downloads it, lets the
 * user add comments at boxes drawn in the viewer, and uploads the newest version. One shared
 * BackgroundWorker runs the download job and the upload job; each job attaches its handlers before
 * it starts and detaches them when it completes. _lstFileSign is a stack of versions: entry 0 is
 * the loaded document, each accepted comment pushes a new file, and back pops one. Every step
 * overwrites _signResult, which callers read through SignResult after the form closes. Flow: Shown
 * → openFile → optional download → addComment calls → doneCommentAsync → completion handler sets
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using VGCA.PdfViewer;
using VELTARA.Config;
using VGCACrypto;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using ObsaNor.Services;
using System.Security.Cryptography.X509Certificates;
using PdfSigning;
namespace ObsaNor.Crypto
{
    public partial class FormSignComment : Form
    {
        const string STATUS_SIGNING = "KÝ SỐ";
        const string STATUS_COMPLETED = "HOÀN THÀNH";
        /// <summary>
        /// Shared by the download and upload jobs, so only the active job's handlers may be
        /// attached; each completion handler detaches its own handlers first.
        /// </summary>
        BackgroundWorker bw = new BackgroundWorker();
        CryptoConfig cf;
        /// <summary>
        /// Target URL passed to both upload calls.
        /// </summary>
        string fileUploadHandler = "";
        /// <summary>
        /// Cookie header text: parsed into cookies for the download, and passed unchanged to
        /// UploadFormFile when jwtToken is empty.
        /// </summary>
        string sessionId;
        /// <summary>
        /// Local path or remote address of the source document; it is also the FileName in every
        /// FileSignResult this form builds.
        /// </summary>
        string filePath;
        /// <summary>
        /// Title-bar name: the name returned by the download when it returns one, otherwise the
        /// file-name part of filePath.
        /// </summary>
        string _fileID;
        /// <summary>
        /// When non-empty, both download and upload use the bearer-token calls, and the cookies and
        /// sessionId are not used.
        /// </summary>
        string jwtToken;
        List<KeyValue> metaData;
        /// <summary>
        /// Each step overwrites this, so the last assignment before closing is what SignResult
        /// returns; delete fills in a fallback if it is still null.
        /// </summary>
        FileSignResult _signResult;
        /// <summary>
        /// Version stack: index 0 is the document as loaded and the last entry is what gets
        /// uploaded. Example: load, then two accepted comments gives Count 3; one back gives Count
        /// 2.
        /// </summary>
        List<string> _lstFileSign = new List<string>();
        /// <summary>
        /// Files deleted on closing: the downloaded temp copy and each dialog output. The local
        /// input file of offline mode is not added here, so it survives.
        /// </summary>
        List<string> _lstTempFileSign = new List<string>();
        bool isOnlineFile = true;

        public FormSignComment(string fileUploadHandler, string fileName, string sessionID="", string jwttoken="", List<KeyValue> metaData=null, bool isOnlineFile = true)
        {
            InitializeComponent();
            this.Tag = Resource.Title;
            buttonRedo.Text = Resource.Redo;
            buttonRedo.Enabled = false;
            cf = new CryptoConfig();
            pdfViewer41.AllowedOnlineChecking = cf.AllowedOnlineCheckingCert;
            pdfViewer41.AdditionalCRLs = cf.AdditionalCrls;
            pdfViewer41.AllowedOCSPeChecking = cf.AllowedOCSPForCheckingSigningCert;
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            this.fileUploadHandler = fileUploadHandler;
            this.sessionId = sessionID;
            jwtToken = jwttoken;
            filePath = fileName;
            this.metaData = metaData;
            this.isOnlineFile = isOnlineFile;
            // Zooms in after every load, including the reloads done after a comment and after
            // back.
            pdfViewer41.FileLoaded += delegate (object o, EventArgs e) { pdfViewer41.ZoomIn(); };
            // The viewer reports the box the user drew; its page, corner, size and rotation go
            // unchanged to addComment.
            pdfViewer41.SignatureAdded += delegate (object o, AddSignatureEventArgs e)
            {
                addComment(e.PageIndex, e.Llx, e.Lly, e.Width, e.Height, e.Rotation);
            };

        }

        public FileSignResult SignResult
        {
            get { return _signResult; }
        }

        /// <summary>
        /// TopMost is raised only while openFile runs; for online files openFile only starts the
        /// background download, so TopMost is already off when the document arrives.
        /// </summary>
        void form_shown(object o, EventArgs e)
        {
            // Make the form top most so it is in front of the current desktop
            TopMost = true;

            openFile();

            TopMost = false;
        }
        /// <summary>
        /// The File.Exists check skips paths that are already gone, such as outputs removed by
        /// redo_btn_click, whose paths stay in _lstTempFileSign.
        /// </summary>
        void deleteFileSign()
        {
            foreach (string fileName in _lstTempFileSign)
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }
        /// <summary>
        /// FormClosing handler. If no step set a result, it records Status 14 so SignResult is not
        /// null once closing runs, then deletes temp files. Exceptions are logged and not rethrown,
        /// so the form still closes.
        /// </summary>
        void delete(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_signResult == null)
                    _signResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = "Process uncompletion",
                        Status = 14
                    };
                deleteFileSign();
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception(Resource.Exception_FormSignComment_Onclosing, ex), true);
            }
        }

        void btn_cancel_click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Offline branch: the local file becomes version 0 and opens synchronously. Online branch:
        /// starts the background download and returns at once; the document opens later in
        /// bw_LoadDocumentFromFileCompleted.
        /// </summary>
        void openFile()
        {
            try
            {
                if (!isOnlineFile)
                {
                    try
                    {
                        // Added before the PDF check, so a rejected file is already in
                        // _lstFileSign when the form closes.
                        _lstFileSign.Add(filePath);
                        _fileID = System.IO.Path.GetFileName(filePath);
                        Text = String.Format("{0} - {1}", ServiceHelper.SecondaryLabel, _fileID);
                        // A non-PDF raises an exception so it takes the same path as an open
                        // failure: Status 21, message box, log entry, then Close.
                        if (VGCACrypto.PdfSigner.IsPDF(filePath))
                        {
                            pdfViewer41.OpenFile(filePath, false);
                        }
                        else
                        {
                            throw new Exception(Resource.LimitFileTypePDF);
                        }
                    }
                    catch (Exception ex)
                    {
                        _signResult = new FileSignResult()
                        {
                            FileName = filePath,
                            FileServer = "",
                            Message = StringResources.DecodeString(19835),
                            Status = 21
                        };
                        var result = MessageBox.Show(_signResult.Message, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        ServiceHelper.LogException(new Exception(StringResources.DecodeString(19969), ex), true);
                        Close();
                    }
                }
                else
                {
                    DownloadDocumentFromUrl();
                }

            }
            catch (Exception ex)
            {
                // Reached by exceptions thrown outside the inner try, such as when starting the
                // download, or thrown inside the inner catch block; records Status 20.
                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Resource.Exception_FormSign_Load,
                    Status = 20
                };
                var result = MessageBox.Show(_signResult.Message, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resource.Exception_FormSign_Load, ex), true);
                Close();
            }
        }
        void DownloadDocumentFromUrl()
        {
            this.Cursor = Cursors.WaitCursor;

            if (bw.IsBusy)
            {
                bw.CancelAsync();
            }
            while (bw.CancellationPending)
            {
                //Waiting
                System.Threading.Thread.Sleep(100);
            }

            statusLabel1.Text = Resource.Prepared_process;

            // Attached here and removed in bw_LoadDocumentFromFileCompleted, so the shared worker
            // runs this download job once per call.
            bw.DoWork += bw_LoadDocumentFromFile;
            bw.ProgressChanged += bw_ProgressChanged;
            bw.RunWorkerCompleted += bw_LoadDocumentFromFileCompleted;
            bw.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the worker thread. It reports back only through e.Result (null on success, the
        /// exception on failure) and through _fileID and _lstFileSign. Because it catches its own
        /// exceptions, a failed download arrives as e.Result and not e.Error.
        /// </summary>
        void bw_LoadDocumentFromFile(object sender, DoWorkEventArgs e)
        {
            try
            {
                CryptoConfig cf = new CryptoConfig();
                bw.ReportProgress(10);
                //Download file from server
                CookieCollection cookies = new CookieCollection();
                bool result;
                // Cookies are parsed only when a session string was given; otherwise the empty
                // collection is sent with the request.
                if (!string.IsNullOrEmpty(sessionId))
                {
                     result = CookieParser.TryParseCookieHeader(sessionId, out cookies);
                }
                // The temp path is registered for deletion before the download starts, so a partly
                // written file from a failed download is still removed on closing.
                var tempPdfFileIn = Path.GetTempFileName();
                _lstTempFileSign.Add(tempPdfFileIn);

                string nameFile = null;
                if (!string.IsNullOrEmpty(jwtToken))
                {
                     nameFile = SignServiceClient.DownloadFileWithBearer(filePath, tempPdfFileIn, jwtToken);
                }
                else
                {
                     nameFile = SignServiceClient.SaveResponseToFile(filePath, tempPdfFileIn, cookies, "");
                }
                // Example: with no returned name and filePath "docs/a.pdf", _fileID becomes
                // "a.pdf".
                if (string.IsNullOrEmpty(nameFile))
                {
                    _fileID = System.IO.Path.GetFileName(filePath);
                }
                else
                {
                    _fileID = nameFile;
                }
                // Added only after a successful download, so on success the temp copy is version
                // 0.
                _lstFileSign.Add(tempPdfFileIn);
                e.Result = null;
                bw.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // The exception is passed as the progress user state and also stored in e.Result,
                // which the completion handler checks first.
                bw.ReportProgress(100, ex);
                e.Result = ex;
            }
        }
        /// <summary>
        /// Each report advances the bar by one Step, whatever its percentage. The label changes
        /// only for values from 0 to 100; this job reports 10 and 100, so both reports change it.
        /// </summary>
        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar1.PerformStep();
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
            {
                return;
            }
            statusLabel1.Text = StringResources.DecodeString(20502);
        }
        /// <summary>
        /// Runs on the UI thread. It checks e.Result first (an exception from DoWork), then
        /// Cancelled, then e.Error, and otherwise opens the download.
        /// </summary>
        void bw_LoadDocumentFromFileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;

            // Detached before anything else so that a later upload job on the same worker does not
            // also run these handlers.
            bw.DoWork -= bw_LoadDocumentFromFile;
            bw.ProgressChanged -= bw_ProgressChanged;
            bw.RunWorkerCompleted -= bw_LoadDocumentFromFileCompleted;

            statusLabel1.Text = Resource.Completed_load;

            // Any non-null Result is the exception caught in DoWork; it is logged, Status 23 is
            // recorded, and the form closes.
            if (e.Result != null)
            {
                try
                {
                    //Error
                    Exception _ex = e.Result as Exception;

                    ServiceHelper.LogException(new Exception(Resource.Exception_FormSignComment_DownLoadDocument, _ex), true);

                    _signResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = Resource.Exception_FormSignComment_LoadDocumentFromUrl,
                        Status = 23
                    };

                    var result = MessageBox.Show(Resource.Exception_FormSignComment_LoadDocumentFromUrl, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                    // Used only if logging or showing the first message box throws; records Status
                    // 24 instead.
                    _signResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = Resource.Exception_FormSignComment_Cancel,
                        Status = 24
                    };

                    var result = MessageBox.Show(Resource.Exception_FormSignComment_Cancel, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }

                Close();

            }
            else if (e.Cancelled)
            {
                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Resource.userCancelled,
                    Status = 25
                };
                statusLabel1.Text = Resource.userCancelled;
                //Cancel
                var result = MessageBox.Show(Resource.userCancelled, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                //Proccess fail => cancel
                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Resource.Exception_FormSignComment_AnotherReason,
                    Status = 26
                };
                statusLabel1.Text = Resource.Exception_FormSignComment_AnotherReason;
                var result = MessageBox.Show(Resource.Exception_FormSignComment_AnotherReason, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resource.Exception_FormSignComment_AnotherReason, e.Error), true);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                try
                {
                    // Index 0 is the downloaded temp copy; the title is set only after it opens
                    // successfully.
                    if (VGCACrypto.PdfSigner.IsPDF(_lstFileSign[0]))
                    {
                        pdfViewer41.OpenFile(_lstFileSign[0], false);
                        Text = String.Format("{0} - {1}", ServiceHelper.SecondaryLabel, _fileID);
                    }
                    else
                    {
                        throw new Exception(Resource.LimitFileTypePDF);
                    }
                }
                catch (Exception ex)
                {
                    // Failed open or non-PDF download: Status 27, message box, log entry, then
                    // Close.
                    _signResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = Resource.Exception_FormSign_Load,
                        Status = 27
                    };
                    var result = MessageBox.Show(Resource.Exception_FormSign_Load, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception("Cannot load file", ex), true);
                    Close();
                }
            }
        }

        void addComment(int pageIndex, int llx, int lly, int width, int height, int rotation)
        {
            // The dialog works on the newest version together with the drawn box's geometry.
            SignatureDialog f = new SignatureDialog(_lstFileSign[_lstFileSign.Count - 1], pageIndex, llx, lly, width, height, rotation);
            DialogResult r = f.ShowDialog(this);
            // On OK, the dialog's output becomes the newest version: it is shown, pushed onto the
            // stack and registered for deletion, and the viewer returns to the box's page.
            // Example: Count 1 becomes 2 and upload is enabled. Any other result adds no version
            // and records Status 501 with the dialog's callBackComment.
            if (r == DialogResult.OK)
            {
                pdfViewer41.OpenFile(f.FileResult, false);
                pdfViewer41.GotoPage(pageIndex);
                _lstFileSign.Add(f.FileResult);
                _lstTempFileSign.Add(f.FileResult);
                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = "",
                    Status = 0
                };
                // buttonRedo is wired in the designer to doneComentToolStripMenuItem_click, so
                // enabling it allows the upload once a comment exists.
                buttonRedo.Enabled = true;
            }
            else
            {
                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = f.callBackComment,
                    Status = 501
                };
            }
            f.Dispose();
        }

        /// <summary>
        /// Wired to buttonBack. Ignored while the worker runs, so no version is removed during a
        /// job. The Count &gt; 1 guard keeps version 0 in place. Example: Count 3 opens entry 1,
        /// deletes entry 2 from disk and pops it; a second click leaves Count 1 and disables
        /// buttonRedo.
        /// </summary>
        void redo_btn_click(object sender, EventArgs e)
        {
            if (bw.IsBusy)
            {
                return;
            }
            if (_lstFileSign.Count > 1)
            {
                pdfViewer41.OpenFile(_lstFileSign[_lstFileSign.Count - 2], false);
                //Delete file after redo file.
                var path = _lstFileSign[_lstFileSign.Count - 1];
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                //Remove file path in listing sign file.
                _lstFileSign.RemoveAt(_lstFileSign.Count - 1);
            }
            if (_lstFileSign.Count > 1)
            {
                buttonRedo.Enabled = true;
            }
            else
            {
                buttonRedo.Enabled = false;
            }

        }
        void doneComentToolStripMenuItem_click(object sender, EventArgs e)
        {
            // Uploads only when at least one comment was added; with only the loaded document it
            // just disables the button.
            if (_lstFileSign.Count > 1)
            {
                buttonRedo.Enabled = true;
                doneCommentAsync();
            }
            else
            {
                buttonRedo.Enabled = false;
            }
        }
        /// <summary>
        /// Resets the bar and disables buttonRedo so the upload cannot be started twice;
        /// bw_RunWorkerCompleted enables it again.
        /// </summary>
        void doneCommentAsync()
        {
            this.Cursor = Cursors.WaitCursor;

            if (bw.IsBusy)
            {
                bw.CancelAsync();
            }
            while (bw.CancellationPending)
            {
                //Waiting
                System.Threading.Thread.Sleep(100);
            }

            statusLabel1.Text = Resource.Prepared_process;
            toolStripProgressBar1.Value = toolStripProgressBar1.Minimum;
            buttonRedo.Enabled = false;


            // Attached here and removed in bw_RunWorkerCompleted, the same pairing the download
            // job uses.
            bw.DoWork += bw_DoWorkProcessSignFile;
            bw.ProgressChanged += bw_ProgressChanged2;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }
        /// <summary>
        /// Uses the same branch order as the download completion. On success it only sets
        /// DialogResult OK, because the success result with FileServer was already stored in
        /// DoWork.
        /// </summary>
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            this.Cursor = Cursors.Default;
            buttonRedo.Enabled = true;
            //Complete
            toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;

            bw.DoWork -= bw_DoWorkProcessSignFile;
            bw.ProgressChanged -= bw_ProgressChanged2;
            bw.RunWorkerCompleted -= bw_RunWorkerCompleted;
            // A non-null Result is the upload exception from DoWork; records Status 28, then the
            // form closes.
            if (e.Result != null)
            {
                try
                {
                    //Error
                    Exception _ex = e.Result as Exception;

                    _signResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = Resource.Exception_FormSignComment_Upload,
                        Status = 28
                    };

                    var result = MessageBox.Show(Resource.Exception_FormSignComment_Upload, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception("Can not up file sign using web service", _ex), true);
                }
                catch (Exception ex)
                {
                    // Used only if showing the message box or logging throws; records Status 29.
                    _signResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = Resource.Exception_FormSignComment_Cancel,
                        Status = 29
                    };
                    var result = MessageBox.Show(Resource.Exception_FormSignComment_Cancel, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception("Down load file error", ex), true);
                }

                Close();
            }
            else if (e.Cancelled)
            {
                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Resource.userCancelled,
                    Status = 30
                };
                statusLabel1.Text = Resource.userCancelled;
                //Cancel
                var result = MessageBox.Show(Resource.userCancelled, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resource.userCancelled), true);
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {

                _signResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Resource.Exception_FormSignComment_AnotherReason,
                    Status = 31
                };
                statusLabel1.Text = Resource.Exception_FormSignComment_AnotherReason;
                var result = MessageBox.Show(Resource.Exception_FormSignComment_AnotherReason, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception("User cancel process file", e.Error), true);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                //Process success
                DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Advances the bar only; unlike bw_ProgressChanged, it leaves the status label unchanged.
        /// </summary>
        void bw_ProgressChanged2(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar1.PerformStep();
        }
        /// <summary>
        /// Runs on the worker thread. It copies metaData into form fields and uploads the newest
        /// version, also sending filePath. It parses the reply as JSON UploadResult. A false Status
        /// is turned into an exception carrying the server's message, so every failure leaves
        /// through the catch with e.Result set.
        /// </summary>
        void bw_DoWorkProcessSignFile(object sender, DoWorkEventArgs e)
        {
            string objResult = null;
            try
            {
                bw.ReportProgress(10);
                NameValueCollection collection = new NameValueCollection();
                // A null metaData sends an empty field collection.
                if (metaData != null)
                {
                    foreach (var item in metaData)
                    {
                        collection.Add(item.Key, item.Value);
                    }

                }
                UploadResult responseData;
                if (!string.IsNullOrEmpty(jwtToken))
                {
                    objResult = SignServiceClient.UploadFormFileWithBearer(fileUploadHandler, _lstFileSign[_lstFileSign.Count - 1], filePath, Resource.text_save_file, "", collection, jwtToken);
                }
                else
                {
                    objResult = SignServiceClient.UploadFormFile(fileUploadHandler, _lstFileSign[_lstFileSign.Count - 1], filePath, Resource.text_save_file, "", collection, sessionId);
                }
                responseData = JsonConvert.DeserializeObject<UploadResult>(objResult);
                if (responseData.Status)
                {
                    // Set on the worker thread and read on the UI thread only after
                    // RunWorkerCompleted, so DialogResult OK always comes after this assignment.
                    _signResult = new FileSignResult()
                    {
                        Status = 0,
                        Message = "",
                        FileName = filePath,
                        FileServer = responseData.FileServer
                    };
                    e.Result = null;
                    bw.ReportProgress(100);
                }
                else
                {
                    //Error
                    throw new Exception(responseData.Message);
                }

            }
            catch (Exception ex)
            {
                bw.ReportProgress(100, ex);
                e.Result = ex;
                // Logs the raw reply text, which is still null if the upload call threw before
                // returning.
                ServiceHelper.LogException(new Exception(objResult), true);
            }
        }
    }
}
