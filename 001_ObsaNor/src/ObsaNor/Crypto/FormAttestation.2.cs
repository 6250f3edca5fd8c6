/*
 * Shows a PDF in an embedded viewer, lets the user add signature or stamp steps, and uploads the
 * final version, recording the outcome in SignResult. The document is either opened from a local
 * path or downloaded on a BackgroundWorker into a temp file. Each successful step writes a new
 * file that is appended to _pdfFileNames, so the last entry is the current version and the undo
 * button steps back through the list. Download and upload share one worker: each run attaches its
 * own handlers and its completion handler detaches them. Temp files are deleted when the form
 * closes, and closing with no recorded outcome stores status 14.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using VELTARA.Config;
using VGCA.PdfViewer;
using ObsaNor.Services;

using PdfSigning;
using System.Net;
using System.ComponentModel;
using VGCACrypto;
using System.Collections.Specialized;
using VGCA.Carina;
using Newtonsoft.Json;
using System.Threading;
using System.Drawing;

namespace ObsaNor.Crypto
{
    public partial class FormAttestation : Form
    {
        /// <summary>
        /// Read once in the constructor; supplies the viewer's certificate-checking options and, in
        /// OnAddDate, the signer profiles.
        /// </summary>
        private CryptoConfig _config;
        /// <summary>
        /// Upload endpoint passed to the SignServiceClient upload calls in FileTask_DoWork.
        /// </summary>
        private string _fileUploadHandler;
        /// <summary>
        /// Cookie header text: parsed into a CookieCollection for the download, but passed
        /// unchanged to the upload when no JWT is set.
        /// </summary>
        private string _sessionID;
        /// <summary>
        /// When non-empty, both download and upload use the bearer-token variants and _sessionID is
        /// not used for them.
        /// </summary>
        private string _jwtToken;
        /// <summary>
        /// Version stack: index 0 is the base (the local path or the downloaded temp copy), and the
        /// last entry is what the viewer shows, what the next step edits and what gets uploaded.
        /// </summary>
        private List<string> _pdfFileNames = new List<string>();
        /// <summary>
        /// Optional; each pair becomes a form field in the upload, and null sends none.
        /// </summary>
        private List<KeyValue> _metaData;
        /// <summary>
        /// Paths deleted on close. A local original goes only into _pdfFileNames, never here, so it
        /// survives closing.
        /// </summary>
        private List<string> _tempFiles = new List<string>();

        /// <summary>
        /// Shared by download and upload, so only one of them can run at a time.
        /// </summary>
        private BackgroundWorker _worker = new BackgroundWorker();

        /// <summary>
        /// Local path or remote address, depending on _isOnlineFile; also reported as FileName in
        /// every result and sent as the file name on upload.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Name shown in the title bar once the document is open.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Latest outcome: Status 0 after a successful step or upload, another code from each
        /// failure branch, and null until one of them runs.
        /// </summary>
        private FileSignResult _signResult;
        private bool _isOnlineFile = true;

        private const string CONST_KY_SO = "KÝ SỐ";
        private const string CONST_KET_THUC = "HOÀN THÀNH";

        /// <summary>
        /// Only configures the viewer and stores the arguments; loading is deferred to the Shown
        /// event.
        /// </summary>
        public FormAttestation(string fileUploadHandler,
                                 string fileName,
                                 string sessionID = "",
                                 string jwtToken = "",
                                 List<KeyValue> metaData = null,
                                 bool isOnlineFile = true)
        {
            InitializeComponent();
            this.Tag = StringResources.DecodeString(24435); ;
            // Must run after InitializeComponent, which sets a different text. btnSaveAsFile_Click
            // compares against this same string to choose between adding a step and uploading.
            btnSaveAsFile.Text = StringResources.DecodeString(29976);
            _config = new CryptoConfig();
            // Config values replace the viewer's designer defaults for online and OCSP checks and
            // extra CRLs.
            pdfViewer.AllowedOnlineChecking = _config.AllowedOnlineCheckingCert;
            pdfViewer.AllowedOCSPChecking = _config.AllowedOCSPForCheckingSigningCert;
            pdfViewer.AdditionalCRLs = _config.AdditionalCrls;
            // Both DoWork handlers call ReportProgress, which throws InvalidOperationException
            // unless this is true; CancelAsync likewise needs cancellation support.
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            _fileUploadHandler = fileUploadHandler;
            _sessionID = sessionID;
            _jwtToken = jwtToken;
            _filePath = fileName;
            _metaData = metaData;
            _isOnlineFile = isOnlineFile;
            // Placing a signature in the viewer runs AddAttestation with the page, position and
            // rotation.
            pdfViewer.SignatureAdded += new AddSignatureEventHandler(OnAddSignature);
            pdfViewer.DateAdded += OnAddDate;
        }

        /// <summary>
        /// Gives the viewer the image and size of the first profile whose ProfileType is 1; if none
        /// matches, nothing is set. Any failure, such as bad base64, is ignored so that ZoomIn
        /// still runs.
        /// </summary>
        private void OnAddDate(object sender, EventArgs e)
        {
            try
            {
                foreach (SignatureProfile profile in _config.PdfSignerProfiles)
                {
                    if (profile.ProfileType == 1)
                    {
                        var image = CryptoConfig.Base64ToBitmap(profile.Image);
                        pdfViewer.SetSignatureImage(image, profile.SignatureWidth, profile.SignatureHeight);
                        break;
                    }
                }
            }
            catch
            {
            }
            pdfViewer.ZoomIn();
        }

        /// <summary>
        /// Read by the caller after the form closes; FormClosing fills a default, so it is non-null
        /// by then unless that handler fails first.
        /// </summary>
        public FileSignResult SignResult
        {
            get { return _signResult; }
        }

        private void OnAddSignature(object sender, AddSignatureEventArgs e)
        {
            AddAttestation(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }

        /// <summary>
        /// Loading starts in Shown so that the window exists for the message boxes and Close calls.
        /// TopMost brings it to the front and is cleared right after; for online files InitForm
        /// returns once the worker has started.
        /// </summary>
        private void FormPDFViwer_Shown(object sender, EventArgs e)
        {
            TopMost = true;

            InitForm();

            TopMost = false;
        }

        /// <summary>
        /// Status 21 covers a local file that can't be opened and status 20 covers anything else
        /// thrown here, for example while starting the download; both close the form.
        /// </summary>
        private void InitForm()
        {
            try
            {
                if (!_isOnlineFile)
                {
                    try
                    {
                        // The local file becomes the base version but is not added to _tempFiles,
                        // so undo and close leave it in place.
                        _pdfFileNames.Add(_filePath);
                        _fileName = Path.GetFileName(_filePath);
                        this.Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel, _fileName);

                        // Checks the content rather than the extension; the throw leads to the
                        // status 21 branch.
                        if (!PdfSigner.IsPDF(_filePath))
                        {
                            throw new Exception(StringResources.DecodeString(19778));
                        }

                        //Load the file to view
                        pdfViewer.OpenFile(_filePath, true);
                    }
                    catch (Exception ex)
                    {
                        _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(19835), Status = 21 };
                        MessageBox.Show(StringResources.DecodeString(19835), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        ServiceHelper.LogException(new Exception(StringResources.DecodeString(19969), ex), true);
                        Close();
                    }
                }
                else
                {
                    //Load the file from http request and save to temp folder
                    LoadFile();
                }
            }
            catch (Exception exError)
            {
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(20119), Status = 20 };
                DialogResult res = MessageBox.Show(StringResources.DecodeString(20119), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(20253), exError), true);
                Close();
            }
        }

        /// <summary>
        /// Handlers attached here are detached in HttpTask_RunWorkerCompleted, leaving the worker
        /// free for SaveFile to attach its own.
        /// </summary>
        private void LoadFile()
        {
            Cursor = Cursors.WaitCursor;

            //Make sure the worker was cleaned
            if (_worker.IsBusy)
            {
                _worker.CancelAsync();
            }
            while (_worker.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            lblStatus.Text = StringResources.DecodeString(20403);

            //Prepair to download file.
            _worker.DoWork += new DoWorkEventHandler(HttpTask_DoWork);
            _worker.ProgressChanged += new ProgressChangedEventHandler(HttpTask_ProgressChanged);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(HttpTask_RunWorkerCompleted);
            //Go
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a pool thread, so it touches no controls. Exceptions are caught and returned in
        /// e.Result rather than e.Error, so the completion handler's first branch handles them.
        /// </summary>
        private void HttpTask_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CryptoConfig config = new CryptoConfig();
                _worker.ReportProgress(10);
                CookieCollection cookie = new CookieCollection();
                // Without a session id the collection stays empty and the request goes out without
                // cookies.
                if (!string.IsNullOrEmpty(_sessionID))
                {
                    bool ok = CookieParser.TryParseCookieHeader(_sessionID, out cookie);
                }

                // GetTempFileName already creates an empty file on disk; it is recorded before the
                // download so that it is deleted on close even if the download throws.
                string fileTemp = Path.GetTempFileName();
                _tempFiles.Add(fileTemp);
                string packageResult = null;

                // A JWT takes precedence over the cookies.
                if (!string.IsNullOrEmpty(_jwtToken))
                {
                    packageResult = SignServiceClient.DownloadFileWithBearer(_filePath, fileTemp, _jwtToken);
                }
                else
                {
                    packageResult = SignServiceClient.SaveResponseToFile(_filePath, fileTemp, cookie, "");
                }

                // A non-empty return from the download helper becomes the display name; otherwise
                // the last path segment is used, e.g. "files/report.pdf" gives "report.pdf".
                if (!string.IsNullOrEmpty(packageResult))
                {
                    _fileName = packageResult;
                }
                else
                {
                    _fileName = Path.GetFileName(_filePath);
                }
                // Added only after a successful download, so _pdfFileNames[0] is the downloaded
                // copy when the completion handler opens it.
                _pdfFileNames.Add(fileTemp);
                e.Result = null;
                _worker.ReportProgress(100);
            }
            catch (Exception exError)
            {
                _worker.ReportProgress(100, exError);
                e.Result = exError;
            }
        }

        /// <summary>
        /// Each report advances the bar by one Step whatever its percentage, so the reports of 10
        /// and 100 give two steps; completion then sets the bar to Maximum.
        /// </summary>
        private void HttpTask_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar.PerformStep();

            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                lblStatus.Text = StringResources.DecodeString(20502);
            }
        }

        /// <summary>
        /// Runs on the UI thread. The handlers must be detached because SaveFile reuses the worker;
        /// otherwise the next run would also download again.
        /// </summary>
        private void HttpTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            progressBar.Value = progressBar.Maximum;

            //Make sure we dont do this twice.
            _worker.DoWork -= new DoWorkEventHandler(HttpTask_DoWork);
            _worker.ProgressChanged -= new ProgressChangedEventHandler(HttpTask_ProgressChanged);
            _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(HttpTask_RunWorkerCompleted);
            lblStatus.Text = StringResources.DecodeString(20601);
            // Branch order: a returned exception gives status 23 (24 if reporting it fails) and
            // closes the form; cancellation gives 25, an exception that escaped DoWork gives 26,
            // and otherwise the file is opened.
            if (e.Result != null)
            {
                try
                {
                    Exception exError = (e.Result as Exception);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(20618), exError), true);
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(20709), Status = 23 };
                    DialogResult dres = MessageBox.Show(StringResources.DecodeString(20709), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                catch (Exception error)
                {
                    ServiceHelper.LogException(error, true);
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(20877), Status = 24 };
                    MessageBox.Show(StringResources.DecodeString(20877), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }

                Close();
            }
            else if (e.Cancelled)
            {
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(21045), Status = 25 };
                lblStatus.Text = StringResources.DecodeString(21045);
                DialogResult dres = MessageBox.Show(StringResources.DecodeString(21045), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                // Setting DialogResult closes a form shown modally.
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(21094), Status = 26 };
                lblStatus.Text = StringResources.DecodeString(21262);
                DialogResult dres = MessageBox.Show(StringResources.DecodeString(21094), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(21430), e.Error), true);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                try
                {
                    //Load the file 
                    if (!PdfSigner.IsPDF(_pdfFileNames[0]))
                    {
                        throw new Exception(StringResources.DecodeString(19778));
                    }

                    //Load the file to view
                    pdfViewer.OpenFile(_pdfFileNames[0], true);
                    // Set after opening because _fileName was computed on the worker thread.
                    this.Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel, _fileName);
                }
                catch (Exception ex)
                {
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(21648), Status = 27 };
                    MessageBox.Show(StringResources.DecodeString(21868), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(4029) + ex.Message, ex), true);
                    Close();
                }
            }
        }

        /// <summary>
        /// Opens SignerForm on the current version at the placement the viewer reported. On OK its
        /// output becomes the new version, is tracked for deletion, records status 0 and switches
        /// the button to upload mode. Otherwise the current version stays as it is and status 501
        /// is recorded with the dialog's message. The dialog is disposed on both paths.
        /// </summary>
        private void AddAttestation(int page, int x, int y, int rotation)
        {
            //New frmAttestion
            SignerForm frmAttestion = new SignerForm(_pdfFileNames[_pdfFileNames.Count - 1],
                                                                        page,
                                                                        x,
                                                                        y,
                                                                        rotation);
            if (frmAttestion.ShowDialog(this) == DialogResult.OK)
            {
                pdfViewer.OpenFile(frmAttestion.TempOutputPath, true);
                //goto Attestation page
                pdfViewer.GotoPage(page);
                //Save the new file and add to filelist
                _pdfFileNames.Add(frmAttestion.TempOutputPath);
                _tempFiles.Add(frmAttestion.TempOutputPath);
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = "", Status = 0 };

                // This text change is the state that makes the next btnSaveAsFile click upload
                // instead of sign.
                this.btnSaveAsFile.Text = StringResources.DecodeString(24492);
            }
            else
            {
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = frmAttestion.StatusMessage, Status = 501 };
            }

            frmAttestion.Dispose();
        }

        #region PROCESS TASK
        /// <summary>
        /// Follows the same worker pattern as LoadFile. The button stays disabled until
        /// FileTask_RunWorkerCompleted re-enables it, so a second upload can't start while one is
        /// running.
        /// </summary>
        private void SaveFile()
        {
            Cursor = Cursors.WaitCursor;

            //Make sure the worker was cleaned
            if (_worker.IsBusy)
            {
                _worker.CancelAsync();
            }
            while (_worker.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            lblStatus.Text = StringResources.DecodeString(22402);
            progressBar.Value = progressBar.Minimum;
            btnSaveAsFile.Enabled = false;
            _worker.DoWork += new DoWorkEventHandler(FileTask_DoWork);
            _worker.ProgressChanged += new ProgressChangedEventHandler(FileTask_ProgressChanged);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(FileTask_RunWorkerCompleted);
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Same branch order as the download: a returned exception gives status 28 (29 if handling
        /// fails) and closes the form; cancellation gives 30 and an escaped exception gives 31. On
        /// success, the result DoWork stored, with FileServer, is kept.
        /// </summary>
        private void FileTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            btnSaveAsFile.Enabled = true;
            progressBar.Value = progressBar.Maximum;
            //Make sure we dont do this twice.
            _worker.DoWork -= new DoWorkEventHandler(FileTask_DoWork);
            _worker.ProgressChanged -= new ProgressChangedEventHandler(FileTask_ProgressChanged);
            _worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(FileTask_RunWorkerCompleted);

            if (e.Result != null)
            {
                try
                {
                    Exception exError = (e.Result as Exception);
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(22523), Status = 28 };
                    MessageBox.Show(StringResources.DecodeString(22705), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(22887), exError), true);
                }
                catch (Exception error)
                {
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(22948), Status = 29 };
                    DialogResult dres = MessageBox.Show(StringResources.DecodeString(23130), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(23312), error), true);
                }

                Close();
            }
            else if (e.Cancelled)
            {
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(23367), Status = 30 };
                lblStatus.Text = StringResources.DecodeString(23367);
                DialogResult dres = MessageBox.Show(StringResources.DecodeString(23367), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(23527)), true);
                DialogResult = DialogResult.Cancel;
            }
            else if (e.Error != null)
            {
                _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(23594), Status = 31 };
                lblStatus.Text = StringResources.DecodeString(23788);
                DialogResult dres = MessageBox.Show(StringResources.DecodeString(23788), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(23982), e.Error), true);
                DialogResult = DialogResult.Abort;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// One step per report, as in the download.
        /// </summary>
        private void FileTask_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar.PerformStep();
        }

        /// <summary>
        /// Uploads the last version under the name in _filePath and parses the JSON reply as
        /// UploadResult. A false Status is thrown with the server's message so that it arrives in
        /// e.Result. If the upload call itself throws, result is still null when logged.
        /// </summary>
        private void FileTask_DoWork(object sender, DoWorkEventArgs e)
        {
            string result = null;
            try
            {
                _worker.ReportProgress(10);
                NameValueCollection formItems = new NameValueCollection();
                // NameValueCollection.Add keeps every value of a repeated key under that one key
                // instead of replacing it.
                if (_metaData != null)
                {
                    foreach (var item in _metaData)
                    {
                        formItems.Add(item.Key, item.Value);
                    }
                }

                // Bearer upload when a JWT is set; otherwise the raw session id is passed.
                if (!string.IsNullOrEmpty(_jwtToken))
                {
                    result = SignServiceClient.UploadFormFileWithBearer(_fileUploadHandler,
                                                      _pdfFileNames[_pdfFileNames.Count - 1],
                                                      _filePath,
                                                      StringResources.DecodeString(24041),
                                                      StringResources.DecodeString(24062),
                                                      formItems,
                                                      _jwtToken);
                }
                else
                {
                    result = SignServiceClient.UploadFormFile(_fileUploadHandler,
                                                      _pdfFileNames[_pdfFileNames.Count - 1],
                                                      _filePath,
                                                      StringResources.DecodeString(24041),
                                                      StringResources.DecodeString(24062),
                                                      formItems,
                                                      _sessionID);
                }

                UploadResult uploadResult = JsonConvert.DeserializeObject<UploadResult>(result);

                if (uploadResult.Status)
                {
                    // Written on the worker thread and read on the UI thread only after
                    // completion.
                    _signResult = new FileSignResult() { Status = 0, Message = "", FileName = _filePath, FileServer = uploadResult.FileServer };
                    e.Result = null;
                    _worker.ReportProgress(100);
                }
                else
                {
                    throw new Exception(uploadResult.Message);
                }
            }
            catch (Exception exError)
            {
                _worker.ReportProgress(100, exError);
                e.Result = exError;
                ServiceHelper.LogException(new Exception(result), true);
            }
        }

        #endregion

        /// <summary>
        /// Runs on every close path, including Close calls, DialogResult and the Exit button.
        /// Status 14 is recorded only when nothing else was. Errors are logged instead of rethrown,
        /// so closing goes ahead.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_signResult == null)
                {
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = StringResources.DecodeString(8266), Status = 14 };
                }

                // Deletes the temp copies and step outputs before the forced collections run.
                ReleaseFileResources();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception exError)
            {
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(32593), exError), true);
            }
        }
        /// <summary>
        /// Goes through Form1_FormClosing like every other close.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The button text is the mode. While it matches the constructor's label (no step yet, or
        /// undone back to the base), a click runs SignatureForm on the current version; after a
        /// successful step, a click uploads. The button is disabled while the dialog is open.
        /// </summary>
        private void btnSaveAsFile_Click(object sender, EventArgs e)
        {
            if (btnSaveAsFile.Text == StringResources.DecodeString(29976))
            {
                btnSaveAsFile.Enabled = false;
                // Gets only the current file path, unlike SignerForm in AddAttestation, which also
                // gets a placement.
                SignatureForm frmAttestion = new SignatureForm((_pdfFileNames[_pdfFileNames.Count - 1]));
                if (frmAttestion.ShowDialog(this) == DialogResult.OK)
                {
                    pdfViewer.OpenFile(frmAttestion.OutputTempPath, true);
                    //Save the new file and add to filelist
                    _pdfFileNames.Add(frmAttestion.OutputTempPath);
                    _tempFiles.Add(frmAttestion.OutputTempPath);
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = "", Status = 0 };

                    btnSaveAsFile.Text = StringResources.DecodeString(24492);
                }
                else
                {
                    _signResult = new FileSignResult() { FileName = _filePath, FileServer = "", Message = frmAttestion.StatusMessage, Status = 501 };
                }

                btnSaveAsFile.Enabled = true;
                frmAttestion.Dispose();
            }
            else
            {
                SaveFile();
            }
        }

        /// <summary>
        /// Undo: with [base, s1, s2] the viewer reopens s1, s2 is deleted and the list becomes
        /// [base, s1], keeping upload mode; a second click leaves [base] and restores the signing
        /// label. With a single entry nothing is removed, so the base is never deleted here.
        /// </summary>
        private void btnDo_Click(object sender, EventArgs e)
        {
            if (_pdfFileNames.Count > 1)
            {
                pdfViewer.OpenFile(_pdfFileNames[_pdfFileNames.Count - 2], true);
                string fileTemp = _pdfFileNames[_pdfFileNames.Count - 1];
                if (File.Exists(fileTemp))
                {
                    // The path stays in _tempFiles; the File.Exists check in ReleaseFileResources
                    // skips it later.
                    File.Delete(fileTemp);
                }
                _pdfFileNames.RemoveAt(_pdfFileNames.Count - 1);
            }

            if (_pdfFileNames.Count > 1)
            {
                btnSaveAsFile.Text = StringResources.DecodeString(24492);
            }
            else
            {
                btnSaveAsFile.Text = StringResources.DecodeString(29976);
            }
        }

        /// <summary>
        /// Deletes every tracked path that still exists; a local original is not in the list.
        /// </summary>
        private void ReleaseFileResources()
        {
            //Delete all temp files
            foreach (string file in _tempFiles)
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
        }
    }
}
