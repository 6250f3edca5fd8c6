/*
 * A Windows Forms dialog that signs one PDF with a certificate from the current user's store and
 * uploads the result. When the form is shown, FormLoad either checks a local file or downloads one
 * on bwSign. It then lists certificates, and selecting the first one starts a check on
 * bwCheckCert. If exactly one certificate is listed, the finished check presses Sign itself.
 * Signing writes page 1 into a new temp file, then bwSign is reused to upload that file and parse
 * the JSON reply. _TempFiles chains the working files, _TempFiles2 lists the files deleted on
 * close, and outcomes are stored in _Result for SignResult.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using System.Windows.Forms;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Services;
using iText.Signatures;

using ObsaNor.Crypto;

using System.Threading;



namespace PdfSigning
{
    /// <summary>
    /// A caller that shows this form with ShowDialog reads SignResult afterwards. It is null only
    /// if no path recorded an outcome, for example when the window is closed before any check or
    /// signing.
    /// </summary>
    internal class SigningForm5 : Form
    {
        /// <summary>
        /// bwCheckCert runs only the certificate check. bwSign serves both the download and the
        /// upload, so each use attaches its own handlers before running and detaches them on
        /// completion.
        /// </summary>
        private BackgroundWorker bwCheckCert;
        private BackgroundWorker bwSign;
        private const string TimestampFormat = "yyyy-MM-ddTHH:mm:sszzz";
        private CryptoConfig _CryptoConfig;
        /// <summary>
        /// This is set only by bwCheckCert_ProgressChanged, and btnSignPdf_Click refuses to sign
        /// while it is false.
        /// </summary>
        private bool _IsCertValid;
        /// <summary>
        /// This is the certificate chosen in cbCert. bwCheckCert_DoWork reads it on the worker
        /// thread, and the progress handler reads its expiry date.
        /// </summary>
        private CertInfo _CertInfo;
        /// <summary>
        /// When true, FormLoad downloads the file through SyncLoad. When false, _SessionId is
        /// treated as a local file path.
        /// </summary>
        private bool sign;
        /// <summary>
        /// This value is passed as the first argument to both upload calls in bwSign_DoWork.
        /// </summary>
        private string _PIN;
        /// <summary>
        /// When non-empty, this is parsed into cookies for the download. It is also the last
        /// argument of PostMultipartFile when _FileServer is empty.
        /// </summary>
        private string _ArrHashAddress;
        /// <summary>
        /// A non-empty value selects the token-based download and upload calls instead of the
        /// cookie-based ones.
        /// </summary>
        private string _FileServer;
        private string _FilePath;
        /// <summary>
        /// An ordered chain of working files in which the last entry is the input for the next
        /// step. The source file comes first, and each signing attempt appends its output.
        /// </summary>
        private List<string> _TempFiles;
        /// <summary>
        /// These files are deleted in SignForm_FormClosing. The local source file added in FormLoad
        /// is never placed here, so it is left on disk.
        /// </summary>
        private List<string> _TempFiles2;
        /// <summary>
        /// The outcome handed to the caller. Later failures overwrite it, but btnCancel_Click only
        /// fills it in when it is still null.
        /// </summary>
        private FileSignResult _Result;

        /// <summary>
        /// Extra form fields copied into the upload request. A null value adds no fields.
        /// </summary>
        private List<KeyValue> _Params;
        private string _SessionId;
        /// <summary>
        /// The name shown in the window title, taken from the download reply or from the last path
        /// segment of _SessionId.
        /// </summary>
        private string fileName;

        private IContainer components;
        private GroupBox grpCert;
        private ComboBox cbCert;
        private Button btnSignPdf;
        private Button btnCancel;
        private PictureBox picCertStatus;
        private GroupBox grpSignature;
        private Label lblTime;
        private ToolTip toolTip;
        private Panel pnlSignature;
        private Button btnSettings;
        private Panel pnlHeader;
        private Label lblFile;
        private Panel pnlSignatureOuter;
        private TextBox txtFilePath;
        private StatusStrip statusStrip;
        private ToolStripProgressBar pbLoad;
        private ToolStripStatusLabel lblStatus;
        private GroupBox grpSigner;
        private TextBox txtPIN;
        private Label lblChuyDen;

        /// <summary>
        /// The constructor only stores arguments and configures the workers; all file work waits
        /// for the Shown event. Both workers are created before InitializeComponent because the
        /// designer code does not create them.
        /// </summary>
        public SigningForm5(string sessionId, string pin, string filePath, string arrHashAddress = "", string fileServer = "", List<KeyValue> Params = null, bool sign = true)
        {
            bwCheckCert = new BackgroundWorker();
            bwSign = new BackgroundWorker();
            _TempFiles = new List<string>();
            _TempFiles2 = new List<string>();

            SetStyle(ControlStyles.DoubleBuffer, true);
            InitializeComponent();
            _CryptoConfig = new CryptoConfig();
            // This is called for every new form, before any download or upload runs through
            // UploadClient.
            UploadClient.EnableCertificateValidation();

            bwCheckCert.WorkerReportsProgress = true;
            bwCheckCert.WorkerSupportsCancellation = true;
            bwSign.WorkerReportsProgress = true;
            bwSign.WorkerSupportsCancellation = true;
            _FilePath = filePath;
            _PIN = pin;
            _ArrHashAddress = arrHashAddress;
            _FileServer = fileServer;
            _SessionId = sessionId;
            _Params = Params;
            this.sign = sign;
            // txtPIN is filled with the filePath argument. Its text becomes the signer line of the
            // preview, the signature reason and the description, and setting it here fires
            // txtPIN_TextChanged.
            txtPIN.Text = filePath;

            toolTip.SetToolTip(txtFilePath, sessionId);
            toolTip.ToolTipIcon = ToolTipIcon.Info;

            // The header box and its tooltip show sessionId, the same value used as the file path
            // or download source.
            txtFilePath.Text = sessionId;

            toolTip.SetToolTip(picCertStatus, "Thông tin chứng thư số");
            toolTip.ToolTipIcon = ToolTipIcon.Info;


        }

        /// <summary>
        /// Holds the value of _Result at the moment it is read. During an upload, the success
        /// result is written from the worker thread.
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                return _Result;
            }
        }

        /// <summary>
        /// This runs from SignForm_Shown. Each failure records a result, shows a message, logs the
        /// error and closes the form. The inner catch handles local-file errors with its own
        /// message ids, and the outer catch covers anything else, including a failure to start
        /// SyncLoad.
        /// </summary>
        protected void FormLoad()
        {
            try
            {
                if (!sign)
                {
                    try
                    {
                        // The local file goes first in _TempFiles, so btnSignPdf_Click signs it
                        // directly without copying it.
                        _TempFiles.Add(_SessionId);
                        //title the form with file name
                        fileName = Path.GetFileName(_SessionId);
                        Text = String.Format("{0} - [{1}]", SupportHelpers.SettingTwo, fileName);

                        //check if the file is a pdf?
                        if (!VGCACrypto.PdfSigner.IsPDF(_SessionId))
                        {
                            //not a PDF it cannot be signed
                            throw new Exception("File cần ký phải là file có định dạng PDF.");
                        }

                        //Enumerate Cert into ComboBox
                        EnumCerts();

                        //select the frist cert
                        cbCert.SelectedIndex = cbCert.Items.Count > 0 ? 0 : -1;
                    }
                    catch (Exception ex)
                    {
                        _Result = new FileSignResult()
                        {
                            FileName = _SessionId,
                            FileServer = "",
                            Message = StringLookup.Get(19998),
                            Status = false

                        };
                        MessageBox.Show(StringLookup.Get(19998), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        SupportHelpers.LogException(new Exception(StringLookup.Get(20132), ex), true);
                        Close();
                        return;
                    }
                }
                else
                {
                    // The download path returns at once. Listing certificates happens later in
                    // bwLoad_RunWorkerCompleted, on the UI thread.
                    SyncLoad();
                }
            }
            catch (Exception ex)
            {
                //always an error
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(20282),
                    Status = false

                };
                MessageBox.Show(StringLookup.Get(20282), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(20416), ex), true);
                Close();
            }
        }

        /// <summary>
        /// This blocks the UI thread, sleeping 2 seconds at a time while a cancellation is pending
        /// on bwSign. It then attaches the load handlers, so that only bwLoad_DoWork runs on this
        /// start.
        /// </summary>
        protected void SyncLoad()
        {
            this.Cursor = Cursors.WaitCursor;
            if (bwSign.IsBusy)
            {
                bwSign.CancelAsync();
            }
            while (bwSign.CancellationPending)
            {
                System.Threading.Thread.Sleep(2000);
            }
            lblStatus.Text = "Đang tải. Chờ trong giây lát...";
            bwSign.DoWork += new DoWorkEventHandler(bwLoad_DoWork);
            bwSign.ProgressChanged += new ProgressChangedEventHandler(bwLoad_ProgressChanged);
            bwSign.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwLoad_RunWorkerCompleted);
            bwSign.RunWorkerAsync();
        }


        /// <summary>
        /// This runs on the worker thread. Failures are caught and returned through e.Result
        /// instead of being thrown, so the completion handler finds them before it looks at
        /// e.Error.
        /// </summary>
        private void bwLoad_DoWork(object sender, DoWorkEventArgs e)
        {

            try
            {
                bwSign.ReportProgress(0);

                CookieCollection cookies = new CookieCollection();
                // Without an _ArrHashAddress value, the cookie collection stays empty.
                if (!string.IsNullOrEmpty(_ArrHashAddress))
                {
                    CookieParser.TryParseCookies(_ArrHashAddress, out cookies);
                }

                // GetTempFileName creates an empty file on disk, so it is registered for deletion
                // before the download, which also covers a download that fails.
                string tempFile = Path.GetTempFileName();
                _TempFiles2.Add(tempFile);

                // tải file về
                string downloadedName = null;
                if (!string.IsNullOrEmpty(_FileServer))
                {
                    downloadedName = UploadClient.DownloadWithToken(_SessionId, tempFile, _FileServer);
                }
                else
                {
                    downloadedName = UploadClient.DownloadToFile(_SessionId, tempFile, cookies, "");
                }

                // Example: when no name is returned for "docs/contract.pdf", the title uses
                // "contract.pdf".
                if (string.IsNullOrEmpty(downloadedName))
                {
                    fileName = Path.GetFileName(_SessionId);
                }
                else
                {
                    fileName = downloadedName;
                }

                // The file is added to _TempFiles only after a successful download, which makes it
                // _TempFiles[0] for the PDF check and the input for signing.
                _TempFiles.Add(tempFile);
                e.Result = null;
                bwSign.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // A progress value of -1 steps the bar but leaves the status text unchanged in
                // bwLoad_ProgressChanged.
                bwSign.ReportProgress(-1, ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Every report advances the bar by one step. Only values from 0 to 100 update the status
        /// text, so the -1 error report moves the bar without changing the text.
        /// </summary>
        private void bwLoad_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbLoad.PerformStep();

            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                lblStatus.Text = "Đang tải file về...";

            }
        }

        /// <summary>
        /// The load handlers are detached first so that a later SyncSign start on the same bwSign
        /// does not run the download again. The outcome is then checked in order: error stored in
        /// e.Result, cancellation, unhandled error, and finally success.
        /// </summary>
        private void bwLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            pbLoad.Value = pbLoad.Maximum;
            bwSign.DoWork -= new DoWorkEventHandler(bwLoad_DoWork);
            bwSign.ProgressChanged -= new ProgressChangedEventHandler(bwLoad_ProgressChanged);
            bwSign.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwLoad_RunWorkerCompleted);
            lblStatus.Text = "Đã tải xong. Đang chuẩn bị quá trình ký.";

            //In case of any error
            if (e.Result != null)
            {
                try
                {
                    Exception ex = e.Result as Exception;
                    SupportHelpers.LogException(new Exception("Lỗi tải File cần ký!", ex), true);
                    _Result = new FileSignResult()
                    {
                        FileName = _SessionId,
                        FileServer = "",
                        Message = StringLookup.Get(20872),
                        Status = false

                    };

                    DialogResult result = MessageBox.Show(StringLookup.Get(20872), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                    _Result = new FileSignResult()
                    {
                        FileName = _SessionId,
                        FileServer = "",
                        Message = StringLookup.Get(21040),
                        Status = false

                    };

                    DialogResult result = MessageBox.Show(StringLookup.Get(21040), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);

                }
                finally
                {
                    Close();
                }
                return;
            }

            //in case of cancellation
            if (e.Cancelled)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(21208),
                    Status = false

                };

                lblStatus.Text = StringLookup.Get(21208);

                DialogResult result = MessageBox.Show(StringLookup.Get(21208), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.DialogResult = DialogResult.Abort;
                return;
            }

            //in case of any unknow error
            if (e.Error != null)

            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(21257),
                    Status = false

                };

                lblStatus.Text = StringLookup.Get(21425);


                DialogResult result = MessageBox.Show(StringLookup.Get(21257), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);

                SupportHelpers.LogException(new Exception(StringLookup.Get(21593), e.Error), true);
                this.DialogResult = DialogResult.Cancel;
                return;
            }

            try
            {
                // The downloaded copy is _TempFiles[0]. If it is not a PDF, the catch below
                // records a failure and closes the form.
                if (!VGCACrypto.PdfSigner.IsPDF(_TempFiles[0]))
                {
                    throw new Exception("File cần ký phải là file có định dạng PDF.");
                }



                Text = String.Format("{0} - [{1}]", SupportHelpers.SettingTwo, fileName);
                //
                EnumCerts();

                // As in FormLoad, selecting the first certificate triggers the validity check.
                cbCert.SelectedIndex = cbCert.Items.Count > 0 ? 0 : -1;
            }
            catch (Exception ex)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(21811),
                    Status = false

                };
                DialogResult result = MessageBox.Show(StringLookup.Get(22031), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);

                SupportHelpers.LogException(new Exception(StringLookup.Get(34653), ex), true);
                Close();
            }
        }

        /// <summary>
        /// This follows the same wait-and-wire pattern as SyncLoad, but with the upload handlers.
        /// The progress bar is reset and the Sign button disabled until bwSign_RunWorkerCompleted
        /// enables it again.
        /// </summary>
        protected void SyncSign()
        {
            this.Cursor = Cursors.WaitCursor;
            if (bwSign.IsBusy)
            {
                bwSign.CancelAsync();
            }
            while (bwSign.CancellationPending)
            {
                System.Threading.Thread.Sleep(2000);
            }

            lblStatus.Text = StringLookup.Get(22565);
            pbLoad.Value = pbLoad.Minimum;
            btnSignPdf.Enabled = false;
            bwSign.DoWork += new DoWorkEventHandler(bwSign_DoWork);
            bwSign.ProgressChanged += new ProgressChangedEventHandler(bwSign_ProgressChanged);
            bwSign.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwSign_RunWorkerCompleted);
            bwSign.RunWorkerAsync();
        }

        /// <summary>
        /// bwSign_DoWork has already stored a success result. This handler replaces it only on
        /// failure, and it closes the form by setting DialogResult or calling Close.
        /// </summary>
        private void bwSign_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnSignPdf.Enabled = true;
            pbLoad.Value = pbLoad.Maximum;
            bwSign.DoWork -= new DoWorkEventHandler(bwSign_DoWork);
            bwSign.ProgressChanged -= new ProgressChangedEventHandler(bwSign_ProgressChanged);
            bwSign.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwSign_RunWorkerCompleted);

            // A non-null e.Result is the exception stored by bwSign_DoWork. The server's own
            // message goes only to the log, and the caller receives the looked-up message.
            if (e.Result != null)
            {
                try
                {
                    //in case of an error
                    Exception ex = e.Result as Exception;
                    _Result = new FileSignResult()
                    {
                        FileName = _SessionId,
                        FileServer = "",
                        Message = StringLookup.Get(22686),
                        Status = false
                    };

                    DialogResult result = MessageBox.Show(StringLookup.Get(22868), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SupportHelpers.LogException(new Exception(StringLookup.Get(23050), ex), true);
                }
                catch (Exception ex)
                {
                    _Result = new FileSignResult()
                    {
                        FileName = _SessionId,
                        FileServer = "",
                        Message = StringLookup.Get(23111),
                        Status = false
                    };

                    DialogResult result = MessageBox.Show(StringLookup.Get(23293), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SupportHelpers.LogException(new Exception(StringLookup.Get(23475), ex), true);
                }

                Close();
                return;
            }

            // On cancellation the result is marked as failed and DialogResult is set to Abort,
            // without calling Close.
            if (e.Cancelled)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(23530),
                    Status = false
                };
                lblStatus.Text = StringLookup.Get(23530);

                DialogResult result = MessageBox.Show(StringLookup.Get(23530), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(23690)), true);
                DialogResult = DialogResult.Abort;
                return;
            }

            // This is reached only when an exception escapes bwSign_DoWork's catch, for example
            // one thrown inside that catch while it logs.
            if (e.Error != null)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(23757),
                    Status = false
                };
                lblStatus.Text = StringLookup.Get(23951);

                DialogResult result = MessageBox.Show(StringLookup.Get(23951), SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(StringLookup.Get(24145), e.Error), true);

                DialogResult = DialogResult.Cancel;
                return;
            }

            // Success is the only path that sets DialogResult to OK. That value, together with the
            // success result written by the worker, is what the caller sees.
            DialogResult = DialogResult.OK;
        }

        private void bwSign_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbLoad.PerformStep();
        }

        /// <summary>
        /// This uploads the last entry of _TempFiles, which is the signed output btnSignPdf_Click
        /// just appended, and turns the JSON reply into a result. Any failure, including a reply
        /// whose Status is false, is returned through e.Result.
        /// </summary>
        private void bwSign_DoWork(object sender, DoWorkEventArgs e)
        {
            string response = null;
            try
            {
                bwSign.ReportProgress(0);
                NameValueCollection reqparm = new NameValueCollection();
                UploadResult c;
                // NameValueCollection.Add keeps duplicate keys by appending the extra values under
                // the same key.
                if (_Params != null)
                {
                    foreach (KeyValue item in _Params)
                    {
                        reqparm.Add(item.Key, item.Value);
                    }
                }

                // The choice of upload call mirrors the download: a token call with _FileServer
                // when it is set, otherwise the cookie or address call with _ArrHashAddress.
                if (!string.IsNullOrEmpty(_FileServer))
                {
                    response = UploadClient.PostMultipartFileWithToken(_PIN, _TempFiles[_TempFiles.Count - 1], _SessionId, StringLookup.Get(24204), StringLookup.Get(24225), reqparm, _FileServer);
                }
                else
                {
                    response = UploadClient.PostMultipartFile(_PIN, _TempFiles[_TempFiles.Count - 1], _SessionId, StringLookup.Get(24204), StringLookup.Get(24225), reqparm, _ArrHashAddress);
                }

                c = JsonConvert.DeserializeObject<UploadResult>(response);

                // Only a true Status counts as success. The FileServer value from the reply is
                // passed on to the caller through the result.
                if (c.Status)
                {
                    _Result = new FileSignResult()
                    {
                        Status = true,
                        Message = "",
                        FileName = _SessionId,
                        FileServer = c.FileServer
                    };
                    e.Result = null;
                    bwSign.ReportProgress(100);

                }
                else
                {
                    // The server's Message becomes the exception text. The catch below then logs
                    // the raw response text, not this exception.
                    throw new Exception(c.Message);
                }
            }
            catch (Exception ex)
            {
                bwSign.ReportProgress(-1, ex);
                e.Result = ex;
                SupportHelpers.LogException(new Exception(response), false);
            }
        }

        /// <summary>
        /// This runs on the worker thread and reports every outcome through ReportProgress with
        /// percentage 0 and a state object. The state is null when the certificate is valid, a
        /// string when it is valid with a note, and an exception when it is invalid. Cancellation
        /// is checked only once, before the check starts.
        /// </summary>
        private void bwCheckCert_DoWork(object sender, DoWorkEventArgs e)
        {
            if (bwCheckCert.CancellationPending)
            {
                e.Cancel = true;
                bwCheckCert.ReportProgress(0, "Đang thoát khỏi chương trình?");
                return;
            }
            try
            {
                // When no certificate is selected, this exception is reported as invalid, in the
                // same way as a failed check.
                if (_CertInfo == null)
                {
                    throw new Exception("Chưa chọn chứng thư số");
                }
                // The .NET certificate is reparsed from its raw DER bytes into a BouncyCastle
                // certificate and checked at the current time. Online, OCSP and extra CRL settings
                // are taken from _CryptoConfig as it was when the check started.
                int result = new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(_CertInfo.X509.RawData), DateTime.Now, Numbers.GetInt(19092) != 0, Numbers.GetInt(19096) != 0)
                {
                    OnlineCheckingAllowed = _CryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = _CryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = _CryptoConfig.AdditionalCrls
                }.Verify();
                // The verify code is shifted by a looked-up base before the switch. Example: a
                // code equal to that base plus 6 passes with a message, while offsets 0 to 5 and 7
                // to 10 throw, and any other offset passes silently.
                switch (result - Numbers.GetInt(19100))
                {
                    case 7:
                        throw new Exception(StringLookup.Get(9504));
                    case 0:
                        throw new Exception(StringLookup.Get(9557));
                    case 1:
                        throw new Exception(StringLookup.Get(9620));
                    case 5:
                        throw new Exception(StringLookup.Get(9679));
                    case 8:
                        throw new Exception(StringLookup.Get(9756));
                    case 2:
                        throw new Exception(StringLookup.Get(9815));
                    case 9:
                        throw new Exception(StringLookup.Get(9882));
                    case 4:
                        throw new Exception(StringLookup.Get(9957));
                    case 10:
                        throw new Exception(StringLookup.Get(10091));
                    case 3:
                        throw new Exception(StringLookup.Get(10162));
                    case 6:
                        bwCheckCert.ReportProgress(0, StringLookup.Get(10215));
                        return;
                    default:
                        bwCheckCert.ReportProgress(0);
                        return;
                }
            }
            catch (Exception ex)
            {
                // Both thrown check failures and unexpected errors arrive here as exceptions, so
                // the worker itself never ends with e.Error set.
                bwCheckCert.ReportProgress(0, ex);
            }
        }

        /// <summary>
        /// The handler branches on the state object. Null and string states mark the certificate
        /// valid and enable signing, while an exception marks it invalid. Reports with any
        /// percentage other than 0 are ignored.
        /// </summary>
        private void bwCheckCert_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //Thông điệp là chứa kết quả kiểm tra chứng thư số
            if (e.ProgressPercentage == 0)
            {
                lblChuyDen.Text = "";//error
                lblChuyDen.BackColor = Color.White;
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(picCertStatus, StringLookup.Get(30083));
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    btnSignPdf.Enabled = true;
                    lblStatus.Text = "Hợp lệ";
                    picCertStatus.Image = ObsaNor.Properties.Resources.ok16;
                    btnSignPdf.Enabled = true;
                    _IsCertValid = true;
                    // Example: with NotAfter 12 days from now, 12 is at most 30, so the yellow
                    // label shows the date as dd/MM/yyyy. A certificate that has already expired
                    // gives a negative value and also shows the warning.
                    if ((_CertInfo.X509.NotAfter - DateTime.Now).TotalDays <= 30)//someting to warning
                    {
                        string ExpireDateWarning = String.Format("Chứng thư số sẽ hết hạn vào ngày - {0}", _CertInfo.X509.NotAfter.ToString("dd/MM/yyyy"));
                        lblChuyDen.Text = ExpireDateWarning;
                        lblChuyDen.BackColor = Color.Yellow;
                    }
                    return;
                }

                if (e.UserState is string)
                {
                    toolTip.SetToolTip(picCertStatus, (string)e.UserState);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    btnSignPdf.Enabled = true;
                    lblStatus.Text = (string)e.UserState;
                    picCertStatus.Image = ObsaNor.Properties.Resources.ok16;
                    btnSignPdf.Enabled = true;
                    _IsCertValid = true;
                    return;
                }
                // The Sign button is re-enabled here, but with _IsCertValid false a click only
                // records a failed result.
                if (e.UserState is Exception)
                {
                    Exception ex = e.UserState as Exception;
                    toolTip.SetToolTip(picCertStatus, ex.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    btnSignPdf.Enabled = true;
                    lblStatus.Text = StringLookup.Get(30131) + ex.Message;
                    picCertStatus.Image = ObsaNor.Properties.Resources.alert2;
                    _IsCertValid = false;
                }
            }
        }

        /// <summary>
        /// The handlers are detached so the next CheckCert can attach them again without doubling.
        /// With exactly one certificate in the list, signing starts automatically, and
        /// btnSignPdf_Click then decides from _IsCertValid. bwCheckCert no longer reports busy at
        /// this point, so that click's busy guard lets it through.
        /// </summary>
        private void bwCheckCert_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            cbCert.Enabled = true;
            bwCheckCert.DoWork -= new DoWorkEventHandler(bwCheckCert_DoWork);
            bwCheckCert.ProgressChanged -= new ProgressChangedEventHandler(bwCheckCert_ProgressChanged);
            bwCheckCert.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bwCheckCert_RunWorkerCompleted);
            if (cbCert.Items.Count == 1)
            {
                btnSignPdf_Click(null, null);
            }
        }

        /// <summary>
        /// If a check is already running, this returns without queuing another, so a selection made
        /// during a check is not checked again until the next change. Both the button and the combo
        /// stay disabled until the check reports and completes.
        /// </summary>
        private void CheckCert()
        {
            if (bwCheckCert.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            bwCheckCert.DoWork += new DoWorkEventHandler(bwCheckCert_DoWork);
            bwCheckCert.ProgressChanged += new ProgressChangedEventHandler(bwCheckCert_ProgressChanged);
            bwCheckCert.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwCheckCert_RunWorkerCompleted);
            bwCheckCert.RunWorkerAsync();
            picCertStatus.Image = ObsaNor.Properties.Resources.loading2;
            btnSignPdf.Enabled = false;
            cbCert.Enabled = false;
        }

        /// <summary>
        /// Lists certificates from the current user's personal store, opened read-only. A
        /// certificate is kept only when its key usages share at least one bit with the looked-up
        /// mask. A certificate that cannot be wrapped is logged and skipped without stopping the
        /// loop. Clearing the list first lets repeated calls from cbCert_DropDown refresh it
        /// without duplicates.
        /// </summary>
        private void EnumCerts()
        {
            cbCert.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            foreach (X509Certificate2 certificate in store.Certificates)
            {
                try
                {
                    CertInfo certInfo = new CertInfo(certificate);
                    if (((int)certInfo.KeyUsages & Numbers.GetInt(19200)) != 0)
                    {
                        cbCert.Items.Add(certInfo);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, false);
                }
            }
            store.Close();
        }

        /// <summary>
        /// The preview uses txtPIN's current text and the current time, and is refreshed only when
        /// that text changes.
        /// </summary>
        private void UpdateSignaturePreview()
        {
            lblTime.Text = String.Format(StringLookup.Get(35863), txtPIN.Text, DateTime.Now.ToString(StringLookup.Get(35148)));
        }

        /// <summary>
        /// An empty selection is ignored. Otherwise the selected certificate replaces _CertInfo
        /// before a check starts, because the worker reads the field.
        /// </summary>
        private void cbCert_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbCert.SelectedItem == null)
            {
                return;
            }
            _CertInfo = cbCert.SelectedItem as CertInfo;
            picCertStatus.Image = ObsaNor.Properties.Resources.loading2;
            CheckCert();
        }

        /// <summary>
        /// When the combo text becomes empty, the certificate is forgotten and the alert icon
        /// shown. _IsCertValid is left unchanged.
        /// </summary>
        private void cbCert_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(cbCert.Text))
            {
                _CertInfo = null;
                picCertStatus.Image = ObsaNor.Properties.Resources.alert2;
                toolTip.SetToolTip(picCertStatus, "Thông tin chứng thư số");
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                lblStatus.Text = "Thông tin chứng thư số";
            }
        }

        /// <summary>
        /// TopMost is on only while FormLoad runs, which includes the synchronous local checks and
        /// the start of a download. Afterwards other windows can cover the form again.
        /// </summary>
        private void SignForm_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            FormLoad();
            TopMost = false;
        }

        /// <summary>
        /// The guards run in order: a check in progress, an upload in progress, an empty list, no
        /// selection, and an invalid certificate. Only the last guard records a failed result.
        /// Signing then runs on the UI thread and hands off to SyncSign for the upload.
        /// </summary>
        private void btnSignPdf_Click(object sender, EventArgs e)
        {
            if (bwCheckCert.IsBusy)
            {
                lblStatus.Text = StringLookup.Get(30175);
                return;
            }
            if (bwSign.IsBusy)
            {
                lblStatus.Text = StringLookup.Get(35193);
                return;
            }
            if (cbCert.Items.Count <= 0)
            {
                lblStatus.Text = StringLookup.Get(30273);
                return;
            }
            if (cbCert.SelectedItem == null)
            {
                lblStatus.Text = StringLookup.Get(30342);
                return;
            }
            if (!_IsCertValid)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(32497),
                    Status = false
                };
                lblStatus.Text = StringLookup.Get(30447);
                return;
            }

            btnSignPdf.Enabled = false;
            // The input is the newest file in the chain: the source file, or the downloaded copy.
            string inputFile = _TempFiles[_TempFiles.Count - 1];
            string outputFile = Path.GetTempFileName();
            _TempFiles.Add(outputFile);
            _TempFiles2.Add(outputFile);
            // The spare temp file is created only so that it is deleted on close; nothing is
            // written to it here.
            string spareFile = Path.GetTempFileName();
            _TempFiles2.Add(spareFile);
            try
            {
                this.Cursor = Cursors.WaitCursor;
                lblStatus.Text = StringLookup.Get(35232);
                if (!_IsCertValid)
                {
                    throw new Exception(StringLookup.Get(35277));
                }

                string signerLine = StringLookup.Get(27677) + txtPIN.Text.Trim();
                string timeLine = StringLookup.Get(14515) + DateTime.Now.ToString(StringLookup.Get(35148));

                float width;
                // The longer line by character count is measured at a looked-up font size.
                // Example: a 30-character signer line and a 25-character time line measure the
                // signer line.
                if (timeLine.Length > signerLine.Length)
                {
                    width = PdfTextFinder.GetTextWidth(Numbers.GetFloat(19244), timeLine);
                }
                else
                {
                    width = PdfTextFinder.GetTextWidth(Numbers.GetFloat(19248), signerLine);
                }
                // The box height is the measured line height times a looked-up factor.
                float height = PdfTextFinder.GetLineHeight(Numbers.GetFloat(19252), timeLine) * Numbers.GetFloat(19256);

                // The signer writes from inputFile into outputFile with the selected certificate.
                // Only the size of page 1 is read, because the signature box is placed on page 1.
                VGCACrypto.PdfSigner pdfsigner = new VGCACrypto.PdfSigner(inputFile, outputFile, _CertInfo.X509);
                iText.Kernel.Geom.Rectangle pageSize = pdfsigner.GetPageSize(1);
                pdfsigner.Reason = string.Format("Ký bởi [{0}] với chứng thư số [{1}]", txtPIN.Text.Trim(), _CertInfo.CommonName);
                pdfsigner.Location = _CertInfo.Location;
                pdfsigner.Contact = SupportHelpers.SettingFour;
                pdfsigner.RenderingMode = PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                pdfsigner.SignatureDescription = String.Format(StringLookup.Get(32073), signerLine, timeLine);
                pdfsigner.DescriptionFontSize = 7;
                pdfsigner.RSAPSSMode = _CryptoConfig.IsPss;

                // A timestamp client is created only when the configuration enables it; otherwise
                // null is passed to Sign.
                TSAClientBouncyCastle tsaClient = null;
                if (_CryptoConfig.UsedTsa)
                {
                    tsaClient = new TSAClientBouncyCastle(_CryptoConfig.TsaAddress, null, null, Numbers.GetInt(19272), StringLookup.Get(3348));
                }

                if (_CryptoConfig.UsedCAdES)
                {
                    pdfsigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    pdfsigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                // PDF coordinates start at the bottom-left, so subtracting the box from the page
                // size places it near the top-right corner. Example: on a page 595 wide with a box
                // 150 wide, x is 445 minus the looked-up margin. The rounded width and height are
                // then padded by looked-up amounts.
                float x = pageSize.GetWidth() - width - Numbers.GetFloat(19292);
                float y = pageSize.GetHeight() - height - Numbers.GetFloat(19296);
                pdfsigner.Sign(1, (int)x, (int)y, (int)width + Numbers.GetInt(19304), (int)height + Numbers.GetInt(19308), tsaClient, null);

                lblStatus.Text = StringLookup.Get(31327);
                // The upload starts only after Sign returns without throwing, so a failed
                // signature never reaches the server.
                SyncSign();
            }
            catch (Exception ex)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = string.Format(StringLookup.Get(35417), ex.Message),
                    Status = false
                };
                lblStatus.Text = string.Format(StringLookup.Get(35417), ex.Message);
                // Removing the output from _TempFiles makes a retry sign the same input again. The
                // output stays in _TempFiles2 and is still deleted on close.
                _TempFiles.Remove(outputFile);
                btnSignPdf.Enabled = true;
                SupportHelpers.LogException(ex, true);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// An existing result, such as a failed check or sign, is kept so that the caller sees the
        /// real failure rather than a plain cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (_Result == null)
            {
                _Result = new FileSignResult()
                {
                    FileName = _SessionId,
                    FileServer = "",
                    Message = StringLookup.Get(8419),
                    Status = false
                };
            }
            Close();
        }

        /// <summary>
        /// Only the files in _TempFiles2 are deleted. File.Delete ignores missing files, but any
        /// other failure exits the loop and the remaining files are kept.
        /// </summary>
        private void SignForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                //delete temp file 2
                foreach (string file in _TempFiles2)
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        /// <summary>
        /// The store is re-read each time the list opens, so certificates added while the form is
        /// open appear. The current selection is cleared together with the items.
        /// </summary>
        private void cbCert_DropDown(object sender, EventArgs e)
        {
            EnumCerts();
        }

        /// <summary>
        /// The configuration is reloaded whatever the dialog returns, so later checks and signing
        /// use the new settings. The check already shown for the current certificate is not run
        /// again.
        /// </summary>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            FormConfig cfg = new FormConfig();
            DialogResult result = cfg.ShowDialog();
            _CryptoConfig = new CryptoConfig();
        }



        private void txtPIN_TextChanged(object sender, EventArgs e)
        {
            UpdateSignaturePreview();
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, and then the form
        /// itself.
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
        /// Builds the layout and wires the event handlers. AcceptButton makes Enter press Sign and
        /// CancelButton makes Escape press Cancel. TopMost starts true, and SignForm_Shown turns it
        /// off after FormLoad.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SigningForm5));
            this.grpCert = new GroupBox();
            this.lblChuyDen = new Label();
            this.picCertStatus = new PictureBox();
            this.cbCert = new ComboBox();
            this.grpSignature = new GroupBox();
            this.pnlSignatureOuter = new Panel();
            this.pnlSignature = new Panel();
            this.lblTime = new Label();
            this.btnSignPdf = new Button();
            this.btnCancel = new Button();
            this.toolTip = new ToolTip(this.components);
            this.btnSettings = new Button();
            this.pnlHeader = new Panel();
            this.txtFilePath = new TextBox();
            this.lblFile = new Label();
            this.statusStrip = new StatusStrip();
            this.pbLoad = new ToolStripProgressBar();
            this.lblStatus = new ToolStripStatusLabel();
            this.grpSigner = new GroupBox();
            this.txtPIN = new TextBox();
            this.grpCert.SuspendLayout();
            ((ISupportInitialize)this.picCertStatus).BeginInit();
            this.grpSignature.SuspendLayout();
            this.pnlSignatureOuter.SuspendLayout();
            this.pnlSignature.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.grpSigner.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpCert
            // 
            this.grpCert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpCert.Controls.Add(this.lblChuyDen);
            this.grpCert.Controls.Add(this.picCertStatus);
            this.grpCert.Controls.Add(this.cbCert);
            this.grpCert.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.grpCert.Location = new Point(12, 46);
            this.grpCert.Name = StringLookup.Get(5853);
            this.grpCert.Size = new Size(496, 80);
            this.grpCert.TabIndex = 1;
            this.grpCert.TabStop = false;
            this.grpCert.Text = StringLookup.Get(33264);
            // 
            // lblChuyDen
            // 
            this.lblChuyDen.AutoSize = true;
            this.lblChuyDen.Location = new Point(10, 55);
            this.lblChuyDen.Name = StringLookup.Get(29532);
            this.lblChuyDen.Size = new Size(0, 15);
            this.lblChuyDen.TabIndex = 2;
            // 
            // picCertStatus
            // 
            this.picCertStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picCertStatus.Image = ObsaNor.Properties.Resources.alert2;
            this.picCertStatus.Location = new Point(462, 24);
            this.picCertStatus.Name = StringLookup.Get(28878);
            this.picCertStatus.Size = new Size(24, 24);
            this.picCertStatus.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picCertStatus.TabIndex = 1;
            this.picCertStatus.TabStop = false;
            this.toolTip.SetToolTip(this.picCertStatus, StringLookup.Get(28903));
            // 
            // cbCert
            // 
            this.cbCert.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cbCert.BackColor = SystemColors.Control;
            this.cbCert.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbCert.FormattingEnabled = true;
            this.cbCert.Location = new Point(10, 24);
            this.cbCert.Name = StringLookup.Get(28952);
            this.cbCert.Size = new Size(444, 23);
            this.cbCert.TabIndex = 0;
            this.cbCert.DropDown += new EventHandler(this.cbCert_DropDown);
            this.cbCert.SelectedIndexChanged += new EventHandler(this.cbCert_SelectedIndexChanged);
            this.cbCert.TextChanged += new EventHandler(this.cbCert_TextChanged);
            // 
            // grpSignature
            // 
            this.grpSignature.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grpSignature.Controls.Add(this.pnlSignatureOuter);
            this.grpSignature.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.grpSignature.Location = new Point(12, 193);
            this.grpSignature.Name = StringLookup.Get(19382);
            this.grpSignature.Size = new Size(496, 80);
            this.grpSignature.TabIndex = 3;
            this.grpSignature.TabStop = false;
            this.grpSignature.Text = StringLookup.Get(17633);
            // 
            // pnlSignatureOuter
            // 
            this.pnlSignatureOuter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlSignatureOuter.BackColor = Color.White;
            this.pnlSignatureOuter.Controls.Add(this.pnlSignature);
            this.pnlSignatureOuter.Location = new Point(6, 20);
            this.pnlSignatureOuter.Name = StringLookup.Get(28981);
            this.pnlSignatureOuter.Size = new Size(484, 54);
            this.pnlSignatureOuter.TabIndex = 0;
            // 
            // pnlSignature
            // 
            this.pnlSignature.BackColor = SystemColors.ControlLightLight;
            this.pnlSignature.BorderStyle = BorderStyle.FixedSingle;
            this.pnlSignature.Controls.Add(this.lblTime);
            this.pnlSignature.Location = new Point(3, 3);
            this.pnlSignature.Name = StringLookup.Get(16021);
            this.pnlSignature.Size = new Size(260, 48);
            this.pnlSignature.TabIndex = 0;
            // 
            // lblTime
            // 
            this.lblTime.Font = new Font(StringLookup.Get(29017), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblTime.Location = new Point(3, 3);
            this.lblTime.Name = StringLookup.Get(17877);
            this.lblTime.Size = new Size(252, 40);
            this.lblTime.TabIndex = 0;
            this.lblTime.Text = StringLookup.Get(35977);
            this.lblTime.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnSignPdf
            // 
            this.btnSignPdf.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSignPdf.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSignPdf.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSignPdf.Location = new Point(352, 280);
            this.btnSignPdf.Name = StringLookup.Get(24518);
            this.btnSignPdf.Size = new Size(75, 28);
            this.btnSignPdf.TabIndex = 4;
            this.btnSignPdf.Text = StringLookup.Get(29331);
            this.btnSignPdf.UseVisualStyleBackColor = true;
            this.btnSignPdf.Click += new EventHandler(this.btnSignPdf_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new Point(433, 280);
            this.btnCancel.Name = StringLookup.Get(6405);
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = StringLookup.Get(5500);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // toolTip
            // 
            this.toolTip.ToolTipIcon = ToolTipIcon.Info;
            // 
            // btnSettings
            // 
            this.btnSettings.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnSettings.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnSettings.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnSettings.Location = new Point(12, 280);
            this.btnSettings.Name = StringLookup.Get(29342);
            this.btnSettings.Size = new Size(90, 28);
            this.btnSettings.TabIndex = 6;
            this.btnSettings.Text = StringLookup.Get(29361);
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new EventHandler(this.btnSettings_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = SystemColors.ActiveCaption;
            this.pnlHeader.Controls.Add(this.txtFilePath);
            this.pnlHeader.Controls.Add(this.lblFile);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.ForeColor = SystemColors.ControlLightLight;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = StringLookup.Get(29378);
            this.pnlHeader.Size = new Size(520, 40);
            this.pnlHeader.TabIndex = 0;
            // 
            // txtFilePath
            // 
            this.txtFilePath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtFilePath.BackColor = SystemColors.ActiveCaption;
            this.txtFilePath.BorderStyle = BorderStyle.None;
            this.txtFilePath.Location = new Point(90, 13);
            this.txtFilePath.Name = StringLookup.Get(35648);
            this.txtFilePath.ReadOnly = true;
            this.txtFilePath.Size = new Size(418, 13);
            this.txtFilePath.TabIndex = 1;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblFile.ForeColor = SystemColors.ActiveCaptionText;
            this.lblFile.Location = new Point(12, 12);
            this.lblFile.Name = StringLookup.Get(2507);
            this.lblFile.Size = new Size(60, 15);
            this.lblFile.TabIndex = 0;
            this.lblFile.Text = StringLookup.Get(36104);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
            this.pbLoad,
            this.lblStatus});
            this.statusStrip.Location = new Point(0, 315);
            this.statusStrip.Name = StringLookup.Get(24371);
            this.statusStrip.Size = new Size(520, 22);
            this.statusStrip.TabIndex = 7;
            this.statusStrip.Text = StringLookup.Get(24371);
            // 
            // pbLoad
            // 
            this.pbLoad.Name = StringLookup.Get(24396);
            this.pbLoad.Size = new Size(100, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = StringLookup.Get(24439);
            this.lblStatus.Size = new Size(39, 17);
            this.lblStatus.Text = StringLookup.Get(24456);
            // 
            // grpSigner
            // 
            this.grpSigner.Controls.Add(this.txtPIN);
            this.grpSigner.Location = new Point(12, 132);
            this.grpSigner.Name = StringLookup.Get(19518);
            this.grpSigner.Size = new Size(496, 55);
            this.grpSigner.TabIndex = 2;
            this.grpSigner.TabStop = false;
            this.grpSigner.Text = StringLookup.Get(36167);
            // 
            // txtPIN
            // 
            this.txtPIN.Font = new Font(StringLookup.Get(5532), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.txtPIN.Location = new Point(10, 20);
            this.txtPIN.Name = StringLookup.Get(36188);
            this.txtPIN.Size = new Size(476, 21);
            this.txtPIN.TabIndex = 0;
            this.txtPIN.Text = StringLookup.Get(36211);
            this.txtPIN.TextAlign = HorizontalAlignment.Center;
            this.txtPIN.TextChanged += new EventHandler(this.txtPIN_TextChanged);
            // 
            // SigningForm5
            // 
            this.AcceptButton = this.btnSignPdf;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(520, 337);
            this.Controls.Add(this.grpSigner);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.grpSignature);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnSignPdf);
            this.Controls.Add(this.grpCert);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(536, 376);
            this.Name = StringLookup.Get(36248);
            this.ShowInTaskbar = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringLookup.Get(33728);
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.SignForm_FormClosing);
            this.Shown += new EventHandler(this.SignForm_Shown);
            this.grpCert.ResumeLayout(false);
            this.grpCert.PerformLayout();
            ((ISupportInitialize)this.picCertStatus).EndInit();
            this.grpSignature.ResumeLayout(false);
            this.pnlSignatureOuter.ResumeLayout(false);
            this.pnlSignature.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.grpSigner.ResumeLayout(false);
            this.grpSigner.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
