/*
 * Lets a user stamp a PDF with a signature image, a document number, an issued date or a combined
 * stamp, then uploads the final version and reports the outcome through SignResult. The PDF is
 * either opened from a local path or downloaded on a background worker. Every stamping step reads
 * the newest entry of files; on OK its output is appended, reopened in the viewer and recorded in
 * tempFiles, so files acts as a version stack that the back button pops. The OK button's caption
 * doubles as the mode: the initial caption stamps, any other caption uploads. One BackgroundWorker
 * is reused for download and upload, and closing the form deletes the temporary files and fills a
 * default result if none was set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using PdfSigning;
using VELTARA.Config;
using VGCA.PdfViewer;
using VGCACrypto;
using ObsaNor.Services;

namespace ObsaNor.Crypto
{
    public partial class FormSignIssued : Form
    {
        private const string SignButtonText = "KÝ SỐ";
        private const string CompleteButtonText = "HOÀN THÀNH";

        /// <summary>
        /// Read once here. Its checking flags are copied to the viewer in the constructor, and its
        /// profiles are searched on every file load and on every stamping click.
        /// </summary>
        private CryptoConfig config;
        /// <summary>
        /// Shared by download and upload. StartDownload and StartUpload attach their own handlers,
        /// and the matching completion handler detaches them, so only one job's handlers are wired
        /// at a time.
        /// </summary>
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Version stack of PDF paths. Index 0 is the loaded original: the local path, or the
        /// downloaded temp file, which is added only after the download succeeds. Each accepted
        /// stamp appends its output, and the last entry is what the next stamp and the upload read.
        /// </summary>
        private List<string> files = new List<string>();
        /// <summary>
        /// Paths deleted when the form closes. A local original is put only in files and never
        /// here, so it is not removed.
        /// </summary>
        private List<string> tempFiles = new List<string>();
        /// <summary>
        /// False means fileName is a local path opened directly; true means fileName is passed to
        /// the download calls.
        /// </summary>
        private bool isOnlineFile;
        private string fileUploadHandler;
        /// <summary>
        /// Parsed into cookies for the download and passed to the upload, but only used when
        /// jwtToken is empty; a non-empty jwtToken takes precedence on both paths.
        /// </summary>
        private string sessionId;
        private string jwtToken;
        /// <summary>
        /// These two strings from the caller are copied into the results of the single-element
        /// stamps and the upload, while the combined stamp reports the text box and picker values
        /// instead.
        /// </summary>
        private string docNumber;
        private string docDate;
        /// <summary>
        /// Optional pairs sent as form fields with the upload; null sends none.
        /// </summary>
        private List<KeyValue> metaData;
        /// <summary>
        /// Used as the download source, as the upload file name and as FileName in every result.
        /// </summary>
        private string fileName;
        private string displayFileName;
        /// <summary>
        /// Latest outcome, overwritten at each step; FormClosing stores a default if it is still
        /// null.
        /// </summary>
        private FileSignResult signResult;
        /// <summary>
        /// Filled by btnOk_Click from the configured profiles and kept across clicks, so a profile
        /// found once stays set.
        /// </summary>
        private SignatureProfile imageProfile;
        private SignatureProfile textProfile;

        /// <summary>
        /// Only fileUploadHandler and fileName are required. Nothing is loaded here: loading waits
        /// for the Shown event, and the viewer events are wired at the end so the stamping handlers
        /// are in place before any file opens.
        /// </summary>
        public FormSignIssued(string fileUploadHandler, string fileName, string docNum = "", string issuedDate = "", string sessionID = "", string jwttoken = "", List<KeyValue> metaData = null, bool isOnlineFile = true)
        {
            InitializeComponent();
            UploadClient.EnableCertificateValidation();
            this.Tag = StringLookup.Get(24598);
            // btnOk_Click and btnQuayLai_Click compare the caption with this same lookup to choose
            // between stamping and uploading, so all three must use the same key.
            btnOk.Text = StringLookup.Get(30164);
            config = new CryptoConfig();
            signer.AllowedOnlineChecking = config.AllowedOnlineCheckingCert;
            signer.AllowedOCSPeChecking = config.AllowedOCSPForCheckingSigningCert;
            signer.AdditionalCRLs = config.AdditionalCrls;
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            this.fileUploadHandler = fileUploadHandler;
            this.sessionId = sessionID;
            this.jwtToken = jwttoken;
            this.fileName = fileName;
            this.docNumber = docNum;
            txtSoVanBan.Text = docNum;
            // Three cases. An empty string uses now for both docDate and the picker. A parsable
            // string keeps the caller's text unchanged in docDate and shows the parsed value. An
            // unparsable string only sets the picker to now and leaves docDate null.
            if (string.IsNullOrEmpty(issuedDate))
            {
                docDate = DateTime.Now.ToString(CryptoConfig.DATE_TIME_FORMAT);
                dtNgayBanHanh.Value = DateTime.Now;
            }
            else
            {
                DateTime parsedDate = DateTime.MinValue;
                if (DateTime.TryParse(issuedDate, out parsedDate))
                {
                    docDate = issuedDate;
                    dtNgayBanHanh.Value = parsedDate;
                }
                else
                {
                    dtNgayBanHanh.Value = DateTime.Now;
                }
            }
            this.metaData = metaData;
            this.isOnlineFile = isOnlineFile;
            signer.FileLoaded += new EventHandler(Signer_FileLoaded);
            signer.SignatureAdded += new AddSignatureEventHandler(Signer_SignatureAdded);
            signer.DateAdded += new AddSignatureEventHandler(Signer_DateAdded);
            signer.NumberAdded += new AddSignatureEventHandler(Signer_NumberAdded);
        }

        /// <summary>
        /// Read by the caller after the form closes; FormClosing ensures it is not null by then
        /// unless that handler itself failed.
        /// </summary>
        public FileSignResult SignResult
        {
            get { return signResult; }
        }

        /// <summary>
        /// Runs after every OpenFile, including each reopen after a stamp. It applies the image of
        /// the first profile whose type matches the configured code and stops there; any error
        /// while decoding or applying it is ignored, so the zoom still runs.
        /// </summary>
        private void Signer_FileLoaded(object sender, EventArgs e)
        {
            try
            {
                foreach (SignatureProfile profile in config.PdfSignerProfiles)
                {
                    if (profile.ProfileType == Numbers.Get(21984))
                    {
                        System.Drawing.Image image = CryptoConfig.Base64ToBitmap(profile.Image);
                        signer.SetSignatureImage(image, profile.SignatureHeight, profile.SignatureHeight);
                        break;
                    }
                }
            }
            catch
            {
            }
            signer.ZoomIn();
        }

        /// <summary>
        /// The viewer raises these three events with the page index, position and rotation the user
        /// chose; each handler forwards them unchanged to the matching stamping method.
        /// </summary>
        private void Signer_SignatureAdded(object sender, AddSignatureEventArgs e)
        {
            AddSignatureImage(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }

        private void Signer_NumberAdded(object sender, AddSignatureEventArgs e)
        {
            AddDocumentNumber(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }

        private void Signer_DateAdded(object sender, AddSignatureEventArgs e)
        {
            AddIssuedDate(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }

        /// <summary>
        /// Local files are opened synchronously. Online files go to StartDownload, which returns at
        /// once; the file is opened later in DownloadWorker_RunWorkerCompleted. Any failure stores
        /// a failed result, shows an error, logs and closes the form, so the caller learns of it
        /// through SignResult.
        /// </summary>
        private void LoadDocument()
        {
            try
            {
                if (!isOnlineFile)
                {
                    try
                    {
                        // Added before the PDF check, so files holds the path even when the check
                        // fails; the form closes in that case anyway.
                        files.Add(fileName);
                        displayFileName = Path.GetFileName(fileName);
                        this.Text = string.Format(StringLookup.Get(19888), SupportHelpers.SettingTwo, displayFileName);
                        // A non-PDF file throws into the inner catch, which reports it like any
                        // other open failure.
                        if (!PdfSigner.IsPDF(fileName))
                        {
                            throw new Exception(StringLookup.Get(19941));
                        }
                        signer.OpenFile(fileName, Numbers.Get(21988) != 0, Numbers.Get(21992) != 0, Numbers.Get(21996) != 0);
                    }
                    catch (Exception ex)
                    {
                        signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(19998), Status = Numbers.Get(22000) };
                        MessageBox.Show(StringLookup.Get(19998), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        SupportHelpers.LogException(new Exception(StringLookup.Get(20132), ex), Numbers.Get(22012) != 0);
                        Close();
                        return;
                    }
                }
                else
                {
                    StartDownload();
                }
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(20282), Status = Numbers.Get(22016) };
                MessageBox.Show(StringLookup.Get(20282), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(20416), ex), Numbers.Get(22028) != 0);
                Close();
            }
        }

        /// <summary>
        /// Handlers are attached here and detached in DownloadWorker_RunWorkerCompleted, so a later
        /// StartUpload on the same worker does not also run the download code.
        /// </summary>
        private void StartDownload()
        {
            this.Cursor = Cursors.WaitCursor;
            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
            while (worker.CancellationPending)
            {
                Thread.Sleep(Numbers.Get(22032));
            }
            toolStripStatusLabel1.Text = StringLookup.Get(20566);
            worker.DoWork += new DoWorkEventHandler(DownloadWorker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(DownloadWorker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownloadWorker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and does not touch controls. Exceptions are not rethrown: they
        /// are reported and returned through e.Result, which the completion handler checks before
        /// e.Cancelled and e.Error.
        /// </summary>
        private void DownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                new CryptoConfig();
                worker.ReportProgress(Numbers.Get(22036));
                CookieCollection cookies = new CookieCollection();
                // Cookies are parsed only when a session id was given; otherwise the empty
                // collection is sent.
                if (!string.IsNullOrEmpty(sessionId))
                {
                    CookieParser.TryParseCookies(sessionId, out cookies);
                }
                // Registered for deletion before the download, so a partly written file is still
                // removed on close.
                string tempFile = Path.GetTempFileName();
                tempFiles.Add(tempFile);
                string downloadedName = null;
                if (!string.IsNullOrEmpty(jwtToken))
                {
                    downloadedName = UploadClient.DownloadWithToken(fileName, tempFile, jwtToken);
                }
                else
                {
                    downloadedName = UploadClient.DownloadToFile(fileName, tempFile, cookies, "");
                }
                // The name returned by the download is preferred for the title; if it is empty,
                // the file part of fileName is used.
                if (string.IsNullOrEmpty(downloadedName))
                {
                    displayFileName = Path.GetFileName(fileName);
                }
                else
                {
                    displayFileName = downloadedName;
                }
                files.Add(tempFile);
                e.Result = null;
                worker.ReportProgress(Numbers.Get(22040));
            }
            catch (Exception ex)
            {
                worker.ReportProgress(Numbers.Get(22044), ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Each report advances the bar one step. The status label changes only when the percentage
        /// lies within the two configured bounds.
        /// </summary>
        private void DownloadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar1.PerformStep();
            if (e.ProgressPercentage < Numbers.Get(22048) || e.ProgressPercentage > Numbers.Get(22052))
            {
                return;
            }
            toolStripStatusLabel1.Text = StringLookup.Get(20665);
        }

        /// <summary>
        /// Runs on the UI thread. It first detaches the download handlers so StartUpload can reuse
        /// the worker. It then checks, in order: an exception returned in e.Result, which closes
        /// the form; cancellation and a worker error, which set DialogResult.Cancel and so close a
        /// modally shown form; and finally opens the download.
        /// </summary>
        private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
            worker.DoWork -= new DoWorkEventHandler(DownloadWorker_DoWork);
            worker.ProgressChanged -= new ProgressChangedEventHandler(DownloadWorker_ProgressChanged);
            worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(DownloadWorker_RunWorkerCompleted);
            toolStripStatusLabel1.Text = StringLookup.Get(20764);
            if (e.Result != null)
            {
                try
                {
                    Exception error = e.Result as Exception;
                    SupportHelpers.LogException(new Exception(StringLookup.Get(20781), error), Numbers.Get(22056) != 0);
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(20872), Status = Numbers.Get(22060) };
                    MessageBox.Show(StringLookup.Get(20872), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, Numbers.Get(22072) != 0);
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(21040), Status = Numbers.Get(22076) };
                    MessageBox.Show(StringLookup.Get(21040), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Close();
                return;
            }
            if (e.Cancelled)
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(21208), Status = Numbers.Get(22088) };
                toolStripStatusLabel1.Text = StringLookup.Get(21208);
                MessageBox.Show(StringLookup.Get(21208), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                DialogResult = DialogResult.Cancel;
                return;
            }
            if (e.Error != null)
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(21257), Status = Numbers.Get(22104) };
                toolStripStatusLabel1.Text = StringLookup.Get(21425);
                MessageBox.Show(StringLookup.Get(21257), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(21593), e.Error), Numbers.Get(22116) != 0);
                DialogResult = DialogResult.Cancel;
                return;
            }
            try
            {
                // This handler only runs for online files, so files[0] is the downloaded temp
                // file.
                if (!PdfSigner.IsPDF(files[0]))
                {
                    throw new Exception(StringLookup.Get(19941));
                }
                signer.OpenFile(files[0], Numbers.Get(22132) != 0, Numbers.Get(22136) != 0, Numbers.Get(22140) != 0);
                this.Text = string.Format(StringLookup.Get(19888), SupportHelpers.SettingTwo, displayFileName);
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(21811), Status = Numbers.Get(22144) };
                MessageBox.Show(StringLookup.Get(22031), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(34653), ex), Numbers.Get(22156) != 0);
                Close();
            }
        }

        /// <summary>
        /// Opens a modal dialog on the newest version. On OK its output becomes the newest version,
        /// is shown at the same page and is marked for deletion, and the button switches to the
        /// upload caption. Otherwise files is unchanged and the dialog's message is kept in
        /// signResult.
        /// </summary>
        private void AddSignatureImage(int pageIndex, int llx, int lly, int rotation)
        {
            SignDocumentForm dialog = new SignDocumentForm(files[files.Count - 1], pageIndex, llx, lly, rotation);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                signer.OpenFile(dialog.OutputPath, Numbers.Get(22168) != 0, Numbers.Get(22172) != 0, Numbers.Get(22176) != 0);
                signer.GotoPage(pageIndex);
                files.Add(dialog.OutputPath);
                tempFiles.Add(dialog.OutputPath);
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = "", Status = Numbers.Get(22180), DocumentNumber = docNumber, DocumentDate = docDate };
                btnOk.Text = StringLookup.Get(24655);
            }
            else
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = dialog.StatusMessage, Status = Numbers.Get(22184), DocumentNumber = docNumber, DocumentDate = docDate };
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Same flow as AddSignatureImage, stamping the trimmed text box value as it reads at
        /// placement time.
        /// </summary>
        private void AddDocumentNumber(int pageIndex, int llx, int lly, int rotation)
        {
            CertificateSigningForm dialog = new CertificateSigningForm(files[files.Count - 1], txtSoVanBan.Text.Trim(), pageIndex, llx, lly, rotation);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                signer.OpenFile(dialog.TempOutputPath, Numbers.Get(22196) != 0, Numbers.Get(22200) != 0, Numbers.Get(22204) != 0);
                signer.GotoPage(pageIndex);
                files.Add(dialog.TempOutputPath);
                tempFiles.Add(dialog.TempOutputPath);
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = "", Status = Numbers.Get(22208), DocumentNumber = docNumber, DocumentDate = docDate };
                btnOk.Text = StringLookup.Get(24655);
            }
            else
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = dialog.ErrorMessage, Status = Numbers.Get(22212), DocumentNumber = docNumber, DocumentDate = docDate };
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Same flow as AddSignatureImage, stamping the date currently in the picker.
        /// </summary>
        private void AddIssuedDate(int pageIndex, int llx, int lly, int rotation)
        {
            SigningForm6 dialog = new SigningForm6(files[files.Count - 1], dtNgayBanHanh.Value, pageIndex, llx, lly, rotation);
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                signer.OpenFile(dialog.TempPdfPath, Numbers.Get(22224) != 0, Numbers.Get(22228) != 0, Numbers.Get(22232) != 0);
                signer.GotoPage(pageIndex);
                files.Add(dialog.TempPdfPath);
                tempFiles.Add(dialog.TempPdfPath);
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = "", Status = Numbers.Get(22236), DocumentNumber = docNumber, DocumentDate = docDate };
                btnOk.Text = StringLookup.Get(24655);
            }
            else
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = dialog.ErrorMessage, Status = Numbers.Get(22240), DocumentNumber = docNumber, DocumentDate = docDate };
            }
            dialog.Dispose();
        }

        /// <summary>
        /// Resets the bar to its minimum and sets btnOk.Enabled from a configured flag before
        /// starting. It then attaches the upload handlers, which UploadWorker_RunWorkerCompleted
        /// removes.
        /// </summary>
        private void StartUpload()
        {
            this.Cursor = Cursors.WaitCursor;
            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
            while (worker.CancellationPending)
            {
                Thread.Sleep(Numbers.Get(22244));
            }
            toolStripStatusLabel1.Text = StringLookup.Get(22565);
            toolStripProgressBar1.Value = toolStripProgressBar1.Minimum;
            btnOk.Enabled = Numbers.Get(22248) != 0;
            worker.DoWork += new DoWorkEventHandler(UploadWorker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(UploadWorker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(UploadWorker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Checks in the same order as the download. An exception in e.Result shows an error and
        /// closes. Cancellation and a worker error set DialogResult.Cancel. Otherwise it sets
        /// DialogResult.OK and keeps the success result stored by UploadWorker_DoWork.
        /// </summary>
        private void UploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnOk.Enabled = Numbers.Get(22252) != 0;
            toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
            worker.DoWork -= new DoWorkEventHandler(UploadWorker_DoWork);
            worker.ProgressChanged -= new ProgressChangedEventHandler(UploadWorker_ProgressChanged);
            worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(UploadWorker_RunWorkerCompleted);
            if (e.Result != null)
            {
                try
                {
                    Exception error = e.Result as Exception;
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(22686), Status = Numbers.Get(22256), DocumentNumber = docNumber, DocumentDate = docDate };
                    MessageBox.Show(StringLookup.Get(22868), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SupportHelpers.LogException(new Exception(StringLookup.Get(23050), error), Numbers.Get(22268) != 0);
                }
                catch (Exception ex)
                {
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(23111), Status = Numbers.Get(22272), DocumentNumber = docNumber, DocumentDate = docDate };
                    MessageBox.Show(StringLookup.Get(23293), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SupportHelpers.LogException(new Exception(StringLookup.Get(23475), ex), Numbers.Get(22284) != 0);
                }
                Close();
                return;
            }
            if (e.Cancelled)
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(23530), Status = Numbers.Get(22288), DocumentNumber = docNumber, DocumentDate = docDate };
                toolStripStatusLabel1.Text = StringLookup.Get(23530);
                MessageBox.Show(StringLookup.Get(23530), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                SupportHelpers.LogException(new Exception(StringLookup.Get(23690)), Numbers.Get(22300) != 0);
                DialogResult = DialogResult.Cancel;
                return;
            }
            if (e.Error != null)
            {
                signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(23757), Status = Numbers.Get(22308), DocumentNumber = docNumber, DocumentDate = docDate };
                toolStripStatusLabel1.Text = StringLookup.Get(23951);
                MessageBox.Show(StringLookup.Get(23951), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(24145), e.Error), Numbers.Get(22320) != 0);
                DialogResult = DialogResult.Cancel;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void UploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar1.PerformStep();
        }

        /// <summary>
        /// Builds form fields from metaData and posts the newest version under the original
        /// fileName, using the JWT if present or else the session id. The JSON reply is then
        /// parsed. A false Status becomes an exception carrying the server's message, so it follows
        /// the same path as a network error: e.Result holds it, and the raw response is logged,
        /// which is null if the post itself threw.
        /// </summary>
        private void UploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string response = null;
            try
            {
                worker.ReportProgress(Numbers.Get(22332));
                NameValueCollection formData = new NameValueCollection();
                UploadResult result;
                if (metaData != null)
                {
                    foreach (KeyValue item in metaData)
                    {
                        formData.Add(item.Key, item.Value);
                    }
                }
                if (!string.IsNullOrEmpty(jwtToken))
                {
                    response = UploadClient.PostMultipartFileWithToken(fileUploadHandler, files[files.Count - 1], fileName, StringLookup.Get(24204), StringLookup.Get(24225), formData, jwtToken);
                }
                else
                {
                    response = UploadClient.PostMultipartFile(fileUploadHandler, files[files.Count - 1], fileName, StringLookup.Get(24204), StringLookup.Get(24225), formData, sessionId);
                }
                result = JsonConvert.DeserializeObject<UploadResult>(response);
                if (result.Status)
                {
                    // Set on the worker thread; the UI reads it only after RunWorkerCompleted.
                    signResult = new FileSignResult() { Status = Numbers.Get(22344), Message = "", FileName = fileName, FileServer = result.FileServer, DocumentNumber = docNumber, DocumentDate = docDate };
                    e.Result = null;
                    worker.ReportProgress(Numbers.Get(22348));
                }
                else
                {
                    throw new Exception(result.Message);
                }
            }
            catch (Exception ex)
            {
                worker.ReportProgress(Numbers.Get(22352), ex);
                e.Result = ex;
                SupportHelpers.LogException(new Exception(response), Numbers.Get(22356) != 0);
            }
        }

        /// <summary>
        /// Loading starts here, not in the constructor, so the window is already visible behind the
        /// download progress and any error box. TopMost is set from one configured flag before
        /// loading and from another after.
        /// </summary>
        private void FormSignIssued_Shown(object sender, EventArgs e)
        {
            TopMost = Numbers.Get(22360) != 0;
            LoadDocument();
            TopMost = Numbers.Get(22364) != 0;
        }

        /// <summary>
        /// Checks existence first because a path may already be gone, such as a version the back
        /// button deleted, which stays in tempFiles.
        /// </summary>
        private void DeleteTempFiles()
        {
            foreach (string tempFile in tempFiles)
            {
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }
        }

        /// <summary>
        /// Runs for every close path, including a close caused by setting DialogResult. A null
        /// signResult means no step produced an outcome, so a default is stored. A failure while
        /// deleting is logged and does not stop the close.
        /// </summary>
        private void FormSignIssued_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (signResult == null)
                {
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = StringLookup.Get(8419), Status = Numbers.Get(22368), DocumentNumber = docNumber, DocumentDate = docDate };
                }
                DeleteTempFiles();
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception(StringLookup.Get(24274), ex), Numbers.Get(22372) != 0);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The caption decides the mode: the initial caption stamps, any other caption starts the
        /// upload. For a stamp it picks the image and text profiles, where a later profile of the
        /// same type replaces an earlier one. It requires a number and an image profile when the
        /// image option is on, and a text profile when any text option is on. A failed check warns
        /// and returns.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (btnOk.Text == StringLookup.Get(30164))
            {
                foreach (SignatureProfile profile in config.PdfSignerProfiles)
                {
                    if (profile.ProfileType == Numbers.Get(22376))
                    {
                        imageProfile = profile;
                    }
                    else if (profile.ProfileType == Numbers.Get(22380))
                    {
                        textProfile = profile;
                    }
                }
                if (chkPrintImage.Checked)
                {
                    if (string.IsNullOrEmpty(txtSoVanBan.Text.Trim()))
                    {
                        MessageBox.Show(StringLookup.Get(36308), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (imageProfile == null)
                    {
                        MessageBox.Show(StringLookup.Get(36427), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                if (chkPrintSignDate.Checked || chkPrintSignerInfo.Checked || chkPrintNumber.Checked)
                {
                    if (textProfile == null)
                    {
                        MessageBox.Show(StringLookup.Get(36585), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
                // No version is loaded yet, for example while a download is pending or after it
                // failed.
                if (files.Count == 0)
                {
                    return;
                }
                // btnOk.Enabled is set from configured flags before and after the modal dialog.
                btnOk.Enabled = Numbers.Get(22408) != 0;
                SigningForm4 dialog = new SigningForm4(files[files.Count - 1], txtSoVanBan.Text.Trim(), dtNgayBanHanh.Value, chkPrintImage.Checked, chkPrintSignDate.Checked, chkPrintSignerInfo.Checked, chkPrintNumber.Checked, chkBackground.Checked);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    signer.OpenFile(dialog.TempPath, Numbers.Get(22420) != 0, Numbers.Get(22424) != 0, Numbers.Get(22428) != 0);
                    files.Add(dialog.TempPath);
                    tempFiles.Add(dialog.TempPath);
                    // Unlike the single-element stamps, this result reports the number and date
                    // entered now, with the date formatted by CryptoConfig.DATE_TIME_FORMAT.
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = "", Status = Numbers.Get(22432), DocumentNumber = txtSoVanBan.Text.Trim(), DocumentDate = dtNgayBanHanh.Value.ToString(CryptoConfig.DATE_TIME_FORMAT) };
                    btnOk.Text = StringLookup.Get(24655);
                }
                else
                {
                    signResult = new FileSignResult() { FileName = fileName, FileServer = "", Message = dialog.StatusMessage, Status = Numbers.Get(22436), DocumentNumber = docNumber, DocumentDate = docDate };
                }
                btnOk.Enabled = Numbers.Get(22440) != 0;
                dialog.Dispose();
                return;
            }
            StartUpload();
        }

        /// <summary>
        /// Undoes one step. With at least two versions it reopens the previous one, deletes the
        /// newest file from disk and pops it; the original at index 0 is never removed. Example:
        /// with files [orig, a, b], one click shows a and leaves [orig, a], so the upload caption
        /// stays; a second click leaves [orig] and the caption returns to the stamping one.
        /// </summary>
        private void btnQuayLai_Click(object sender, EventArgs e)
        {
            if (files.Count > 1)
            {
                signer.OpenFile(files[files.Count - 2], Numbers.Get(22452) != 0, Numbers.Get(22456) != 0, Numbers.Get(22460) != 0);
                string lastFile = files[files.Count - 1];
                if (File.Exists(lastFile))
                {
                    File.Delete(lastFile);
                }
                files.RemoveAt(files.Count - 1);
            }
            if (files.Count > 1)
            {
                btnOk.Text = StringLookup.Get(24655);
                return;
            }
            btnOk.Text = StringLookup.Get(30164);
        }
    }
}
