/*
 * Runs a dialog that signs one PDF with a certificate from the current user's personal store and
 * then uploads the signed copy to a web service; remote files are downloaded first. When the form
 * is shown it either takes the local path or downloads the file on the mySigner worker. It then
 * checks that the file is a PDF and lists the certificates that can sign. Picking a certificate
 * runs a certificate check on myWorker and fills the signature preview, and OK signs the newest
 * entry of result into a fresh temp file before uploading it on mySigner. The two workers, the
 * result and resultAdditional lists and fileSignResult are state shared across these steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.Services;
using ObsaNor.Support.Const;

namespace PdfSigning
{
    partial class SignFileForm2 : Form
    {
        /// <summary>
        /// Outcome read by the caller after the form closes; FormClosing records a cancel result
        /// when nothing else set one, so it is filled once closing has run.
        /// </summary>
        public FileSignResult SignResult => fileSignResult;
        /// <summary>
        /// Only stores settings and prepares the UI; no file or certificate work happens until the
        /// form is shown. A non-empty apiAuthorization later takes precedence over cookies for both
        /// download and upload, and headers may be null, meaning no extra name/value pairs are
        /// sent. isRemote decides whether filePath is read as a local path or passed to the
        /// download.
        /// </summary>
        public SignFileForm2(string filePath, string uploadUrl, string serviceTitle,
            string cookies = "", string apiAuthorization = "", List<KeyValue> headers = null, bool isRemote = true)
        {
            // Double buffering with all painting in WM_PAINT reduces flicker while the status,
            // icon and preview change during background work.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            InitializeComponent();

            cryptoConfig = new CryptoConfig();
            // Called here, before either worker can start a download or upload through
            // UploadClient.
            UploadClient.EnableCertificateValidation();

            // Both workers must allow progress reports and cancellation, because ReportProgress
            // and CancelAsync are called on each and throw otherwise.
            myWorker.WorkerReportsProgress = true;
            myWorker.WorkerSupportsCancellation = true;
            mySigner.WorkerReportsProgress = true;
            mySigner.WorkerSupportsCancellation = true;

            serviceName = serviceTitle;
            baseServiceUrl = uploadUrl;
            cookieString = cookies;
            apiKey = apiAuthorization;
            this.filePath = filePath;
            this.appHeaders = headers;
            isRemoteFile = isRemote;

            // The full path goes in the tooltip because the read-only box may be too narrow to
            // show it.
            this.toolTip1.SetToolTip(txtFileName, filePath);
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            txtFileName.Text = filePath;

            // Until a certificate has been checked, the icon keeps its alert image and its tooltip
            // says a certificate is still loading.
            this.toolTip1.SetToolTip(pictureBox1, Constants.SIGNING_WITH_CERT + "\n" + Constants.LOADING + " ...");
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
        }

        /// <summary>
        /// Open the local file or download the remote one.
        /// </summary>
        private void LoadFile()
        {
            // Local files are handled synchronously here. For remote ones this only starts the
            // download, and loading continues in mySigner_DownloadCompleted. On failure the form
            // records a SIGN_FAIL result, tells the user, logs the error and closes.
            try
            {
                if (!isRemoteFile)
                {
                    try
                    {
                        // The local path itself becomes result[0], the input to the first
                        // signature; it is not added to resultAdditional, so closing does not
                        // delete the user's file.
                        result.Add(filePath);
                        fileName = Path.GetFileName(filePath);
                        this.Text = string.Format(Constants.FORM_TITLE_TEMPLATE, SupportHelpers.SettingTwo, fileName);
                        if (!PdfSigner.IsPDF(filePath))
                        {
                            throw new Exception(Constants.NOT_PDF_FILE);
                        }
                        LoadCert();
                        // Selecting index 0 fires comboCert_SelectedIndexChanged, which starts
                        // verification of the first certificate; with an empty list the index
                        // stays -1 and OK reports that no certificate exists.
                        comboCert.SelectedIndex = comboCert.Items.Count == 0 ? -1 : 0;
                    }
                    catch (Exception ex)
                    {
                        // Opening errors and non-PDF input both land here with OPEN_FILE_ERROR,
                        // and the form closes without certificates being listed.
                        fileSignResult = new FileSignResult()
                        {
                            FileName = filePath,
                            FileServer = "",
                            Message = Constants.OPEN_FILE_ERROR,
                            Status = Constants.SIGN_FAIL
                        };
                        DialogResult res = MessageBox.Show(Constants.OPEN_FILE_ERROR, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        SupportHelpers.LogException(new Exception(Constants.OPEN_FILE_ERROR_LOG, ex), true);
                        Close();
                    }
                    // Returning here keeps the local case from reaching DownloadFile.
                    return;
                }
                DownloadFile();
            }
            catch (Exception ex)
            {
                // Catches failures while starting the download; errors inside the download itself
                // arrive later in mySigner_DownloadCompleted.
                fileSignResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Constants.LOAD_FILE_ERROR,
                    Status = Constants.SIGN_FAIL
                };
                DialogResult res = MessageBox.Show(Constants.LOAD_FILE_ERROR, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(Constants.LOAD_FILE_ERROR_LOG, ex), true);
                Close();
            }
        }

        #region Upload file

        /// <summary>
        /// Download the file to sign from the service.
        /// </summary>
        private void DownloadFile()
        {
            // mySigner also does the upload, so a running job is asked to cancel first, and the
            // download handlers are attached for this run only.
            this.Cursor = Cursors.WaitCursor;
            if (mySigner.IsBusy)
            {
                mySigner.CancelAsync();
                while (mySigner.CancellationPending) System.Threading.Thread.Sleep(10);
            }
            lblStatus.Text = Constants.DOWNLOADING_FILE;

            // These handlers are removed in mySigner_DownloadCompleted, which leaves the worker
            // free for the upload handlers attached by UploadSignedFile.
            mySigner.DoWork += new DoWorkEventHandler(mySigner_DownloadWork);
            mySigner.ProgressChanged += new ProgressChangedEventHandler(mySigner_ProgressChanged);
            mySigner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mySigner_DownloadCompleted);
            // Start
            mySigner.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and touches only fields, not controls. Exceptions are caught
        /// and returned as e.Result, so the completed handler sees download failures there rather
        /// than in e.Error.
        /// </summary>
        private void mySigner_DownloadWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                new CryptoConfig();
                mySigner.ReportProgress(Constants.UPLOAD_START);
                // Without a cookie string an empty collection is sent; when apiKey is set, cookies
                // are not used at all.
                CookieCollection cookies = new CookieCollection();
                if (!string.IsNullOrEmpty(cookieString))
                {
                    CookieParser.TryParseCookieHeader(cookieString, out cookies);
                }
                string tempFile = Path.GetTempFileName();
                // Listed for deletion before the download starts, so a temp file left by a failed
                // download is still removed when the form closes; it joins result only after
                // success.
                resultAdditional.Add(tempFile);
                string downloadedName = null;
                if (!string.IsNullOrEmpty(apiKey))
                {
                    downloadedName = UploadClient.DownloadWithToken(filePath, tempFile, apiKey);
                }
                else
                {
                    downloadedName = UploadClient.DownloadToFile(filePath, tempFile, cookies, "");
                }
                // The name returned by the download is preferred; without one, the last segment of
                // filePath is used, so a path ending in docs/a.pdf gives a.pdf.
                if (string.IsNullOrEmpty(downloadedName))
                {
                    fileName = Path.GetFileName(filePath);
                }
                else
                {
                    fileName = downloadedName;
                }
                result.Add(tempFile);
                e.Result = null;
                mySigner.ReportProgress(Constants.UPLOAD_FINSIH);
            }
            catch (Exception ex)
            {
                mySigner.ReportProgress(Constants.UPLOAD_FAIL, ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Each report advances the bar by one step; only percentages from UPLOAD_START to
        /// UPLOAD_PROGRESS, inclusive, also change the label.
        /// </summary>
        private void mySigner_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBarSignature.PerformStep();
            if (e.ProgressPercentage >= Constants.UPLOAD_START && e.ProgressPercentage <= Constants.UPLOAD_PROGRESS)
            {
                lblStatus.Text = Constants.DOWNLOAD_PROGRESS;
            }
        }

        /// <summary>
        /// Runs on the UI thread. The bar is filled and the handlers detached whatever the outcome.
        /// Outcomes are checked in order: an exception stored in e.Result, then cancellation, then
        /// a worker error, and loading continues only when none applies.
        /// </summary>
        private void mySigner_DownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            progressBarSignature.Value = progressBarSignature.Maximum;

            mySigner.DoWork -= new DoWorkEventHandler(mySigner_DownloadWork);
            mySigner.ProgressChanged -= new ProgressChangedEventHandler(mySigner_ProgressChanged);
            mySigner.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(mySigner_DownloadCompleted);
            lblStatus.Text = Constants.DONE;
            if (e.Result != null)
            {
                try
                {
                    var ex = e.Result as Exception;
                    SupportHelpers.LogException(new Exception(Constants.DOWNLOAD_FAIL_MSG, ex), true);
                    fileSignResult = new FileSignResult()
                    {
                        Status = Constants.SIGN_FAIL,
                        Message = Constants.DOWNLOAD_ERROR_MSG,
                        FileName = filePath,
                        FileServer = ""
                    };
                    DialogResult res = MessageBox.Show(Constants.DOWNLOAD_ERROR_MSG, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                    fileSignResult = new FileSignResult()
                    {
                        Status = Constants.SIGN_FAIL,
                        Message = Constants.ERROR_MSG_UNKNOWN,
                        FileName = filePath,
                        FileServer = ""
                    };
                    DialogResult res = MessageBox.Show(Constants.ERROR_MSG_UNKNOWN, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Close();
                return;
            }
            // Cancellation marks the result SIGN_INVALID and sets DialogResult to Abort instead of
            // calling Close.
            if (e.Cancelled)
            {
                fileSignResult = new FileSignResult()
                {
                    Status = Constants.SIGN_INVALID,
                    Message = Constants.CANCEL_DOWNLOAD,
                    FileName = filePath,
                    FileServer = ""
                };
                this.lblStatus.Text = Constants.CANCEL_DOWNLOAD;
                DialogResult res = MessageBox.Show(Constants.CANCEL_DOWNLOAD, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DialogResult = DialogResult.Abort;
                return;
            }
            if (e.Error != null)
            {
                fileSignResult = new FileSignResult()
                {
                    Status = Constants.SIGN_INVALID,
                    Message = Constants.EXTENSION_ERROR,
                    FileName = filePath,
                    FileServer = ""
                };
                this.lblStatus.Text = Constants.EXTENSION_ERROR_STATUS;
                MessageBox.Show(Constants.EXTENSION_ERROR, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(Constants.DOWNLOAD_ERROR_LOG, e.Error), true);
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            try
            {
                // For a remote file, result stays empty until the download succeeds, so result[0]
                // here is the downloaded temp file.
                if (!PdfSigner.IsPDF(result[0]))
                {
                    throw new Exception(Constants.NOT_PDF_FILE);
                }
                // fileName now holds the name set by the download work, either from the server or
                // from the path.
                this.Text = string.Format(Constants.FORM_TITLE_TEMPLATE, SupportHelpers.SettingTwo, fileName);
                LoadCert();
                comboCert.SelectedIndex = comboCert.Items.Count == 0 ? -1 : 0;
            }
            catch (Exception ex)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Constants.INVALID_DOWNLOADED_FILE,
                    Status = Constants.SIGN_FAIL
                };
                MessageBox.Show(Constants.INVALID_DOWNLOADED_FILE_MSG, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(Constants.INVALID_DOWNLOADED_FILE_LOG, ex), true);
                Close();
            }
        }

        /// <summary>
        /// Upload the signed file to the service.
        /// </summary>
        private void UploadSignedFile()
        {
            // Called from btnOK_Click after a successful signature, for local and remote files
            // alike. It resets the bar, disables OK during the upload and attaches the upload
            // handlers to the shared mySigner; mySigner_RunWorkerCompleted removes them again.
            this.Cursor = Cursors.WaitCursor;

            if (mySigner.IsBusy)
            {
                mySigner.CancelAsync();
                while (mySigner.CancellationPending) System.Threading.Thread.Sleep(10);
            }
            lblStatus.Text = Constants.UPLOADING_FILE;

            // Progress bar
            progressBarSignature.Value = progressBarSignature.Minimum;
            btnOK.Enabled = false;

            mySigner.DoWork += new DoWorkEventHandler(mySigner_DoWork);
            mySigner.ProgressChanged += new ProgressChangedEventHandler(mySigner_ProgressChanged2);
            mySigner.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mySigner_RunWorkerCompleted);

            // Start
            mySigner.RunWorkerAsync();
        }

        /// <summary>
        /// Re-enables OK and fills the bar first. A failure stored in e.Result, including a
        /// rejection by the service, sets SIGN_FAIL and closes the form. Cancellation and worker
        /// errors set SIGN_INVALID with Abort or Cancel, and otherwise DialogResult becomes OK and
        /// the SIGN_OK result from mySigner_DoWork is kept.
        /// </summary>
        private void mySigner_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnOK.Enabled = true;
            progressBarSignature.Value = progressBarSignature.Maximum;

            // Unregister sing box
            mySigner.DoWork -= new DoWorkEventHandler(mySigner_DoWork);
            mySigner.ProgressChanged -= new ProgressChangedEventHandler(mySigner_ProgressChanged2);
            mySigner.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(mySigner_RunWorkerCompleted);
            if (e.Result != null)
            {
                try
                {
                    var ex = e.Result as Exception;
                    fileSignResult = new FileSignResult()
                    {
                        Status = Constants.SIGN_FAIL,
                        Message = Constants.UPLOAD_ERROR,
                        FileName = filePath,
                        FileServer = ""
                    };
                    DialogResult res = MessageBox.Show(Constants.ERROR_MSG, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SupportHelpers.LogException(new Exception(Constants.UPLOAD_ERROR_LOG, ex), true);
                }
                catch (Exception ex)
                {
                    fileSignResult = new FileSignResult()
                    {
                        Status = Constants.SIGN_FAIL,
                        Message = Constants.UPLOAD_ERROR_UNKNOWN,
                        FileName = filePath,
                        FileServer = ""
                    };
                    DialogResult res = MessageBox.Show(Constants.UPLOAD_ERROR_UNKNOWN_MSG, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    SupportHelpers.LogException(new Exception(Constants.UPLOAD_ERROR_UNKNOWN_LOG, ex), true);
                }
                Close();

            }
            else if (e.Cancelled)
            {
                fileSignResult = new FileSignResult()
                {
                    Status = Constants.SIGN_INVALID,
                    Message = "Người dùng hủy ký",
                    FileName = filePath,
                    FileServer = ""
                };
                this.lblStatus.Text = "Người dùng hủy ký";
                DialogResult res = MessageBox.Show("Người dùng hủy ký", SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(Constants.CANCEL_SIGN_LOG), true);
                this.DialogResult = DialogResult.Abort;
            }
            else if (e.Error != null)
            {
                fileSignResult = new FileSignResult()
                {
                    Status = Constants.SIGN_INVALID,
                    Message = "Lỗi extension. Kí không thành công!",
                    FileName = filePath,
                    FileServer = ""
                };
                this.lblStatus.Text = Constants.UPLOAD_EXTENSION_ERROR;
                DialogResult res = MessageBox.Show(Constants.UPLOAD_EXTENSION_ERROR, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Error);
                SupportHelpers.LogException(new Exception(Constants.UPLOAD_EXTENSION_ERROR_LOG, e.Error), true);
                this.DialogResult = DialogResult.Cancel;
            }

            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Upload progress only advances the bar; the status label keeps its uploading text.
        /// </summary>
        private void mySigner_ProgressChanged2(object sender, ProgressChangedEventArgs e)
        {
            progressBarSignature.PerformStep();
        }

        /// <summary>
        /// Upload the signed file.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mySigner_DoWork(object sender, DoWorkEventArgs e)
        {
            // results is declared outside the try so the catch can log the raw response; it stays
            // null if the post itself threw.
            string results = null;
            try
            {
                mySigner.ReportProgress(Constants.UPLOAD_START);
                System.Collections.Specialized.NameValueCollection c = new System.Collections.Specialized.NameValueCollection();
                // Each KeyValue becomes a form field; NameValueCollection.Add keeps repeated keys
                // by appending their values under the same name.
                if (appHeaders != null)
                {
                    foreach (KeyValue kv in appHeaders)
                    {
                        c.Add(kv.Key, kv.Value);
                    }
                }
                // The upload source is the last entry of result, which btnOK_Click has just set to
                // the signed temp file, and filePath is passed along with it. A token takes
                // precedence over the cookie string.
                if (!string.IsNullOrEmpty(apiKey))
                {
                    results = UploadClient.PostMultipartFileWithToken(baseServiceUrl,
                        result[result.Count - 1], filePath, Constants.FIELD_FILE, Constants.SIGNATURE_TYPE_NAME, c, apiKey);
                } else
                {
                    results = UploadClient.PostMultipartFile(baseServiceUrl,
                       result[result.Count - 1], filePath, Constants.FIELD_FILE, Constants.SIGNATURE_TYPE_NAME, c, cookieString);
                }
                // The response is parsed as UploadResult. A false Status becomes an exception
                // carrying the service message, so it takes the same failure path as a network
                // error.
                var ur = Newtonsoft.Json.JsonConvert.DeserializeObject<UploadResult>(results);
                if (ur.Status)
                {
                    // Set on the worker thread and read after completion by the UI thread and by
                    // the caller through SignResult.
                    fileSignResult = new FileSignResult()
                    {
                        Status = Constants.SIGN_OK,
                        Message = "",
                        FileName = filePath,
                        FileServer = ur.FileServer
                    };
                    e.Result = null;
                    mySigner.ReportProgress(Constants.UPLOAD_FINSIH);
                }
                else
                {
                    throw new Exception(ur.Message);
                }
            }
            catch (Exception ex)
            {
                mySigner.ReportProgress(Constants.UPLOAD_FAIL, ex);
                e.Result = ex;
                SupportHelpers.LogException(new Exception(results), true);
            }
        }

        #endregion

        #region Verify certificate
        /// <summary>
        /// Verify the selected certificate.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only before the check starts; once Verify runs, it finishes.
            if (myWorker.CancellationPending)
            {
                e.Cancel = true;
                myWorker.ReportProgress(Constants.VERIFY_FAIL, Constants.CANCEL_VERIFY);
                return;
            }

            try
            {
                // A missing selection is reported like any failed check.
                if (SelectedCert == null)
                {
                    throw new Exception("Chưa chọn chứng thư số");
                }
                #region Check certificate
                int ret;
                // The certificate's raw DER bytes are parsed with BouncyCastle and checked against
                // the current time. The online, OCSP and extra CRL settings come from
                // cryptoConfig, so changes made in the CA configuration dialog apply to the next
                // check.
                ret = new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(SelectedCert.X509.RawData), DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                }.Verify();

                // Each listed failure code becomes an exception with its own message and is
                // reported as VERIFY_FAIL by the catch below. CHECK_CERT_ERROR_UNKNOWN passes with
                // a warning string, and any other code passes with no user state.
                switch (ret)
                {
                    case Constants.CHECK_CERT_ERROR_KEYUASGE:
                        throw new Exception(Constants.VERIFY_FAIL_ERROR_KEYUASGE);

                    case Constants.CHECK_CERT_ERROR_DATE:
                        throw new Exception(Constants.VERIFY_FAIL_ERROR_DATE);

                    case Constants.CHECK_CERT_ERROR_REVOKED:
                        throw new Exception(Constants.VERIFY_FAIL_CERE_REVOKED);

                    case Constants.CHECK_CERT_ERROR_UNTRUSTED:
                        throw new Exception(Constants.VERIFY_FAIL_CERT_CHAIN);

                    case Constants.CHECK_CERT_ERROR_EXPIRED:
                        throw new Exception(Constants.CERT_EXPIRED);

                    case Constants.CHECK_CERT_ERROR_INVALID_TOKEN:
                        throw new Exception(Constants.INVALID_TOKEN);

                    case Constants.CHECK_CERT_ERROR_INVALID_TOKEN_VALUE:
                        throw new Exception(Constants.INVALID_TOKEN_VALUE);

                    case Constants.CHECK_CERT_ERROR_INVALID_TOKEN_EXPIRED:
                        throw new Exception(Constants.INVALID_TOKEN_EXPIRED);

                    case Constants.CHECK_CERT_ERROR_INVALID_TOKEN_ALGORITHM:
                        throw new Exception(Constants.INVALID_TOKEN_ALGORITHM);

                    case Constants.CHECK_CERT_ERROR_INVALID_TOKEN_USER:
                        throw new Exception(Constants.INVALID_TOKEN_USER);

                    case Constants.CHECK_CERT_ERROR_UNKNOWN:
                        myWorker.ReportProgress(Constants.VERIFY_OK, Constants.VERIFY_WARNING);
                        return;

                    default:
                        myWorker.ReportProgress(Constants.VERIFY_OK);
                        return;
                }
                #endregion
            }
            catch (Exception ex)
            {
                myWorker.ReportProgress(Constants.VERIFY_FAIL, ex);
            }
        }

        /// <summary>
        /// Acts only on reports whose percentage equals VERIFY_OK, and sets isFileChecking, which
        /// btnOK_Click requires before signing. A string in the user state is a warning that still
        /// allows signing, an Exception blocks signing, and null is a clean pass.
        /// </summary>
        private void myWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == Constants.VERIFY_OK)
            {
                lblWarn.Text = "";
                lblWarn.BackColor = Color.White;
                if (e.UserState != null)
                {
                    if (e.UserState is string)
                    {
                        toolTip1.SetToolTip(pictureBox1, (string)e.UserState);
                        toolTip1.ToolTipIcon = ToolTipIcon.Warning;
                        btnOK.Enabled = true;
                        lblStatus.Text = (string)e.UserState;

                        pictureBox1.Image = global::ObsaNor.Properties.Resources.ok16;
                        btnOK.Enabled = true;
                        isFileChecking = true;
                    }
                    else if (e.UserState is Exception)
                    {
                        var ex = e.UserState as Exception;
                        toolTip1.SetToolTip(pictureBox1, ex.Message);
                        toolTip1.ToolTipIcon = ToolTipIcon.Warning;
                        btnOK.Enabled = false;
                        lblStatus.Text = Constants.VERIFY_FAIL_MESSAGE + ex.Message;
                        pictureBox1.Image = global::ObsaNor.Properties.Resources.alert2;
                        isFileChecking = false;
                    }
                }
                else
                {
                    toolTip1.SetToolTip(pictureBox1, Constants.TOOLTIP_INFO_FILE);
                    toolTip1.ToolTipIcon = ToolTipIcon.Info;
                    btnOK.Enabled = true;
                    lblStatus.Text = Constants.TOOL_TIP_READY;
                    pictureBox1.Image = global::ObsaNor.Properties.Resources.ok16;
                    btnOK.Enabled = true;
                    isFileChecking = true;
                    // Warns when 60 days or fewer remain before NotAfter; for example, a
                    // certificate expiring in 45 days shows its date as dd/MM/yyyy on a yellow
                    // label.
                    if ((SelectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 60)
                    {
                        lblWarn.Text = string.Format("* Chứng thư số sẽ hết hạn vào ngày {0}", SelectedCert.X509.NotAfter.ToString("dd/MM/yyyy"));
                        lblWarn.BackColor = Color.Yellow;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after each check: it re-enables the combo that VerifyCertificate disabled and
        /// detaches the handlers, so the next VerifyCertificate attaches them once again.
        /// </summary>
        private void myWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            comboCert.Enabled = true;
            myWorker.DoWork -= new DoWorkEventHandler(myWorker_DoWork);
            myWorker.ProgressChanged -= new ProgressChangedEventHandler(myWorker_ProgressChanged);
            myWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Ignores the call while a check is running. Otherwise it pumps pending UI messages,
        /// attaches the handlers for one run and starts the worker. It then shows the loading image
        /// and disables OK and the combo, so the selection cannot change until
        /// myWorker_RunWorkerCompleted.
        /// </summary>
        private void VerifyCertificate()
        {
            if (myWorker.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            myWorker.DoWork += new DoWorkEventHandler(myWorker_DoWork);
            myWorker.ProgressChanged += new ProgressChangedEventHandler(myWorker_ProgressChanged);
            myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(myWorker_RunWorkerCompleted);
            myWorker.RunWorkerAsync();
            pictureBox1.Image = global::ObsaNor.Properties.Resources.loading2;
            btnOK.Enabled = false;
            comboCert.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Refills the combo from the current user's personal store, keeping only certificates
        /// whose key usage includes DigitalSignature. A certificate that CertInfo cannot read is
        /// logged and skipped, so one bad entry does not empty the list. This also runs each time
        /// the combo drops down.
        /// </summary>
        private void LoadCert()
        {
            comboCert.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            foreach (X509Certificate2 cert in store.Certificates)
            {
                try
                {
                    CertInfo info = new CertInfo(cert);
                    if (((int)info.KeyUsages & (int)X509KeyUsageFlags.DigitalSignature) != 0)
                    {
                        comboCert.Items.Add(info);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                }
            }
            store.Close();
        }

        /// <summary>
        /// Fills the preview label and signingAddress, which btnOK_Click reuses for the real
        /// signature text and its size. The address is VIET_NAM unless the certificate has an O
        /// value, and then OU wins when present: O=A with OU=B gives B, O=A with empty OU gives A,
        /// and empty O gives VIET_NAM even if OU is set.
        /// </summary>
        private void InitBasicSignTime()
        {
            DateTime now = DateTime.Now;
            string timeNow = now.ToString(TIME_FORMAT);
            signingAddress = Constants.VIET_NAM;
            if (!string.IsNullOrEmpty(SelectedCert.O))
            {
                signingAddress = string.IsNullOrEmpty(SelectedCert.OU) ? SelectedCert.O : SelectedCert.OU;
            }
            lblSignature.Text = string.Format(Constants.SIGNING_AT_TEMPLATE, signingAddress, serviceName, SelectedCert.CommonName, timeNow);
        }

        /// <summary>
        /// Does nothing when the selection is cleared. Verification starts on myWorker before the
        /// preview is filled synchronously; InitBasicSignTime needs only SelectedCert.
        /// </summary>
        private void comboCert_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboCert.SelectedItem == null) return;

            SelectedCert = comboCert.SelectedItem as CertInfo;

            pictureBox1.Image = global::ObsaNor.Properties.Resources.loading2;
            VerifyCertificate();

            InitBasicSignTime();
        }

        /// <summary>
        /// Empty combo text means no certificate, so SelectedCert is cleared and the icon, tooltip
        /// and status go back to the loading state.
        /// </summary>
        private void comboCert_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(comboCert.Text))
            {
                SelectedCert = null;
                pictureBox1.Image = global::ObsaNor.Properties.Resources.alert2;
                this.toolTip1.SetToolTip(pictureBox1, Constants.SIGNING_WITH_CERT + "\n" + Constants.LOADING + " ...");
                toolTip1.ToolTipIcon = ToolTipIcon.Info;
                lblStatus.Text = Constants.SIGNING_WITH_CERT + "\n" + Constants.LOADING + " ...";
            }
        }

        /// <summary>
        /// Loading starts once the form is visible; TopMost is raised during the call to bring the
        /// dialog forward, then lowered so it does not stay above other windows.
        /// </summary>
        private void BackgroundForm_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            LoadFile();
            TopMost = false;
        }

        /// <summary>
        /// The checks run in order and each only sets a status message: a running check, a running
        /// upload, an empty list, no selection, then an unverified certificate. The last of these
        /// also records a SIGN_ERORR result without closing the form.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (myWorker.IsBusy)
            {
                lblStatus.Text = Constants.LOADING;
            }
            else if (mySigner.IsBusy)
            {
                lblStatus.Text = Constants.UPLOAD_PROCESS;
            }
            else if (comboCert.Items.Count <= 0)
            {
                lblStatus.Text = Constants.NO_CERT;
            }
            else if (comboCert.SelectedItem == null)
            {
                lblStatus.Text = Constants.SELECT_CERT;
            }
            else if (!isFileChecking)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Constants.INVALID_KEYPAIR,
                    Status = Constants.SIGN_ERORR
                };
                this.lblStatus.Text = Constants.CERT_NOT_VERIFIED;
            }
            else
            {
                btnOK.Enabled = false;
                // Signing reads the newest entry of result and writes to a new temp file appended
                // after it, so the upload picks up the signed copy; after a download, result
                // becomes [download, signed].
                string filename = result[result.Count - 1];
                string tempOut = Path.GetTempFileName();
                result.Add(tempOut);
                resultAdditional.Add(tempOut);
                var tempOutPDF = Path.GetTempFileName();
                resultAdditional.Add(tempOutPDF);

                try
                {
                    this.Cursor = Cursors.WaitCursor;
                    lblStatus.Text = Constants.SIGN_PROCESS;
                    if (!isFileChecking) throw new Exception(Constants.INVALID_KEYPAIR_ERROR);
                    // The time is taken again here, so the stamped text can differ from the
                    // preview built when the certificate was chosen.
                    string timeNow = DateTime.Now.ToString(TIME_FORMAT);

                    string signatureContent = string.Format(Constants.SIGNATURE_DESCRIPTION_TEMPLATE, signingAddress, serviceName, SelectedCert.CommonName, timeNow);

                    // The box size comes from text metrics for MAX_CHAR_SIGNING_AT and
                    // signingAddress; the height is one line times SIGNING_AT_NUMBER_LINE.
                    float signatureWidth = PdfTextFinder.GetTextWidth(Constants.MAX_CHAR_SIGNING_AT, signingAddress);

                    float signatureHeight = PdfTextFinder.GetLineHeight(Constants.MAX_CHAR_SIGNING_AT, signingAddress) * Constants.SIGNING_AT_NUMBER_LINE;

                    PdfSigner ps = new PdfSigner(filename, tempOut, SelectedCert.X509);
                    var ps_Rect = ps.GetPageSize(1);
                    // Reason, location and contact go into the signature's metadata, while
                    // DESCRIPTION rendering makes the visible appearance show only the description
                    // text.
                    ps.Reason = string.Format(Constants.SIGN_REASON, SelectedCert.CommonName);
                    ps.Location = SelectedCert.Location;
                    ps.Contact = SupportHelpers.SettingFour;
                    ps.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                    ps.SignatureDescription = signatureContent;
                    ps.DescriptionFontSize = Constants.SIGNING_AT_FONT_SIZE;
                    // RSA-PSS padding is used when the configuration asks for it.
                    ps.RSAPSSMode = cryptoConfig.IsPss;

                    iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                    if (cryptoConfig.UsedTsa)
                    {
                        // With a TSA configured, the signature gets a timestamp from TsaAddress
                        // without credentials, using SHA-1 as the digest and TSA_TOKEN_SIZE as the
                        // size estimate.
                        tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, Constants.TSA_TOKEN_SIZE, AlgorithmId.SHA1.FriendlyName);
                    }
                    // The signature format, CAdES or plain CMS, is chosen by configuration.
                    if (cryptoConfig.UsedCAdES)
                    {
                        ps.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                    }
                    else
                    {
                        ps.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                    }

                    float x, y;
                    // Places the box in the top-right corner of page 1, in PDF units measured from
                    // the bottom-left, so x plus the box width equals the page width and y plus
                    // its height equals the page height. For example, a 595-wide page, a text
                    // width of 150 and an image width of 50 give x = 395 and a width of 200.
                    // Casting to int drops fractions.
                    x = ps_Rect.GetWidth() - signatureWidth - Constants.SIGNING_IMAGE_WIDTH;
                    y = ps_Rect.GetHeight() - signatureHeight - Constants.SIGNING_IMAGE_HEIGHT;
                    ps.Sign(1, (int)x, (int)y, (int)signatureWidth + Constants.SIGNING_IMAGE_WIDTH, (int)signatureHeight + Constants.SIGNING_IMAGE_HEIGHT,
                        tsaClient,
                        null);

                    lblStatus.Text = Constants.SIGN_DONE;
                    // The upload starts only after Sign returns; on success
                    // mySigner_RunWorkerCompleted sets the dialog result.
                    UploadSignedFile();
                }
                catch (Exception ex)
                {
                    fileSignResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = string.Format(Constants.SIGN_ERROR, ex.Message),
                        Status = Constants.SIGN_ERORR
                    };

                    this.lblStatus.Text = string.Format(Constants.SIGN_ERROR, ex.Message);
                    // The failed output is dropped from result so a retry signs the same input
                    // again; it stays in resultAdditional and is deleted on close.
                    result.Remove(tempOut);
                    SupportHelpers.LogException(ex, true);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Keeps an outcome recorded earlier, such as a signing error, and records a cancel only
        /// when nothing else was set.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (fileSignResult == null)
            {
                fileSignResult = new FileSignResult()
                {
                    FileName = filePath,
                    FileServer = "",
                    Message = Constants.CANCEL_SIGN,
                    Status = Constants.SIGN_INVALID
                };
            }

            Close();
        }

        /// <summary>
        /// Fills fileSignResult if it is still empty, then deletes the temp files collected in
        /// resultAdditional; errors here are ignored so they do not block closing.
        /// </summary>
        private void BackgroundForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (fileSignResult == null)
                {
                    fileSignResult = new FileSignResult()
                    {
                        FileName = filePath,
                        FileServer = "",
                        Message = Constants.CANCEL_SIGN,
                        Status = Constants.SIGN_INVALID
                    };
                }

                foreach (var file in resultAdditional)
                {
                    System.IO.File.Delete(file);
                }
            }
            catch (Exception)
            {
            }
        }

        private void btnRefreshCert_Click(object sender, EventArgs e)
        {
            LoadCert();
        }

        /// <summary>
        /// Shows the configuration dialog modally, then builds a new CryptoConfig so later checks
        /// and signing use a freshly created configuration.
        /// </summary>
        private void btnCAConfig_Click(object sender, EventArgs e)
        {
            FormConfig cfg = new FormConfig();
            cfg.ShowDialog();
            cryptoConfig = new CryptoConfig();
        }
    }
}
