/*
 * Shows a dialog that signs one PDF with a certificate from the current user's personal store and
 * uploads the signed copy. When the form is shown, LoadFile either uses a local file directly or
 * downloads a remote one on the `worker` BackgroundWorker into a temp folder. Selecting a
 * certificate starts the `loader` worker, which checks the certificate's status and sets `trust`.
 * The accept button then signs `files[0]` into a `.tmp` file next to it and reuses `worker` to
 * post the last entry of `files` to `FileResult`. Both workers get their handlers attached just
 * before each run and detached on completion, so one worker can serve several jobs in turn. The
 * outcome is kept in `result` for the caller, and closing the form deletes the temporary files.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Newtonsoft.Json;
using VGCACrypto;
using VELTARA.Config;
using iText.Signatures;
using ObsaNor.Services;
using ObsaNor.Crypto;

namespace PdfSigning
{
    internal class SigningForm3 : Form
    {
        #region Private Properties

        /// <summary>
        /// Download folder for remote sources, built under the user's temp path. DownloadFile
        /// creates it on demand; Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private string tempDir = Path.Combine(Path.GetTempPath(), StringLookup.Get(4546), StringLookup.Get(4555), "temp");

        /// <summary>
        /// Runs the download first and, after signing, the upload; each run attaches its own
        /// DoWork, ProgressChanged and RunWorkerCompleted handlers.
        /// </summary>
        private BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Runs only the certificate status check, so a check can be in progress while `worker` is
        /// busy.
        /// </summary>
        private BackgroundWorker loader = new BackgroundWorker();

        /// <summary>
        /// Signing and checking settings. It is replaced with a new instance after the
        /// configuration dialog, so later checks and signing read the new settings.
        /// </summary>
        private VELTARA.Config.CryptoConfig crypto = new VELTARA.Config.CryptoConfig();
        /// <summary>
        /// Set only by loader_CheckProgressChanged; the accept button refuses to sign while it is
        /// false.
        /// </summary>
        private bool trust = false;
        /// <summary>
        /// The CertInfo currently selected in cbSigner, or null after the combo text is cleared.
        /// </summary>
        private CertInfo cert = null;
        /// <summary>
        /// True when the source is not a file URI, i.e. it must be downloaded. It also decides
        /// whether RemoveFiles deletes the source itself.
        /// </summary>
        private bool ReadOnlyFile = false;
        /// <summary>
        /// Chain of files for this session. Entry 0 is the source (local or downloaded), each
        /// signing attempt signs entry 0 and appends its .tmp output, and the last entry is the
        /// one uploaded.
        /// </summary>
        private List<string> files = new List<string>();
        /// <summary>
        /// When non-empty, the upload uses the token variant and the cookie header is not sent.
        /// </summary>
        private string token;
        /// <summary>
        /// Raw Cookie header; it is parsed into a CookieCollection for the download and passed as
        /// is for the upload.
        /// </summary>
        private string cookieHeader;
        /// <summary>
        /// Source as given by the caller: a local path or a URL.
        /// </summary>
        private string FilePath;
        private string FileName;
        /// <summary>
        /// Path on disk of the source: equal to FilePath for local files, or the downloaded copy in
        /// tempDir.
        /// </summary>
        private string LocalPath;
        /// <summary>
        /// Used only to build the preview image in LoadFile; the embedded signature text comes from
        /// the certificate instead.
        /// </summary>
        private string signerName;
        private string signLocation;
        private string signReason;

        /// <summary>
        /// Outcome handed back through SignResult. Status 1 with FileServer set means the upload
        /// succeeded; Status 0 carries a message.
        /// </summary>
        private FileSignResult result = null;
        /// <summary>
        /// Upload endpoint that receives the signed file.
        /// </summary>
        private string FileResult;

        /// <summary>
        /// Extra request headers, copied into a NameValueCollection for each upload; null means
        /// none.
        /// </summary>
        private List<KeyValue> headers;

        private IContainer components;
        private GroupBox groupBox1;
        private ComboBox cbSigner;
        private Button btCtsAccept;
        private Button btCancel;
        private PictureBox pb;
        private PictureBox pbSignature;
        private GroupBox groupBox2;
        private Label lbSignerInfo;
        private ToolTip toolTip;
        private Panel panelSignature;
        private Button btConfig;
        private Panel panelHeader;
        private Label lbFile;
        private Panel panelPreview;
        private TextBox txtFile;
        private Panel panelStatus;
        private Label lbStatus;
        private Label lbStatusAuth;
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores inputs and prepares the workers and tooltips; loading starts later, in the
        /// Shown handler, so errors can show message boxes and close a visible form.
        /// </summary>
        public SigningForm3(string filePath, string fileResult, string cookieHeader = "", string token = "", List<KeyValue> headers = null, string signerName = "", string signLocation = "", string signReason = "")
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();
            UploadClient.EnableCertificateValidation();

            // WorkerReportsProgress must be true because both jobs call ReportProgress, which
            // throws InvalidOperationException otherwise. The same applies to CancelAsync and
            // WorkerSupportsCancellation.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;

            loader.WorkerReportsProgress = true;
            loader.WorkerSupportsCancellation = true;

            this.FileResult = fileResult;
            this.cookieHeader = cookieHeader;
            this.token = token;
            this.headers = headers;

            this.FilePath = filePath;
            // An absolute local path such as C:\in\a.pdf gives a file URI, so ReadOnlyFile is
            // false; an http or https URL makes it true. A relative path makes the Uri constructor
            // throw UriFormatException.
            Uri fileUri = new Uri(FilePath);
            this.ReadOnlyFile = fileUri.IsFile == false;

            toolTip.SetToolTip(txtFile, filePath);
            // ToolTipIcon belongs to the whole ToolTip component, not to one control, so the
            // Warning assignment below replaces this Info icon for every tooltip.
            toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            txtFile.Text = filePath;

            toolTip.SetToolTip(pb, "Để ngoài cùng bên trái là logo Quốc Huy,\nĐể tiếp theo là nội dung chữ ký dài 35 x 35 pixel.\nVuông 1 chữ ký = 70 x 35 pixel, 2 chữ ký = 105 x 35 pixel ...");
            toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;

            this.signerName = signerName;
            this.signLocation = signLocation;
            this.signReason = signReason;
        }
        public string CookieHeader
        {
            get { return cookieHeader; }
            set { cookieHeader = value; }
        }
        public string SignerName
        {
            get { return signerName; }
            set { signerName = value; }
        }
        public string SignLocation
        {
            get { return signLocation; }
            set { signLocation = value; }
        }
        public string SignReason
        {
            get { return signReason; }
            set { signReason = value; }
        }
        /// <summary>
        /// Đối tượng lưu đường dẫn file gốc.
        /// </summary>
        public string SourcePath
        {
            // Setting this after construction changes FilePath only; ReadOnlyFile keeps the value
            // derived from the constructor's path.
            get { return FilePath; }
            set { FilePath = value; }
        }
        /// <summary>
        /// Đối tượng lưu kết quả ký.
        /// </summary>
        public FileSignResult SignResult { get { return result; } }
        #endregion

        /// <summary>
        /// Runs from the Shown handler. For a local file it checks the extension, records the
        /// source as `files[0]` and fills the certificate list here. For a URL it starts the
        /// download, and the same setup happens later in worker_DownloadRunWorkerCompleted.
        /// </summary>
        private void LoadFile()
        {
            try
            {
                if (!ReadOnlyFile)
                {
                    try
                    {
                        LocalPath = FilePath;
                        FileName = Path.GetFileName(FilePath);

                        Text = string.Format("{0} - {1}", SupportHelpers.SettingTwo, FileName);

                        // The extension is compared case-insensitively, so "A.PDF" passes; file
                        // contents are not inspected.
                        if (!Path.GetExtension(FilePath).ToLower().Equals(".pdf"))
                        {
                            System.Windows.Forms.MessageBox.Show("File không phải định dạng pdf!", SupportHelpers.SettingTwo);
                            Close();
                            return;
                        }
                        files.Add(LocalPath);

                        LoadCertificates();
                        // Moving from -1 to 0 raises SelectedIndexChanged, which sets `cert` and
                        // starts the status check; the lines below depend on `cert` having been
                        // set by that event.
                        cbSigner.SelectedIndex = cbSigner.Items.Count == 0 ? -1 : 0;

                        if (string.IsNullOrEmpty(signerName))
                        {
                            // Example: with OU empty and O = "Y", the name becomes "Y". With OU =
                            // "X", a caller-supplied name is replaced by "X\r\nY", while an empty
                            // one becomes just "X".
                            signerName = string.IsNullOrEmpty(cert.OU) ? cert.O : cert.OU;
                        }
                        else
                        {
                            signerName = string.IsNullOrEmpty(cert.OU) ? cert.O : (cert.OU + "\r\n" + cert.O);
                        }
                        // Disposes the previous preview bitmap before it is replaced, so its GDI
                        // handle is not kept until finalization.
                        pbSignature.Image.Dispose();
                        pbSignature.Image = CryptoConfig.GenerateImage(signerName, signLocation, signReason);
                    }
                    catch (Exception x)
                    {
                        // Records the failure before closing, so the caller reads a Status 0
                        // result instead of null.
                        result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi xử lý file đầu vào: " + x.Message, Status = 0 };
                        System.Windows.Forms.MessageBox.Show("Lỗi xử lý file đầu vào: " + x.Message, SupportHelpers.SettingTwo);
                        Close();
                        return;
                    }
                }
                else
                {
                    // Returns as soon as the worker starts; file checks and certificate loading
                    // continue in the completion handler.
                    DownloadFile();
                }
            }
            catch (Exception e)
            {
                // Catches failures from starting the download, such as creating the temp folder.
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi xử lý file đầu vào: " + e.Message, Status = 0 };
                DialogResult dlr = System.Windows.Forms.MessageBox.Show("Lỗi xử lý file đầu vào: " + e.Message, SupportHelpers.SettingTwo);
                Close();
            }
        }

        #region Download file
        /// <summary>
        /// Prepares tempDir and starts the download on `worker`, with progress shown in lbStatus.
        /// </summary>
        private void DownloadFile()
        {
            this.Cursor = Cursors.WaitCursor;
            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
            while (worker.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            if (!Directory.Exists(tempDir))
            {
                DirectoryInfo di = Directory.CreateDirectory(tempDir);
            }

            lbStatus.Text = "Loading...";

            // These handlers are removed again in worker_DownloadRunWorkerCompleted; otherwise
            // they would also fire during the later upload run on the same worker.
            worker.DoWork += worker_DoDownloadFile;
            worker.ProgressChanged += worker_DownloadProgressChanged;
            worker.RunWorkerCompleted += worker_DownloadRunWorkerCompleted;
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Runs on a background thread. Every exception is caught and stored in e.Result, so the
        /// completion handler sees failures through Result rather than e.Error.
        /// </summary>
        private void worker_DoDownloadFile(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.worker.ReportProgress(0);

                UploadClient client = new UploadClient();
                CookieCollection cookies = new CookieCollection();
                if (!string.IsNullOrEmpty(cookieHeader))
                {
                    CookieParser.TryParseCookieHeader(cookieHeader, out cookies);
                }
                // Sets LocalPath and FileName from the background thread; they are read on the UI
                // thread only after completion.
                LocalPath = client.DownloadFile(FilePath, tempDir, cookies, token);
                FileName = Path.GetFileName(LocalPath);
                e.Result = null;
                this.worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // 2004 is outside 0–100, so the progress handler ignores this report; the error
                // reaches the UI through e.Result.
                this.worker.ReportProgress(2004, ex);
                e.Result = ex;
            }
        }
        private void worker_DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Filters out the 2004 error report so the label never shows a value above 100%.
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                lbStatus.Text = string.Format("Loading {0}%", e.ProgressPercentage);
            }
        }
        /// <summary>
        /// Runs on the UI thread. It detaches the download handlers first, then handles a stored
        /// exception, cancellation and worker errors in that order, and only then validates the
        /// downloaded file.
        /// </summary>
        private void worker_DownloadRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.AppStarting;

            worker.DoWork -= worker_DoDownloadFile;
            worker.ProgressChanged -= worker_DownloadProgressChanged;
            worker.RunWorkerCompleted -= worker_DownloadRunWorkerCompleted;
            if (e.Result != null)
            {
                // The inner catch covers a failure while building the report itself, such as a
                // non-exception Result, so a result and a message are still produced.
                try
                {
                    Exception x = e.Result as Exception;
                    SupportHelpers.LogException(x, Numbers.GetInt32(31860) != 0);
                    result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi tải file ký " + x.Message, Status = 0 };
                    DialogResult dlr = System.Windows.Forms.MessageBox.Show("Lỗi tải file ký " + x.Message, SupportHelpers.SettingTwo);
                }
                catch (Exception x)
                {
                    SupportHelpers.LogException(x, Numbers.GetInt32(31868) != 0);
                    result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi tải file ký " + x.Message, Status = 0 };
                    DialogResult dlr = System.Windows.Forms.MessageBox.Show("Lỗi tải file ký " + x.Message, SupportHelpers.SettingTwo);
                }

                RemoveFile();
                Close();
                return;
            }
            if (e.Cancelled)
            {
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Bạn đã hủy thao tác", Status = 0 };
                lbStatus.Text = "Bạn đã hủy thao tác";
                System.Windows.Forms.MessageBox.Show("Bạn đã hủy thao tác", SupportHelpers.SettingTwo);
                RemoveFile();
                // Setting DialogResult closes a form that was shown with ShowDialog; for a form
                // shown modelessly it does not.
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            else if (e.Error != null)
            {
                RemoveFile();
                SupportHelpers.LogException(e.Error, Numbers.GetInt32(31884) != 0);
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi kết nối: " + e.Error.Message, Status = 0 };
                lbStatus.Text = "Lỗi kết nối: " + e.Error.Message;
                DialogResult dlr = System.Windows.Forms.MessageBox.Show("Lỗi kết nối: " + e.Error.Message, SupportHelpers.SettingTwo);
                this.DialogResult = DialogResult.No;
                return;
            }
            try
            {
                // The name comes from the downloaded file, so a server that returns a non-PDF name
                // is rejected here and the download is deleted.
                if (!Path.GetExtension(FileName).ToLower().Equals(".pdf"))
                {
                    throw new Exception("File không phải định dạng pdf!");
                }

                Text = string.Format("{0} - {1}", SupportHelpers.SettingTwo, FileName);
                // The downloaded copy becomes `files[0]`, the file that every signing attempt
                // reads.
                files.Add(LocalPath);

                LoadCertificates();
                cbSigner.SelectedIndex = cbSigner.Items.Count == 0 ? -1 : 0;
            }
            catch (Exception x)
            {
                RemoveFile();
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi xử lý file đầu vào: " + x.Message, Status = 0 };
                DialogResult dlr = System.Windows.Forms.MessageBox.Show("Lỗi xử lý file đầu vào: " + x.Message, SupportHelpers.SettingTwo);
                Close();
            }
        }
        /// <summary>
        /// Deletes only LocalPath; used while `files` may not yet hold the download. File.Exists
        /// returns false for a null path, so nothing happens if the download never set it.
        /// </summary>
        private void RemoveFile()
        {
            if (File.Exists(LocalPath))
            {
                File.Delete(LocalPath);
            }
        }
        #endregion

        #region Upload file

        /// <summary>
        /// Same pattern as DownloadFile: it attaches the upload handlers and runs the post of the
        /// signed file on `worker`.
        /// </summary>
        private void UploadFile()
        {
            this.Cursor = Cursors.WaitCursor;
            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
            while (worker.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            lbStatus.Text = "Uploading...";

            worker.DoWork += worker_DoUploadFile;
            worker.ProgressChanged += worker_UploadProgressChanged;
            worker.RunWorkerCompleted += worker_UploadRunWorkerCompleted;
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Detaches the upload handlers and re-enables the accept button. Success only sets
        /// DialogResult.OK; `result` was already filled by worker_DoUploadFile.
        /// </summary>
        private void worker_UploadRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;

            worker.DoWork -= worker_DoUploadFile;
            worker.ProgressChanged -= worker_UploadProgressChanged;
            worker.RunWorkerCompleted -= worker_UploadRunWorkerCompleted;

            btCtsAccept.Enabled = true;

            if (e.Result != null)
            {
                try
                {
                    Exception x = e.Result as Exception;
                    SupportHelpers.LogException(x, Numbers.GetInt32(31916) != 0);
                    result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi tải file ký " + x.Message, Status = 0 };
                    System.Windows.Forms.MessageBox.Show("Lỗi tải file ký " + x.Message, SupportHelpers.SettingTwo);
                }
                catch (Exception x)
                {
                    SupportHelpers.LogException(x, Numbers.GetInt32(31924) != 0);
                    result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi tải file ký " + x.Message, Status = 0 };
                    System.Windows.Forms.MessageBox.Show("Lỗi tải file ký " + x.Message, SupportHelpers.SettingTwo);
                }
                // On failure, the signed `.tmp` outputs are deleted, and the downloaded source too
                // when the source was remote.
                RemoveFiles();
                Close();
                return;
            }
            if (e.Cancelled)
            {
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Bạn đã hủy thao tác", Status = 0 };
                lbStatus.Text = "Bạn đã hủy thao tác";
                System.Windows.Forms.MessageBox.Show("Bạn đã hủy thao tác", SupportHelpers.SettingTwo);
                RemoveFiles();
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            else if (e.Error != null)
            {
                RemoveFiles();
                SupportHelpers.LogException(e.Error, Numbers.GetInt32(31940) != 0);
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Lỗi kết nối: " + e.Error.Message, Status = 0 };
                lbStatus.Text = "Lỗi kết nối: " + e.Error.Message;
                System.Windows.Forms.MessageBox.Show("Lỗi kết nối: " + e.Error.Message, SupportHelpers.SettingTwo);
                this.DialogResult = DialogResult.No;
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Left empty, so the 0, 100 and 2004 reports from the upload change nothing on screen.
        /// </summary>
        private void worker_UploadProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Runs on a background thread and posts the last entry of `files`, which is the `.tmp`
        /// written by the latest signing attempt. The response is read as JSON into UploadResult. A
        /// false Status is turned into an exception carrying the server's message. Every exception
        /// is stored in e.Result, and the raw response is logged; that response is null if the post
        /// itself failed.
        /// </summary>
        private void worker_DoUploadFile(object sender, DoWorkEventArgs e)
        {
            string xmlMessage = null;
            try
            {
                worker.ReportProgress(0);

                // This local collection has the same name as the `headers` field, which is why the
                // field is reached through `this.headers`.
                NameValueCollection headers = new NameValueCollection();
                UploadResult data;

                if (this.headers != null)
                {
                    foreach (KeyValue kv in this.headers)
                    {
                        headers.Add(kv.Key, kv.Value);
                    }
                }
                if (!string.IsNullOrEmpty(token))
                {
                    xmlMessage = UploadClient.PostMultipartFileWithToken(FileResult, files[files.Count - 1], FileName, "post", "ok", headers, token);
                }
                else
                {
                    xmlMessage = UploadClient.PostMultipartFile(FileResult, files[files.Count - 1], FileName, "post", "ok", headers, cookieHeader);
                }
                data = JsonConvert.DeserializeObject<UploadResult>(xmlMessage);
                if (data.Status)
                {
                    result = new FileSignResult { Status = 1, Message = "", FileName = FileName, FileServer = data.FileServer };
                    e.Result = null;
                    worker.ReportProgress(100);
                }
                else
                {
                    throw new Exception(data.Message);
                }
            }
            catch (Exception x)
            {
                worker.ReportProgress(2004, x);
                e.Result = x;
                SupportHelpers.LogException(new Exception(xmlMessage), Numbers.GetInt32(31984) != 0);
            }
        }
        /// <summary>
        /// Example: a local source C:\in\a.pdf with one attempt gives files = [C:\in\a.pdf,
        /// C:\in\a.tmp], and only a.tmp is deleted. For a downloaded source, entry 0 is a temp copy
        /// and is deleted as well. Paths listed twice after repeated attempts are skipped by the
        /// File.Exists check.
        /// </summary>
        private void RemoveFiles()
        {
            if (ReadOnlyFile)
            {
                foreach (string file in files)
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
            }
            else
            {
                for (int i = 1; i < files.Count; i += 1)
                {
                    if (File.Exists(files[i]))
                    {
                        File.Delete(files[i]);
                    }
                }
            }
        }
        #endregion

        #region Check CTS Status
        /// <summary>
        /// Checks cancellation only once, before starting. The 10000 report is ignored by the
        /// progress handler, which reacts only to 10101.
        /// </summary>
        private void loader_DoCheck(object sender, DoWorkEventArgs e)
        {
            if (this.loader.CancellationPending)
            {
                e.Cancel = true;
                this.loader.ReportProgress(10000, "user cancel");
                return;
            }
            try
            {
                if (cert == null)
                {
                    throw new Exception("NON SELECT CERTIFICATE");
                }
                // The certificate's raw DER bytes are parsed with BouncyCastle and checked as of
                // the current local time. Online, OCSP and extra CRL options come from `crypto`,
                // so a changed configuration affects the next check.
                int result = new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(cert.X509.RawData), DateTime.Now, Numbers.GetInt32(32004) != 0, Numbers.GetInt32(32008) != 0)
                {
                    OnlineCheckingAllowed = crypto.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = crypto.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = crypto.AdditionalCrls,
                }.Verify();
                // Each rejecting status throws, and the catch below reports it as 10101 with an
                // Exception, which clears `trust`. VALID_CERT reports 10101 with a string, and any
                // unlisted code reports 10101 with no state; both of these set `trust`.
                switch (result)
                {
                    case (int)VGCACrypto.CertStatus.NOT_ISSUED_BY_CCA:
                        throw new Exception("CA NOT ISSUE!");
                    case (int)VGCACrypto.CertStatus.TEST:
                        throw new Exception("TEST CERTIFICATED!");
                    case (int)VGCACrypto.CertStatus.FOREIGN_CERT:
                        throw new Exception("FOREIGN CERTIFICATED!");
                    case (int)VGCACrypto.CertStatus.PERSONAL_CERT:
                        throw new Exception("PERSONAL CERTIFICATED!");
                    case (int)VGCACrypto.CertStatus.NOT_YET_VALID:
                        throw new Exception("CERT NOT EFFECTED!");
                    case (int)VGCACrypto.CertStatus.REVOKED:
                        throw new Exception("CERT WAS REVOKED!");
                    case (int)VGCACrypto.CertStatus.SERVER_CERT:
                        throw new Exception("SERVER CERTIFICATED!");
                    case (int)VGCACrypto.CertStatus.EXPIRED:
                        throw new Exception("CERT EXPIRED!");
                    case (int)VGCACrypto.CertStatus.OUT_OF_POLICY_TRIAL:
                        throw new Exception("CERT NOT IN CRYPTO POLICY!");
                    case (int)VGCACrypto.CertStatus.UNKNOWN:
                        throw new Exception("CERT UNKNOWN!");
                    case (int)VGCACrypto.CertStatus.VALID_CERT:
                        this.loader.ReportProgress(10101, "EVENT_SET_CHECK_CERT_STATUS");
                        break;
                    default:
                        this.loader.ReportProgress(10101);
                        break;
                }
            }
            catch (Exception x)
            {
                this.loader.ReportProgress(10101, x);
            }
        }
        /// <summary>
        /// ProgressChanged runs on the UI thread, so the controls can be updated directly. The
        /// UserState type picks the branch: null or string means trusted and enables the accept
        /// button, while an Exception means untrusted and disables it.
        /// </summary>
        private void loader_CheckProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 10101)
            {
                lbStatusAuth.Text = "";
                lbStatusAuth.BackColor = Color.White;
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(pb, "Nhấn nút để chấp nhận");
                    toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                    btCtsAccept.Enabled = true;

                    lbStatus.Text = "Nhấn nút để chấp nhận";

                    pb.Image = ObsaNor.Properties.Resources.ok16;

                    btCtsAccept.Enabled = true;

                    trust = true;
                    // Example: with NotAfter 45 days away, 45 <= 60, so the label turns yellow and
                    // shows the expiry as dd/MM/yyyy HH:mm:ss. Only the null-state branch performs
                    // this check.
                    if ((cert.X509.NotAfter - DateTime.Now).TotalDays <= 60)
                    {
                        string lbText = string.Format(
                                                        "Ngày hết hiệu lực {0}. Lưu ý các chứng thư số sắp hết hạn",
                                                        cert.X509.NotAfter.ToString("dd/MM/yyyy HH:mm:ss")
                                                    );

                        lbStatusAuth.Text = lbText;
                        lbStatusAuth.BackColor = Color.Yellow;
                    }
                }
                else if (e.UserState is string)
                {
                    toolTip.SetToolTip(pb, (string)e.UserState);
                    toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
                    btCtsAccept.Enabled = true;

                    lbStatus.Text = (string)e.UserState;

                    pb.Image = ObsaNor.Properties.Resources.ok16;

                    btCtsAccept.Enabled = true;

                    trust = true;
                }
                else if (e.UserState is Exception)
                {
                    Exception x = e.UserState as Exception;
                    toolTip.SetToolTip(pb, x.Message);
                    toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
                    btCtsAccept.Enabled = false;

                    lbStatus.Text = "Lỗi kiểm tra trạng thái chứng thư số: " + x.Message;
                    toolTip.SetToolTip(lbStatus, lbStatus.Text);
                    toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;

                    pb.Image = ObsaNor.Properties.Resources.alert2;

                    trust = false;
                }
            }
        }
        /// <summary>
        /// Detaches the check handlers so the next CheckAuthAndCertStatus does not attach them a
        /// second time. With an empty list, it calls the click handler, whose guards explain the
        /// situation in lbStatus.
        /// </summary>
        private void loader_CheckRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cbSigner.Enabled = true;
            loader.DoWork -= loader_DoCheck;
            loader.ProgressChanged -= loader_CheckProgressChanged;
            loader.RunWorkerCompleted -= loader_CheckRunWorkerCompleted;
            if (cbSigner.Items.Count == 0)
            {
                btCtsAccept_Click(null, null);
            }
        }
        #endregion

        #region Authentication and Certificate
        /// <summary>
        /// Returns without effect while a check is already running. Otherwise it attaches handlers
        /// and starts the loader. The loading icon and disabled controls set after RunWorkerAsync
        /// appear before any progress report, because those reports are posted to this same UI
        /// thread.
        /// </summary>
        private void CheckAuthAndCertStatus()
        {
            if (loader.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            loader.DoWork += loader_DoCheck;
            loader.ProgressChanged += loader_CheckProgressChanged;
            loader.RunWorkerCompleted += loader_CheckRunWorkerCompleted;
            loader.RunWorkerAsync();
            pb.Image = ObsaNor.Properties.Resources.loading2;
            btCtsAccept.Enabled = false;
            cbSigner.Enabled = false;
        }

        /// <summary>
        /// Rebuilds cbSigner from the CurrentUser personal store, opened read-only. Only
        /// certificates whose key usage includes DigitalSignature are kept, and one that fails
        /// CertInfo construction is logged and skipped.
        /// </summary>
        private void LoadCertificates()
        {
            cbSigner.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            foreach (X509Certificate2 x509 in store.Certificates)
            {
                try
                {
                    CertInfo cert = new CertInfo(x509);

                    if ((cert.KeyUsages & KeyUsages.DigitalSignature) == KeyUsages.DigitalSignature)
                    {
                        int pos = cbSigner.Items.Add(cert);
                    }
                }
                catch (Exception x) { SupportHelpers.LogException(x, Numbers.GetInt32(32120) != 0); }
            }
            store.Close();
        }

        private void cbSigner_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null item occurs after Items.Clear, for example when the drop-down rebuilds the
            // list, and starts no check.
            if (cbSigner.SelectedItem == null)
                return;

            cert = cbSigner.SelectedItem as CertInfo;

            pb.Image = ObsaNor.Properties.Resources.loading2;

            CheckAuthAndCertStatus();
        }

        private void cbSigner_TextChanged(object sender, EventArgs e)
        {
            // Clearing the combo text clears `cert`; `trust` is left as it was, but the accept
            // handler still stops on the null SelectedItem.
            if (String.IsNullOrEmpty(cbSigner.Text))
            {
                cert = null;

                pb.Image = ObsaNor.Properties.Resources.alert2;

                toolTip.SetToolTip(pb, "Để ngoài cùng bên trái là logo Quốc Huy,\nĐể tiếp theo là nội dung chữ ký dài 35 x 35 pixel.\nVuông 1 chữ ký = 70 x 35 pixel, 2 chữ ký = 105 x 35 pixel ...");
                toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;

                lbStatus.Text = "Để ngoài cùng bên trái là logo Quốc Huy,\nĐể tiếp theo là nội dung chữ ký dài 35 x 35 pixel.\nVuông 1 chữ ký = 70 x 35 pixel, 2 chữ ký = 105 x 35 pixel ...";
            }
        }

        private void SigningForm3_Shown(object sender, EventArgs e)
        {
            LoadFile();
        }

        /// <summary>
        /// The guards run in order: checking in progress, worker busy, no certificates, nothing
        /// selected, not trusted. Each attempt appends a new destination to `files` but always
        /// signs `files[0]`. A failed attempt leaves its `.tmp` entry, which is removed when the
        /// form closes.
        /// </summary>
        private void btCtsAccept_Click(object sender, EventArgs e)
        {
            SignatureProfile sigProfile = crypto.PdfSignerDefault;
            if (loader.IsBusy)
            {
                lbStatus.Text = "Vui đợi kiểm tra chứng thư số trong giây lát!";
                return;
            }
            if (worker.IsBusy)
            {
                lbStatus.Text = "Đang tải file về để bắt đầu ký!";
                return;
            }
            if (cbSigner.Items.Count <= 0)
            {
                lbStatus.Text = "Không có chứng thư số nào để thực hiện ký!";
                return;
            }

            if (cbSigner.SelectedItem == null)
            {
                lbStatus.Text = "Vui lòng chọn chứng thư số để thực hiện ký!";
                return;
            }

            if (!trust)
            {
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Chứng thư số không hợp lệ!", Status = 0 };
                lbStatus.Text = "Chứng thư số không hợp lệ!";
                return;
            }
            btCtsAccept.Enabled = false;

            string filePath = files[0];
            // Example: C:\in\a.pdf is signed to C:\in\a.tmp. For a remote source, the `.tmp` lands
            // in tempDir beside the download.
            string destFile = Path.Combine(Path.GetDirectoryName(filePath), string.Format("{0}.tmp", Path.GetFileNameWithoutExtension(filePath)));

            files.Add(destFile);

            Bitmap bmpSign = null;
            // GetTempFileName creates an empty file on disk; the finally block below deletes it.
            string BMPSignPath = Path.GetTempFileName();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                lbStatus.Text = "Đang thực hiện ký ...";
                if (!trust)
                    throw new Exception("Thực hiện kiểm tra chứng thư số chưa hoàn tất!");
                // Render image:
                Bitmap BMPSign = null;
                try
                {
                    if (!string.IsNullOrEmpty(sigProfile.Image))
                    {
                        BMPSign = CryptoConfig.Base64ToBitmap(sigProfile.Image);
                    }
                    else
                    {
                        BMPSign = ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }
                    // The logo is written to disk and reloaded with Bitmap.FromFile, so `bmpSign`
                    // is independent of the source bitmap disposed just below.
                    BMPSign.Save(BMPSignPath);
                }
                catch
                {
                    throw new Exception("Lỗi xử lý thông tin logo");
                }
                finally
                {
                    if (BMPSign != null) BMPSign.Dispose();
                }

                // Bitmap.FromFile keeps the file locked until the bitmap is disposed, which is why
                // the finally block disposes `bmpSign` before deleting BMPSignPath.
                bmpSign = (Bitmap)Bitmap.FromFile(BMPSignPath);

                VGCACrypto.PdfSigner signer = new VGCACrypto.PdfSigner(filePath, destFile, cert.X509);

                // Page 1's size is used for the position math below, while the signature is placed
                // on sigProfile.Page.
                iText.Kernel.Geom.Rectangle cropBox = signer.GetPageSize(1);

                // Reason, location and contact come from the certificate and settings; the
                // constructor's signLocation and signReason only feed the preview image.
                signer.Reason = String.Format("Đồng ý với {0}", cert.ToString());// Lý do ký
                signer.Location = cert.Location;// nơi ký
                signer.Contact = SupportHelpers.SettingFour;
                // Tùy chỉnh nội dung trên Chữ ký
                // 1.SIGNING_ONLY_TEXT: Chữ ký chỉ hiển thị text theo thiết lập từ SignatureProfile
                // 2.SIGNING_ONLY_IMAGE: Chữ ký chỉ hiển thị hình ảnh được cung cấp từ client
                // 3.SIGNING_TEXT_FROM_LEFT_IMAGE_FROM_RIGHT: Chữ ký hiển thị khung nội dung 1 chữ ký 70x35, phía bên trái là text, phía bên phải là hình ảnh. Trường hợp không có hình ảnh được cung cấp từ client sẽ sử hình ảnh mặc định.
                switch (sigProfile.Mode)
                {
                    case 0:// SIGNING_ONLY_TEXT
                        signer.RenderingMode = PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                        break;
                    case 1:// SIGNING_ONLY_IMAGE
                        signer.RenderingMode = PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(bmpSign);
                        break;
                    default:// SIGNING_TEXT_FROM_LEFT_IMAGE_FROM_RIGHT
                        signer.RenderingMode = PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        signer.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(bmpSign);
                        break;
                }
                // Thiết lập kích thước font chữ
                signer.DescriptionFontSize = sigProfile.FontSize;
                // Generate SignInfo text:
                string description = VGCACrypto.PdfSigner.GetDefaultDescription(cert.X509, sigProfile.ShowLabel, sigProfile.ShowEmail, sigProfile.ShowOrg, sigProfile.ShowDate);

                signer.SignatureDescription = description;

                signer.RSAPSSMode = crypto.IsPss;

                // A null client means no timestamp is requested. With TSA enabled, no credentials
                // are sent, and the fourth argument is iText's estimated token size in bytes.
                TSAClientBouncyCastle tsaClient = null;
                if (crypto.UsedTsa)
                {
                    tsaClient = new TSAClientBouncyCastle(
                                        crypto.TsaAddress,
                                        null,
                                        null,
                                        0x1F60,
                                        TSAClientBouncyCastle.DEFAULTHASHALGORITHM
                                );
                }

                if (crypto.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                // PDF coordinates start at the bottom-left corner, so 0 and 1 are the top corners
                // and 2 and 3 the bottom ones. Example: on a 595×842 page with a 150×60 box, case
                // 1 gives (445, 782) and case 3 gives (445, 0).
                List<float> sigPosList = new List<float>() {
                    0F,
                    0F
                };
                switch (sigProfile.DefaultPosition)
                {
                    case 0:
                        sigPosList[0] = 0F;
                        sigPosList[1] = cropBox.GetHeight() - sigProfile.SignatureHeight - 0;
                        break;
                    case 1:
                        sigPosList[0] = cropBox.GetWidth() - sigProfile.SignatureWidth - 0;
                        sigPosList[1] = cropBox.GetHeight() - sigProfile.SignatureHeight - 0;
                        break;
                    case 2:
                        sigPosList[0] = 0F;
                        sigPosList[1] = 0F;
                        break;
                    case 3:
                        sigPosList[0] = cropBox.GetWidth() - sigProfile.SignatureWidth - 0;
                        sigPosList[1] = 0F;
                        break;
                    default:
                        sigPosList[0] = 0F;
                        sigPosList[1] = cropBox.GetHeight() - sigProfile.SignatureHeight - 0;
                        break;
                }

                // The coordinates are truncated to whole points by the int casts. The signed
                // output is written to destFile, the path just appended to `files`.
                signer.Sign(sigProfile.Page, (int)sigPosList[0], (int)sigPosList[1], sigProfile.SignatureWidth, sigProfile.SignatureHeight, tsaClient, null);

                lbStatus.Text = "Chữ ký số thực hiện với file đầu vào thành công.";

                // The accept button stays disabled until the upload completes. The finally block
                // still runs after this return and resets the cursor that UploadFile just set.
                UploadFile();
                return;
            }
            catch (Exception x)
            {
                lbStatus.Text = String.Format("Lỗi ký: {0}", x.Message);
                toolTip.SetToolTip(lbStatus, lbStatus.Text);
                toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
                SupportHelpers.LogException(x, Numbers.GetInt32(32360) != 0);
            }
            finally
            {
                this.Cursor = Cursors.Default;

                if (bmpSign != null)
                    bmpSign.Dispose();

                File.Delete(BMPSignPath);
            }
        }

        /// <summary>
        /// Keeps an existing failure result and records a cancellation only when nothing was
        /// recorded; btCancel is also the form's CancelButton, so Esc leads here too.
        /// </summary>
        private void btCancel_Click(object sender, EventArgs e)
        {
            if (result == null)
            {
                result = new FileSignResult { FileName = FileName, FileServer = "", Message = "Bạn đã hủy thao tác", Status = 0 };
            }
            Close();
        }

        /// <summary>
        /// Runs on every close, including after a successful upload, so the signed `.tmp` never
        /// outlives the dialog. For remote sources, the downloaded copy is deleted too. Errors are
        /// only written to the console, so cleanup never blocks closing.
        /// </summary>
        private void SigningForm3_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                pbSignature.Image.Dispose();
                RemoveFiles();
            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
            }
        }

        /// <summary>
        /// Rebuilding the list on every drop-down picks up certificates added while the dialog is
        /// open, and clears the current selection.
        /// </summary>
        private void cbSigner_DropDown(object sender, EventArgs e)
        {
            LoadCertificates();
        }

        /// <summary>
        /// Reloads settings whatever the dialog returned, so the next check and signing use the
        /// saved configuration.
        /// </summary>
        private void btConfig_Click(object sender, EventArgs e)
        {
            FormConfig fc = new FormConfig();
            DialogResult dlr = fc.ShowDialog();
            crypto = new VELTARA.Config.CryptoConfig();
        }

        #endregion

        /// <summary>
        /// Disposes the designer container; the tooltip was created inside it.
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
        /// Builds and lays out the controls and wires every event handler used above: the combo's
        /// DropDown, SelectedIndexChanged and TextChanged, the three button clicks, and the form's
        /// Shown and FormClosing. It also makes btCtsAccept the AcceptButton, so Enter starts
        /// signing, and btCancel the CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SigningForm3));
            this.groupBox1 = new GroupBox();
            this.lbStatusAuth = new Label();
            this.pb = new PictureBox();
            this.cbSigner = new ComboBox();
            this.groupBox2 = new GroupBox();
            this.panelPreview = new Panel();
            this.panelSignature = new Panel();
            this.pbSignature = new PictureBox();
            this.lbSignerInfo = new Label();
            this.btCtsAccept = new Button();
            this.btCancel = new Button();
            this.toolTip = new ToolTip(this.components);
            this.btConfig = new Button();
            this.panelHeader = new Panel();
            this.txtFile = new TextBox();
            this.lbFile = new Label();
            this.panelStatus = new Panel();
            this.lbStatus = new Label();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.pb).BeginInit();
            this.groupBox2.SuspendLayout();
            this.panelPreview.SuspendLayout();
            this.panelSignature.SuspendLayout();
            ((ISupportInitialize)this.pbSignature).BeginInit();
            this.panelHeader.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = (AnchorStyles)Numbers.GetInt32(32368);
            this.groupBox1.Controls.Add(this.lbStatusAuth);
            this.groupBox1.Controls.Add(this.pb);
            this.groupBox1.Controls.Add(this.cbSigner);
            this.groupBox1.Font = new Font(StringLookup.Get(5532), Numbers.GetSingle(32372), (FontStyle)Numbers.GetInt32(32376), (GraphicsUnit)Numbers.GetInt32(32380), (byte)Numbers.GetInt32(32384));
            this.groupBox1.Location = new Point(Numbers.GetInt32(32388), Numbers.GetInt32(32392));
            this.groupBox1.Name = StringLookup.Get(5853);
            this.groupBox1.Size = new Size(Numbers.GetInt32(32396), Numbers.GetInt32(32400));
            this.groupBox1.TabIndex = Numbers.GetInt32(32404);
            this.groupBox1.TabStop = Numbers.GetInt32(32408) != 0;
            this.groupBox1.Text = StringLookup.Get(33264);
            // 
            // lbStatusAuth
            // 
            this.lbStatusAuth.AutoSize = Numbers.GetInt32(32412) != 0;
            this.lbStatusAuth.Location = new Point(Numbers.GetInt32(32416), Numbers.GetInt32(32420));
            this.lbStatusAuth.Name = StringLookup.Get(29532);
            this.lbStatusAuth.Size = new Size(Numbers.GetInt32(32424), Numbers.GetInt32(32428));
            this.lbStatusAuth.TabIndex = Numbers.GetInt32(32432);
            // 
            // pb
            // 
            this.pb.Anchor = (AnchorStyles)Numbers.GetInt32(32436);
            this.pb.Image = ObsaNor.Properties.Resources.alert2;
            this.pb.Location = new Point(Numbers.GetInt32(32440), Numbers.GetInt32(32444));
            this.pb.Name = StringLookup.Get(28878);
            this.pb.Size = new Size(Numbers.GetInt32(32448), Numbers.GetInt32(32452));
            this.pb.SizeMode = (PictureBoxSizeMode)Numbers.GetInt32(32456);
            this.pb.TabIndex = Numbers.GetInt32(32460);
            this.pb.TabStop = Numbers.GetInt32(32464) != 0;
            this.toolTip.SetToolTip(this.pb, StringLookup.Get(28903));
            // 
            // cbSigner
            // 
            this.cbSigner.Anchor = (AnchorStyles)Numbers.GetInt32(32468);
            this.cbSigner.BackColor = SystemColors.Control;
            this.cbSigner.DropDownStyle = (ComboBoxStyle)Numbers.GetInt32(32472);
            this.cbSigner.FormattingEnabled = Numbers.GetInt32(32476) != 0;
            this.cbSigner.Location = new Point(Numbers.GetInt32(32480), Numbers.GetInt32(32484));
            this.cbSigner.Name = StringLookup.Get(28952);
            this.cbSigner.Size = new Size(Numbers.GetInt32(32488), Numbers.GetInt32(32492));
            this.cbSigner.TabIndex = Numbers.GetInt32(32496);
            this.cbSigner.DropDown += cbSigner_DropDown;
            this.cbSigner.SelectedIndexChanged += cbSigner_SelectedIndexChanged;
            this.cbSigner.TextChanged += cbSigner_TextChanged;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = (AnchorStyles)Numbers.GetInt32(32500);
            this.groupBox2.Controls.Add(this.panelPreview);
            this.groupBox2.Font = new Font(StringLookup.Get(5532), Numbers.GetSingle(32504), (FontStyle)Numbers.GetInt32(32508), (GraphicsUnit)Numbers.GetInt32(32512), (byte)Numbers.GetInt32(32516));
            this.groupBox2.Location = new Point(Numbers.GetInt32(32520), Numbers.GetInt32(32524));
            this.groupBox2.Name = StringLookup.Get(19382);
            this.groupBox2.Size = new Size(Numbers.GetInt32(32528), Numbers.GetInt32(32532));
            this.groupBox2.TabIndex = Numbers.GetInt32(32536);
            this.groupBox2.TabStop = Numbers.GetInt32(32540) != 0;
            this.groupBox2.Text = StringLookup.Get(17633);
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = (AnchorStyles)Numbers.GetInt32(32544);
            this.panelPreview.BackColor = Color.White;
            this.panelPreview.Controls.Add(this.panelSignature);
            this.panelPreview.Location = new Point(Numbers.GetInt32(32548), Numbers.GetInt32(32552));
            this.panelPreview.Name = StringLookup.Get(28981);
            this.panelPreview.Size = new Size(Numbers.GetInt32(32556), Numbers.GetInt32(32560));
            this.panelPreview.TabIndex = Numbers.GetInt32(32564);
            // 
            // panelSignature
            // 
            this.panelSignature.BackColor = SystemColors.ControlLightLight;
            this.panelSignature.BorderStyle = (BorderStyle)Numbers.GetInt32(32568);
            this.panelSignature.Controls.Add(this.pbSignature);
            this.panelSignature.Controls.Add(this.lbSignerInfo);
            this.panelSignature.Location = new Point(Numbers.GetInt32(32572), Numbers.GetInt32(32576));
            this.panelSignature.Name = StringLookup.Get(16021);
            this.panelSignature.Size = new Size(Numbers.GetInt32(32580), Numbers.GetInt32(32584));
            this.panelSignature.TabIndex = Numbers.GetInt32(32588);
            // 
            // pbSignature
            // 
            this.pbSignature.Cursor = Cursors.Hand;
            this.pbSignature.Image = ObsaNor.Properties.Resources.quoc_huy_vietnam;
            this.pbSignature.Location = new Point(Numbers.GetInt32(32592), Numbers.GetInt32(32596));
            this.pbSignature.Name = StringLookup.Get(28994);
            this.pbSignature.Size = new Size(Numbers.GetInt32(32600), Numbers.GetInt32(32604));
            this.pbSignature.SizeMode = (PictureBoxSizeMode)Numbers.GetInt32(32608);
            this.pbSignature.TabIndex = Numbers.GetInt32(32612);
            this.pbSignature.TabStop = Numbers.GetInt32(32616) != 0;
            // 
            // lbSignerInfo
            // 
            this.lbSignerInfo.Font = new Font(StringLookup.Get(29017), Numbers.GetSingle(32620), (FontStyle)Numbers.GetInt32(32624), (GraphicsUnit)Numbers.GetInt32(32628), (byte)Numbers.GetInt32(32632));
            this.lbSignerInfo.Location = new Point(Numbers.GetInt32(32636), Numbers.GetInt32(32640));
            this.lbSignerInfo.Name = StringLookup.Get(17877);
            this.lbSignerInfo.Size = new Size(Numbers.GetInt32(32644), Numbers.GetInt32(32648));
            this.lbSignerInfo.TabIndex = Numbers.GetInt32(32652);
            this.lbSignerInfo.Text = StringLookup.Get(29030);
            this.lbSignerInfo.TextAlign = (ContentAlignment)Numbers.GetInt32(32656);
            // 
            // btCtsAccept
            // 
            this.btCtsAccept.Anchor = (AnchorStyles)Numbers.GetInt32(32660);
            this.btCtsAccept.Font = new Font(StringLookup.Get(5532), Numbers.GetSingle(32664), (FontStyle)Numbers.GetInt32(32668), (GraphicsUnit)Numbers.GetInt32(32672), (byte)Numbers.GetInt32(32676));
            this.btCtsAccept.ImageAlign = (ContentAlignment)Numbers.GetInt32(32680);
            this.btCtsAccept.Location = new Point(Numbers.GetInt32(32684), Numbers.GetInt32(32688));
            this.btCtsAccept.Name = StringLookup.Get(24518);
            this.btCtsAccept.Size = new Size(Numbers.GetInt32(32692), Numbers.GetInt32(32696));
            this.btCtsAccept.TabIndex = Numbers.GetInt32(32700);
            this.btCtsAccept.Text = StringLookup.Get(29331);
            this.btCtsAccept.UseVisualStyleBackColor = Numbers.GetInt32(32704) != 0;
            this.btCtsAccept.Click += btCtsAccept_Click;
            // 
            // btCancel
            // 
            this.btCancel.Anchor = (AnchorStyles)Numbers.GetInt32(32708);
            this.btCancel.DialogResult = (DialogResult)Numbers.GetInt32(32712);
            this.btCancel.Font = new Font(StringLookup.Get(5532), Numbers.GetSingle(32716), (FontStyle)Numbers.GetInt32(32720), (GraphicsUnit)Numbers.GetInt32(32724), (byte)Numbers.GetInt32(32728));
            this.btCancel.ImageAlign = (ContentAlignment)Numbers.GetInt32(32732);
            this.btCancel.Location = new Point(Numbers.GetInt32(32736), Numbers.GetInt32(32740));
            this.btCancel.Name = StringLookup.Get(6405);
            this.btCancel.Size = new Size(Numbers.GetInt32(32744), Numbers.GetInt32(32748));
            this.btCancel.TabIndex = Numbers.GetInt32(32752);
            this.btCancel.Text = StringLookup.Get(5500);
            this.btCancel.UseVisualStyleBackColor = Numbers.GetInt32(32756) != 0;
            this.btCancel.Click += btCancel_Click;
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt32(32760);
            // 
            // btConfig
            // 
            this.btConfig.Anchor = (AnchorStyles)Numbers.GetInt32(32764);
            this.btConfig.Font = new Font(StringLookup.Get(5532), Numbers.GetSingle(32768), (FontStyle)Numbers.GetInt32(32772), (GraphicsUnit)Numbers.GetInt32(32776), (byte)Numbers.GetInt32(32780));
            this.btConfig.ImageAlign = (ContentAlignment)Numbers.GetInt32(32784);
            this.btConfig.Location = new Point(Numbers.GetInt32(32788), Numbers.GetInt32(32792));
            this.btConfig.Name = StringLookup.Get(29342);
            this.btConfig.Size = new Size(Numbers.GetInt32(32796), Numbers.GetInt32(32800));
            this.btConfig.TabIndex = Numbers.GetInt32(32804);
            this.btConfig.Text = StringLookup.Get(29361);
            this.btConfig.UseVisualStyleBackColor = Numbers.GetInt32(32808) != 0;
            this.btConfig.Click += btConfig_Click;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = SystemColors.ActiveCaption;
            this.panelHeader.Controls.Add(this.txtFile);
            this.panelHeader.Controls.Add(this.lbFile);
            this.panelHeader.Dock = (DockStyle)Numbers.GetInt32(32812);
            this.panelHeader.ForeColor = SystemColors.ControlLightLight;
            this.panelHeader.Location = new Point(Numbers.GetInt32(32816), Numbers.GetInt32(32820));
            this.panelHeader.Name = StringLookup.Get(29378);
            this.panelHeader.Size = new Size(Numbers.GetInt32(32824), Numbers.GetInt32(32828));
            this.panelHeader.TabIndex = Numbers.GetInt32(32832);
            // 
            // txtFile
            // 
            this.txtFile.Anchor = (AnchorStyles)Numbers.GetInt32(32836);
            this.txtFile.BackColor = SystemColors.ActiveCaption;
            this.txtFile.BorderStyle = (BorderStyle)Numbers.GetInt32(32840);
            this.txtFile.Location = new Point(Numbers.GetInt32(32844), Numbers.GetInt32(32848));
            this.txtFile.Name = StringLookup.Get(35648);
            this.txtFile.ReadOnly = Numbers.GetInt32(32852) != 0;
            this.txtFile.Size = new Size(Numbers.GetInt32(32856), Numbers.GetInt32(32860));
            this.txtFile.TabIndex = Numbers.GetInt32(32864);
            // 
            // lbFile
            // 
            this.lbFile.AutoSize = Numbers.GetInt32(32868) != 0;
            this.lbFile.Font = new Font(StringLookup.Get(5532), Numbers.GetSingle(32872), (FontStyle)Numbers.GetInt32(32876), (GraphicsUnit)Numbers.GetInt32(32880), (byte)Numbers.GetInt32(32884));
            this.lbFile.ForeColor = SystemColors.ActiveCaptionText;
            this.lbFile.Location = new Point(Numbers.GetInt32(32888), Numbers.GetInt32(32892));
            this.lbFile.Name = StringLookup.Get(2507);
            this.lbFile.Size = new Size(Numbers.GetInt32(32896), Numbers.GetInt32(32900));
            this.lbFile.TabIndex = Numbers.GetInt32(32904);
            this.lbFile.Text = StringLookup.Get(41795);
            // 
            // panelStatus
            // 
            this.panelStatus.BackColor = SystemColors.Info;
            this.panelStatus.Controls.Add(this.lbStatus);
            this.panelStatus.Dock = (DockStyle)Numbers.GetInt32(32908);
            this.panelStatus.Location = new Point(Numbers.GetInt32(32912), Numbers.GetInt32(32916));
            this.panelStatus.Name = StringLookup.Get(41830);
            this.panelStatus.Size = new Size(Numbers.GetInt32(32920), Numbers.GetInt32(32924));
            this.panelStatus.TabIndex = Numbers.GetInt32(32928);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoEllipsis = Numbers.GetInt32(32932) != 0;
            this.lbStatus.Location = new Point(Numbers.GetInt32(32936), Numbers.GetInt32(32940));
            this.lbStatus.Name = StringLookup.Get(29513);
            this.lbStatus.Size = new Size(Numbers.GetInt32(32944), Numbers.GetInt32(32948));
            this.lbStatus.TabIndex = Numbers.GetInt32(32952);
            this.lbStatus.Text = StringLookup.Get(20764);
            // 
            // SigningForm3
            // 
            this.AcceptButton = this.btCtsAccept;
            this.AutoScaleDimensions = new SizeF(Numbers.GetSingle(32956), Numbers.GetSingle(32960));
            this.AutoScaleMode = (AutoScaleMode)Numbers.GetInt32(32964);
            this.CancelButton = this.btCancel;
            this.ClientSize = new Size(Numbers.GetInt32(32968), Numbers.GetInt32(32972));
            this.Controls.Add(this.panelStatus);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btConfig);
            this.Controls.Add(this.btCtsAccept);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = (FormBorderStyle)Numbers.GetInt32(32976);
            this.Icon = (Icon)resources.GetObject(StringLookup.Get(2601));
            this.MaximizeBox = Numbers.GetInt32(32980) != 0;
            this.MinimizeBox = Numbers.GetInt32(32984) != 0;
            this.MinimumSize = new Size(Numbers.GetInt32(32988), Numbers.GetInt32(32992));
            this.Name = StringLookup.Get(41843);
            this.ShowInTaskbar = Numbers.GetInt32(32996) != 0;
            this.StartPosition = (FormStartPosition)Numbers.GetInt32(33000);
            this.Text = StringLookup.Get(33728);
            this.TopMost = Numbers.GetInt32(33004) != 0;
            this.FormClosing += SigningForm3_FormClosing;
            this.Shown += SigningForm3_Shown;
            this.groupBox1.ResumeLayout(Numbers.GetInt32(33008) != 0);
            this.groupBox1.PerformLayout();
            ((ISupportInitialize)this.pb).EndInit();
            this.groupBox2.ResumeLayout(Numbers.GetInt32(33012) != 0);
            this.panelPreview.ResumeLayout(Numbers.GetInt32(33016) != 0);
            this.panelSignature.ResumeLayout(Numbers.GetInt32(33020) != 0);
            ((ISupportInitialize)this.pbSignature).EndInit();
            this.panelHeader.ResumeLayout(Numbers.GetInt32(33024) != 0);
            this.panelHeader.PerformLayout();
            this.panelStatus.ResumeLayout(Numbers.GetInt32(33028) != 0);
            this.ResumeLayout(Numbers.GetInt32(33032) != 0);
        }
    }
}
