/*
 * The form shows a PDF, lets the user place signatures on it, steps back through signed versions
 * and uploads the final copy. When the form is shown, Reset either opens a local file directly or
 * starts a background download of an online file, authenticated by bearer token or session
 * cookies. Each signature placed in the viewer signs the newest entry of _fileHistory and appends
 * the signed copy, so index 0 holds the loaded file and later entries hold successive signed
 * versions. Saving reuses the one BackgroundWorker with its own handlers to upload the last entry.
 * Closing records a default result when none was set and deletes the tracked temporary files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using VELTARA.Config;
using VGCA.PdfViewer;
using VGCACrypto;
using ObsaNor.Services;
using Newtonsoft.Json;
using System.Collections.Specialized;
using PdfSigning;

namespace ObsaNor.Crypto
{
    public class FormComment : Form
    {
        /// <summary>
        /// Ordered versions of the document: index 0 is the loaded file (the local path or the
        /// downloaded temp path), and each later entry is a signed copy. The last entry is what the
        /// next signature and the upload use, and Back removes it.
        /// </summary>
        private List<string> _fileHistory = new List<string>();
        /// <summary>
        /// Files deleted when the form closes: the download temp file and every signed copy. A
        /// local original is added only to _fileHistory, so it is never deleted here.
        /// </summary>
        private List<string> _tempFiles = new List<string>();
        private CryptoConfig _cryptoConfig;
        /// <summary>
        /// One worker serves both loading and saving. Handlers are attached just before each run
        /// and detached in that run's completion handler, so only one set is wired at a time.
        /// </summary>
        private BackgroundWorker _worker = new BackgroundWorker();

        private string _fileUploadHandler;
        private string _sessionId;
        private string _jwttoken;
        private string _fileName;
        private List<KeyValue> _metaData;
        /// <summary>
        /// Null means no outcome yet. It is set to a failure record on errors, cleared after a
        /// successful signature, and set to status 0 by a successful upload. OnFormClosing fills in
        /// a default when it is still null.
        /// </summary>
        private FileSignResult _result;
        /// <summary>
        /// Display name used in the window title: the server-supplied name after a download,
        /// otherwise the last segment of _fileName.
        /// </summary>
        private string _fileNameChange;

        private IContainer components;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusLabel;
        private ToolStripProgressBar progressBar;
        private Panel panelButtons;
        private Button btnClose;
        private Button btnBack;
        private Button btnSaveToPdf;
        private PdfViewer4Cmnt pdfViewer;

        private const string REMARK_TEXT_PDF = "KÝ SỐ";
        const string REMARK_TEXT2 = "HOÀN THÀNH";
        private bool _isOnlineFile = true;
        /// <summary>
        /// Only controls, viewer certificate-checking options from a fresh CryptoConfig, and the
        /// arguments are set up here. Loading waits for the Shown event. The save button starts
        /// disabled and is enabled only after a successful signature.
        /// </summary>
        public FormComment(string fileUploadHandler, string fileName, string sessionID = "", string jwttoken = "", List<KeyValue> metaData = null, bool isOnlineFile = true)
        {
            InitializeComponent();
            this.Tag = StringResources.DecodeString(24435);

            btnSaveToPdf.Text = StringResources.DecodeString(24492);
            btnSaveToPdf.Enabled = false;
            _cryptoConfig = new CryptoConfig();
            pdfViewer.AllowedOnlineChecking = _cryptoConfig.AllowedOnlineCheckingCert;
            pdfViewer.AdditionalCRLs = _cryptoConfig.AdditionalCrls;
            pdfViewer.AllowedOCSPeChecking = _cryptoConfig.AllowedOCSPForCheckingSigningCert;

            // Both DoWork handlers call ReportProgress, which requires progress reporting.
            // ProcessingDialog and SaveChange call CancelAsync, which requires cancellation
            // support.
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;

            _fileUploadHandler = fileUploadHandler;
            _sessionId = sessionID;
            _jwttoken = jwttoken;
            _fileName = fileName;
            _metaData = metaData;
            _isOnlineFile = isOnlineFile;

            pdfViewer.FileLoaded += PdfViewer_FileLoaded;
            pdfViewer.SignatureAdded += PdfViewer_SignatureAdded;
        }

        /// <summary>
        /// Read by the caller after the form closes. Once OnFormClosing has run, it holds either
        /// the recorded outcome or the default record.
        /// </summary>
        public FileSignResult SignResult
        {
            get { return _result; }
        }

        private void PdfViewer_FileLoaded(object sender, EventArgs e)
        {
            // Zooms the viewer in once each time a file is loaded, including reopening after
            // signing or Back.
            pdfViewer.ZoomIn();
        }

        /// <summary>
        /// The viewer supplies the page index, the rectangle and the rotation of the placed
        /// signature, and these are passed on unchanged.
        /// </summary>
        private void PdfViewer_SignatureAdded(object sender, AddSignatureEventArgs e)
        {
            SignPdf(e.PageIndex, e.Llx, e.Lly, e.Width, e.Height, e.Rotation);
        }

        /// <summary>
        /// Local files are opened synchronously on this thread. Online files go through
        /// ProcessingDialog and are opened later in LoadWorker_RunWorkerCompleted. The outer catch
        /// (status 20) covers exceptions thrown while starting the worker. The inner catch (status
        /// 21) covers a local file that cannot be opened or is not a PDF.
        /// </summary>
        private void Reset()
        {
            try
            {
                if (_isOnlineFile == false)
                {
                    try
                    {
                        // The path is recorded before the PDF check. A rejected file closes the
                        // form anyway, so the history entry is never used.
                        _fileHistory.Add(_fileName);
                        _fileNameChange = Path.GetFileName(_fileName);
                        this.Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel, _fileNameChange);
                        if (!PdfSigner.IsPDF(_fileName))
                        {
                            throw new Exception(StringResources.DecodeString(19778));
                        }
                        pdfViewer.OpenFile(_fileName, false);
                    }
                    catch (Exception x)
                    {
                        _result = new FileSignResult
                        {
                            FileName = _fileName,
                            FileServer = "",
                            Message = StringResources.DecodeString(19835),
                            Status = 21
                        };
                        MessageBox.Show(StringResources.DecodeString(19835), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        ServiceHelper.LogException(new Exception(StringResources.DecodeString(19969), x), true);
                        this.Close();
                    }
                }
                else
                {
                    ProcessingDialog();
                }
            }
            catch (Exception x)
            {
                _result = new FileSignResult
                {
                    FileName = _fileName,
                    FileServer = "",
                    Message = StringResources.DecodeString(20119),
                    Status = 20
                };
                var result = MessageBox.Show(StringResources.DecodeString(20119), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(20253), x), true);
                this.Close();
            }
        }

        private void ProcessingDialog()
        {
            // The wait cursor stays until LoadWorker_RunWorkerCompleted restores it.
            this.Cursor = Cursors.WaitCursor;
            //gửi lệnh huỷ nếu chương trình đang thực thi
            if (_worker.IsBusy)
                _worker.CancelAsync();
            //chờ cho đến khi chương trình huỷ xong
            while (_worker.CancellationPending)
                System.Threading.Thread.Sleep(100);

            statusLabel.Text = StringResources.DecodeString(20403);
            // These handlers are removed again in LoadWorker_RunWorkerCompleted, so a later
            // SaveChange run does not repeat the download.
            _worker.DoWork += LoadWorker_DoWork;
            _worker.ProgressChanged += LoadWorker_ProgressChanged;
            _worker.RunWorkerCompleted += LoadWorker_RunWorkerCompleted;
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. A non-empty token selects the bearer download; otherwise the
        /// session string is parsed into cookies, and only when it is non-empty. Failures are
        /// returned as the exception in e.Result rather than rethrown, so the completion handler
        /// finds them in e.Result instead of e.Error.
        /// </summary>
        private void LoadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var cf = new CryptoConfig();
                _worker.ReportProgress(10);

                var cookieCollection = new CookieCollection();
                if (!string.IsNullOrEmpty(_sessionId))
                {
                    CookieParser.TryParseCookieHeader(_sessionId, out cookieCollection);
                }

                var temphash = Path.GetTempFileName();
                // The temp path is registered for deletion before the download starts, so it is
                // removed on close even if the download fails.
                _tempFiles.Add(temphash);

                String resultFileName = null;
                if (!string.IsNullOrEmpty(_jwttoken))
                {
                    resultFileName = SignServiceClient.DownloadFileWithBearer(_fileName, temphash, _jwttoken);
                }
                else
                {
                    resultFileName = SignServiceClient.SaveResponseToFile(_fileName, temphash, cookieCollection, "");
                }

                // Example: with no server-supplied name and _fileName "docs/a.pdf",
                // Path.GetFileName gives "a.pdf" for the title.
                if (String.IsNullOrEmpty(resultFileName))
                {
                    _fileNameChange = Path.GetFileName(_fileName);
                }
                else
                {
                    _fileNameChange = resultFileName;
                }

                // The temp file becomes _fileHistory[0] only after the download returned without
                // throwing.
                _fileHistory.Add(temphash);
                
                e.Result = null;
                _worker.ReportProgress(100);
            }
            catch (Exception x)
            {
                _worker.ReportProgress(100, x);
                e.Result = x;
            }
        }

        /// <summary>
        /// Every report advances the bar by one Step, whatever its percentage. A value outside 0 to
        /// 100 only skips the label update.
        /// </summary>
        private void LoadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.PerformStep();
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
            {
                return;
            }
            statusLabel.Text = StringResources.DecodeString(20502);
        }

        /// <summary>
        /// Runs on the UI thread. The handlers are detached first so the next run of the shared
        /// worker starts without them. An exception stored by DoWork leads to status 23, or 24 if
        /// handling it fails, and the form closes. Cancellation and error set statuses 25 and 26
        /// and end the dialog through DialogResult. Otherwise the downloaded file is opened.
        /// </summary>
        private void LoadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            progressBar.Value = progressBar.Maximum;
            //remove lister
            _worker.DoWork -= LoadWorker_DoWork;
            _worker.ProgressChanged -= LoadWorker_ProgressChanged;
            _worker.RunWorkerCompleted -= LoadWorker_RunWorkerCompleted;

            statusLabel.Text = StringResources.DecodeString(20601);
            if (e.Result != null)
            {
                //Something wrong
                try
                {
                    // A non-Exception result becomes null here and is logged as a missing inner
                    // exception.
                    var ex = e.Result as Exception;
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(20618), ex), true);
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(20709),
                        Status = 23
                    };
                    var result = MessageBox.Show(StringResources.DecodeString(20709), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                catch (Exception x)
                {
                    ServiceHelper.LogException(x, true);
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(20877),
                        Status = 24
                    };
                    var result = MessageBox.Show(StringResources.DecodeString(20877), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                this.Close();
            }
            else
            {
                if (e.Cancelled)
                {
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(21045),
                        Status = 25
                    };
                    statusLabel.Text = StringResources.DecodeString(21045);
                    var result = MessageBox.Show(StringResources.DecodeString(21045), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                if (e.Error != null)
                {
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(21094),
                        Status = 26
                    };
                    statusLabel.Text = StringResources.DecodeString(21262);
                    var result = MessageBox.Show(StringResources.DecodeString(21094), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(21430), e.Error), true);
                    this.DialogResult = DialogResult.Abort;
                    return;
                }
                try
                {
                    //Chỉ load được các file PDF ?
                    if (!PdfSigner.IsPDF(_fileHistory[0]))
                    {
                        throw new Exception(StringResources.DecodeString(19778));
                    }
                    pdfViewer.OpenFile(_fileHistory[0], false);
                    // The title is updated only after the viewer accepted the file.
                    this.Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel, _fileNameChange);
                }
                catch (Exception x)
                {
                    // Status 27 marks a downloaded file that could not be opened. The form closes,
                    // and the temp file is still deleted during closing.
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(21648),
                        Status = 27
                    };
                    MessageBox.Show(StringResources.DecodeString(21868), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(22088), x), true);
                    this.Close();
                }
            }
        }

        #region Sự kiện ký files

        /// <summary>
        /// Always signs the newest entry, so signatures accumulate. Example: history [temp, s1]
        /// plus a new signature gives [temp, s1, s2], and a save uploads s2. On OK the signed copy
        /// is shown at the same page and tracked in both lists. _result is cleared because an
        /// earlier failure no longer describes the current state. Otherwise status 501 carries the
        /// dialog's error message, and the history is unchanged.
        /// </summary>
        private void SignPdf(int pageIdx, int llx, int lly, int width, int height, int rotation)
        {
            var signForm = new SignatureDialog(_fileHistory[_fileHistory.Count - 1], pageIdx, llx, lly, width, height, rotation);
            if (signForm.ShowDialog(this) == DialogResult.OK)
            {
                pdfViewer.OpenFile(signForm.SignedFile, false);
                pdfViewer.GotoPage(pageIdx);
                _fileHistory.Add(signForm.SignedFile);
                _tempFiles.Add(signForm.SignedFile);
                _result = null;
                btnSaveToPdf.Enabled = true;

            }
            else
            {
                _result = new FileSignResult
                {
                    FileName = _fileName,
                    FileServer = "",
                    Message = signForm.ErrorMessage,
                    Status = 501
                };
            }
            // Disposed only after SignedFile and ErrorMessage have been read.
            signForm.Dispose();
        }

        #endregion Sự kiện ký files

        #region Lưu thay đổi

        //Save file kết quả
        private void SaveChange()
        {
            // Same cancel-and-wait pattern as ProcessingDialog. The bar is reset because the load
            // left it at maximum. The button is disabled to block a second upload while this one
            // runs, and the completion handler enables it again.
            this.Cursor = Cursors.WaitCursor;
            //gửi lệnh huỷ nếu chương trình đang thực thi
            if (_worker.IsBusy)
                _worker.CancelAsync();
            //chờ cho đến khi chương trình huỷ xong
            while (_worker.CancellationPending)
                System.Threading.Thread.Sleep(100);

            statusLabel.Text = StringResources.DecodeString(22402);
            progressBar.Value = progressBar.Minimum;
            btnSaveToPdf.Enabled = false;
            _worker.DoWork += SaveWorker_DoWork;
            _worker.ProgressChanged += SaveWorker_ProgressChanged;
            _worker.RunWorkerCompleted += SaveWorker_RunWorkerCompleted;
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Detaches the save handlers, then reads the outcome. An exception stored by DoWork
        /// records status 28, or 29 if handling fails, and closes the form. On success the status 0
        /// result set in DoWork stays, and DialogResult OK ends the modal dialog.
        /// </summary>
        private void SaveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnSaveToPdf.Enabled = true;
            progressBar.Value = progressBar.Maximum;
            //remove lister
            _worker.DoWork -= SaveWorker_DoWork;
            _worker.ProgressChanged -= SaveWorker_ProgressChanged;
            _worker.RunWorkerCompleted -= SaveWorker_RunWorkerCompleted;

            if (e.Result != null)
            {
                //Something wrong
                try
                {
                    var ex = e.Result as Exception;
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(22523),
                        Status = 28
                    };
                    var result = MessageBox.Show(StringResources.DecodeString(22705), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(22887), ex), true);
                }
                catch (Exception x)
                {
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(22948),
                        Status = 29
                    };
                    var result = MessageBox.Show(StringResources.DecodeString(23130), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(23312), x), true);
                }
                this.Close();
            }
            else
            {
                if (e.Cancelled)
                {
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(23367),
                        Status = 30
                    };
                    statusLabel.Text = StringResources.DecodeString(23367);
                    var result = MessageBox.Show(StringResources.DecodeString(23367), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(23527)), true);
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                if (e.Error != null)
                {
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(23594),
                        Status = 31
                    };
                    statusLabel.Text = StringResources.DecodeString(23788);
                    var result = MessageBox.Show(StringResources.DecodeString(23788), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(23982), e.Error), true);
                    this.DialogResult = DialogResult.Abort;
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Only steps the bar; the status label is left unchanged during saving.
        /// </summary>
        private void SaveWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.PerformStep();
        }

        /// <summary>
        /// Copies the metadata into a NameValueCollection, where a repeated key gets its values
        /// combined under one key. It then uploads the newest version under the original _fileName,
        /// using the bearer token if one is present and the session string otherwise. The JSON
        /// reply decides the outcome: Status true stores a status 0 result with the server's file
        /// reference, and false throws the server message so that it travels back through e.Result.
        /// </summary>
        private void SaveWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string result = null;
            try
            {
                _worker.ReportProgress(10);

                var metaData = new NameValueCollection();
                if (_metaData != null)
                {
                    foreach (var item in _metaData)
                    {
                        metaData.Add(item.Key, item.Value);
                    }
                }

                if (!string.IsNullOrEmpty(_jwttoken))
                {
                    result = SignServiceClient.UploadFormFileWithBearer(_fileUploadHandler, _fileHistory[_fileHistory.Count - 1], _fileName, StringResources.DecodeString(24041), StringResources.DecodeString(24062), metaData, _jwttoken);
                }
                else
                {
                    result = SignServiceClient.UploadFormFile(_fileUploadHandler, _fileHistory[_fileHistory.Count - 1], _fileName, StringResources.DecodeString(24041), StringResources.DecodeString(24062), metaData, _sessionId);
                }

                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<UploadResult>(result);
                if (res.Status)
                {
                    _result = new FileSignResult
                    {
                        Status = 0,
                        Message = "",
                        FileName = _fileName,
                        FileServer = res.FileServer
                    };
                    e.Result = null;
                    _worker.ReportProgress(100);
                }
                else
                {
                    throw new Exception(res.Message);
                }
            }
            catch (Exception x)
            {
                _worker.ReportProgress(100, x);
                e.Result = x;
                // Logs the raw server reply, which is still null if the upload call itself threw.
                ServiceHelper.LogException(new Exception(result), true);
            }
        }

        #endregion Lưu thay đổi

        /// <summary>
        /// TopMost is held only while Reset runs, so the window is raised above others as loading
        /// begins and then behaves normally again.
        /// </summary>
        private void FormComment_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            Reset();
            TopMost = false;
        }

        /// <summary>
        /// Deletes each tracked file that still exists, so entries already removed by Back are
        /// skipped. A deletion error stops the loop and is caught in OnFormClosing.
        /// </summary>
        private void ClearTempFiles()
        {
            foreach (string tempFile in _tempFiles)
            {
                String filename = tempFile;
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }
        }

        /// <summary>
        /// Records status 14 when no outcome was set, for example after a signature was made but
        /// never saved. Errors during cleanup are logged and do not stop the close.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (_result == null)
                {
                    _result = new FileSignResult
                    {
                        FileName = _fileName,
                        FileServer = "",
                        Message = StringResources.DecodeString(8266),
                        Status = 14
                    };
                }
                ClearTempFiles();
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(24111), ex), true);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSaveToPdf_Click(object sender, EventArgs e)
        {
            // Uploads only when at least one signed version exists beyond the loaded file at index
            // 0.
            if (_fileHistory.Count > 1)
            {
                btnSaveToPdf.Enabled = true;
                SaveChange();
            }
            else
            {
                btnSaveToPdf.Enabled = false;
            }
        }

        /// <summary>
        /// Shows the previous version, then deletes the newest from disk and from the list.
        /// Example: [temp, s1, s2] becomes [temp, s1] with save still enabled, and one more Back
        /// gives [temp] and disables save. Index 0 is never removed because the removal requires
        /// more than one entry.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (_fileHistory.Count > 1)
            {
                pdfViewer.OpenFile(_fileHistory[_fileHistory.Count - 2], false);
                var item = _fileHistory[_fileHistory.Count - 1];
                if (File.Exists(item))
                {
                    File.Delete(item);
                }
                _fileHistory.RemoveAt(_fileHistory.Count - 1);
            }
            if (_fileHistory.Count > 1)
            {
                btnSaveToPdf.Enabled = true;
            }
            else
            {
                btnSaveToPdf.Enabled = false;
            }
        }

        /// <summary>
        /// Disposes the designer component container along with the form.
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
        /// Lays out the viewer filling the form above a bottom button panel and a status strip, and
        /// maximizes the window. The Shown and FormClosing handlers are wired here, so loading and
        /// temp-file cleanup depend on this method having run.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormComment));
            this.statusStrip = new StatusStrip();
            this.progressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            this.panelButtons = new Panel();
            this.btnClose = new Button();
            this.btnBack = new Button();
            this.btnSaveToPdf = new Button();
            this.pdfViewer = new PdfViewer4Cmnt();
            this.statusStrip.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.progressBar,
            this.statusLabel});
            this.statusStrip.Location = new Point(0, 529);
            this.statusStrip.Name = StringResources.DecodeString(24208);
            this.statusStrip.Size = new Size(908, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = StringResources.DecodeString(24208);
            // 
            // progressBar
            // 
            this.progressBar.Name = StringResources.DecodeString(24233);
            this.progressBar.Size = new Size(100, 16);
            // 
            // statusLabel
            // 
            this.statusLabel.Name = StringResources.DecodeString(24276);
            this.statusLabel.Size = new Size(16, 17);
            this.statusLabel.Text = StringResources.DecodeString(24293);
            // 
            // panelButtons
            // 
            this.panelButtons.BorderStyle = BorderStyle.FixedSingle;
            this.panelButtons.Controls.Add(this.btnClose);
            this.panelButtons.Controls.Add(this.btnBack);
            this.panelButtons.Controls.Add(this.btnSaveToPdf);
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Location = new Point(0, 481);
            this.panelButtons.Name = StringResources.DecodeString(24300);
            this.panelButtons.Size = new Size(908, 48);
            this.panelButtons.TabIndex = 4;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom;
            this.btnClose.Location = new Point(543, 7);
            this.btnClose.Name = StringResources.DecodeString(6252);
            this.btnClose.Size = new Size(102, 32);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = StringResources.DecodeString(5347);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = AnchorStyles.Bottom;
            this.btnBack.Location = new Point(259, 7);
            this.btnBack.Name = StringResources.DecodeString(24325);
            this.btnBack.Size = new Size(100, 32);
            this.btnBack.TabIndex = 5;
            this.btnBack.Text = StringResources.DecodeString(24340);
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnSaveToPdf
            // 
            this.btnSaveToPdf.Anchor = AnchorStyles.Bottom;
            this.btnSaveToPdf.Enabled = false;
            this.btnSaveToPdf.Font = new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveToPdf.Location = new Point(384, 7);
            this.btnSaveToPdf.Name = StringResources.DecodeString(24355);
            this.btnSaveToPdf.Size = new Size(134, 32);
            this.btnSaveToPdf.TabIndex = 4;
            this.btnSaveToPdf.Text = StringResources.DecodeString(24370);
            this.btnSaveToPdf.UseVisualStyleBackColor = true;
            this.btnSaveToPdf.Click += new EventHandler(this.btnSaveToPdf_Click);
            // 
            // pdfViewer
            // 
            this.pdfViewer.AdditionalCerts = null;
            this.pdfViewer.AdditionalCRLs = null;
            this.pdfViewer.AllowedOnlineChecking = false;
            this.pdfViewer.BackColor = SystemColors.Control;
            this.pdfViewer.Dock = DockStyle.Fill;
            this.pdfViewer.Location = new Point(0, 0);
            this.pdfViewer.MaxZoomFactor = 6F;
            this.pdfViewer.MinimumSize = new Size(675, 315);
            this.pdfViewer.MinZoomFactor = 0.15F;
            this.pdfViewer.Name = StringResources.DecodeString(24391);
            this.pdfViewer.PageMargin = new Padding(0, 2, 4, 2);
            this.pdfViewer.Rotation = default(ImageRotation);
            this.pdfViewer.Size = new Size(908, 481);
            this.pdfViewer.TabIndex = 5;
            this.pdfViewer.ZoomStep = 0.25F;
            // 
            // FormComment
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(908, 551);
            this.Controls.Add(this.pdfViewer);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((Icon)(resources.GetObject(StringResources.DecodeString(2498))));
            this.Name = StringResources.DecodeString(24412);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(2538);
            this.WindowState = FormWindowState.Maximized;
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.Shown += new EventHandler(this.FormComment_Shown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
