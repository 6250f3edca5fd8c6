/*
 * Runs a dialog that gets a PDF, either a local path or a copy downloaded into a temp file, lets
 * the user pick a current-user certificate with non-repudiation usage, checks it in the
 * background, stamps a visible signature on page 1 and uploads the signed file. One
 * BackgroundWorker, fileWorker, serves both the download and the upload: each Start method
 * attaches its three handlers and each completion handler detaches them, so only one set fires per
 * run. workingFiles acts as a chain: each step reads its last entry and signing appends the
 * output. Every outcome, success or failure with its status code, ends up in signResult, which the
 * caller reads through SignResult after the form closes. Temp files are deleted on closing.
 */
namespace PdfSigning
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using VELTARA.Config;
    using VGCACrypto;
    using ObsaNor;
    using ObsaNor.Crypto;
    using ObsaNor.Services;
    using iText.Signatures;
    using Newtonsoft.Json;
    using Org.BouncyCastle.X509;
    using System.Net;
    using System.Collections.Specialized;
    using PdfSigner = VGCACrypto.PdfSigner;

    internal class SignForm : Form
    {
        private const string IsoDateFormat = "yyyy-MM-ddTHH:mm:sszzz";

        #region Private Fields
        /// <summary>
        /// Settings for certificate checking and signing. They are read when the form is built and
        /// read again after the configuration dialog closes, so changes apply to the next check or
        /// signature.
        /// </summary>
        private CryptoConfig cryptoConfig;
        /// <summary>
        /// Runs CertChecker off the UI thread. Its handlers are attached per run in
        /// StartCertificateCheck and removed in CertCheckWorker_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker certCheckWorker = new BackgroundWorker();
        /// <summary>
        /// Shared by the download and the upload, never both at once. Whichever Start method runs
        /// last owns the attached handlers until its completion handler removes them.
        /// </summary>
        private BackgroundWorker fileWorker = new BackgroundWorker();
        /// <summary>
        /// Set only by CertCheckWorker_ProgressChanged. SignButton_Click refuses to sign while it
        /// is false.
        /// </summary>
        private bool certValid;
        private CertInfo selectedCert;
        private string uploadUrl;
        private string cookieHeader;
        /// <summary>
        /// When non-empty it takes precedence over cookieHeader, for both the download and the
        /// upload.
        /// </summary>
        private string bearerToken;
        private string signatureText;
        private int defaultSpacing = 50;
        /// <summary>
        /// Stays null until a path records an outcome. Status 0 is set only when the upload
        /// response reports success; every failure path sets a nonzero code.
        /// </summary>
        private FileSignResult signResult;
        private List<KeyValue> formFields;
        private string sourceFile;
        private string displayFileName;
        /// <summary>
        /// When true, sourceFile is passed to UploadClient as the download source rather than
        /// opened as a local path.
        /// </summary>
        private bool downloadFromServer = true;
        /// <summary>
        /// Ordered chain of files: entry 0 is the document as received, and each later step reads
        /// the last entry. Signing appends its output, so the upload sends the signed copy.
        /// </summary>
        private List<string> workingFiles = new List<string>();
        /// <summary>
        /// Files created by Path.GetTempFileName, deleted in SignForm_FormClosing. The local source
        /// file is never added here, so it is not deleted.
        /// </summary>
        private List<string> tempFiles = new List<string>();

        private System.ComponentModel.IContainer components;
        private GroupBox certificateGroupBox;
        private ComboBox certificateComboBox;
        private Button signButton;
        private Button cancelButton;
        private PictureBox certStatusPictureBox;
        private GroupBox previewGroupBox;
        private Label previewLabel;
        private ToolTip toolTip;
        private Panel previewBorderPanel;
        private Button configButton;
        private Panel headerPanel;
        private Label headerLabel;
        private Panel previewPanel;
        private TextBox fileTextBox;
        private StatusStrip statusStrip;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel statusLabel;
        private GroupBox signatureTextGroupBox;
        private Label certExpiryLabel;
        private TextBox signatureTextBox;
        #endregion

        /// <summary>
        /// Only stores the arguments and sets up the workers and controls. Loading starts in
        /// SignForm_Shown, so every message box appears over a visible form.
        /// </summary>
        public SignForm(string sourceFile, string uploadUrl, string signatureText, string cookieHeader = "", string bearerToken = "", List<KeyValue> formFields = null, bool downloadFromServer = true)
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            cryptoConfig = new CryptoConfig();
            certCheckWorker.WorkerReportsProgress = true;
            certCheckWorker.WorkerSupportsCancellation = true;

            fileWorker.WorkerReportsProgress = true;
            fileWorker.WorkerSupportsCancellation = true;
            this.signatureText = signatureText;
            this.uploadUrl = uploadUrl;
            this.cookieHeader = cookieHeader;
            this.bearerToken = bearerToken;
            this.sourceFile = sourceFile;
            this.formFields = formFields;
            this.downloadFromServer = downloadFromServer;
            signatureTextBox.Text = signatureText;
            toolTip.SetToolTip(fileTextBox, sourceFile);
            // This icon is overwritten a few lines later, so the tooltip ends up with the Warning
            // icon until a certificate check sets it again.
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            fileTextBox.Text = sourceFile;
            toolTip.SetToolTip(certStatusPictureBox, StringResources.DecodeString(29389));
            toolTip.ToolTipIcon = ToolTipIcon.Warning;
        }

        /// <summary>
        /// Null if the form closes before any outcome is recorded. CancelButton_Click fills it in
        /// when it is still null.
        /// </summary>
        public FileSignResult SignResult
        {
            get
            {
                return signResult;
            }
        }

        /// <summary>
        /// Loads the document to sign, downloading it first when it comes from the server,
        /// <br/>and fills the certificate list.
        /// </summary>
        private void LoadDocument()
        {
            // The outer catch covers failures in StartDownload itself (status 20). Failures while
            // validating a local file are handled by the inner catch (status 21). Both show a
            // message, log the error and close the form.
            try
            {
                if (!downloadFromServer)
                {
                    try
                    {
                        // Added before the PDF test, so workingFiles[0] is the local file even
                        // when validation then fails.
                        workingFiles.Add(sourceFile);
                        displayFileName = Path.GetFileName(sourceFile);
                        Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel, displayFileName);
                        if (!PdfSigner.IsPDF(sourceFile))
                        {
                            throw new Exception(StringResources.DecodeString(19778));
                        }

                        LoadCertificates();
                        // Choosing index 0 raises SelectedIndexChanged, which starts the
                        // certificate check. With no certificates the index is -1 and no check
                        // runs.
                        certificateComboBox.SelectedIndex = certificateComboBox.Items.Count == 0 ? -1 : 0;
                    }
                    catch (Exception ex)
                    {
                        signResult = new FileSignResult()
                        {
                            FileName = sourceFile,
                            FileServer = string.Empty,
                            Message = StringResources.DecodeString(19835),
                            Status = 21
                        };
                        var d = MessageBox.Show(StringResources.DecodeString(19835), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                        ServiceHelper.LogException(new Exception(StringResources.DecodeString(19969), ex), true);
                        Close();
                    }
                }
                else
                {
                    // Only schedules the work. Validation and certificate loading happen later in
                    // DownloadWorker_RunWorkerCompleted.
                    StartDownload();
                }
            }
            catch (Exception exc)
            {
                this.signResult = new FileSignResult()
                {
                    FileName = this.sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(20119),
                    Status = 20
                };
                MessageBox.Show(StringResources.DecodeString(20119), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(20253), exc), true);
                Close();
            }
        }

        private void StartDownload()
        {
            Cursor = Cursors.WaitCursor;
            // Cancels any run still in progress. The wait loop blocks the UI thread until the
            // worker acknowledges the cancellation.
            if (fileWorker.IsBusy)
            {
                fileWorker.CancelAsync();
            }

            while (fileWorker.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            statusLabel.Text = StringResources.DecodeString(20403);
            // Attached here and removed in DownloadWorker_RunWorkerCompleted, so the upload
            // handlers can use the same worker later.
            fileWorker.DoWork += new DoWorkEventHandler(DownloadWorker_DoWork);
            fileWorker.ProgressChanged += new ProgressChangedEventHandler(DownloadWorker_ProgressChanged);
            fileWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DownloadWorker_RunWorkerCompleted);
            fileWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread. Any exception is stored in e.Result rather than rethrown, so
        /// the completion handler sees it as a non-null Result and not as e.Error.
        /// </summary>
        private void DownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var config = new CryptoConfig();
                fileWorker.ReportProgress(10);
                CookieCollection cookies = new CookieCollection();
                if (!string.IsNullOrEmpty(cookieHeader))
                {
                    // The success flag is ignored; only the cookies out value is used, and it
                    // stays an empty collection when there is no header.
                    var parsed = CookieParser.TryParseCookieHeader(cookieHeader, out cookies);
                }

                string downloadedFile = Path.GetTempFileName();
                // Registered for deletion before the download runs, so a partial file is still
                // removed on close.
                tempFiles.Add(downloadedFile);
                string serverFileName = null;
                if (!string.IsNullOrEmpty(bearerToken))
                {
                    // Token authentication is used when a bearer token is given; otherwise the
                    // parsed cookies are used. Each returns the server's file name, or null or
                    // empty if none.
                    serverFileName = UploadClient.DownloadWithToken(sourceFile, downloadedFile, bearerToken);
                }
                else
                {
                    serverFileName = UploadClient.DownloadToFile(sourceFile, downloadedFile, cookies, string.Empty);
                }

                // Falls back to the last segment of sourceFile, the name used for the window
                // title, when the server gives no file name.
                if (string.IsNullOrEmpty(serverFileName))
                {
                    displayFileName = Path.GetFileName(sourceFile);
                }
                else
                {
                    displayFileName = serverFileName;
                }

                // Added only after a successful download, so workingFiles[0] exists when the
                // completion handler reads it.
                workingFiles.Add(downloadedFile);
                e.Result = null;
                fileWorker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                fileWorker.ReportProgress(100, ex);
                e.Result = ex;
            }
        }

        private void DownloadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Steps the bar on every report, including the final report carrying an exception. The
            // range check below only guards the status text.
            progressBar.PerformStep();
            if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100)
            {
                return;
            }

            statusLabel.Text = StringResources.DecodeString(20502);
        }

        /// <summary>
        /// Runs on the UI thread. It detaches the download handlers first, then checks the outcomes
        /// in this order: an exception returned in Result (status 23, or 24 if handling it fails)
        /// closes the form; cancellation (25) and a worker error (26) set a DialogResult; anything
        /// else goes on to validate the PDF.
        /// </summary>
        private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            progressBar.Value = progressBar.Maximum;
            fileWorker.DoWork -= new DoWorkEventHandler(this.DownloadWorker_DoWork);
            fileWorker.ProgressChanged -= new ProgressChangedEventHandler(this.DownloadWorker_ProgressChanged);
            fileWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.DownloadWorker_RunWorkerCompleted);
            statusLabel.Text = StringResources.DecodeString(20601);
            if (e.Result != null)
            {
                try
                {
                    // Result is set only to null or to an Exception by DownloadWorker_DoWork, so
                    // this cast is the caught download error.
                    Exception ex = e.Result as Exception;
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(20618), ex), true);
                    signResult = new FileSignResult()
                    {
                        FileName = sourceFile,
                        FileServer = string.Empty,
                        Message = StringResources.DecodeString(20709),
                        Status = 23
                    };
                    MessageBox.Show(StringResources.DecodeString(20709), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                    signResult = new FileSignResult()
                    {
                        FileName = sourceFile,
                        FileServer = string.Empty,
                        Message = StringResources.DecodeString(20877),
                        Status = 24
                    };
                    MessageBox.Show(StringResources.DecodeString(20877), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                }
                Close();
                return;
            }

            if (e.Cancelled)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(21045),
                    Status = 25
                };
                statusLabel.Text = StringResources.DecodeString(21045);
                MessageBox.Show(StringResources.DecodeString(21045), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                DialogResult = DialogResult.Cancel;
                return;
            }

            if (e.Error != null)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(21094),
                    Status = 26
                };
                statusLabel.Text = StringResources.DecodeString(21262);
                MessageBox.Show(StringResources.DecodeString(21094), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(21430), e.Error), true);
                DialogResult = DialogResult.Abort;
                return;
            }

            try
            {
                // workingFiles[0] is the downloaded temp file. A non-PDF is turned into an
                // exception so it takes the same status 27 path as a failure to load certificates.
                if (!PdfSigner.IsPDF(workingFiles[0]))
                {
                    throw new Exception(StringResources.DecodeString(19778));
                }

                Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel, displayFileName);
                LoadCertificates();
                // Selecting the first certificate starts the background check, exactly as for a
                // local file.
                certificateComboBox.SelectedIndex = certificateComboBox.Items.Count == 0 ? -1 : 0;
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(21648),
                    Status = 27
                };
                var q = MessageBox.Show(StringResources.DecodeString(21868), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(34465), ex), true);
                Close();
            }

        }

        /// <summary>
        /// Mirrors StartDownload, and also disables signing and resets the bar so the upload's
        /// steps start from the minimum.
        /// </summary>
        private void StartUpload()
        {
            Cursor = Cursors.WaitCursor;
            if (fileWorker.IsBusy)
            {
                fileWorker.CancelAsync();
            }

            while (fileWorker.CancellationPending)
            {
                System.Threading.Thread.Sleep(100);
            }

            statusLabel.Text = StringResources.DecodeString(22402);
            progressBar.Value = progressBar.Minimum;
            signButton.Enabled = false;
            fileWorker.DoWork += new DoWorkEventHandler(this.UploadWorker_DoWork);
            fileWorker.ProgressChanged += new ProgressChangedEventHandler(this.UploadWorker_ProgressChanged);
            fileWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.UploadWorker_RunWorkerCompleted);
            fileWorker.RunWorkerAsync();
        }


        /// <summary>
        /// Re-enables the Sign button and detaches the upload handlers. An exception returned in
        /// Result records status 28 (29 if handling it fails) and closes the form. Cancellation and
        /// a worker error record 30 and 31 and set DialogResult. A clean run sets DialogResult.OK
        /// and keeps the success result written by UploadWorker_DoWork.
        /// </summary>
        private void UploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            signButton.Enabled = true;
            progressBar.Value = progressBar.Maximum;
            fileWorker.DoWork -= new DoWorkEventHandler(this.UploadWorker_DoWork);
            fileWorker.ProgressChanged -= new ProgressChangedEventHandler(this.UploadWorker_ProgressChanged);
            fileWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.UploadWorker_RunWorkerCompleted);
            if (e.Result != null)
            {
                try
                {
                    Exception ex = e.Result as Exception;
                    signResult = new FileSignResult()
                    {
                        FileName = sourceFile,
                        FileServer = string.Empty,
                        Message = StringResources.DecodeString(22523),
                        Status = 28
                    };
                    MessageBox.Show(StringResources.DecodeString(22705), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(22887), ex), true);
                }
                catch (Exception ex)
                {
                    signResult = new FileSignResult()
                    {
                        FileName = sourceFile,
                        FileServer = string.Empty,
                        Message = StringResources.DecodeString(22948),
                        Status = 29
                    };
                    var i = MessageBox.Show(StringResources.DecodeString(23130), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                    ServiceHelper.LogException(new Exception(StringResources.DecodeString(23312), ex), true);
                }

                Close();
                return;
            }

            if (e.Cancelled)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(23367),
                    Status = 30
                };
                statusLabel.Text = StringResources.DecodeString(23367);
                var v = MessageBox.Show(StringResources.DecodeString(23367), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(23527)), true);
                DialogResult = DialogResult.Cancel;
                return;
            }

            if (e.Error != null)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(23594),
                    Status = 31
                };
                statusLabel.Text = StringResources.DecodeString(23788);
                var v = MessageBox.Show(StringResources.DecodeString(23788), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK, MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(23982), e.Error), true);
                DialogResult = DialogResult.Abort;
                return;
            }
            // When the form is shown with ShowDialog, assigning DialogResult closes it and hands
            // OK back to the caller.
            DialogResult = DialogResult.OK;
        }

        private void UploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.PerformStep();
        }

        /// <summary>
        /// Copies the extra form fields into the multipart body and posts the last file in
        /// workingFiles, which is the signed copy, using sourceFile as the second argument. The
        /// JSON reply decides the outcome: a false Status becomes an exception carrying the
        /// server's Message.
        /// </summary>
        private void UploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string response = null;
            try
            {
                fileWorker.ReportProgress(10);
                NameValueCollection fields = new NameValueCollection();
                if (formFields != null)
                {
                    foreach (var field in formFields)
                    {
                        fields.Add(field.Key, field.Value);
                    }
                }
                // Same precedence as the download: the bearer token if present, otherwise the raw
                // cookie header string.
                if (!string.IsNullOrEmpty(bearerToken))
                {
                    response = UploadClient.PostMultipartFileWithToken(uploadUrl, workingFiles[workingFiles.Count - 1], sourceFile, StringResources.DecodeString(24041), StringResources.DecodeString(24062), fields, bearerToken);
                }
                else
                {
                    response = UploadClient.PostMultipartFile(uploadUrl, workingFiles[workingFiles.Count - 1], sourceFile, StringResources.DecodeString(24041), StringResources.DecodeString(24062), fields, cookieHeader);
                }
                var uploadResult = JsonConvert.DeserializeObject<UploadResult>(response);
                if (uploadResult.Status)
                {
                    // The success result is written here on the worker thread. The completion
                    // handler leaves it in place because Result is null.
                    signResult = new FileSignResult()
                    {
                        Status = 0,
                        Message = string.Empty,
                        FileName = sourceFile,
                        FileServer = uploadResult.FileServer
                    };
                    e.Result = null;
                    fileWorker.ReportProgress(100);
                }
                else
                {
                    throw new Exception(uploadResult.Message);
                }

            }
            catch (Exception exc)
            {
                fileWorker.ReportProgress(100, exc);
                e.Result = exc;
                // Logs the raw server reply. response is still null if the post itself threw.
                ServiceHelper.LogException(new Exception(response), true);
            }
        }

        /// <summary>
        /// Parses the selected certificate's raw data with BouncyCastle and runs CertChecker using
        /// the online, OCSP and CRL settings. The result code is reported as progress 100: no state
        /// means valid, a string means valid with a notice (code 7), an Exception means rejected.
        /// Every code with its own case except 7 is turned into an exception.
        /// </summary>
        private void CertCheckWorker_DoWork(
            object sender,
            DoWorkEventArgs e)
        {
            // A cancelled run reports progress 0, which CertCheckWorker_ProgressChanged ignores,
            // so the display is not changed.
            if (certCheckWorker.CancellationPending)
            {
                e.Cancel = true;
                certCheckWorker.ReportProgress(0, StringResources.DecodeString(29830));
                return;
            }

            try
            {
                if (selectedCert == null)
                {
                    throw new Exception(StringResources.DecodeString(24997));
                }

                X509CertificateParser parser = new X509CertificateParser();
                var checkResult = new CertChecker(parser.ReadCertificate(selectedCert.X509.RawData), DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = cryptoConfig.AdditionalCrls
                }.Verify();


                switch (checkResult)
                {
                    case 8:
                        throw new Exception(StringResources.DecodeString(9351));
                    case 1:
                        throw new Exception(StringResources.DecodeString(9404));
                    case 2:
                        throw new Exception(StringResources.DecodeString(9467));
                    case 6:
                        throw new Exception(StringResources.DecodeString(9526));
                    case 9:
                        throw new Exception(StringResources.DecodeString(9603));
                    case 3:
                        throw new Exception(StringResources.DecodeString(9662));
                    case 10:
                        throw new Exception(StringResources.DecodeString(9729));
                    case 5:
                        throw new Exception(StringResources.DecodeString(9804));
                    case 11:
                        throw new Exception(StringResources.DecodeString(9938));
                    case 4:
                        throw new Exception(StringResources.DecodeString(10009));
                    case 7:
                        certCheckWorker.ReportProgress(100, StringResources.DecodeString(10062));
                        return;
                    // Any code without its own case, including 0, counts as a valid certificate
                    // with no notice.
                    default:
                        certCheckWorker.ReportProgress(100);
                    break;
                }
            }
            catch (Exception ex)
            {
                certCheckWorker.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Only progress 100 changes the display. Clearing the expiry label first makes sure a
        /// warning left from a previously selected certificate does not remain.
        /// </summary>
        private void CertCheckWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                certExpiryLabel.Text = string.Empty;
                certExpiryLabel.BackColor = Color.White;
                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certStatusPictureBox, StringResources.DecodeString(29895));
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = StringResources.DecodeString(10149);
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
                    signButton.Enabled = true;
                    certValid = true;
                    var expiresIn = selectedCert.X509.NotAfter - DateTime.Now;
                    // Example: if NotAfter is 45 days away, TotalDays is 45, which is at most 60,
                    // so a yellow warning showing the expiry date appears. At 61 days nothing is
                    // shown.
                    if (expiresIn.TotalDays <= 60)
                    {
                        string expiryWarning = string.Format(StringResources.DecodeString(25133), selectedCert.X509.NotAfter.ToString(StringResources.DecodeString(25256)));
                        certExpiryLabel.Text = expiryWarning;
                        certExpiryLabel.BackColor = Color.Yellow;
                    }
                }
                else if (e.UserState is string)
                {
                    toolTip.SetToolTip(certStatusPictureBox, e.UserState as string);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = e.UserState as string;
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.ok16;
                    signButton.Enabled = true;
                    certValid = true;
                }
                else if (e.UserState is Exception)
                {
                    Exception ex = e.UserState as Exception;
                    toolTip.SetToolTip(certStatusPictureBox, ex.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    signButton.Enabled = false;
                    statusLabel.Text = StringResources.DecodeString(29943) + ex.Message;
                    certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                    certValid = false;
                }
            }
        }
        /// <summary>
        /// Runs after every check, even a failed one. With exactly one certificate it starts
        /// signing on the user's behalf, and SignButton_Click still refuses if certValid is false.
        /// </summary>
        private void CertCheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            certificateComboBox.Enabled = true;
            certCheckWorker.DoWork -= new DoWorkEventHandler(this.CertCheckWorker_DoWork);
            certCheckWorker.ProgressChanged -= new ProgressChangedEventHandler(this.CertCheckWorker_ProgressChanged);
            certCheckWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.CertCheckWorker_RunWorkerCompleted);
            if (certificateComboBox.Items.Count == 1)
            {
                SignButton_Click(null, null);
            }
        }

        private void StartCertificateCheck()
        {
            // Returns without queuing anything. The combo box is disabled while a check runs, so a
            // new selection normally cannot arrive during one.
            if (certCheckWorker.IsBusy)
            {
                return;
            }

            // Processes pending window messages before the worker starts and the controls are
            // locked.
            Application.DoEvents();
            certCheckWorker.DoWork += new DoWorkEventHandler(this.CertCheckWorker_DoWork);
            certCheckWorker.ProgressChanged += new ProgressChangedEventHandler(this.CertCheckWorker_ProgressChanged);
            certCheckWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.CertCheckWorker_RunWorkerCompleted);
            certCheckWorker.RunWorkerAsync();
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
            signButton.Enabled = false;
            certificateComboBox.Enabled = false;

        }

        /// <summary>
        /// Rebuilds the list from the current user's personal store, keeping only certificates
        /// whose key usage includes NonRepudiation. A certificate whose CertInfo cannot be built is
        /// logged and skipped rather than stopping the load.
        /// </summary>
        private void LoadCertificates()
        {
            certificateComboBox.Items.Clear();
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // OpenExistingOnly makes Open throw if the store does not exist. The exception reaches
            // the caller's catch in LoadDocument or the download completion handler.
            store.Open(OpenFlags.OpenExistingOnly);
            foreach (X509Certificate2 certificate in store.Certificates)
            {
                try
                {
                    CertInfo certInfo = new CertInfo(certificate);
                    if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                    {
                        int index = certificateComboBox.Items.Add(certInfo);
                    }

                }
                catch (Exception ex)
                {
                    ServiceHelper.LogException(ex, true);
                }
            }
            store.Close();
        }

        /// <summary>
        /// Uses the current time, so the preview shows when the text was last edited, not when the
        /// signature will be made.
        /// </summary>
        private void UpdatePreview()
        {
            previewLabel.Text = string.Format(StringResources.DecodeString(35675), signatureTextBox.Text, DateTime.Now.ToString(StringResources.DecodeString(34960)));
        }

        /// <summary>
        /// Null happens when the list is cleared or empty; in that case the previous certificate
        /// stays selected and no check starts.
        /// </summary>
        private void CertificateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (certificateComboBox.SelectedItem == null)
            {
                return;
            }

            selectedCert = certificateComboBox.SelectedItem as CertInfo;
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.loading2;
            StartCertificateCheck();
        }

        /// <summary>
        /// Clearing the box drops the selected certificate and shows the warning state. certValid
        /// is left unchanged here.
        /// </summary>
        private void CertificateComboBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certificateComboBox.Text))
            {
                selectedCert = null;
                certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
                toolTip.SetToolTip(certStatusPictureBox, StringResources.DecodeString(29389));
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                statusLabel.Text = StringResources.DecodeString(29389);
            }
        }

        /// <summary>
        /// TopMost stays on only while loading, so the first dialogs and message boxes come up in
        /// front of the calling application.
        /// </summary>
        private void SignForm_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            LoadDocument();
            TopMost = false;
        }

        /// <summary>
        /// Checks, in order: no background work running, at least one certificate, a selection, and
        /// a passed check. A failed check records status 19 but leaves the form open so another
        /// certificate can be chosen.
        /// </summary>
        private void SignButton_Click(object sender, EventArgs e)
        {
            if (certCheckWorker.IsBusy)
            {
                statusLabel.Text = StringResources.DecodeString(29987);
                return;
            }

            if (fileWorker.IsBusy)
            {
                statusLabel.Text = StringResources.DecodeString(35005);
                return;
            }

            if (certificateComboBox.Items.Count <= 0)
            {
                statusLabel.Text = StringResources.DecodeString(30085);
                return;
            }

            if (certificateComboBox.SelectedItem == null)
            {
                statusLabel.Text = StringResources.DecodeString(30154);
                return;
            }

            if (!certValid)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(32309),
                    Status = 19
                };
                statusLabel.Text = StringResources.DecodeString(30259);
                return;
            }

            signButton.Enabled = false;
            // Signs the newest file in the chain and appends the output, so the upload that
            // follows sends the signed copy.
            string inputFile = workingFiles[workingFiles.Count - 1];
            string signedFile = Path.GetTempFileName();
            workingFiles.Add(signedFile);
            tempFiles.Add(signedFile);
            string spareFile = Path.GetTempFileName();
            tempFiles.Add(spareFile);
            try
            {
                Cursor = Cursors.WaitCursor;
                statusLabel.Text = StringResources.DecodeString(35044);
                if (!certValid)
                {
                    throw new Exception(StringResources.DecodeString(35089));
                }

                string signerLine = StringResources.DecodeString(27448) + signatureTextBox.Text.Trim();
                string timeLine = StringResources.DecodeString(14352) + DateTime.Now.ToString(StringResources.DecodeString(34960));
                float boxWidth = 0f;
                float boxHeight = 0f;
                // Compares character counts, not rendered widths. The longer string is measured at
                // 10 points, the same size as DescriptionFontSize.
                if (timeLine.Length > signerLine.Length)
                {
                    boxWidth = PdfTextFinder.GetTextWidth(10f, timeLine);
                }
                else
                {
                    boxWidth = PdfTextFinder.GetTextWidth(10f, signerLine);
                }

                // Twice one line height, which leaves room for the two description lines.
                boxHeight = PdfTextFinder.GetLineHeight(10f, timeLine) * 2f;
                PdfSigner signer = new PdfSigner(inputFile, signedFile, selectedCert.X509);
                iText.Kernel.Geom.Rectangle pageSize = signer.GetPageSize(1);
                signer.Reason = string.Format(StringResources.DecodeString(35726), signatureTextBox.Text.Trim(), selectedCert.CommonName);
                signer.Location = selectedCert.Location;
                signer.Contact = ServiceHelper.QuaternaryLabel;
                signer.RenderingMode = PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                signer.SignatureDescription = string.Format(StringResources.DecodeString(31885), signerLine, timeLine);
                signer.DescriptionFontSize = 10;
                signer.RSAPSSMode = cryptoConfig.IsPss;
                TSAClientBouncyCastle tsaClient = null;
                if (cryptoConfig.UsedTsa)
                {
                    // The time-stamp client is built only when the configuration enables a TSA,
                    // with no credentials and a token size estimate of 4096. Otherwise null is
                    // passed to Sign.
                    tsaClient = new TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 4096, StringResources.DecodeString(3245));
                }

                if (cryptoConfig.UsedCAdES)
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                float left = 0f;
                float bottom = 0f;
                // Places the box in the top-right corner of page 1, in PDF coordinates with the
                // origin at the bottom left. Example: on a 595 by 842 page with boxWidth 150 and
                // boxHeight 24, left is 435 and bottom is 803. Sign then gets width 160 and height
                // 34, so the right edge meets the page edge and the top sits 5 below the top of
                // the page.
                left = pageSize.GetWidth() - boxWidth - 10f;
                bottom = pageSize.GetHeight() - boxHeight - 15f;
                // The int casts truncate fractional sizes. The extra 10 on width and height pads
                // the measured text.
                signer.Sign(1, (int)left, (int)bottom, (int)boxWidth + 10, (int)boxHeight + 10, tsaClient, null);
                statusLabel.Text = StringResources.DecodeString(31139);
                // The upload starts only after Sign returns. If Sign throws, the signed temp file
                // is taken off workingFiles, so a retry signs the same input again.
                StartUpload();
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = string.Format(StringResources.DecodeString(35229), ex.Message),
                    Status = 14
                };
                statusLabel.Text = string.Format(StringResources.DecodeString(35229), ex.Message);
                ServiceHelper.LogException(ex, true);
                workingFiles.Remove(signedFile);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Keeps any failure result already recorded, so closing after an error does not replace
        /// that status with the cancel status 14.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (signResult == null)
            {
                signResult = new FileSignResult()
                {
                    FileName = sourceFile,
                    FileServer = string.Empty,
                    Message = StringResources.DecodeString(8266),
                    Status = 14
                };
            }

            Close();
        }

        /// <summary>
        /// Deletes every registered temp file when the form closes for any reason. All the deletes
        /// share one try block, so the first exception stops the rest of the deletions and is
        /// swallowed.
        /// </summary>
        private void SignForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                foreach (string file in tempFiles)
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each opening of the list rebuilds it from the store, so certificates added while the
        /// form is open show up.
        /// </summary>
        private void CertificateComboBox_DropDown(object sender, EventArgs e)
        {
            LoadCertificates();
        }

        /// <summary>
        /// Builds a new CryptoConfig after the dialog closes so that later checks and signatures
        /// use the saved settings.
        /// </summary>
        private void ConfigButton_Click(object sender, EventArgs e)
        {
            new FormConfig().ShowDialog();
            cryptoConfig = new CryptoConfig();
        }

        private void SignatureTextBox_TextChanged(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and hooks up the event handlers used above.
        /// cancelButton is also the form's CancelButton, so Escape triggers it, and signButton is
        /// the AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignForm));
            certificateGroupBox = new GroupBox();
            certExpiryLabel = new Label();
            certStatusPictureBox = new PictureBox();
            certificateComboBox = new ComboBox();
            previewGroupBox = new GroupBox();
            previewPanel = new Panel();
            previewBorderPanel = new Panel();
            previewLabel = new Label();
            signButton = new Button();
            cancelButton = new Button();
            toolTip = new ToolTip(components);
            configButton = new Button();
            headerPanel = new Panel();
            fileTextBox = new TextBox();
            headerLabel = new Label();
            statusStrip = new StatusStrip();
            progressBar = new ToolStripProgressBar();
            statusLabel = new ToolStripStatusLabel();
            signatureTextGroupBox = new GroupBox();
            signatureTextBox = new TextBox();
            certificateGroupBox.SuspendLayout();
            ((ISupportInitialize)certStatusPictureBox).BeginInit();
            previewGroupBox.SuspendLayout();
            previewPanel.SuspendLayout();
            previewBorderPanel.SuspendLayout();
            headerPanel.SuspendLayout();
            statusStrip.SuspendLayout();
            signatureTextGroupBox.SuspendLayout();
            SuspendLayout();

            certificateGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            certificateGroupBox.Controls.Add(certExpiryLabel);
            certificateGroupBox.Controls.Add(certStatusPictureBox);
            certificateGroupBox.Controls.Add(certificateComboBox);
            certificateGroupBox.Font = new Font(StringResources.DecodeString(5379), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            certificateGroupBox.Location = new Point(12, 240);
            certificateGroupBox.Name = StringResources.DecodeString(5700);
            certificateGroupBox.Size = new Size(539, 65);
            certificateGroupBox.TabIndex = 0;
            certificateGroupBox.TabStop = false;
            certificateGroupBox.Text = StringResources.DecodeString(33076);

            certExpiryLabel.AutoSize = true;
            certExpiryLabel.Location = new Point(8, 49);
            certExpiryLabel.Name = StringResources.DecodeString(29278);
            certExpiryLabel.Size = new Size(0, 13);
            certExpiryLabel.TabIndex = 3;

            certStatusPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            certStatusPictureBox.Image = ObsaNor.Properties.Resources.alert2;
            certStatusPictureBox.Location = new Point(503, 16);
            certStatusPictureBox.Name = StringResources.DecodeString(28624);
            certStatusPictureBox.Size = new Size(24, 24);
            certStatusPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            certStatusPictureBox.TabIndex = 2;
            certStatusPictureBox.TabStop = false;
            toolTip.SetToolTip(certStatusPictureBox, StringResources.DecodeString(28649));

            certificateComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            certificateComboBox.BackColor = SystemColors.Control;
            certificateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            certificateComboBox.FormattingEnabled = true;
            certificateComboBox.Location = new Point(11, 21);
            certificateComboBox.Name = StringResources.DecodeString(28698);
            certificateComboBox.Size = new Size(486, 21);
            certificateComboBox.TabIndex = 0;
            certificateComboBox.DropDown += new EventHandler(CertificateComboBox_DropDown);
            certificateComboBox.SelectedIndexChanged += new EventHandler(CertificateComboBox_SelectedIndexChanged);
            certificateComboBox.TextChanged += new EventHandler(CertificateComboBox_TextChanged);

            previewGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            previewGroupBox.Controls.Add(previewPanel);
            previewGroupBox.Font = new Font(StringResources.DecodeString(5379), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            previewGroupBox.Location = new Point(12, 126);
            previewGroupBox.Name = StringResources.DecodeString(19219);
            previewGroupBox.Size = new Size(539, 108);
            previewGroupBox.TabIndex = 4;
            previewGroupBox.TabStop = false;
            previewGroupBox.Text = StringResources.DecodeString(17470);

            previewPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            previewPanel.BackColor = Color.White;
            previewPanel.Controls.Add(previewBorderPanel);
            previewPanel.Location = new Point(11, 14);
            previewPanel.Name = StringResources.DecodeString(28727);
            previewPanel.Size = new Size(517, 88);
            previewPanel.TabIndex = 6;

            previewBorderPanel.BackColor = SystemColors.ControlLightLight;
            previewBorderPanel.BorderStyle = BorderStyle.FixedSingle;
            previewBorderPanel.Controls.Add(previewLabel);
            previewBorderPanel.Location = new Point(132, 13);
            previewBorderPanel.Name = StringResources.DecodeString(15858);
            previewBorderPanel.Size = new Size(266, 62);
            previewBorderPanel.TabIndex = 4;

            previewLabel.Font = new Font(StringResources.DecodeString(28763), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            previewLabel.Location = new Point(3, 2);
            previewLabel.Name = StringResources.DecodeString(17714);
            previewLabel.Size = new Size(256, 54);
            previewLabel.TabIndex = 3;
            previewLabel.Text = StringResources.DecodeString(35789);
            previewLabel.TextAlign = ContentAlignment.MiddleLeft;

            signButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            signButton.Font = new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 163);
            signButton.ImageAlign = ContentAlignment.MiddleLeft;
            signButton.Location = new Point(216, 333);
            signButton.Name = StringResources.DecodeString(24355);
            signButton.Size = new Size(129, 34);
            signButton.TabIndex = 1;
            signButton.Text = StringResources.DecodeString(29077);
            signButton.UseVisualStyleBackColor = true;
            signButton.Click += new EventHandler(SignButton_Click);

            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Font = new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cancelButton.ImageAlign = ContentAlignment.MiddleLeft;
            cancelButton.Location = new Point(455, 333);
            cancelButton.Name = StringResources.DecodeString(6252);
            cancelButton.Size = new Size(96, 34);
            cancelButton.TabIndex = 1;
            cancelButton.Text = StringResources.DecodeString(5347);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);

            toolTip.ToolTipIcon = ToolTipIcon.Info;

            configButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            configButton.Font = new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            configButton.ImageAlign = ContentAlignment.MiddleLeft;
            configButton.Location = new Point(12, 333);
            configButton.Name = StringResources.DecodeString(29088);
            configButton.Size = new Size(88, 34);
            configButton.TabIndex = 1;
            configButton.Text = StringResources.DecodeString(29107);
            configButton.UseVisualStyleBackColor = true;
            configButton.Click += new EventHandler(ConfigButton_Click);

            headerPanel.BackColor = SystemColors.ActiveCaption;
            headerPanel.Controls.Add(fileTextBox);
            headerPanel.Controls.Add(headerLabel);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.ForeColor = SystemColors.ControlLightLight;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Name = StringResources.DecodeString(29124);
            headerPanel.Size = new Size(570, 55);
            headerPanel.TabIndex = 5;

            fileTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fileTextBox.BackColor = SystemColors.ActiveCaption;
            fileTextBox.BorderStyle = BorderStyle.None;
            fileTextBox.Location = new Point(16, 35);
            fileTextBox.Name = StringResources.DecodeString(35460);
            fileTextBox.ReadOnly = true;
            fileTextBox.Size = new Size(549, 13);
            fileTextBox.TabIndex = 2;

            headerLabel.AutoSize = true;
            headerLabel.Font = new Font(StringResources.DecodeString(5379), 12F, FontStyle.Bold, GraphicsUnit.Point, 163);
            headerLabel.ForeColor = SystemColors.ActiveCaptionText;
            headerLabel.Location = new Point(12, 8);
            headerLabel.Name = StringResources.DecodeString(2404);
            headerLabel.Size = new Size(318, 20);
            headerLabel.TabIndex = 0;
            headerLabel.Text = StringResources.DecodeString(35916);

            statusStrip.Items.AddRange(new ToolStripItem[] { progressBar, statusLabel });
            statusStrip.Location = new Point(0, 399);
            statusStrip.Name = StringResources.DecodeString(24208);
            statusStrip.Size = new Size(570, 22);
            statusStrip.TabIndex = 6;
            statusStrip.Text = StringResources.DecodeString(24208);

            progressBar.Name = StringResources.DecodeString(24233);
            progressBar.Size = new Size(100, 16);

            statusLabel.Name = StringResources.DecodeString(24276);
            statusLabel.Size = new Size(16, 17);
            statusLabel.Text = StringResources.DecodeString(24293);

            signatureTextGroupBox.Controls.Add(signatureTextBox);
            signatureTextGroupBox.Location = new Point(12, 61);
            signatureTextGroupBox.Name = StringResources.DecodeString(19355);
            signatureTextGroupBox.Size = new Size(539, 59);
            signatureTextGroupBox.TabIndex = 7;
            signatureTextGroupBox.TabStop = false;
            signatureTextGroupBox.Text = StringResources.DecodeString(35979);

            signatureTextBox.Font = new Font(StringResources.DecodeString(5379), 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            signatureTextBox.Location = new Point(11, 19);
            signatureTextBox.Name = StringResources.DecodeString(36000);
            signatureTextBox.Size = new Size(516, 26);
            signatureTextBox.TabIndex = 0;
            signatureTextBox.Text = StringResources.DecodeString(36023);
            signatureTextBox.TextAlign = HorizontalAlignment.Center;
            signatureTextBox.TextChanged += new EventHandler(SignatureTextBox_TextChanged);

            AcceptButton = signButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ControlLightLight;
            CancelButton = cancelButton;
            ClientSize = new Size(570, 421);
            Controls.Add(signatureTextGroupBox);
            Controls.Add(statusStrip);
            Controls.Add(headerPanel);
            Controls.Add(previewGroupBox);
            Controls.Add(cancelButton);
            Controls.Add(configButton);
            Controls.Add(signButton);
            Controls.Add(certificateGroupBox);
            Icon = (Icon)resources.GetObject(StringResources.DecodeString(2498));
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(386, 460);
            Name = StringResources.DecodeString(36060);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringResources.DecodeString(33540);
            TopMost = true;
            FormClosing += new FormClosingEventHandler(SignForm_FormClosing);
            Shown += new EventHandler(SignForm_Shown);

            certificateGroupBox.ResumeLayout(false);
            certificateGroupBox.PerformLayout();
            ((ISupportInitialize)certStatusPictureBox).EndInit();
            previewGroupBox.ResumeLayout(false);
            previewPanel.ResumeLayout(false);
            previewBorderPanel.ResumeLayout(false);
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            signatureTextGroupBox.ResumeLayout(false);
            signatureTextGroupBox.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
