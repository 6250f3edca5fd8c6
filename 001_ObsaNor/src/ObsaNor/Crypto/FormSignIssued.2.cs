/*
 * Shows a PDF, lets the user stamp a document number, an issue date and signatures onto it, and
 * sends the signed file to a server. The file is opened from a local path or downloaded to a temp
 * file in the background. Each stamping dialog hands back a new PDF path, which is appended to
 * pdfFileNames, so the last entry is the version being shown and Back steps one version down. One
 * BackgroundWorker runs the download and later the upload: handlers are attached before each run
 * and detached in its completion handler. Every outcome is written into fileSignResult, which the
 * caller reads through SignResult after the form closes, and closing deletes the files listed in
 * pdfTemFileNames.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using PdfSigning;
using ObsaNor.Properties;
using VELTARA.Config;
using VGCA.PdfViewer;
using ObsaNor.Services;
using VGCACrypto;

namespace ObsaNor.Crypto
{
    public class FormSignIssued : Form
    {
        /// <summary>
        /// btnSign_Click picks its mode by comparing the button text with these constants:
        /// BUTTON_SIGN opens the signing dialog and any other text starts the upload. That is why
        /// the constructor replaces the designer's "Sign" text with BUTTON_SIGN before the form is
        /// shown.
        /// </summary>
        private const string BUTTON_SIGN = "KÝ SỐ";
        private const string BUTTON_COMPLETE = "HOÀN THÀNH";

        private VELTARA.Config.CryptoConfig cryptoConfig;
        /// <summary>
        /// Shared by the download and the upload. Its DoWork, ProgressChanged and
        /// RunWorkerCompleted handlers are attached just before each RunWorkerAsync and removed on
        /// completion. If they were left attached, an upload would also run the download handlers.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
        private string fileUploadHandlerUri;
        /// <summary>
        /// Stack of PDF versions, newest last. Index 0 is the source path for a local file or the
        /// downloaded temp file for an online one. Stamping, signing and upload all read the last
        /// entry.
        /// </summary>
        private List<string> pdfFileNames = new List<string>();
        /// <summary>
        /// Files deleted in FormClosing. The local source path is never added, so a local original
        /// is never deleted, while a downloaded copy and every dialog output are.
        /// </summary>
        private List<string> pdfTemFileNames = new List<string>();
        /// <summary>
        /// Date text reported in most results. It is replaced only on the result of a successful
        /// main signing, which formats the picker value instead.
        /// </summary>
        private string documentDate;
        private string documentNumber;
        private string sessionID;
        private string jwttoken;
        private string sourceFileName;
        private string downloadFileName;
        /// <summary>
        /// Last recorded outcome. Each step overwrites it, so a failed or cancelled dialog after a
        /// successful one leaves an Error status. FormClosing fills it only if it is still null.
        /// </summary>
        private FileSignResult fileSignResult;
        private List<KeyValue> metaData;
        /// <summary>
        /// Filled from cryptoConfig.PdfSignerProfiles on each BUTTON_SIGN click. These fields are
        /// never cleared, so a profile found on an earlier click stays set.
        /// </summary>
        private SignatureProfile signatureSigningProfile;
        private SignatureProfile signatureVeryfingProfile;
        private bool isOnlineFile = true;

        private System.ComponentModel.IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblStatus;
        private Panel panelRight;
        private PdfViewerSigner pdfSigner1;
        private GroupBox groupBoxIssuedDate;
        private DateTimePicker dtIssuedDate;
        private GroupBox groupBoxDocumentNumber;
        private TextBox txtDocumentNumber;
        private Panel panelTitle;
        private GroupBox groupBoxOptions;
        private CheckBox chkAddSignature;
        private CheckBox chkVeryfyIntact;
        private CheckBox chkVeryfyCert;
        private CheckBox chkVeryfySignature;
        private CheckBox chkAddCertifyNumber;
        private Button btnBack;
        private Button btnSign;
        private Button btnCancel;
        private Label lblTitle;
        private ToolStripProgressBar toolStripProgressBar;

        /// <summary>
        /// issuedDate is parsed with the current culture. When it is empty or unreadable,
        /// documentDate and the picker both take the current time.
        /// </summary>
        public FormSignIssued(string fileUploadHandler, string fileName, string docNum = "", string issuedDate = "", string sessionID = "", string jwttoken = "",List<KeyValue> metaData = null, bool isOnlineFile = true)
        {
            // Designer setup must run first, because the lines below write into controls that it
            // creates.
            InitializeComponent();
            this.Tag = "Form";
            btnSign.Text = BUTTON_SIGN;

            // These viewer settings come from CryptoConfig after InitializeComponent, so they
            // override the designer's null and false defaults.
            cryptoConfig = new CryptoConfig();
            pdfSigner1.AllowedOnlineChecking = cryptoConfig.AllowedOnlineCheckingCert;
            pdfSigner1.AllowedOCSPeChecking = cryptoConfig.AllowedOCSPForCheckingSigningCert;
            pdfSigner1.AdditionalCRLs = cryptoConfig.AdditionalCrls;
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            fileUploadHandlerUri = fileUploadHandler;
            this.sessionID = sessionID;
            this.jwttoken = jwttoken;            
            sourceFileName = fileName;
            this.documentNumber = docNum;
            txtDocumentNumber.Text = docNum;

            // documentDate is a string and the picker needs a DateTime, so each branch sets both.
            // Empty input and unparsable input both fall back to the current time formatted with
            // DATE_TIME_FORMAT.
            if (string.IsNullOrEmpty(issuedDate))
            {
                this.documentDate = System.DateTime.Now.ToString(CryptoConfig.DATE_TIME_FORMAT);
                dtIssuedDate.Value = System.DateTime.Now;
            }
            else
            {
                System.DateTime outVal = DateTime.MinValue;
                if (System.DateTime.TryParse(issuedDate, out outVal))
                {
                    // A parsed date keeps the caller's original text in documentDate rather than
                    // being rewritten into DATE_TIME_FORMAT. Only the picker gets the parsed
                    // value.
                    this.documentDate = issuedDate;
                    dtIssuedDate.Value = outVal;
                }
                else
                {
                    this.documentDate = System.DateTime.Now.ToString(CryptoConfig.DATE_TIME_FORMAT);
                    dtIssuedDate.Value = System.DateTime.Now;
                }
            }

            this.metaData = metaData;
            this.isOnlineFile = isOnlineFile;

            // The viewer raises these events when the user places a signature, a number or a date.
            // Each one is forwarded to the matching Do… method with the page index, lower-left
            // coordinates and rotation.
            pdfSigner1.FileLoaded += PdfSigner1_FileLoaded;
            pdfSigner1.SignatureAdded += PdfSigner1_SignatureAdded;
            pdfSigner1.DateAdded += PdfSigner1_DateAdded;
            pdfSigner1.NumberAdded += PdfSigner1_NumberAdded;
        }
        public FileSignResult SignResult
        {
            get { return fileSignResult; }
        }

        /// <summary>
        /// Uses the first profile of image-signature type as the viewer's signature image and stops
        /// looking after it. Any failure while decoding or applying the image is swallowed, so the
        /// zoom below still runs.
        /// </summary>
        private void PdfSigner1_FileLoaded(object sender, EventArgs e)
        {
            try
            {
                foreach (SignatureProfile profile in cryptoConfig.PdfSignerProfiles)
                {
                    if (profile.ProfileType == ProfileType.ProfileType_Image_Signature)
                    {
                        Image image = CryptoConfig.Base64ToBitmap(profile.Image);
                        pdfSigner1.SetSignatureImage(image, profile.SignatureHeight, profile.SignatureHeight);
                        break;
                    }
                }
            }
            catch {
            }


            // Runs even when no image profile exists or the image failed to load.
            pdfSigner1.ZoomIn();
        }
        private void PdfSigner1_SignatureAdded(object sender, AddSignatureEventArgs e)
        {
            DoAddSignature(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }
        private void PdfSigner1_NumberAdded(object sender, AddSignatureEventArgs e)
        {
            DoAddNumber(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }
        private void PdfSigner1_DateAdded(object sender, AddSignatureEventArgs e)
        {
            DoAddDate(e.PageIndex, e.Llx, e.Lly, e.Rotation);
        }

        /// <summary>
        /// The window is kept on top only while the PDF loads, then released so it does not stay
        /// above other windows.
        /// </summary>
        private void FormSigning_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            DoLoadPdf();
            TopMost = false;
        }
        /// <summary>
        /// A local file is checked and opened right here. An online file only starts the background
        /// download, and the PDF is opened later in the download completion handler.
        /// </summary>
        private void DoLoadPdf()
        {
            try
            {
                if (!isOnlineFile)
                {
                    try
                    {
                        // The source path goes into pdfFileNames but not into pdfTemFileNames, so
                        // it becomes version 0 and is never deleted.
                        pdfFileNames.Add(sourceFileName);
                        downloadFileName = Path.GetFileName(sourceFileName);
                        this.Text = string.Format(Resources.FormText, ServiceHelper.SecondaryLabel, downloadFileName);
                        // The type check runs before OpenFile, and its exception is handled by the
                        // inner catch like any open failure, so the user sees the local-file error
                        // and the form closes.
                        if (!PdfSigner.IsPDF(sourceFileName))
                        {
                            throw new Exception(Resources.ErrorFileTypeNeedPDF);
                        }
                        pdfSigner1.OpenFile(sourceFileName, true, true, true);
                        return;
                    }
                    catch (Exception ex)
                    {
                        fileSignResult = new FileSignResult()
                        {
                            FileName = sourceFileName,
                            FileServer = "",
                            Message = Resources.ErrorCanNotOpenLocalFile,
                            Status = FileSignResult.StatusCode.LoadLocalFileError
                        };
                        DialogResult result = MessageBox.Show(Resources.ErrorCanNotOpenLocalFile, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        ServiceHelper.LogException(new Exception(Resources.ErrorCanNotOpenLocalFileLog, ex), true);
                        this.Close();
                        // Returning here keeps the outer catch from recording a second, more
                        // general result.
                        return;
                    }
                }
                DoDownloadSourceFile();                
            }
            catch (Exception ex)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = Resources.ErrorCanNotLoadFile,
                    Status = FileSignResult.StatusCode.LoadFileError
                };
                DialogResult result = MessageBox.Show(Resources.ErrorCanNotLoadFile, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resources.ErrorCanNotLoadFileLog, ex), true);
                this.Close();
            }
        }
        /// <summary>
        /// Returns once the worker has started. The UI thread stays free, and the PDF opens in
        /// backgroundWorkerDownloadFile_RunWorkerCompleted.
        /// </summary>
        private void DoDownloadSourceFile()
        {
            this.Cursor = Cursors.WaitCursor;
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
            while (backgroundWorker1.CancellationPending)
            {
                Thread.Sleep(100);
            }

            lblStatus.Text = Resources.StatusDownloadFile;
            // These three handlers are removed again in the completion handler, so the same worker
            // can later carry the upload handlers.
            backgroundWorker1.DoWork += backgroundWorkerDownloadFile_DoWork;
            backgroundWorker1.ProgressChanged += backgroundWorkerDownloadFile_ProgressChanged;
            backgroundWorker1.RunWorkerCompleted += backgroundWorkerDownloadFile_RunWorkerCompleted;
            backgroundWorker1.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on the worker thread. Every exception is caught and passed through e.Result rather
        /// than thrown, so the completion handler reads failures from Result, not from e.Error.
        /// </summary>
        private void backgroundWorkerDownloadFile_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CryptoConfig config = new CryptoConfig();
                backgroundWorker1.ReportProgress(10);
                CookieCollection cookies = new CookieCollection();
                // sessionID is treated as a cookie header. When it is empty, the download goes out
                // with an empty cookie collection.
                if (!string.IsNullOrEmpty(sessionID))
                {
                    CookieParser.TryParseCookieHeader(sessionID, out cookies);
                }
                // The temp file is registered for deletion before the download, so FormClosing
                // removes it even if the download fails.
                string tempFileName = Path.GetTempFileName();
                pdfTemFileNames.Add(tempFileName);


                string redirectionUri = null;
                // A token, when present, takes priority. Cookies are used only when jwttoken is
                // empty.
                if (!string.IsNullOrEmpty(jwttoken))
                {
                    redirectionUri = UploadClient.DownloadWithToken(sourceFileName, tempFileName, jwttoken);
                } else
                {
                    redirectionUri = UploadClient.DownloadToFile(sourceFileName, tempFileName, cookies,"");
                }
                // A non-empty redirection URI from the download becomes the name shown in the
                // title. Otherwise the name is the last path segment of sourceFileName.
                if (string.IsNullOrEmpty(redirectionUri))
                {
                    downloadFileName = Path.GetFileName(sourceFileName);
                } else
                {
                    downloadFileName = redirectionUri;
                }
                // The file is added as version 0 only after a successful download, so the
                // completion handler can safely read pdfFileNames[0] once Result is null.
                pdfFileNames.Add(tempFileName);
                e.Result = null;
                backgroundWorker1.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // Reports 100 so the bar still advances, then hands the exception to the
                // completion handler through Result.
                backgroundWorker1.ReportProgress(100, ex);
                e.Result = ex;
            }
        }
        /// <summary>
        /// PerformStep advances the bar by its Step on every report, whatever the percentage.
        /// DoWork reports 10 and then 100, so a run makes two steps.
        /// </summary>
        private void backgroundWorkerDownloadFile_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar.PerformStep();
            // Reports outside 0–100 still step the bar but do not change the status text.
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
            {
                return;
            }
            lblStatus.Text = Resources.StatusDownloadFileProcessing;
        }
        /// <summary>
        /// Runs on the UI thread once DoWork ends. It checks Result, then Cancelled, then Error,
        /// and opens the PDF only when all three are clear.
        /// </summary>
        private void backgroundWorkerDownloadFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            toolStripProgressBar.Value = toolStripProgressBar.Maximum;
            // Detaching here leaves the worker free for the upload handlers attached in
            // DoUploadLocalFile.
            backgroundWorker1.DoWork -= backgroundWorkerDownloadFile_DoWork;
            backgroundWorker1.ProgressChanged -= backgroundWorkerDownloadFile_ProgressChanged;
            backgroundWorker1.RunWorkerCompleted -= backgroundWorkerDownloadFile_RunWorkerCompleted;
            lblStatus.Text = Resources.StatusDownloadFileCompleted;
            // A non-null Result is the exception captured in DoWork. It is logged, the result is
            // recorded, and the form closes.
            if (e.Result != null)
            {
                try
                {
                    Exception error = e.Result as Exception;
                    ServiceHelper.LogException(new Exception(Resources.ErrorDownloadFileFromServerLog, error), true);
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = Resources.ErrorDownloadFileFromServer,
                        Status = FileSignResult.StatusCode.DownloadFileError
                    };
                    MessageBox.Show(Resources.ErrorDownloadFileFromServer, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = Resources.ErrorDownloadFileFromServerUnexpected,
                        Status = FileSignResult.StatusCode.DownloadFileErrorUnexpected
                    };
                    DialogResult result = MessageBox.Show(Resources.ErrorDownloadFileFromServerUnexpected, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                this.Close();
                return;
            }
            // Cancel and Abort set DialogResult rather than calling Close. For a form shown as a
            // modal dialog, that is enough to end it.
            if (e.Cancelled)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = Resources.ErrorDownloadFileFromServerCanceled,
                    Status = FileSignResult.StatusCode.DownloadFileErrorCanceled
                };
                lblStatus.Text = Resources.ErrorDownloadFileFromServerCanceled;
                DialogResult result = MessageBox.Show(Resources.ErrorDownloadFileFromServerCanceled, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                DialogResult = DialogResult.Cancel;
                return;
            }
            if (e.Error != null)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = Resources.ErrorDownloadFileFromServerError,
                    Status = FileSignResult.StatusCode.DownloadFileErrorFromServer
                };
                lblStatus.Text = Resources.StatusDownloadFileFromServerError;
                DialogResult result = MessageBox.Show(Resources.ErrorDownloadFileFromServerError, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception("Do downloadFromServer ", e.Error), true);
                DialogResult = DialogResult.Abort;
                return;
            }
            // The downloaded file is checked as a PDF before opening. A non-PDF or an open failure
            // records ErrorFileTypeNeedPDF and closes the form.
            try
            {
                if (!PdfSigner.IsPDF(pdfFileNames[0]))
                {
                    throw new Exception(Resources.ErrorFileTypeNeedPDF);
                }
                pdfSigner1.OpenFile(pdfFileNames[0], true, true, true);
                // The title is set only after a successful open, using the name chosen in DoWork.
                this.Text = string.Format(Resources.FormText, ServiceHelper.SecondaryLabel, downloadFileName);
            }
            catch (Exception ex)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = Resources.ErrorInvalidPdfFile,
                    Status = FileSignResult.StatusCode.ErrorFileTypeNeedPDF
                };
                DialogResult result = MessageBox.Show(Resources.ErrorCanNotLoadDocument, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resources.ErrorCanNotLoadDocumentLog, ex), true);
                this.Close();
                return;
            }
        }
        /// <summary>
        /// Opens the signature dialog on the current version. On OK its output is shown at the same
        /// page, pushed as the newest version and registered for deletion, and the button switches
        /// to upload mode. Any other dialog result records an Error with the dialog's
        /// StatusMessage, and the version stack is left unchanged.
        /// </summary>
        private void DoAddSignature(int pageIndex, int llx, int lly, int rotation)
        {
                SignDocumentForm form = new SignDocumentForm(pdfFileNames[pdfFileNames.Count - 1], pageIndex, llx, lly, rotation);
                DialogResult result = form.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    // The output is opened before it is pushed. If OpenFile throws, pdfFileNames
                    // still ends at the previous version.
                    pdfSigner1.OpenFile(form.OutputPath, true, true, true);
                    pdfSigner1.GotoPage(pageIndex);
                    pdfFileNames.Add(form.OutputPath);
                    pdfTemFileNames.Add(form.OutputPath);
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = "",
                        Status = FileSignResult.StatusCode.Success,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                    btnSign.Text = BUTTON_COMPLETE;
                } else
                {
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = form.StatusMessage,
                        Status = FileSignResult.StatusCode.Error,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                }
                form.Dispose();
        }
        /// <summary>
        /// Stamps the trimmed text-box number, not the constructor's documentNumber. The result
        /// still reports the documentNumber field, so an edited number does not show up in the
        /// result. On OK it pushes TempOutputPath as the newest version.
        /// </summary>
        private void DoAddNumber(int pageIndex, int llx, int lly, int rotation)
        {
            CertificateSigningForm form = new CertificateSigningForm(pdfFileNames[pdfFileNames.Count - 1], txtDocumentNumber.Text.Trim(), pageIndex, llx, lly, rotation);
            DialogResult result = form.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                pdfSigner1.OpenFile(form.TempOutputPath, true, true, true);
                pdfSigner1.GotoPage(pageIndex);
                pdfFileNames.Add(form.TempOutputPath);
                pdfTemFileNames.Add(form.TempOutputPath);
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = "",
                    Status = FileSignResult.StatusCode.Success,
                    DocumentNumber = documentNumber,
                    DocumentDate = documentDate
                };
                btnSign.Text = BUTTON_COMPLETE;
            }
            else
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = form.ErrorMessage,
                    Status = FileSignResult.StatusCode.Error,
                    DocumentNumber = documentNumber,
                    DocumentDate = documentDate
                };
            }
            form.Dispose();
        }
        /// <summary>
        /// Stamps the picker's current value onto the current version. On OK it pushes TempPdfPath,
        /// opens it at the same page and switches the button to upload mode.
        /// </summary>
        private void DoAddDate(int pageIndex, int llx, int lly, int rotation)
        {
            SigningForm6 form = new SigningForm6(pdfFileNames[pdfFileNames.Count - 1], dtIssuedDate.Value, pageIndex, llx, lly, rotation);
            DialogResult result = form.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                pdfSigner1.OpenFile(form.TempPdfPath, true, true, true);
                pdfSigner1.GotoPage(pageIndex);
                pdfFileNames.Add(form.TempPdfPath);
                pdfTemFileNames.Add(form.TempPdfPath);
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = "",
                    Status = FileSignResult.StatusCode.Success,
                    DocumentNumber = documentNumber,
                    DocumentDate = documentDate
                };
                btnSign.Text = BUTTON_COMPLETE;
            } else
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = form.ErrorMessage,
                    Status = FileSignResult.StatusCode.Error,
                    DocumentNumber = documentNumber,
                    DocumentDate = documentDate
                };
            }
            form.Dispose();
        }

        /// <summary>
        /// Starts the upload of the newest version. btnSign stays disabled until the completion
        /// handler runs, so a second click cannot start another run.
        /// </summary>
        private void DoUploadLocalFile()
        {
            this.Cursor = Cursors.WaitCursor;
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
            while (backgroundWorker1.CancellationPending)
            {
                Thread.Sleep(100);
            }

            lblStatus.Text = Resources.StatusUploadFile;
            // The bar is reset here because the download left it at Maximum.
            toolStripProgressBar.Value = toolStripProgressBar.Minimum;
            btnSign.Enabled = false;
            backgroundWorker1.DoWork += backgroundWorkerUploadFile_DoWork;
            backgroundWorker1.ProgressChanged += backgroundWorkerUploadFile_ProgressChanged;
            backgroundWorker1.RunWorkerCompleted += backgroundWorkerUploadFile_RunWorkerCompleted;
            backgroundWorker1.RunWorkerAsync();
        }
        /// <summary>
        /// Re-enables btnSign and detaches the upload handlers, then checks Result, Cancelled and
        /// Error in that order. Only when all three are clear does it set DialogResult.OK.
        /// fileSignResult was already filled with the server's file reference in DoWork.
        /// </summary>
        private void backgroundWorkerUploadFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnSign.Enabled = true;
            toolStripProgressBar.Value = toolStripProgressBar.Maximum;
            backgroundWorker1.DoWork -= backgroundWorkerUploadFile_DoWork;
            backgroundWorker1.ProgressChanged -= backgroundWorkerUploadFile_ProgressChanged;
            backgroundWorker1.RunWorkerCompleted -= backgroundWorkerUploadFile_RunWorkerCompleted;

            // A non-null Result is the exception from DoWork, including a server reply whose
            // Status is false. The form then closes with an UploadFileError result.
            if (e.Result != null)
            {
                try
                {
                    Exception error = e.Result as Exception;
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = Resources.ErrorUploadFileFromServer,
                        Status = FileSignResult.StatusCode.UploadFileError,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                    MessageBox.Show(Resources.ErrorCanNotUpload, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(Resources.ErrorUploadFileFromServerLog, error), true);
                }
                catch (Exception ex)
                {
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = Resources.ErrorUploadFileFromServerUnexpected,
                        Status = FileSignResult.StatusCode.UploadFileErrorUnexpected,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                    DialogResult result = MessageBox.Show(Resources.ErrorCanNotUploadUnexpected, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(Resources.ErrorUploadFileFromServerUnexpectedLog, ex), true);
                }
                this.Close();
                return;
            }
            // A cancelled upload sets DialogResult.Cancel without calling Close. For a modal
            // dialog this ends it, and the cancel status is kept as the result.
            if (e.Cancelled)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = Resources.ErrorUpFileFromServerCanceled,
                    Status = FileSignResult.StatusCode.UploadFileErrorCanceled,
                    DocumentNumber = documentNumber,
                    DocumentDate = documentDate
                };
                lblStatus.Text = Resources.ErrorUpFileFromServerCanceled;
                DialogResult result = MessageBox.Show(Resources.ErrorUpFileFromServerCanceled, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resources.ErrorUpFileFromServerCanceledLog), true);
                DialogResult = DialogResult.Cancel;
                return;
            }
            if (e.Error != null)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = sourceFileName,
                    FileServer = "",
                    Message = Resources.ErrorUpFileFromServerError,
                    Status = FileSignResult.StatusCode.UploadFileErrorFromServerError,
                    DocumentNumber = documentNumber,
                    DocumentDate = documentDate
                };
                lblStatus.Text = Resources.StatusUpFileFromServerError;
                DialogResult result = MessageBox.Show(Resources.StatusUpFileFromServerError, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(Resources.ErrorUpFileFromServerErrorLog, e.Error), true);
                DialogResult = DialogResult.Abort;
                return;
            }
            // Ends a modal dialog with OK. The caller should then find StatusCode.Success in
            // SignResult.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Each report steps the bar once. DoWork reports 10 on start and 100 on success or
        /// failure.
        /// </summary>
        private void backgroundWorkerUploadFile_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar.PerformStep();
        }
        /// <summary>
        /// Runs on the worker thread. It posts the newest version under sourceFileName, together
        /// with the metaData pairs, and expects a JSON reply that deserializes to UploadResult.
        /// </summary>
        private void backgroundWorkerUploadFile_DoWork(object sender, DoWorkEventArgs e)
        {
            string error = null;
            try
            {
                backgroundWorker1.ReportProgress(10);

                NameValueCollection param = new NameValueCollection();
                if (metaData != null)
                {
                    // NameValueCollection.Add keeps repeated keys as several values under one key,
                    // so duplicate metaData keys are all sent.
                    foreach (KeyValue item in metaData)
                    {
                        param.Add(item.Key, item.Value);
                    }
                }

                // As in the download, a non-empty jwttoken takes priority. Otherwise sessionID is
                // passed to the multipart post.
                if (!string.IsNullOrEmpty(jwttoken))
                {
                    error = UploadClient.PostMultipartFileWithToken(fileUploadHandlerUri, pdfFileNames[pdfFileNames.Count - 1], sourceFileName, Localization.PlugInName, "", param, jwttoken);
                } else
                {
                    error = UploadClient.PostMultipartFile(fileUploadHandlerUri, pdfFileNames[pdfFileNames.Count - 1], sourceFileName, Localization.PlugInName, "", param, sessionID);
                }
                // Despite its name, error holds the raw server reply here. It is parsed as JSON
                // before Status is checked.
                UploadResult result = JsonConvert.DeserializeObject<UploadResult>(error);
                // Success is recorded here on the worker thread. e.Result stays null, so the
                // completion handler takes the OK path.
                if (result.Status)
                {
                    fileSignResult = new FileSignResult()
                    {
                        Status = FileSignResult.StatusCode.Success,
                        Message = "",
                        FileName = sourceFileName,
                        FileServer = result.FileServer,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                    e.Result = null;
                    backgroundWorker1.ReportProgress(100);
                }
                else
                {
                    // A false Status becomes an exception carrying the server's message. The catch
                    // below turns it into e.Result.
                    throw new Exception(result.Message);
                }
            }
            catch (Exception ex)
            {
                // The raw reply captured before the failure is logged alongside passing the
                // exception on.
                backgroundWorker1.ReportProgress(100, ex);
                e.Result = ex;
                ServiceHelper.LogException(new Exception(error),true);
            }
        }

        /// <summary>
        /// Close raises FormClosing, which records a "not signed yet" result if none exists and
        /// deletes the temp files.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// In BUTTON_SIGN mode it validates the options and runs the main signing dialog on the
        /// newest version. In any other mode it uploads.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            if (btnSign.Text == BUTTON_SIGN)
            {

                // Scans every profile without breaking out, so when a type occurs more than once,
                // the last one of that type wins.
                foreach (SignatureProfile profile in cryptoConfig.PdfSignerProfiles)
                {
                    if (profile.ProfileType == ProfileType.ProfileType_PDF_Signing)
                    {
                        signatureSigningProfile = profile;
                        continue;
                    }
                    if (profile.ProfileType == ProfileType.ProfileType_PDF_Veryfing)
                    {
                        signatureVeryfingProfile = profile;
                        continue;
                    }
                }

                // A document number and a signing profile are required only when a certify number
                // is to be added. With the designer defaults this box is checked.
                if (chkAddCertifyNumber.Checked)
                {
                    if (string.IsNullOrEmpty(txtDocumentNumber.Text.Trim()))
                    {
                        DialogResult result1 = MessageBox.Show(Resources.ErrorPleaseEnterDocumentNumber, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        return;
                    }
                    if (signatureSigningProfile == null)
                    {
                        MessageBox.Show(Resources.ErrorPleaseLoadPDFSigningProfile, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        return;
                    }
                }

                // A verifying profile is needed as soon as any of the three verify options is
                // checked. Verify signature is checked by default.
                if (chkVeryfyCert.Checked || chkVeryfySignature.Checked || chkVeryfyIntact.Checked)
                {
                    if (signatureVeryfingProfile == null)
                    {
                        DialogResult result1 = MessageBox.Show(Resources.ErrorPleaseLoadVeryFYProfile, ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        return;
                    }
                }
                // Disabled while the modal dialog is open and re-enabled after it, whether signing
                // succeeded or not.
                btnSign.Enabled = false;

                SigningForm4 form = new SigningForm4(pdfFileNames[pdfFileNames.Count - 1],
                    txtDocumentNumber.Text.Trim(),
                    dtIssuedDate.Value,
                    chkAddCertifyNumber.Checked,
                    chkVeryfySignature.Checked,
                    chkVeryfyCert.Checked,
                    chkVeryfyIntact.Checked,
                    chkAddSignature.Checked);
                DialogResult result = form.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    pdfSigner1.OpenFile(form.TempPath, true, true, true);
                    pdfFileNames.Add(form.TempPath);
                    pdfTemFileNames.Add(form.TempPath);
                    // Unlike the stamping handlers, a successful main signing reports the edited
                    // number and the picker date formatted with DATE_TIME_FORMAT, not the
                    // constructor values. No GotoPage follows, so the viewer shows the reloaded
                    // file from its start.
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = "",
                        Status = FileSignResult.StatusCode.Success,
                        DocumentNumber = txtDocumentNumber.Text.Trim(),
                        DocumentDate = dtIssuedDate.Value.ToString(CryptoConfig.DATE_TIME_FORMAT)
                    };
                    btnSign.Text = BUTTON_COMPLETE;
                } else
                {
                    // A failed or cancelled signing keeps the constructor's number and date and
                    // takes the message from the dialog.
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = form.StatusMessage,
                        Status = FileSignResult.StatusCode.Error,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                }
                btnSign.Enabled = true;
                form.Dispose();
            }
            else
            {
                DoUploadLocalFile();
            }
        }
        /// <summary>
        /// Drops the newest version and shows the one below it. Example: [download, out1, out2]
        /// opens out1, deletes out2 and leaves [download, out1], with the button still in upload
        /// mode. One more Back leaves [download] and resets the button to BUTTON_SIGN. Version 0 is
        /// never removed.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (pdfFileNames.Count > 1)
            {
                pdfSigner1.OpenFile(pdfFileNames[pdfFileNames.Count - 2], true, true, true);
                string tempFile = pdfFileNames[pdfFileNames.Count - 1];
                // The deleted file stays in pdfTemFileNames. FormClosing checks File.Exists, so it
                // is simply skipped there.
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
                pdfFileNames.RemoveAt(pdfFileNames.Count - 1);
            }

            // The button mode follows the stack depth, so any pushed version keeps upload mode.
            if (pdfFileNames.Count > 1)
            {
                btnSign.Text = BUTTON_COMPLETE;
            }else
            {
                btnSign.Text = BUTTON_SIGN;
            }
        }
        /// <summary>
        /// Runs on every close path, including Close calls from error handlers and a DialogResult
        /// set on a modal form.
        /// </summary>
        private void FormSigning_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // A result is filled here only if none was recorded. A cancelled stamping dialog
                // already counts as a recorded Error.
                if (fileSignResult == null)
                {
                    fileSignResult = new FileSignResult()
                    {
                        FileName = sourceFileName,
                        FileServer = "",
                        Message = Resources.ErrorDoesNotSignedYet,
                        Status = FileSignResult.StatusCode.ErrorDoesNotSignedYet,
                        DocumentNumber = documentNumber,
                        DocumentDate = documentDate
                    };
                }
                // A file that is missing or locked throws out of this loop. The catch only logs
                // it, so the files after it in the list stay on disk.
                foreach (string pdfFileName in pdfTemFileNames)
                {
                    if (File.Exists(pdfFileName))
                    {
                        File.Delete(pdfFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception(Resources.ErrorCanNotDeleteTempFile, ex), true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the viewer filling the left side, a right panel with the number, date, options
        /// and buttons, and a status strip with the progress bar. It wires Click, Shown and
        /// FormClosing. By default Add certify number, Verify signature and Add signature are
        /// checked, so signing needs a number, a signing profile and a verifying profile. The
        /// picker shows dd/MM/yyyy.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSignIssued));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnSign = new System.Windows.Forms.Button();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.chkAddSignature = new System.Windows.Forms.CheckBox();
            this.chkVeryfyIntact = new System.Windows.Forms.CheckBox();
            this.chkVeryfyCert = new System.Windows.Forms.CheckBox();
            this.chkVeryfySignature = new System.Windows.Forms.CheckBox();
            this.chkAddCertifyNumber = new System.Windows.Forms.CheckBox();
            this.groupBoxIssuedDate = new System.Windows.Forms.GroupBox();
            this.dtIssuedDate = new System.Windows.Forms.DateTimePicker();
            this.groupBoxDocumentNumber = new System.Windows.Forms.GroupBox();
            this.txtDocumentNumber = new System.Windows.Forms.TextBox();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pdfSigner1 = new VGCA.PdfViewer.PdfViewerSigner();
            this.statusStrip1.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.groupBoxIssuedDate.SuspendLayout();
            this.groupBoxDocumentNumber.SuspendLayout();
            this.panelTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.lblStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 493);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(985, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(16, 17);
            this.lblStatus.Text = "...";
            // 
            // panelRight
            // 
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRight.Controls.Add(this.btnCancel);
            this.panelRight.Controls.Add(this.btnBack);
            this.panelRight.Controls.Add(this.btnSign);
            this.panelRight.Controls.Add(this.groupBoxOptions);
            this.panelRight.Controls.Add(this.groupBoxIssuedDate);
            this.panelRight.Controls.Add(this.groupBoxDocumentNumber);
            this.panelRight.Controls.Add(this.panelTitle);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(740, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(245, 493);
            this.panelRight.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.Location = new System.Drawing.Point(57, 453);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(134, 32);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(57, 396);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(134, 32);
            this.btnBack.TabIndex = 5;
            this.btnBack.Text = "Back";
            this.btnBack.UseVisualStyleBackColor = true;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnSign
            // 
            this.btnSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSign.Location = new System.Drawing.Point(57, 335);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(134, 42);
            this.btnSign.TabIndex = 4;
            this.btnSign.Text = "Sign";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Controls.Add(this.chkAddSignature);
            this.groupBoxOptions.Controls.Add(this.chkVeryfyIntact);
            this.groupBoxOptions.Controls.Add(this.chkVeryfyCert);
            this.groupBoxOptions.Controls.Add(this.chkVeryfySignature);
            this.groupBoxOptions.Controls.Add(this.chkAddCertifyNumber);
            this.groupBoxOptions.Location = new System.Drawing.Point(6, 166);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(227, 152);
            this.groupBoxOptions.TabIndex = 3;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            // 
            // chkAddSignature
            // 
            this.chkAddSignature.AutoSize = true;
            this.chkAddSignature.Checked = true;
            this.chkAddSignature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAddSignature.Location = new System.Drawing.Point(10, 125);
            this.chkAddSignature.Name = "chkAddSignature";
            this.chkAddSignature.Size = new System.Drawing.Size(91, 17);
            this.chkAddSignature.TabIndex = 4;
            this.chkAddSignature.Text = "Add signature";
            this.chkAddSignature.UseVisualStyleBackColor = true;
            // 
            // chkVeryfyIntact
            // 
            this.chkVeryfyIntact.AutoSize = true;
            this.chkVeryfyIntact.Location = new System.Drawing.Point(10, 101);
            this.chkVeryfyIntact.Name = "chkVeryfyIntact";
            this.chkVeryfyIntact.Size = new System.Drawing.Size(175, 17);
            this.chkVeryfyIntact.TabIndex = 3;
            this.chkVeryfyIntact.Text = "Verify document integrity";
            this.chkVeryfyIntact.UseVisualStyleBackColor = true;
            // 
            // chkVeryfyCert
            // 
            this.chkVeryfyCert.AutoSize = true;
            this.chkVeryfyCert.Location = new System.Drawing.Point(10, 77);
            this.chkVeryfyCert.Name = "chkVeryfyCert";
            this.chkVeryfyCert.Size = new System.Drawing.Size(182, 17);
            this.chkVeryfyCert.TabIndex = 2;
            this.chkVeryfyCert.Text = "Verify certificate";
            this.chkVeryfyCert.UseVisualStyleBackColor = true;
            // 
            // chkVeryfySignature
            // 
            this.chkVeryfySignature.AutoSize = true;
            this.chkVeryfySignature.Checked = true;
            this.chkVeryfySignature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVeryfySignature.Location = new System.Drawing.Point(10, 53);
            this.chkVeryfySignature.Name = "chkVeryfySignature";
            this.chkVeryfySignature.Size = new System.Drawing.Size(178, 17);
            this.chkVeryfySignature.TabIndex = 1;
            this.chkVeryfySignature.Text = "Verify signature";
            this.chkVeryfySignature.UseVisualStyleBackColor = true;
            // 
            // chkAddCertifyNumber
            // 
            this.chkAddCertifyNumber.AutoSize = true;
            this.chkAddCertifyNumber.Checked = true;
            this.chkAddCertifyNumber.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAddCertifyNumber.Location = new System.Drawing.Point(10, 29);
            this.chkAddCertifyNumber.Name = "chkAddCertifyNumber";
            this.chkAddCertifyNumber.Size = new System.Drawing.Size(115, 17);
            this.chkAddCertifyNumber.TabIndex = 0;
            this.chkAddCertifyNumber.Text = "Add certify number";
            this.chkAddCertifyNumber.UseVisualStyleBackColor = true;
            // 
            // groupBoxIssuedDate
            // 
            this.groupBoxIssuedDate.Controls.Add(this.dtIssuedDate);
            this.groupBoxIssuedDate.Location = new System.Drawing.Point(6, 104);
            this.groupBoxIssuedDate.Name = "groupBoxIssuedDate";
            this.groupBoxIssuedDate.Size = new System.Drawing.Size(227, 56);
            this.groupBoxIssuedDate.TabIndex = 2;
            this.groupBoxIssuedDate.TabStop = false;
            this.groupBoxIssuedDate.Text = "Issued date";
            // 
            // dtIssuedDate
            // 
            this.dtIssuedDate.CustomFormat = "dd/MM/yyyy";
            this.dtIssuedDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtIssuedDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtIssuedDate.Location = new System.Drawing.Point(6, 19);
            this.dtIssuedDate.Name = "dtIssuedDate";
            this.dtIssuedDate.Size = new System.Drawing.Size(215, 22);
            this.dtIssuedDate.TabIndex = 0;
            // 
            // groupBoxDocumentNumber
            // 
            this.groupBoxDocumentNumber.Controls.Add(this.txtDocumentNumber);
            this.groupBoxDocumentNumber.Location = new System.Drawing.Point(6, 46);
            this.groupBoxDocumentNumber.Name = "groupBoxDocumentNumber";
            this.groupBoxDocumentNumber.Size = new System.Drawing.Size(227, 52);
            this.groupBoxDocumentNumber.TabIndex = 1;
            this.groupBoxDocumentNumber.TabStop = false;
            this.groupBoxDocumentNumber.Text = "Document number";
            // 
            // txtDocumentNumber
            // 
            this.txtDocumentNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDocumentNumber.Location = new System.Drawing.Point(6, 19);
            this.txtDocumentNumber.Name = "txtDocumentNumber";
            this.txtDocumentNumber.Size = new System.Drawing.Size(215, 22);
            this.txtDocumentNumber.TabIndex = 0;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = System.Drawing.Color.LightYellow;
            this.panelTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTitle.Controls.Add(this.lblTitle);
            this.panelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTitle.Location = new System.Drawing.Point(0, 0);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.Size = new System.Drawing.Size(243, 38);
            this.panelTitle.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(57, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(133, 16);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Issue document";
            // 
            // pdfSigner1
            // 
            this.pdfSigner1.AdditionalCerts = null;
            this.pdfSigner1.AdditionalCRLs = null;
            this.pdfSigner1.AllowedOnlineChecking = false;
            this.pdfSigner1.BackColor = System.Drawing.SystemColors.Control;
            this.pdfSigner1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfSigner1.Location = new System.Drawing.Point(0, 0);
            this.pdfSigner1.MaxZoomFactor = 6F;
            this.pdfSigner1.MinimumSize = new System.Drawing.Size(675, 315);
            this.pdfSigner1.MinZoomFactor = 0.15F;
            this.pdfSigner1.Name = "pdfSigner1";
            this.pdfSigner1.PageMargin = new System.Windows.Forms.Padding(0, 2, 4, 2);
            this.pdfSigner1.Rotation = default(VGCA.PdfViewer.ImageRotation);
            this.pdfSigner1.Size = new System.Drawing.Size(740, 493);
            this.pdfSigner1.TabIndex = 3;
            this.pdfSigner1.ZoomStep = 0.25F;
            // 
            // FormSignIssued
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(985, 515);
            this.Controls.Add(this.pdfSigner1);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormSignIssued";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormSignIssued";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSigning_FormClosing);
            this.Shown += new System.EventHandler(this.FormSigning_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            this.groupBoxIssuedDate.ResumeLayout(false);
            this.groupBoxDocumentNumber.ResumeLayout(false);
            this.groupBoxDocumentNumber.PerformLayout();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
