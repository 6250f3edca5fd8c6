/*
 * Runs a Windows Forms dialog that signs one file with a certificate from the current user's
 * personal store and then uploads the signed copy. Shown calls LoadForm, which either uses a local
 * path directly or downloads a remote URL on fileWorker. Either path then lists signature profiles
 * and certificates and selects the first of each. Selecting a certificate starts a revocation and
 * validity check on certWorker, whose progress handler sets isCertValid and enables signing.
 * SignButton_Click writes a signed copy, appends it to tempFiles and starts the upload on the same
 * fileWorker. Each worker attaches its handlers just before it runs and removes them on
 * completion. The outcome reaches the caller through SignResult and DialogResult, and closing the
 * form deletes the temporary files.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Org.BouncyCastle.X509;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.Properties;
using ObsaNor.Services;

namespace PdfSigning
{
    /// <summary>
    /// Modal-style dialog holding all state for one sign-and-upload run; one instance handles
    /// exactly one input file URL or path.
    /// </summary>
    internal class SignFileForm : Form
    {
        #region Properties

        /// <summary>
        /// Download directory under the user's temp path, built in the constructor from three
        /// looked-up segments; StartDownload creates it on demand.
        /// </summary>
        private string tempFolder;

        private const string ManageProfilesCaption = "Quản lý mẫu chữ ký ...";
        /// <summary>
        /// Runs the certificate check off the UI thread. Handlers are attached in StartCertCheck
        /// and removed in CertWorker_RunWorkerCompleted, so each run has one set.
        /// </summary>
        private BackgroundWorker certWorker;
        /// <summary>
        /// Shared by the download and the upload; each attaches its own DoWork, ProgressChanged and
        /// RunWorkerCompleted handlers before running and detaches them when done, so the other
        /// job's handlers never fire.
        /// </summary>
        private BackgroundWorker fileWorker;

        /// <summary>
        /// Supplies signature profiles plus TSA, CAdES, PSS and revocation settings;
        /// ConfigButton_Click replaces it with a fresh instance.
        /// </summary>
        private CryptoConfig cryptoConfig;
        /// <summary>
        /// Written only by CertWorker_ProgressChanged at 100 percent; SignButton_Click refuses to
        /// sign while it is false.
        /// </summary>
        private bool isCertValid;
        private CertInfo selectedCert;
        /// <summary>
        /// True when fileUrl is not a file URI; chooses between downloading and direct use, and
        /// which entries DeleteTempFiles removes.
        /// </summary>
        private bool isRemoteFile;
        private bool previewEnabled;
        /// <summary>
        /// Ordered working files: entry 0 is the input (local original or downloaded copy), signed
        /// outputs are appended after it. Signing reads and upload sends the last entry.
        /// </summary>
        private List<string> tempFiles;

        //Token khi Remote Sign
        private string accessToken;
        //Cookie khi Remote Sign
        private string cookieHeader;

        //Url truyen Dinh kem
        private string fileUrl;
        //Ten File
        private string fileName;
        //Cached path
        private string cachedFilePath;
        /// <summary>
        /// Outcome exposed through SignResult; failure paths store a failed result with a message,
        /// and the upload worker stores the success with the server's file reference.
        /// </summary>
        private FileSignResult signResult;
        private string uploadUrl;
        /// <summary>
        /// Extra multipart form fields sent with the upload; null means none are added.
        /// </summary>
        private List<KeyValue> formFields;

        private IContainer components;
        private GroupBox certGroupBox;
        private ComboBox certComboBox;
        private Button signButton;
        private Button cancelButton;
        private PictureBox certStatusPictureBox;
        private PictureBox signatureImagePictureBox;
        private GroupBox sampleGroupBox;
        private Label signatureTextLabel;
        private ToolTip toolTip;
        private Panel signaturePreviewPanel;
        private ComboBox profileComboBox;
        private Button configButton;
        private Panel headerPanel;
        private Label fileLabel;
        private Panel previewPanel;
        private TextBox filePathTextBox;
        private Panel statusPanel;
        private Label statusLabel;
        private Label expiryLabel;

        #endregion

        #region Constructor

        /// <summary>
        /// fileUrl must be an absolute URI or a rooted local path, since new Uri throws on anything
        /// else. Optional cookie and token values only matter for a remote download and the upload.
        /// </summary>
        public SignFileForm(string fileUrl, string uploadUrl,
            string cookieHeader = "", string accessToken = "",
            List<KeyValue> formFields = null)
        {
            // Combines three looked-up names beneath the system temp path; nothing is created on
            // disk until StartDownload runs.
            tempFolder = Path.Combine(Path.GetTempPath(), StringLookup.Get(4546), StringLookup.Get(4555), StringLookup.Get(41876));
            certWorker = new BackgroundWorker();
            fileWorker = new BackgroundWorker();
            //Config
            cryptoConfig = new CryptoConfig();
            //List temp file
            tempFiles = new List<string>();

            // Lets controls on this form use transparent background colors.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();
            // Called once here so it takes effect before any download or upload worker runs.
            UploadClient.EnableCertificateValidation();
            // Both workers must support progress and cancellation, because StartDownload and
            // StartUpload call CancelAsync and the DoWork methods call ReportProgress.
            certWorker.WorkerReportsProgress = true;
            certWorker.WorkerSupportsCancellation = true;
            fileWorker.WorkerReportsProgress = true;
            fileWorker.WorkerSupportsCancellation = true;

            this.uploadUrl = uploadUrl;
            this.cookieHeader = cookieHeader;
            this.accessToken = accessToken;
            this.formFields = formFields;

            this.fileUrl = fileUrl;
            //State File or Url
            Uri uri = new Uri(this.fileUrl);
            // A local Windows path parses as a file URI, so it yields false here; an http or https
            // address yields true and is downloaded in LoadForm.
            isRemoteFile = !uri.IsFile;

            // ToolTipIcon belongs to the whole ToolTip component, not to one control, so the
            // Warning set below is the icon all tooltips show afterwards.
            toolTip.SetToolTip(filePathTextBox, fileUrl);
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            filePathTextBox.Text = fileUrl;

            toolTip.SetToolTip(certStatusPictureBox, StringLookup.Get(29643));
            toolTip.ToolTipIcon = ToolTipIcon.Warning;
        }

        #endregion

        #region Open/Close

        /// <summary>
        /// Runs from Shown so the window is visible before any message box or download. Profiles
        /// are selected before certificates because choosing a certificate triggers
        /// CertComboBox_SelectedIndexChanged, which draws the preview with the selected profile and
        /// starts the certificate check.
        /// </summary>
        private void LoadForm()
        {
            try
            {
                previewEnabled = true;

                if (!isRemoteFile)
                {
                    //Cache File
                    try
                    {
                        cachedFilePath = fileUrl;
                        fileName = Path.GetFileName(fileUrl);

                        //Check file
                        Text = string.Format(StringLookup.Get(41147), SupportHelpers.SettingTwo, fileName);
                        // The extension is lowercased before comparing with the looked-up value,
                        // so an upper-case extension still matches; on mismatch the form closes
                        // before the path enters tempFiles.
                        if (!Path.GetExtension(fileUrl).ToLower().Equals(StringLookup.Get(41182)))
                        {
                            DialogResult result = MessageBox.Show(StringLookup.Get(19941), SupportHelpers.SettingTwo);
                            Close();
                            return;
                        }

                        //Add to List Temp
                        tempFiles.Add(cachedFilePath);

                        //Init combobox SignatureProfile
                        LoadProfiles();
                        // Setting SelectedIndex to 0 on an empty ComboBox throws, so -1 is used
                        // when nothing was listed; a valid index also raises SelectedIndexChanged
                        // and the preview handler.
                        profileComboBox.SelectedIndex = profileComboBox.Items.Count == 0 ? -1 : 0;

                        LoadCertificates();
                        certComboBox.SelectedIndex = certComboBox.Items.Count == 0 ? -1 : 0;
                    }
                    catch (Exception ex)
                    {
                        // Records a failed result for the caller before closing; fileName may
                        // already be set from the line above, or still be null if an earlier step
                        // threw.
                        signResult = new FileSignResult()
                        {
                            FileName = fileName,
                            FileServer = "",
                            Message = StringLookup.Get(41191) + ex.Message,
                            Status = false
                        };
                        DialogResult result = MessageBox.Show(StringLookup.Get(41206) + ex.Message, SupportHelpers.SettingTwo);
                        Close();
                    }
                }
                else
                {
                    // For a remote file, profiles and certificates are loaded only after the
                    // download succeeds, in DownloadWorker_RunWorkerCompleted.
                    StartDownload();
                }

            }
            catch (Exception ex)
            {
                // Catches failures outside the local branch, such as an exception thrown while
                // StartDownload sets up the worker.
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(41233) + ex.Message,
                    Status = false
                };
                DialogResult result = MessageBox.Show(StringLookup.Get(41206) + ex.Message, SupportHelpers.SettingTwo);
                Close();
            }
        }

        /// <summary>
        /// Called from LoadForm on the UI thread. If the worker is still running, it requests
        /// cancellation and sleeps in 100 ms steps while the cancel flag stays set, which blocks
        /// the UI for that time.
        /// </summary>
        private void StartDownload()
        {
            Cursor = Cursors.WaitCursor;
            if (fileWorker.IsBusy)
            {
                fileWorker.CancelAsync();
            }
            while (fileWorker.CancellationPending)
            {
                Thread.Sleep(100);
            }
            if (!Directory.Exists(tempFolder))
            {
                DirectoryInfo di = Directory.CreateDirectory(tempFolder);
            }

            //Thuc hien chuc nang o day
            statusLabel.Text = StringLookup.Get(41292);
            // Handlers are attached per run and removed in DownloadWorker_RunWorkerCompleted, so
            // the same worker can later run the upload without download handlers firing.
            fileWorker.DoWork += DownloadWorker_DoWork;
            fileWorker.ProgressChanged += DownloadWorker_ProgressChanged;
            fileWorker.RunWorkerCompleted += DownloadWorker_RunWorkerCompleted;
            fileWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a thread-pool thread. Every exception is caught and passed back as e.Result, so
        /// completion sees it as a non-null Result rather than as e.Error. It writes cachedFilePath
        /// and fileName, which the completed handler reads on the UI thread.
        /// </summary>
        private void DownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                fileWorker.ReportProgress(0);
                UploadClient client = new UploadClient();
                CookieCollection cookies = new CookieCollection();
                if (!string.IsNullOrEmpty(cookieHeader))
                {
                    // The return value is ignored; whatever collection the out parameter holds is
                    // sent with the request.
                    CookieParser.TryParseCookies(cookieHeader, out cookies);
                }

                //Tai File dinh kem
                cachedFilePath = client.DownloadFile(fileUrl, tempFolder, cookies, accessToken);
                fileName = Path.GetFileName(cachedFilePath);

                // A null Result is the success signal that DownloadWorker_RunWorkerCompleted tests
                // first.
                e.Result = null;
                fileWorker.ReportProgress(100);

            }
            catch (Exception ex)
            {
                fileWorker.ReportProgress(0, ex);
                e.Result = ex;
            }

        }

        /// <summary>
        /// Only values from 0 to 100 are formatted into the status text; the download reports just
        /// 0 at the start and 100 at the end, with no steps in between.
        /// </summary>
        private void DownloadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                statusLabel.Text = string.Format(StringLookup.Get(41345), e.ProgressPercentage);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It resets the cursor, removes this run's handlers, and then
        /// handles in turn a caught exception in Result, a cancellation, an uncaught error, and
        /// finally success.
        /// </summary>
        private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.AppStarting;
            fileWorker.DoWork -= DownloadWorker_DoWork;
            fileWorker.ProgressChanged -= DownloadWorker_ProgressChanged;
            fileWorker.RunWorkerCompleted -= DownloadWorker_RunWorkerCompleted;

            if (e.Result != null)
            {
                try
                {
                    // The inner try logs and reports any failure that occurs while building the
                    // error message, so the cleanup and Close below still run.
                    Exception error = e.Result as Exception;
                    SupportHelpers.LogException(error, false);
                    signResult = new FileSignResult()
                    {
                        FileName = fileName,
                        FileServer = "",
                        Message = StringLookup.Get(41388) + error.Message,
                        Status = false
                    };
                    DialogResult result = MessageBox.Show(StringLookup.Get(41388) + error.Message, SupportHelpers.SettingTwo);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, false);
                    signResult = new FileSignResult()
                    {
                        FileName = fileName,
                        FileServer = "",
                        Message = StringLookup.Get(41388) + ex.Message,
                        Status = false
                    };
                    MessageBox.Show(StringLookup.Get(41388) + ex.Message, SupportHelpers.SettingTwo);
                }
                // No entry has been added to tempFiles yet on this path, so the downloaded copy is
                // removed through cachedFilePath instead.
                DeleteCachedFile();
                Close();
            }
            else if (e.Cancelled)
            {
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(41449),
                    Status = false
                };
                statusLabel.Text = StringLookup.Get(41449);
                DialogResult result = MessageBox.Show(StringLookup.Get(41449), SupportHelpers.SettingTwo);
                DeleteCachedFile();
                // When the form is shown with ShowDialog, assigning DialogResult closes it, so no
                // explicit Close call is needed here.
                DialogResult = DialogResult.Abort;
            }
            else if (e.Error != null)
            {
                DeleteCachedFile();
                SupportHelpers.LogException(e.Error, false);
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(41528) + e.Error.Message,
                    Status = false
                };
                statusLabel.Text = StringLookup.Get(41528) + e.Error.Message;
                DialogResult result = MessageBox.Show(StringLookup.Get(41528) + e.Error.Message, SupportHelpers.SettingTwo);
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                try
                {
                    // The check uses the name returned by the server; throwing sends control to
                    // the catch below, which deletes the copy and closes the form.
                    if (!Path.GetExtension(fileName).ToLower().Equals(StringLookup.Get(41182)))
                    {
                        throw new Exception(StringLookup.Get(41567));
                    }
                    Text = string.Format(StringLookup.Get(41147), SupportHelpers.SettingTwo, fileName);
                    // The downloaded copy becomes tempFiles[0]; the remote branch of
                    // DeleteTempFiles later deletes it along with every signed output.
                    tempFiles.Add(cachedFilePath);
                    LoadProfiles();
                    profileComboBox.SelectedIndex = profileComboBox.Items.Count == 0 ? -1 : 0;

                    LoadCertificates();
                    certComboBox.SelectedIndex = certComboBox.Items.Count == 0 ? -1 : 0;
                }
                catch (Exception ex)
                {
                    DeleteCachedFile();
                    signResult = new FileSignResult()
                    {
                        FileName = fileName,
                        FileServer = "",
                        Message = StringLookup.Get(41616) + ex.Message,
                        Status = false
                    };
                    MessageBox.Show(StringLookup.Get(41616) + ex.Message, SupportHelpers.SettingTwo);
                    Close();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The download and upload workers read this field when they run, so a value set after
        /// construction applies to later runs.
        /// </summary>
        public string CookieHeader
        {
            get { return cookieHeader; }
            set { cookieHeader = value; }
        }

        /// <summary>
        /// Replaces fileUrl only; isRemoteFile was computed in the constructor and is not
        /// recomputed here.
        /// </summary>
        public string FilePath
        {
            get { return fileUrl; }
            set { fileUrl = value; }
        }

        /// <summary>
        /// Null until some path records an outcome; the caller reads it after the dialog has
        /// closed.
        /// </summary>
        public FileSignResult SignResult
        {
            get { return signResult; }
        }

        #endregion

        #region Delete Temp

        /// <summary>
        /// Only the download completion handler calls this, so cachedFilePath is then the
        /// downloaded copy; File.Exists returns false for null, so nothing happens when the
        /// download never set the path.
        /// </summary>
        private void DeleteCachedFile()
        {
            if (File.Exists(cachedFilePath))
            {
                File.Delete(cachedFilePath);
            }
        }

        #endregion

        #region Upload File

        /// <summary>
        /// Called from SignButton_Click after Sign returns, by which time the download handlers
        /// have been detached. It repeats StartDownload's cancel-and-wait step before attaching the
        /// upload handlers.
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
                Thread.Sleep(100);
            }

            //Thuc hien chuc nang o day
            statusLabel.Text = StringLookup.Get(41629);
            fileWorker.DoWork += UploadWorker_DoWork;
            fileWorker.ProgressChanged += UploadWorker_ProgressChanged;
            fileWorker.RunWorkerCompleted += UploadWorker_RunWorkerCompleted;
            fileWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Re-enables the sign button and follows the same branch order as the download handler.
        /// Success only sets DialogResult to OK, which closes a modal form with the temporary files
        /// still in place for FormClosing to remove.
        /// </summary>
        private void UploadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            fileWorker.DoWork -= UploadWorker_DoWork;
            fileWorker.ProgressChanged -= UploadWorker_ProgressChanged;
            fileWorker.RunWorkerCompleted -= UploadWorker_RunWorkerCompleted;
            signButton.Enabled = true;
            if (e.Result != null)
            {
                try
                {
                    Exception error = e.Result as Exception;
                    SupportHelpers.LogException(error, false);
                    signResult = new FileSignResult()
                    {
                        FileName = fileName,
                        FileServer = "",
                        Message = StringLookup.Get(41388) + error.Message,
                        Status = false
                    };
                    MessageBox.Show(StringLookup.Get(41388) + error.Message, SupportHelpers.SettingTwo);
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, false);
                    signResult = new FileSignResult()
                    {
                        FileName = fileName,
                        FileServer = "",
                        Message = StringLookup.Get(41388) + ex.Message,
                        Status = false
                    };
                    DialogResult result = MessageBox.Show(StringLookup.Get(41388) + ex.Message, SupportHelpers.SettingTwo);
                }
                // FormClosing calls DeleteTempFiles again after this; each deletion is guarded by
                // File.Exists, so the second pass finds nothing to delete.
                DeleteTempFiles();
                Close();
            }
            else if (e.Cancelled)
            {
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(41449),
                    Status = false
                };
                statusLabel.Text = StringLookup.Get(41449);
                DialogResult result = MessageBox.Show(StringLookup.Get(41449), SupportHelpers.SettingTwo);
                DeleteTempFiles();
                DialogResult = DialogResult.Abort;
            }
            else if (e.Error != null)
            {
                DeleteTempFiles();
                SupportHelpers.LogException(e.Error, false);
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(41528) + e.Error.Message,
                    Status = false
                };
                statusLabel.Text = StringLookup.Get(41528) + e.Error.Message;
                DialogResult result = MessageBox.Show(StringLookup.Get(41528) + e.Error.Message, SupportHelpers.SettingTwo);
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Left empty, so the status text set in StartUpload stays unchanged during the upload.
        /// </summary>
        private void UploadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// A non-empty accessToken takes precedence over cookies when choosing the post method. The
        /// sent file is the last tempFiles entry, which is the signed output, but it goes out under
        /// fileName, the input's name. The response is JSON; a false Status becomes an exception
        /// carrying the server's message.
        /// </summary>
        private void UploadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string response = null;
            try
            {
                fileWorker.ReportProgress(0);

                NameValueCollection fields = new NameValueCollection();
                if (formFields != null)
                {
                    foreach (KeyValue field in formFields)
                    {
                        fields.Add(field.Key, field.Value);
                    }
                }
                if (!string.IsNullOrEmpty(accessToken))
                {
                    response = UploadClient.PostMultipartFileWithToken(uploadUrl, tempFiles[tempFiles.Count - 1], fileName, StringLookup.Get(24204), StringLookup.Get(24225), fields, accessToken);
                }
                else
                {
                    response = UploadClient.PostMultipartFile(uploadUrl, tempFiles[tempFiles.Count - 1], fileName, StringLookup.Get(24204), StringLookup.Get(24225), fields, cookieHeader);
                }

                // A null response or an unreadable body throws here and ends up in the catch, like
                // a rejected upload.
                var uploadResult = JsonConvert.DeserializeObject<UploadResult>(response);
                if (uploadResult.Status)
                {
                    // Set on the worker thread; the caller reads it only after the dialog has
                    // closed.
                    signResult = new FileSignResult()
                    {
                        Status = true,
                        Message = "",
                        FileName = fileName,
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
            catch (Exception ex)
            {
                fileWorker.ReportProgress(0, ex);
                e.Result = ex;
                // Logs the raw server response, which is null when the post itself threw.
                SupportHelpers.LogException(new Exception(response), false);
            }
        }

        #endregion

        #region Delete File

        /// <summary>
        /// For a remote file every listed file is deleted, including the downloaded copy. For a
        /// local file the loop starts at index 1 in steps of 2: with [original, signed] only index
        /// 1, the signed copy, is removed, and the user's file at index 0 is never touched.
        /// </summary>
        private void DeleteTempFiles()
        {
            if (isRemoteFile)
            {
                foreach (string tempFile in tempFiles)
                {
                    if (File.Exists(tempFile))
                    {
                        File.Delete(tempFile);
                    }
                }
            }
            else
            {
                for (int index = 1; index < tempFiles.Count; index = index + 2)
                {
                    if (File.Exists(tempFiles[index]))
                    {
                        File.Delete(tempFiles[index]);
                    }
                }
            }
        }

        #endregion

        #region Service Control

        /// <summary>
        /// Every outcome is passed to the UI through ReportProgress rather than through e.Result.
        /// The certificate is re-parsed from its raw DER bytes for the checker, which runs at the
        /// current time with the config's online, OCSP and extra CRL settings.
        /// </summary>
        private void CertWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            //Kiem tra yeu cau dung tien trinh
            if (certWorker.CancellationPending)
            {
                // The cancel message is reported at 0 percent, and CertWorker_ProgressChanged
                // ignores anything below 100, so it is not displayed.
                e.Cancel = true;
                certWorker.ReportProgress(0,
                    StringLookup.Get(30018));
            }
            else
            {
                try
                {
                    if (selectedCert == null)
                    {
                        throw new Exception(StringLookup.Get(25226));
                    }

                    //Kiem tra tinh hop le
                    int checkResult = new CertChecker(new X509CertificateParser().ReadCertificate(selectedCert.X509.RawData), DateTime.Now, false, false) { OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert, OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert, CrlURLs = cryptoConfig.AdditionalCrls }.Verify();
                    // Ten of the result codes become exceptions, each carrying its own looked-up
                    // message; code 7 passes with a message, and any other value passes without
                    // one.
                    switch (checkResult)
                    {
                        case 8:
                            throw new Exception(StringLookup.Get(9504));
                        case 1:
                            throw new Exception(StringLookup.Get(9557));
                        case 2:
                            throw new Exception(StringLookup.Get(9620));
                        case 6:
                            throw new Exception(StringLookup.Get(9679));
                        case 9:
                            throw new Exception(StringLookup.Get(9756));
                        case 3:
                            throw new Exception(StringLookup.Get(9815));
                        case 10:
                            throw new Exception(StringLookup.Get(9882));
                        case 5:
                            throw new Exception(StringLookup.Get(9957));
                        case 11:
                            throw new Exception(StringLookup.Get(10091));
                        case 4:
                            throw new Exception(StringLookup.Get(10162));
                        case 7:
                            certWorker.ReportProgress(100, StringLookup.Get(10215));
                            break;
                        default:
                            certWorker.ReportProgress(100);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Reported at 100 with the exception as state, which the progress handler
                    // treats as an invalid certificate.
                    certWorker.ReportProgress(100, ex);
                }
            }
        }

        /// <summary>
        /// Acts only on the final report at 100 percent, using the type of UserState: null means
        /// valid, a string means valid with a note, and an Exception means invalid.
        /// </summary>
        private void CertWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                // Clears any expiry warning left by the previously selected certificate before the
                // new result is shown.
                expiryLabel.Text = "";
                expiryLabel.BackColor = Color.White;

                if (e.UserState == null)
                {
                    toolTip.SetToolTip(certStatusPictureBox, StringLookup.Get(30083));
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    signButton.Enabled = true;
                    statusLabel.Text = StringLookup.Get(32194);
                    certStatusPictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;
                    isCertValid = true;
                    //Warning Nearby expiration
                    if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 30)
                    {
                        string warning = String.Format(StringLookup.Get(25362),
                            selectedCert.X509.NotAfter.ToString(StringLookup.Get(25485)));
                        expiryLabel.Text = warning;
                        expiryLabel.BackColor = Color.Yellow;
                    }
                }
                else if (e.UserState is string)
                {
                    // This branch handles result code 7: the note becomes the tooltip and the
                    // status, and signing stays allowed.
                    toolTip.SetToolTip(certStatusPictureBox, (string)e.UserState);
                    toolTip.ToolTipIcon = ToolTipIcon.Info;
                    signButton.Enabled = true;
                    statusLabel.Text = (string)e.UserState;
                    certStatusPictureBox.Image = Resources.ok16;
                    signButton.Enabled = true;

                    isCertValid = true;
                }

                else if (e.UserState is Exception)
                {
                    Exception error = e.UserState as Exception;
                    toolTip.SetToolTip(certStatusPictureBox, error.Message);
                    toolTip.ToolTipIcon = ToolTipIcon.Error;
                    // Disabling the button and clearing isCertValid together block signing until
                    // another certificate passes the check.
                    signButton.Enabled = false;
                    statusLabel.Text = StringLookup.Get(30131) + error.Message;
                    toolTip.SetToolTip(statusLabel, statusLabel.Text);
                    toolTip.ToolTipIcon = ToolTipIcon.Error;
                    certStatusPictureBox.Image = Resources.alert2;

                    isCertValid = false;
                }
            }
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Re-enables the list and removes the handlers. Because IsBusy is already false here, the
        /// auto-sign call for a single certificate gets past the first guard in SignButton_Click;
        /// the remaining guards still stop an invalid certificate.
        /// </summary>
        private void CertWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            certComboBox.Enabled = true;
            certWorker.DoWork -= CertWorker_DoWork;
            certWorker.ProgressChanged -= CertWorker_ProgressChanged;
            certWorker.RunWorkerCompleted -= CertWorker_RunWorkerCompleted;

            if (certComboBox.Items.Count == 1)
            {
                SignButton_Click(null, null);
            }
        }

        /// <summary>
        /// A request made while a check is already running is dropped. DoEvents lets the loading
        /// icon and the disabled controls repaint before control returns.
        /// </summary>
        private void StartCertCheck()
        {
            if (!certWorker.IsBusy)
            {
                certWorker.DoWork += CertWorker_DoWork;
                certWorker.ProgressChanged += CertWorker_ProgressChanged;
                certWorker.RunWorkerCompleted += CertWorker_RunWorkerCompleted;
                certWorker.RunWorkerAsync();
                certStatusPictureBox.Image = Resources.loading2;
                signButton.Enabled = false;
                certComboBox.Enabled = false;
                Application.DoEvents();
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Clears the list first so reloading on every drop-down does not duplicate entries.
        /// Certificates whose CertInfo wrapper throws are logged and skipped, and the store is
        /// opened read-only.
        /// </summary>
        private void LoadCertificates()
        {
            certComboBox.Items.Clear();

            //Đọc tất cả các chứng thư
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            foreach (X509Certificate2 sha in store.Certificates)
            {
                try
                {
                    CertInfo signCertificate = new CertInfo(sha);
                    //DigitalSignature 0x80
                    if ((signCertificate.KeyUsages & X509KeyUsageFlags.DigitalSignature) == X509KeyUsageFlags.DigitalSignature)
                    {
                        certComboBox.Items.Add(signCertificate);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, false);
                }
            }

            //close the store when finished
            store.Close();
        }

        /// <summary>
        /// Clears the list before refilling it. No index is selected here; LoadForm and the
        /// download handler set index 0 themselves.
        /// </summary>
        private void LoadProfiles()
        {
            profileComboBox.Items.Clear();
            foreach (SignatureProfile profile in cryptoConfig.PdfSignerProfiles)
            {
                //Hiện thi những đối tương liên quan đến kí PDF
                if (profile.ProfileType == 0)
                    profileComboBox.Items.Add(profile);
            }
        }

        private string GetUniqueFileName(string filePath)
        {
            int counter = 1;
            string directory = Path.GetDirectoryName(filePath);
            string nameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            string candidate = string.Format(StringLookup.Get(41883), directory, nameWithoutExtension, counter.ToString());
            while (File.Exists(candidate))
            {
                counter += 1;
                candidate = string.Format(StringLookup.Get(41883), directory, nameWithoutExtension, counter.ToString());
            }
            return candidate;
        }

        /// <summary>
        /// Mode 0 shows text only, mode 1 the image only, and mode 2 both, with the text docked
        /// left. Any other mode leaves visibility unchanged but still builds the text. A null
        /// certInfo uses looked-up placeholder values for the name, email and organisation.
        /// </summary>
        private void ShowSignaturePreview(CertInfo certInfo, SignatureProfile signatureProfile)
        {
            SignatureProfile profile = signatureProfile;

            if (profile.Mode == 0)
            {
                signatureTextLabel.Visible = true;
                signatureTextLabel.Dock = DockStyle.Left;
                signatureImagePictureBox.Visible = false;
            }
            else if (profile.Mode == 1)
            {
                signatureTextLabel.Visible = false;

                signatureImagePictureBox.Visible = true;
                signatureImagePictureBox.Dock = DockStyle.Fill;
            }
            else if (profile.Mode == 2)
            {
                signatureTextLabel.Visible = true;
                signatureTextLabel.Dock = DockStyle.Left;
                signatureTextLabel.Location = new Point(3, 3);
                signatureTextLabel.Size = new Size(signatureImagePictureBox.Width, signatureImagePictureBox.Height);
                signatureImagePictureBox.Visible = true;
                signatureImagePictureBox.Dock = DockStyle.Fill;
                signatureImagePictureBox.Location = new Point(3, 3);
                signatureImagePictureBox.Size = new Size(signatureImagePictureBox.Width, signatureImagePictureBox.Height);
            }

            if (profile.Mode != 1)
            {
                StringBuilder sb = new StringBuilder();

                string commonName, subject, office;

                if (certInfo == null)
                {
                    commonName = StringLookup.Get(14272);
                    subject = StringLookup.Get(14364);
                    office = StringLookup.Get(14468);
                }
                else
                {
                    commonName = certInfo.CommonName;
                    subject = certInfo.Email;
                    // With a non-empty OU the organisation line is OU, a looked-up separator, then
                    // O; otherwise it is O alone.
                    office = string.IsNullOrEmpty(certInfo.OU) ? certInfo.O : certInfo.OU + StringLookup.Get(34108) + certInfo.O;
                }

                if (profile.ShowLabel)
                {
                    sb.Append(StringLookup.Get(26753) + commonName);

                    // The email line is skipped when empty even if ShowEmail is set, but the
                    // organisation line is added even when empty.
                    if (profile.ShowEmail)
                    {
                        if (!string.IsNullOrEmpty(subject))
                        {
                            sb.Append(Environment.NewLine).Append(StringLookup.Get(26770)).Append(subject);
                        }
                    }

                    if (profile.ShowOrg)
                    {
                        sb.Append(Environment.NewLine).Append(StringLookup.Get(26785)).Append(office);
                    }

                    if (profile.ShowDate)
                    {
                        sb.Append(Environment.NewLine).Append(StringLookup.Get(14515)).Append(DateTime.Now.ToString(StringLookup.Get(41700), CultureInfo.CreateSpecificCulture(StringLookup.Get(26847))));
                    }
                }
                else
                {
                    sb.Append(commonName);

                    if (profile.ShowEmail)
                    {
                        if (!string.IsNullOrEmpty(subject))
                        {
                            sb.Append(Environment.NewLine);
                            sb.Append(subject);
                        }
                    }

                    if (profile.ShowOrg)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(office);
                    }

                    if (profile.ShowDate)
                    {
                        sb.Append(Environment.NewLine);
                        sb.Append(DateTime.Now.ToString(StringLookup.Get(41700), CultureInfo.CreateSpecificCulture(StringLookup.Get(26847))));
                    }
                }

                // Grows the font from 2 points until the wrapped text measured in a square box is
                // taller than the label, capped just past 500. Example: a 430x100 label gives
                // min(100, 215) = 100, so the text is measured within 100x90.
                float fontsize = 2f;
                while (true)
                {
                    int size = (signatureTextLabel.Width / 2) > signatureTextLabel.Height ? signatureTextLabel.Height : signatureTextLabel.Width / 2;
                    Size s = TextRenderer.MeasureText(sb.ToString(), new Font(StringLookup.Get(29017), fontsize, FontStyle.Regular, GraphicsUnit.Point), new Size(size, size - 10), TextFormatFlags.WordBreak);

                    if (s.Height > signatureTextLabel.Height)
                    {
                        break;
                    }

                    if (fontsize > 500f)
                        break;

                    fontsize += 1;
                }
                // Uses a size one point above the size at which the loop stopped.
                signatureTextLabel.Font = new Font(StringLookup.Get(29017), fontsize + 1, FontStyle.Regular, GraphicsUnit.Point);
                signatureTextLabel.Text = sb.ToString();
            }
            // Any decode or dispose failure is ignored, so a bad stored image does not stop the
            // preview.
            if (profile.Mode != 0 && !string.IsNullOrEmpty(profile.Image))
            {
                try
                {
                    signatureImagePictureBox.Image.Dispose();
                    signatureImagePictureBox.Image = CryptoConfig.Base64ToBitmap(profile.Image);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Stores the selection, starts the background check and redraws the preview. A null
        /// profile makes ShowSignaturePreview throw, and that is swallowed so the check still runs.
        /// </summary>
        private void CertComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (certComboBox.SelectedItem == null)
                return;
            selectedCert = certComboBox.SelectedItem as CertInfo;
            certStatusPictureBox.Image = Resources.loading2;
            StartCertCheck();

            //Thiet lap hinh anh chu ky
            try
            {
                SignatureProfile profile = profileComboBox.SelectedItem as SignatureProfile;
                ShowSignaturePreview(selectedCert, profile);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the list losing its text: the selected certificate is forgotten and the warning
        /// icon and status come back.
        /// </summary>
        private void CertComboBox_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(certComboBox.Text))
            {
                selectedCert = null;
                certStatusPictureBox.Image = Resources.alert2;
                toolTip.SetToolTip(certStatusPictureBox, StringLookup.Get(29643));
                toolTip.ToolTipIcon = ToolTipIcon.Warning;
                statusLabel.Text = StringLookup.Get(29643);
            }
        }

        /// <summary>
        /// Redraws with the current certificate; before any certificate is chosen, selectedCert is
        /// null and placeholder text is shown.
        /// </summary>
        private void ProfileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (profileComboBox.SelectedItem != null)
            {
                if (profileComboBox.SelectedItem is SignatureProfile)
                {
                    SignatureProfile profile = profileComboBox.SelectedItem as SignatureProfile;
                    ShowSignaturePreview(selectedCert, profile);
                }
            }
        }

        /// <summary>
        /// Starts loading only once the window is shown, so the message boxes in LoadForm have a
        /// visible owner form.
        /// </summary>
        private void SignFileForm_Shown(object sender, EventArgs e)
        {
            LoadForm();
        }

        /// <summary>
        /// Guards run in order: cert check running, file worker busy, no profiles, none selected,
        /// no certificates, none selected, certificate invalid. Each returns before tempFiles
        /// changes. The output goes in the input's directory, named by a looked-up template around
        /// the input's base name.
        /// </summary>
        private void SignButton_Click(object sender, EventArgs e)
        {
            SignatureProfile profile = null;
            if (certWorker.IsBusy)
            {
                statusLabel.Text = StringLookup.Get(30175);
                return;
            }
            if (fileWorker.IsBusy)
            {
                statusLabel.Text = StringLookup.Get(35193);
                return;
            }
            if (profileComboBox.Items.Count <= 0)
            {
                statusLabel.Text = StringLookup.Get(41926);
                return;
            }
            if (profileComboBox.SelectedItem == null)
            {
                statusLabel.Text = StringLookup.Get(42062);
                return;
            }
            profile = profileComboBox.SelectedItem as SignatureProfile;
            if (certComboBox.Items.Count <= 0)
            {
                statusLabel.Text = StringLookup.Get(30273);
                return;
            }
            if (certComboBox.SelectedItem == null)
            {
                statusLabel.Text = StringLookup.Get(30342);
                return;
            }
            if (!isCertValid)
            {
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(32497),
                    Status = false
                };
                statusLabel.Text = StringLookup.Get(30447);
                return;
            }
            signButton.Enabled = true;
            string inputFilePath = tempFiles[tempFiles.Count - 1];
            string outputFilePath = Path.Combine(Path.GetDirectoryName(inputFilePath), string.Format(StringLookup.Get(41747), Path.GetFileNameWithoutExtension(inputFilePath)));
            // The output is listed before signing. If signing fails, it is deleted and taken off
            // the list, so a retry signs the same input again.
            tempFiles.Add(outputFilePath);
            Bitmap bm = null;
            // GetTempFileName creates an empty file right away; the finally block deletes it on
            // every path.
            string tmpFile = Path.GetTempFileName();
            try
            {
                Cursor = Cursors.WaitCursor;
                statusLabel.Text = StringLookup.Get(35232);
                if (!isCertValid)
                {
                    throw new Exception(StringLookup.Get(35277));
                }

                Bitmap image = null;
                try
                {
                    try
                    {
                        // Falls back to the built-in image when the profile has none; decode or
                        // save failures are re-raised as one exception with a looked-up message.
                        image = !string.IsNullOrEmpty(profile.Image) ? CryptoConfig.Base64ToBitmap(profile.Image) : Resources.quoc_huy_vietnam;
                        image.Save(tmpFile);
                    }
                    catch
                    {
                        throw new Exception(StringLookup.Get(2153));
                    }
                }
                finally
                {
                    if (image != null)
                    {
                        image.Dispose();
                    }
                }

                // Image.FromFile keeps tmpFile locked until the bitmap is disposed, which is why
                // the finally block disposes bm before deleting the file.
                bm = (Bitmap)Image.FromFile(tmpFile);
                //Sign
                PdfSigner pdfSigner = new PdfSigner(inputFilePath, outputFilePath, selectedCert.X509);
                // The placement below is computed from the size of page 1, while the signature
                // itself goes on profile.Page.
                iText.Kernel.Geom.Rectangle mediasize = pdfSigner.GetPageSize(1);
                pdfSigner.Reason = String.Format(StringLookup.Get(27826), selectedCert.ToString());
                pdfSigner.Location = selectedCert.Location;
                pdfSigner.Contact = SupportHelpers.SettingFour;
                // Mode 0 draws the description only, mode 1 the image only, and every other value
                // draws both, so the image is set for all modes except 0.
                switch (profile.Mode)
                {
                    case 0:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                        break;

                    case 1:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        pdfSigner.SignatureImage = CryptoConfig.BitmapToImage(bm);
                        break;

                    default:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        pdfSigner.SignatureImage = CryptoConfig.BitmapToImage(bm);
                        break;
                }
                pdfSigner.DescriptionFontSize = profile.FontSize;
                // The signed appearance text is built by PdfSigner from the certificate and the
                // profile's flags, separately from the preview text.
                string description = PdfSigner.GetDefaultDescription(selectedCert.X509, profile.ShowLabel, profile.ShowEmail, profile.ShowOrg, profile.ShowDate);
                pdfSigner.SignatureDescription = description;
                pdfSigner.RSAPSSMode = cryptoConfig.IsPss;
                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                if (cryptoConfig.UsedTsa)
                {
                    // A TSA client using the configured address with no username or password, a
                    // 4096-byte token size estimate and a looked-up digest name; it stays null
                    // when the config has TSA off.
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(cryptoConfig.TsaAddress, null, null, 4096, StringLookup.Get(3348));
                }
                if (cryptoConfig.UsedCAdES)
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                // PDF coordinates start at the bottom-left, with a 10-unit margin. Cases 0 to 3
                // are top-left, top-right, bottom-left and bottom-right. Example: a 595x842 page,
                // a 200x80 box and case 1 give x = 385 and y = 752.
                float x = 0, y = 0;
                switch (profile.DefaultPosition)
                {
                    case 0:
                        x = 10;
                        y = mediasize.GetHeight() - profile.SignatureHeight - 10;
                        break;

                    case 1:
                        x = mediasize.GetWidth() - profile.SignatureWidth - 10;
                        y = mediasize.GetHeight() - profile.SignatureHeight - 10;
                        break;

                    case 2:
                        x = 10;
                        y = 10;
                        break;

                    case 3:
                        x = mediasize.GetWidth() - profile.SignatureWidth - 10;
                        y = 10;
                        break;

                    default:
                        x = 0;
                        y = mediasize.GetHeight() - profile.SignatureHeight - 10;
                        break;
                }
                pdfSigner.Sign(profile.Page, (int)x, (int)y, profile.SignatureWidth, profile.SignatureHeight, tsaClient, null);
                statusLabel.Text = StringLookup.Get(31327);
                // The upload runs asynchronously, so the finally block below runs right after the
                // worker starts, not when it finishes.
                StartUpload();
            }
            catch (Exception ex)
            {
                statusLabel.Text = String.Format(StringLookup.Get(41776), ex.Message);
                toolTip.SetToolTip(statusLabel, statusLabel.Text);
                toolTip.ToolTipIcon = ToolTipIcon.Error;
                SupportHelpers.LogException(ex, false);
                // Takes the output added before the try back off the list and deletes any partial
                // file; a failed delete is only logged.
                tempFiles.RemoveAt(tempFiles.Count - 1);
                try
                {
                    if (File.Exists(outputFilePath))
                    {
                        File.Delete(outputFilePath);
                    }
                }
                catch (Exception deleteEx)
                {
                    SupportHelpers.LogException(deleteEx, false);
                }
                return;
            }
            finally
            {
                // Disposing bm releases the lock on tmpFile, which must happen before the
                // File.Delete below.
                Cursor = Cursors.Default;
                if (bm != null)
                {
                    bm.Dispose();
                }
                File.Delete(tmpFile);
            }
        }

        /// <summary>
        /// Keeps any earlier failure recorded in signResult; the designer also gives this button
        /// DialogResult.Cancel, which closes a modal form.
        /// </summary>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (signResult == null)
            {
                signResult = new FileSignResult()
                {
                    FileName = fileName,
                    FileServer = "",
                    Message = StringLookup.Get(8419),
                    Status = false
                };
            }
            Close();
        }

        /// <summary>
        /// Runs on every close path, so temporary files are removed even after success. Any
        /// exception is written to the console and closing continues.
        /// </summary>
        private void SignFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                signatureImagePictureBox.Image.Dispose();
                DeleteTempFiles();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Re-reads the store each time the list opens, so certificates added since the last load
        /// appear.
        /// </summary>
        private void CertComboBox_DropDown(object sender, EventArgs e)
        {
            LoadCertificates();
        }

        /// <summary>
        /// The dialog's result is ignored; a new CryptoConfig replaces the old one and the profiles
        /// are listed again from it.
        /// </summary>
        private void ConfigButton_Click(object sender, EventArgs e)
        {
            FormConfig fm = new FormConfig();
            DialogResult result = fm.ShowDialog();
            cryptoConfig = new CryptoConfig();
            LoadProfiles();
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, which owns the ToolTip, before disposing the base form.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignFileForm));
            certGroupBox = new GroupBox();
            certStatusPictureBox = new PictureBox();
            certComboBox = new ComboBox();
            sampleGroupBox = new GroupBox();
            previewPanel = new Panel();
            signaturePreviewPanel = new Panel();
            signatureImagePictureBox = new PictureBox();
            signatureTextLabel = new Label();
            profileComboBox = new ComboBox();
            signButton = new Button();
            cancelButton = new Button();
            toolTip = new ToolTip(components);
            configButton = new Button();
            headerPanel = new Panel();
            filePathTextBox = new TextBox();
            fileLabel = new Label();
            statusPanel = new Panel();
            statusLabel = new Label();
            expiryLabel = new Label();
            certGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)certStatusPictureBox).BeginInit();
            sampleGroupBox.SuspendLayout();
            previewPanel.SuspendLayout();
            signaturePreviewPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)signatureImagePictureBox).BeginInit();
            headerPanel.SuspendLayout();
            statusPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox2
            //
            certGroupBox.Anchor = ((((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Bottom)
                        | AnchorStyles.Right));
            certGroupBox.Controls.Add(expiryLabel);
            certGroupBox.Controls.Add(certStatusPictureBox);
            certGroupBox.Controls.Add(certComboBox);
            certGroupBox.Font = new Font(StringLookup.Get(5532), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            certGroupBox.Location = new Point(8, 296);
            certGroupBox.Name = StringLookup.Get(5853);
            certGroupBox.Size = new Size(568, 80);
            certGroupBox.TabIndex = 4;
            certGroupBox.TabStop = false;
            certGroupBox.Text = StringLookup.Get(33264);
            //
            // pictureBox1
            //
            certStatusPictureBox.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
            certStatusPictureBox.Image = Resources.alert2;
            certStatusPictureBox.Location = new Point(538, 28);
            certStatusPictureBox.Name = StringLookup.Get(28878);
            certStatusPictureBox.Size = new Size(22, 22);
            certStatusPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            certStatusPictureBox.TabIndex = 9;
            certStatusPictureBox.TabStop = false;
            toolTip.SetToolTip(certStatusPictureBox, StringLookup.Get(28903));
            //
            // cbo_ChuKy
            //
            certComboBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            certComboBox.BackColor = SystemColors.Control;
            certComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            certComboBox.FormattingEnabled = true;
            certComboBox.Location = new Point(6, 32);
            certComboBox.Name = StringLookup.Get(28952);
            certComboBox.Size = new Size(553, 21);
            certComboBox.TabIndex = 8;
            certComboBox.DropDown += new EventHandler(CertComboBox_DropDown);
            certComboBox.SelectedIndexChanged += new EventHandler(CertComboBox_SelectedIndexChanged);
            certComboBox.TextChanged += new EventHandler(CertComboBox_TextChanged);
            //
            // groupBox1
            //
            sampleGroupBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            sampleGroupBox.Controls.Add(previewPanel);
            sampleGroupBox.Controls.Add(profileComboBox);
            sampleGroupBox.Font = new Font(StringLookup.Get(5532), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            sampleGroupBox.Location = new Point(8, 69);
            sampleGroupBox.Name = StringLookup.Get(19382);
            sampleGroupBox.Size = new Size(568, 221);
            sampleGroupBox.TabIndex = 5;
            sampleGroupBox.TabStop = false;
            sampleGroupBox.Text = StringLookup.Get(17633);
            //
            // panel1
            //
            previewPanel.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            previewPanel.BackColor = Color.White;
            previewPanel.Controls.Add(signaturePreviewPanel);
            previewPanel.Location = new Point(6, 57);
            previewPanel.Name = StringLookup.Get(28981);
            previewPanel.Size = new Size(554, 154);
            previewPanel.TabIndex = 6;
            //
            // panel201
            //
            signaturePreviewPanel.BackColor = SystemColors.ControlLightLight;
            signaturePreviewPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            signaturePreviewPanel.Controls.Add(signatureImagePictureBox);
            signaturePreviewPanel.Controls.Add(signatureTextLabel);
            signaturePreviewPanel.Location = new Point(122, 39);
            signaturePreviewPanel.Name = StringLookup.Get(16021);
            signaturePreviewPanel.Size = new Size(430, 100);
            signaturePreviewPanel.TabIndex = 6;
            //
            // pictureBox1
            //
            signatureImagePictureBox.Cursor = Cursors.Hand;
            signatureImagePictureBox.Image = Resources.quoc_huy_vietnam;
            signatureImagePictureBox.Location = new Point(103, 45);
            signatureImagePictureBox.Name = StringLookup.Get(28994);
            signatureImagePictureBox.Size = new Size(260, 200);
            signatureImagePictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            signatureImagePictureBox.TabIndex = 8;
            signatureImagePictureBox.TabStop = false;
            //
            // label32
            //
            signatureTextLabel.Font = new Font(StringLookup.Get(29017), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            signatureTextLabel.Location = new Point(-3, -4);
            signatureTextLabel.Name = StringLookup.Get(17877);
            signatureTextLabel.Size = new Size(430, 100);
            signatureTextLabel.TabIndex = 7;
            signatureTextLabel.Text = StringLookup.Get(29030);
            signatureTextLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // comboBox2
            //
            profileComboBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            profileComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            profileComboBox.FormattingEnabled = true;
            profileComboBox.Location = new Point(6, 20);
            profileComboBox.Name = StringLookup.Get(29296);
            profileComboBox.Size = new Size(553, 21);
            profileComboBox.TabIndex = 4;
            profileComboBox.SelectedIndexChanged += new EventHandler(ProfileComboBox_SelectedIndexChanged);
            //
            // button1
            //
            signButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            signButton.Font = new Font(StringLookup.Get(5532), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            signButton.ImageAlign = ContentAlignment.TopLeft;
            signButton.Location = new Point(392, 421);
            signButton.Name = StringLookup.Get(24518);
            signButton.Size = new Size(90, 34);
            signButton.TabIndex = 7;
            signButton.Text = StringLookup.Get(29331);
            signButton.UseVisualStyleBackColor = true;
            signButton.Click += new EventHandler(SignButton_Click);
            //
            // button3
            //
            cancelButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Font = new Font(StringLookup.Get(5532), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            cancelButton.ImageAlign = ContentAlignment.TopLeft;
            cancelButton.Location = new Point(488, 421);
            cancelButton.Name = StringLookup.Get(6405);
            cancelButton.Size = new Size(90, 34);
            cancelButton.TabIndex = 9;
            cancelButton.Text = StringLookup.Get(5500);
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new EventHandler(CancelButton_Click);
            //
            // toolTip1
            //
            toolTip.ToolTipIcon = ToolTipIcon.Info;
            //
            // button2
            //
            configButton.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            configButton.Font = new Font(StringLookup.Get(5532), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            configButton.ImageAlign = ContentAlignment.TopLeft;
            configButton.Location = new Point(8, 421);
            configButton.Name = StringLookup.Get(29342);
            configButton.Size = new Size(208, 34);
            configButton.TabIndex = 10;
            configButton.Text = StringLookup.Get(29361);
            configButton.UseVisualStyleBackColor = true;
            configButton.Click += new EventHandler(ConfigButton_Click);
            //
            // panel2
            //
            headerPanel.BackColor = SystemColors.ActiveCaption;
            headerPanel.Controls.Add(filePathTextBox);
            headerPanel.Controls.Add(fileLabel);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.ForeColor = SystemColors.ControlLightLight;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Name = StringLookup.Get(29378);
            headerPanel.Size = new Size(578, 32);
            headerPanel.TabIndex = 11;
            //
            // txt_ChuKy
            //
            filePathTextBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            filePathTextBox.BackColor = SystemColors.ActiveCaption;
            filePathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            filePathTextBox.Location = new Point(6, 6);
            filePathTextBox.Name = StringLookup.Get(35648);
            filePathTextBox.ReadOnly = true;
            filePathTextBox.Size = new Size(561, 20);
            filePathTextBox.TabIndex = 5;
            //
            // label1
            //
            fileLabel.AutoSize = false;
            fileLabel.Font = new Font(StringLookup.Get(5532), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 163);
            fileLabel.ForeColor = SystemColors.ActiveCaptionText;
            fileLabel.Location = new Point(6, 8);
            fileLabel.Name = StringLookup.Get(2507);
            fileLabel.Size = new Size(130, 16);
            fileLabel.TabIndex = 4;
            fileLabel.Text = StringLookup.Get(42208);
            //
            // panel3
            //
            statusPanel.BackColor = SystemColors.Info;
            statusPanel.Controls.Add(statusLabel);
            statusPanel.Dock = DockStyle.Bottom;
            statusPanel.Location = new Point(0, 461);
            statusPanel.Name = StringLookup.Get(41830);
            statusPanel.Size = new Size(578, 16);
            statusPanel.TabIndex = 14;
            //
            // label2
            //
            statusLabel.AutoEllipsis = false;
            statusLabel.Location = new Point(6, 1);
            statusLabel.Name = StringLookup.Get(29513);
            statusLabel.Size = new Size(564, 15);
            statusLabel.TabIndex = 3;
            statusLabel.Text = StringLookup.Get(20764);
            //
            // label3
            //
            expiryLabel.AutoSize = false;
            expiryLabel.Location = new Point(15, 60);
            expiryLabel.Name = StringLookup.Get(29532);
            expiryLabel.Size = new Size(82, 13);
            expiryLabel.TabIndex = 10;
            //
            // SignForm
            //
            this.AcceptButton = signButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(578, 477);
            this.Controls.Add(statusPanel);
            this.Controls.Add(headerPanel);
            this.Controls.Add(sampleGroupBox);
            this.Controls.Add(cancelButton);
            this.Controls.Add(configButton);
            this.Controls.Add(signButton);
            this.Controls.Add(certGroupBox);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = ((Icon)(resources.GetObject(StringLookup.Get(2601))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(301, 337);
            this.Name = StringLookup.Get(42245);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringLookup.Get(33728);
            this.TopMost = false;
            this.FormClosing += new FormClosingEventHandler(SignFileForm_FormClosing);
            this.Shown += new EventHandler(SignFileForm_Shown);
            certGroupBox.ResumeLayout(false);
            certGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)certStatusPictureBox).EndInit();
            sampleGroupBox.ResumeLayout(false);
            previewPanel.ResumeLayout(false);
            signaturePreviewPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)signatureImagePictureBox).EndInit();
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            statusPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
