/*
 * Shows a Windows Forms dialog that puts a visible digital signature on one PDF, using a
 * certificate picked from the local certificate store, and then posts the signed copy to
 * m_signServiceHosts. When the form is shown, DoTheJob runs Init_form, which either checks a local
 * path at once or starts a background download into a temp file; both routes end by filling the
 * certificate list. Picking a certificate starts a check on m_backgroundWorker that sets
 * m_validSign. btnSign_Click requires m_validSign, signs an entry of m_tempFiles into a new temp
 * file and starts the upload on m_backgroundSignForPublicWorker. Each worker run attaches its
 * handlers just before RunWorkerAsync and removes them in its completion handler, so the same
 * worker can serve download and upload in turn. Every route that ends the dialog leaves a
 * FileSignResult in m_signResult, which the caller reads through SignResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Crypto;
using ObsaNor.Properties;
using ObsaNor.Services;

namespace PdfSigning
{
    internal class SignForm : Form
    {
        /// <summary>
        /// Runs only the certificate check; its handlers are attached in
        /// Init_pbInvalidCertificateRun and removed in
        /// m_backgroundWorker_CertificateCheckRun_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker m_backgroundWorker;

        /// <summary>
        /// Shared by the download (Init_DownloadRun) and the upload (Init_UploadRun), which attach
        /// different handler sets. btnSign_Click refuses to sign while it is busy.
        /// </summary>
        private BackgroundWorker m_backgroundSignForPublicWorker;

        private const string SIGNPROPERTYFORMAT = "yyyy-MM-ddTHH:mm:sszzz";

        private int m_propLeft;
        private CryptoConfig m_cryptoConfig;
        /// <summary>
        /// Gate for signing: set only by the certificate-check ProgressChanged handler and read by
        /// btnSign_Click before anything is written.
        /// </summary>
        private bool m_validSign;
        /// <summary>
        /// Certificate currently chosen in ccbListCaToken. It becomes null when the combo text is
        /// cleared, and ShowSigner then falls back to a placeholder name.
        /// </summary>
        private CertInfo m_certInfo;
        private bool m_isRemoteFile;
        private string m_signServiceHosts;
        /// <summary>
        /// Cookie text. It is parsed for the download and passed unchanged to PostMultipartFile
        /// when no m_clientId is set.
        /// </summary>
        private string m_userToken;
        /// <summary>
        /// Holds the constructor's secretKey argument. When it is non-empty, the token variants of
        /// download and upload are used instead of the cookie-based ones.
        /// </summary>
        private string m_clientId;
        /// <summary>
        /// Compared against two values in the constructor to choose which sign-type radio button
        /// starts checked.
        /// </summary>
        private int m_actionForm;
        /// <summary>
        /// Successive versions of the document: the source path or the downloaded temp file first,
        /// then each signed output. Signing and upload index it by counting back from the end.
        /// </summary>
        private List<string> m_tempFiles;
        /// <summary>
        /// Temp files removed in SignForm_FormClosing. The local source path is added to
        /// m_tempFiles but never here, so the caller's file is not deleted.
        /// </summary>
        private List<string> m_listFilesToDelete;
        /// <summary>
        /// Outcome handed to the caller. It is filled on every failure path, on a successful
        /// upload, and by CloseForm or FormClosing when still null.
        /// </summary>
        private FileSignResult m_signResult;
        /// <summary>
        /// Optional key/value pairs that Work_DoWork copies into the multipart upload. Null is
        /// allowed.
        /// </summary>
        private List<KeyValue> m_extraParamenters;
        /// <summary>
        /// Local path or remote address as passed in. It is reported as FileName in every result
        /// and passed to the upload calls.
        /// </summary>
        private string m_fileToSign;
        /// <summary>
        /// Name shown in the title bar. It comes from the download's return value or from the last
        /// path segment of m_fileToSign.
        /// </summary>
        private string m_fileName;

        /// <summary>
        /// Designer container. It owns toolTip and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private GroupBox gbCertificate;
        private ComboBox ccbListCaToken;
        private Button btnSign;
        private Button btnClose;
        private PictureBox pbInvalidCertificate;
        private GroupBox gbSigningInformation;
        private Label lbSigningInformation;
        private ToolTip toolTip;
        private Panel pnSigningInformation;
        private Button btnConfig;
        private Panel pnHeader;
        private Label lbFileNameTitle;
        private Panel pnSigningInformationBorder;
        private TextBox tbFileName;
        private StatusStrip statusStrip;
        private ToolStripProgressBar pbProgressBar;
        private ToolStripStatusLabel lbMessages;
        private GroupBox gbSignType;
        private RadioButton rbSignTypeSecond;
        private RadioButton rbSignTypeFirst;
        private RadioButton rbSignTypeDefault;
        private Label lbCertInvalid;

        /// <summary>
        /// InitializeComponent must run before the radio buttons, toolTip and tbFileName are
        /// touched below, because it creates them. The workers are created first so that their
        /// flags can be set afterwards.
        /// </summary>
        public SignForm(string fileToSign, string signServiceHosts, int actionForm, string userToken = "", string secretKey = "", List<KeyValue> extraParameters = null, bool isRemoteFile = true)
        {
            m_backgroundWorker = new BackgroundWorker();
            m_backgroundSignForPublicWorker = new BackgroundWorker();
            m_propLeft = Numbers.GetInt(18748);
            m_tempFiles = new List<string>();
            m_listFilesToDelete = new List<string>();
            SetStyle((ControlStyles)Numbers.GetInt(18756), Numbers.GetInt(18760) != 0);
            InitializeComponent();
            m_cryptoConfig = new CryptoConfig();
            // Called once here, before either worker starts a download or an upload through
            // UploadClient.
            UploadClient.EnableCertificateValidation();
            m_backgroundWorker.WorkerReportsProgress = Numbers.GetInt(18764) != 0;
            m_backgroundWorker.WorkerSupportsCancellation = Numbers.GetInt(18768) != 0;
            m_backgroundSignForPublicWorker.WorkerReportsProgress = Numbers.GetInt(18772) != 0;
            m_backgroundSignForPublicWorker.WorkerSupportsCancellation = Numbers.GetInt(18776) != 0;
            m_actionForm = actionForm;
            // Only one branch runs. Because the radio buttons share gbSignType, checking one
            // unchecks the others and raises their CheckedChanged handlers.
            if (m_actionForm == Numbers.GetInt(18780))
            {
                rbSignTypeFirst.Checked = Numbers.GetInt(18788) != 0;
            }
            else if (m_actionForm == Numbers.GetInt(18784))
            {
                rbSignTypeSecond.Checked = Numbers.GetInt(18792) != 0;
            }
            else
            {
                rbSignTypeDefault.Checked = Numbers.GetInt(18796) != 0;
            }
            m_signServiceHosts = signServiceHosts;
            m_userToken = userToken;
            m_clientId = secretKey;
            m_fileToSign = fileToSign;
            m_extraParamenters = extraParameters;
            m_isRemoteFile = isRemoteFile;
            // The tool tip and the text box both show fileToSign exactly as passed, not the
            // shorter m_fileName computed later.
            toolTip.SetToolTip(tbFileName, fileToSign);
            toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(18800);
            tbFileName.Text = fileToSign;
            toolTip.SetToolTip(pbInvalidCertificate, StringLookup.Get(29643));
            toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(18804);
        }

        /// <summary>
        /// Null while the dialog is open and nothing has finished. After closing it is non-null,
        /// because SignForm_FormClosing fills a default.
        /// </summary>
        public FileSignResult SignResult
        {
            get { return m_signResult; }
        }

        /// <summary>
        /// Prepares the form for one of two sources. A local file is checked synchronously here. A
        /// remote one is handed to Init_DownloadRun, and the rest of that setup runs in its
        /// completion handler.
        /// </summary>
        private void Init_form()
        {
            try
            {
                if (!m_isRemoteFile)
                {
                    try
                    {
                        // Adding the source path makes it the only entry, so btnSign_Click signs
                        // it directly. It is not put in m_listFilesToDelete, so closing leaves it
                        // in place.
                        m_tempFiles.Add(m_fileToSign);
                        m_fileName = Path.GetFileName(m_fileToSign);
                        Text = string.Format(StringLookup.Get(19888), SupportHelpers.SettingTwo, m_fileName);
                        // Rejects a file that PdfSigner.IsPDF does not accept. The throw lands in
                        // the inner catch, which records a failure result and closes the form.
                        if (!VGCACrypto.PdfSigner.IsPDF(m_fileToSign))
                        {
                            throw new Exception(StringLookup.Get(19941));
                        }
                        LoadDsCertListFromStore();
                        // The index used depends on whether the store yielded any certificate.
                        // When an item becomes selected, SelectedIndexChanged fires, and
                        // CertAndKeyUsages_SelectedIndexChanged starts the certificate check and
                        // the preview.
                        ccbListCaToken.SelectedIndex = ccbListCaToken.Items.Count == 0 ? Numbers.GetInt(17476) : Numbers.GetInt(17472);
                    }
                    catch (Exception ex)
                    {
                        // The failure result is stored before Close, so SignForm_FormClosing keeps
                        // it instead of writing its default.
                        m_signResult = new FileSignResult()
                        {
                            FileName = m_fileToSign,
                            FileServer = "",
                            Message = StringLookup.Get(19998),
                            Status = Numbers.GetInt(17480)
                        };
                        MessageBox.Show(StringLookup.Get(19998), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17484), (MessageBoxIcon)Numbers.GetInt(17488));
                        SupportHelpers.LogException(new Exception(StringLookup.Get(20132), ex), Numbers.GetInt(17492) != 0);
                        Close();
                    }
                }
                else
                {
                    // Returns as soon as the worker starts. Title, PDF check and certificate list
                    // follow in m_backgroundSignForPublicWorker_RunWorkerCompleted.
                    Init_DownloadRun();
                }
            }
            catch (Exception ex)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(20282),
                    Status = Numbers.GetInt(17496)
                };
                MessageBox.Show(StringLookup.Get(20282), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17500), (MessageBoxIcon)Numbers.GetInt(17504));
                SupportHelpers.LogException(new Exception(StringLookup.Get(20416), ex), Numbers.GetInt(17508) != 0);
                Close();
            }
        }

        /// <summary>
        /// Starts the download on the shared worker after asking any running job to cancel. The
        /// status text is set here on the UI thread before work begins.
        /// </summary>
        private void Init_DownloadRun()
        {
            Cursor = Cursors.WaitCursor;
            if (m_backgroundSignForPublicWorker.IsBusy)
            {
                m_backgroundSignForPublicWorker.CancelAsync();
            }
            while (m_backgroundSignForPublicWorker.CancellationPending)
            {
                Thread.Sleep(Numbers.GetInt(17512));
            }
            lbMessages.Text = StringLookup.Get(20566);
            // Attached here and removed in m_backgroundSignForPublicWorker_RunWorkerCompleted.
            // Attaching again without that removal would run each handler twice on the next job.
            m_backgroundSignForPublicWorker.DoWork += new DoWorkEventHandler(m_backgroundSignForPublicWorker_DoWork);
            m_backgroundSignForPublicWorker.ProgressChanged += new ProgressChangedEventHandler(m_backgroundSignForPublicWorker_ProgressChanged);
            m_backgroundSignForPublicWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_backgroundSignForPublicWorker_RunWorkerCompleted);
            m_backgroundSignForPublicWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a worker thread. It downloads m_fileToSign into a fresh temp file. Exceptions
        /// are caught and returned in e.Result rather than rethrown, so the completion handler sees
        /// them through e.Result instead of e.Error.
        /// </summary>
        void m_backgroundSignForPublicWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                CryptoConfig informationConfig = new CryptoConfig();

                m_backgroundSignForPublicWorker.ReportProgress(Numbers.GetInt(17516));
                CookieCollection cookies = new CookieCollection();
                // Without a token the cookie collection stays empty rather than null.
                if (!string.IsNullOrEmpty(m_userToken))
                {
                    CookieParser.TryParseCookies(m_userToken, out cookies);
                }
                var output = Path.GetTempFileName();
                // The temp path is registered for deletion before the download, so a partly
                // written file is still removed on close.
                m_listFilesToDelete.Add(output);
                string result = null;
                // A non-empty m_clientId selects the token download, and the parsed cookies are
                // then not used.
                if (!string.IsNullOrEmpty(m_clientId))
                {
                    result = UploadClient.DownloadWithToken(m_fileToSign, output, m_clientId);
                }
                else
                    result = UploadClient.DownloadToFile(m_fileToSign, output, cookies, "");
                // A non-empty name from the download wins. Otherwise Path.GetFileName takes the
                // last segment, for example "files/a.pdf" gives "a.pdf".
                if (string.IsNullOrEmpty(result))
                {
                    m_fileName = Path.GetFileName(m_fileToSign);
                }
                else
                {
                    m_fileName = result;
                }

                // Appended only after a successful download, so on failure m_tempFiles stays
                // without an entry for it.
                m_tempFiles.Add(output);
                e.Result = null;
                m_backgroundSignForPublicWorker.ReportProgress(Numbers.GetInt(17520));
            }
            catch (Exception ex)
            {
                m_backgroundSignForPublicWorker.ReportProgress(Numbers.GetInt(17524), ex);
                e.Result = ex;
            }
        }

        /// <summary>
        /// Advances the bar one step for every report, whatever its value. The status text changes
        /// only when the reported percentage lies within the two bounds.
        /// </summary>
        void m_backgroundSignForPublicWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbProgressBar.PerformStep();
            if (e.ProgressPercentage < Numbers.GetInt(17528) || e.ProgressPercentage > Numbers.GetInt(17532)) return;
            lbMessages.Text = StringLookup.Get(20665);
        }

        /// <summary>
        /// Restores the UI and detaches the download handlers, then tests the outcomes in order: an
        /// exception returned by DoWork, cancellation, a worker error, and finally a successful
        /// download that still has to pass the PDF check.
        /// </summary>
        void m_backgroundSignForPublicWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            pbProgressBar.Value = pbProgressBar.Maximum;
            m_backgroundSignForPublicWorker.DoWork -= new DoWorkEventHandler(m_backgroundSignForPublicWorker_DoWork);
            m_backgroundSignForPublicWorker.ProgressChanged -= new ProgressChangedEventHandler(m_backgroundSignForPublicWorker_ProgressChanged);
            m_backgroundSignForPublicWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_backgroundSignForPublicWorker_RunWorkerCompleted);
            lbMessages.Text = StringLookup.Get(20764);
            if (e.Result != null)
            {
                try
                {
                    // The inner try/catch covers failures while logging or showing the message.
                    // Either way a failure result is stored before Close.
                    Exception ex = e.Result as Exception;
                    SupportHelpers.LogException(new Exception(StringLookup.Get(20781), ex), Numbers.GetInt(17536) != 0);
                    m_signResult = new FileSignResult()
                    {
                        FileName = m_fileToSign,
                        FileServer = "",
                        Message = StringLookup.Get(20872),
                        Status = Numbers.GetInt(17540)
                    };
                    MessageBox.Show(StringLookup.Get(20872), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17544), (MessageBoxIcon)Numbers.GetInt(17548));
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, Numbers.GetInt(17552) != 0);
                    m_signResult = new FileSignResult()
                    {
                        FileName = m_fileToSign,
                        FileServer = "",
                        Message = StringLookup.Get(21040),
                        Status = Numbers.GetInt(17556)
                    };
                    MessageBox.Show(StringLookup.Get(21040), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17560), (MessageBoxIcon)Numbers.GetInt(17564));
                }
                Close();
                return;
            }
            // Setting DialogResult closes the form when it was opened with ShowDialog. The result
            // is stored first, so FormClosing keeps it.
            if (e.Cancelled)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(21208),
                    Status = Numbers.GetInt(17568)
                };
                lbMessages.Text = StringLookup.Get(21208);
                MessageBox.Show(StringLookup.Get(21208), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17572), (MessageBoxIcon)Numbers.GetInt(17576));
                DialogResult = (DialogResult)Numbers.GetInt(17580);
                return;
            }
            if (e.Error != null)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(21257),
                    Status = Numbers.GetInt(17584)
                };
                lbMessages.Text = StringLookup.Get(21425);
                MessageBox.Show(StringLookup.Get(21257), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17588), (MessageBoxIcon)Numbers.GetInt(17592));
                SupportHelpers.LogException(new Exception(StringLookup.Get(21593), e.Error), Numbers.GetInt(17596) != 0);
                DialogResult = (DialogResult)Numbers.GetInt(17600);
                return;
            }
            try
            {
                // Same checks as the local branch of Init_form, applied to the downloaded temp
                // file, followed by the title, the certificate list and a selection.
                if (!VGCACrypto.PdfSigner.IsPDF(m_tempFiles[Numbers.GetInt(17604)]))
                {
                    throw new Exception(StringLookup.Get(19941));
                }
                Text = string.Format(StringLookup.Get(19888), SupportHelpers.SettingTwo, m_fileName);
                LoadDsCertListFromStore();
                ccbListCaToken.SelectedIndex = ccbListCaToken.Items.Count == 0 ? Numbers.GetInt(17612) : Numbers.GetInt(17608);
            }
            catch (Exception ex)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(21811),
                    Status = Numbers.GetInt(17616)
                };
                MessageBox.Show(StringLookup.Get(22031), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17620), (MessageBoxIcon)Numbers.GetInt(17624));
                SupportHelpers.LogException(new Exception(StringLookup.Get(34653), ex), Numbers.GetInt(17628) != 0);
                Close();
            }
        }

        /// <summary>
        /// Starts the upload of the signed file on the same worker used for the download. The sign
        /// button stays disabled and the bar is reset until Work_RunWorkerCompleted.
        /// </summary>
        private void Init_UploadRun()
        {
            Cursor = Cursors.WaitCursor;
            if (m_backgroundSignForPublicWorker.IsBusy)
            {
                m_backgroundSignForPublicWorker.CancelAsync();
            }
            while (m_backgroundSignForPublicWorker.CancellationPending)
            {
                Thread.Sleep(Numbers.GetInt(17632));
            }
            lbMessages.Text = StringLookup.Get(22565);
            pbProgressBar.Value = pbProgressBar.Minimum;
            btnSign.Enabled = Numbers.GetInt(17636) != 0;
            // Upload handlers replace the download ones that were removed in the download
            // completion handler. They are removed again in Work_RunWorkerCompleted.
            m_backgroundSignForPublicWorker.DoWork += new DoWorkEventHandler(Work_DoWork);
            m_backgroundSignForPublicWorker.ProgressChanged += new ProgressChangedEventHandler(Work_ProgressChanged);
            m_backgroundSignForPublicWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Work_RunWorkerCompleted);
            m_backgroundSignForPublicWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Ends the upload in the same order as the download: a returned exception closes the form,
        /// while cancellation and worker errors set DialogResult. Plain success only sets
        /// DialogResult, because Work_DoWork has already stored the success result.
        /// </summary>
        void Work_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            btnSign.Enabled = Numbers.GetInt(17640) != 0;
            pbProgressBar.Value = pbProgressBar.Maximum;
            m_backgroundSignForPublicWorker.DoWork -= new DoWorkEventHandler(Work_DoWork);
            m_backgroundSignForPublicWorker.ProgressChanged -= new ProgressChangedEventHandler(Work_ProgressChanged);
            m_backgroundSignForPublicWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(Work_RunWorkerCompleted);
            // Work_DoWork puts its caught exception here. Its failure result replaces anything
            // Work_DoWork stored.
            if (e.Result != null)
            {
                try
                {
                    Exception ex = e.Result as Exception;
                    m_signResult = new FileSignResult()
                    {
                        FileName = m_fileToSign,
                        FileServer = "",
                        Message = StringLookup.Get(22686),
                        Status = Numbers.GetInt(17644)
                    };
                    MessageBox.Show(StringLookup.Get(22868), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17648), (MessageBoxIcon)Numbers.GetInt(17652));
                    SupportHelpers.LogException(new Exception(StringLookup.Get(23050), ex), Numbers.GetInt(17656) != 0);
                }
                catch (Exception ex)
                {
                    m_signResult = new FileSignResult()
                    {
                        FileName = m_fileToSign,
                        FileServer = "",
                        Message = StringLookup.Get(23111),
                        Status = Numbers.GetInt(17660)
                    };
                    MessageBox.Show(StringLookup.Get(23293), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17664), (MessageBoxIcon)Numbers.GetInt(17668));
                    SupportHelpers.LogException(new Exception(StringLookup.Get(23475), ex), Numbers.GetInt(17672) != 0);
                }
                Close();
                return;
            }
            if (e.Cancelled)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(23530),
                    Status = Numbers.GetInt(17676)
                };
                lbMessages.Text = StringLookup.Get(23530);
                MessageBox.Show(StringLookup.Get(23530), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17680), (MessageBoxIcon)Numbers.GetInt(17684));
                SupportHelpers.LogException(new Exception(StringLookup.Get(23690)), Numbers.GetInt(17688) != 0);
                DialogResult = (DialogResult)Numbers.GetInt(17692);
                return;
            }
            if (e.Error != null)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(23757),
                    Status = Numbers.GetInt(17696)
                };
                lbMessages.Text = StringLookup.Get(23951);
                MessageBox.Show(StringLookup.Get(23951), SupportHelpers.SettingTwo, (MessageBoxButtons)Numbers.GetInt(17700), (MessageBoxIcon)Numbers.GetInt(17704));
                SupportHelpers.LogException(new Exception(StringLookup.Get(24145), e.Error), Numbers.GetInt(17708) != 0);
                DialogResult = (DialogResult)Numbers.GetInt(17712);
                return;
            }
            // Reached only when Work_DoWork finished without an exception. m_signResult then holds
            // the success result with FileServer.
            DialogResult = (DialogResult)Numbers.GetInt(17716);
        }

        /// <summary>
        /// One bar step per report. The upload reports carry no text.
        /// </summary>
        void Work_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbProgressBar.PerformStep();
        }

        /// <summary>
        /// Runs on a worker thread. It posts a file from m_tempFiles to m_signServiceHosts and
        /// parses the JSON reply into UploadResult. A reply whose Status is not true is thrown as
        /// an exception carrying the reply's Message, so it ends in the same catch as a transport
        /// failure.
        /// </summary>
        private void Work_DoWork(object sender, DoWorkEventArgs e)
        {
            // Declared outside the try so the catch can log the raw reply. It stays null when the
            // post itself threw.
            string output = null;
            try
            {
                m_backgroundSignForPublicWorker.ReportProgress(Numbers.GetInt(17720));
                NameValueCollection extraParameter = new NameValueCollection();
                // A null list yields an empty collection. NameValueCollection.Add keeps every
                // value of a repeated key under that key.
                if (m_extraParamenters != null)
                {
                    foreach (var item in m_extraParamenters)
                    {
                        extraParameter.Add(item.Key, item.Value);
                    }
                }
                if (!string.IsNullOrEmpty(m_clientId))
                {
                    // The file is picked by counting back from the end of m_tempFiles, which
                    // btnSign_Click has just extended with the signed output. m_fileToSign travels
                    // along as the second path argument.
                    output = UploadClient.PostMultipartFileWithToken(m_signServiceHosts, m_tempFiles[m_tempFiles.Count - Numbers.GetInt(17724)], m_fileToSign, StringLookup.Get(24204), StringLookup.Get(24225), extraParameter, m_clientId);
                }
                else
                    output = UploadClient.PostMultipartFile(m_signServiceHosts, m_tempFiles[m_tempFiles.Count - Numbers.GetInt(17728)], m_fileToSign, StringLookup.Get(24204), StringLookup.Get(24225), extraParameter, m_userToken);
                // A null or malformed reply makes DeserializeObject throw, which is handled like a
                // refused upload.
                UploadResult result = JsonConvert.DeserializeObject<UploadResult>(output);
                if (result.Status == true)
                {
                    // Written from the worker thread before completion. Work_RunWorkerCompleted
                    // then reads it only on the success path.
                    m_signResult = new FileSignResult()
                    {
                        Status = Numbers.GetInt(17732),
                        Message = "",
                        FileName = m_fileToSign,
                        FileServer = result.FileServer
                    };
                    e.Result = null;
                    m_backgroundSignForPublicWorker.ReportProgress(Numbers.GetInt(17736));
                }
                else
                {
                    throw new Exception(result.Message);
                }
            }
            catch (Exception ex)
            {
                m_backgroundSignForPublicWorker.ReportProgress(Numbers.GetInt(17740), ex);
                e.Result = ex;
                SupportHelpers.LogException(new Exception(output), Numbers.GetInt(17744) != 0);
            }
        }

        /// <summary>
        /// Checks m_certInfo on a worker thread and reports every outcome through ReportProgress
        /// rather than through e.Result. A null state means valid, a string means accepted with a
        /// note, and an Exception means rejected.
        /// </summary>
        private void m_backgroundWorker_CertificateCheckRun_DoWork(object sender, DoWorkEventArgs e)
        {
            if (m_backgroundWorker.CancellationPending)
            {
                e.Cancel = Numbers.GetInt(17748) != 0;
                m_backgroundWorker.ReportProgress(Numbers.GetInt(17752), StringLookup.Get(30018));
                return;
            }
            try
            {
                if (m_certInfo == null)
                {
                    throw new Exception(StringLookup.Get(25226));
                }
                // The certificate's raw bytes are parsed with BouncyCastle. The checker's online,
                // OCSP and extra CRL settings come from m_cryptoConfig, which btnConfig_Click
                // rebuilds.
                int result = (int)new CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(m_certInfo.X509.RawData), DateTime.Now, Numbers.GetInt(17756) != 0, Numbers.GetInt(17760) != 0) { OnlineCheckingAllowed = m_cryptoConfig.AllowedOnlineCheckingCert, OCSPCheckingAllowed = m_cryptoConfig.AllowedOCSPForCheckingSigningCert, CrlURLs = m_cryptoConfig.AdditionalCrls }.Verify();
                // The Verify code is shifted by an offset. Shifted values 0–5 and 7–10 each throw
                // a distinct message, 6 reports a text but leaves the certificate usable, and any
                // other value reports success with no state.
                switch (result - Numbers.GetInt(17764))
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
                        m_backgroundWorker.ReportProgress(Numbers.GetInt(17768), StringLookup.Get(10215));
                        break;
                    default:
                        m_backgroundWorker.ReportProgress(Numbers.GetInt(17772));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Both the explicit throws above and parser or checker failures arrive here and
                // reach the UI as an Exception state.
                m_backgroundWorker.ReportProgress(Numbers.GetInt(17776), ex);
            }
        }

        /// <summary>
        /// Reacts only to one progress value and sets icon, tool tip, status text, btnSign and
        /// m_validSign by the type of UserState. The null and string branches show the ok image;
        /// the Exception branch shows the alert image with the error text.
        /// </summary>
        private void m_backgroundWorker_CertificateCheckRun_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == Numbers.GetInt(17780))
            {
                // Cleared first, so an expiry warning left by a previously selected certificate
                // does not remain.
                lbCertInvalid.Text = "";
                lbCertInvalid.BackColor = Color.White;

                if (e.UserState == null)
                {
                    toolTip.SetToolTip(pbInvalidCertificate, StringLookup.Get(30083));
                    toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(17784);
                    btnSign.Enabled = Numbers.GetInt(17788) != 0;
                    lbMessages.Text = StringLookup.Get(31972);
                    pbInvalidCertificate.Image = Resources.ok16;
                    btnSign.Enabled = Numbers.GetInt(17792) != 0;
                    m_validSign = Numbers.GetInt(17796) != 0;
                    // Days left until NotAfter are compared with a threshold. A certificate ending
                    // in 9.5 days gives TotalDays 9.5, and an expired one gives a negative value,
                    // which passes whenever the threshold is at least zero.
                    if ((m_certInfo.X509.NotAfter - DateTime.Now).TotalDays <= Numbers.GetDouble(17800))
                    {
                        string msg = StringLookup.Get(25362);
                        string message = string.Format(msg, m_certInfo.X509.NotAfter.ToString(StringLookup.Get(25485)));
                        lbCertInvalid.Text = message;
                        lbCertInvalid.BackColor = Color.Yellow;
                    }
                }
                else
                {
                    if (e.UserState is string)
                    {
                        toolTip.SetToolTip(pbInvalidCertificate, (string)e.UserState);
                        toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(17808);
                        btnSign.Enabled = Numbers.GetInt(17812) != 0;
                        lbMessages.Text = (string)e.UserState;
                        pbInvalidCertificate.Image = Resources.ok16;
                        btnSign.Enabled = Numbers.GetInt(17816) != 0;
                        m_validSign = Numbers.GetInt(17820) != 0;
                    }
                    else
                    {
                        if (e.UserState is Exception)
                        {
                            Exception ex = e.UserState as Exception;
                            toolTip.SetToolTip(pbInvalidCertificate, ex.Message);
                            toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(17824);
                            btnSign.Enabled = Numbers.GetInt(17828) != 0;
                            lbMessages.Text = StringLookup.Get(30131) + ex.Message;
                            pbInvalidCertificate.Image = Resources.alert2;
                            m_validSign = Numbers.GetInt(17832) != 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-enables the combo disabled by Init_pbInvalidCertificateRun. It removes the handlers
        /// so the next check can attach them once.
        /// </summary>
        private void m_backgroundWorker_CertificateCheckRun_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ccbListCaToken.Enabled = Numbers.GetInt(17836) != 0;
            m_backgroundWorker.DoWork -= new DoWorkEventHandler(m_backgroundWorker_CertificateCheckRun_DoWork);
            m_backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(m_backgroundWorker_CertificateCheckRun_ProgressChanged);
            m_backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(m_backgroundWorker_CertificateCheckRun_RunWorkerCompleted);
        }

        /// <summary>
        /// Returns at once when a check is already running, since RunWorkerAsync on a busy worker
        /// throws InvalidOperationException.
        /// </summary>
        private void Init_pbInvalidCertificateRun()
        {
            if (m_backgroundWorker.IsBusy)
            {
                return;
            }
            Application.DoEvents();
            m_backgroundWorker.DoWork += new DoWorkEventHandler(m_backgroundWorker_CertificateCheckRun_DoWork);
            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(m_backgroundWorker_CertificateCheckRun_ProgressChanged);
            m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(m_backgroundWorker_CertificateCheckRun_RunWorkerCompleted);
            // The loading image and disabled controls set below remain until ProgressChanged and
            // RunWorkerCompleted update them on the UI thread.
            m_backgroundWorker.RunWorkerAsync();
            pbInvalidCertificate.Image = Resources.loading2;
            btnSign.Enabled = Numbers.GetInt(17840) != 0;
            ccbListCaToken.Enabled = Numbers.GetInt(17844) != 0;
        }

        /// <summary>
        /// Rebuilds the combo from the certificate store named by the two casts. It runs at
        /// start-up and on every drop-down, so the list reflects the store each time it is opened.
        /// </summary>
        private void LoadDsCertListFromStore()
        {
            ccbListCaToken.Items.Clear();

            var store = new X509Store((StoreName)Numbers.GetInt(17848), (StoreLocation)Numbers.GetInt(17852));
            store.Open((OpenFlags)Numbers.GetInt(17856));
            foreach (var cert in store.Certificates)
            {
                try
                {
                    var item = new CertInfo(cert);
                    // Bitwise AND with a mask: a certificate is listed when it has at least one of
                    // the mask's usage bits. For example, a certificate holding either of two
                    // masked bits is listed.
                    if (((int)item.KeyUsages & Numbers.GetInt(17860)) != 0)
                    {
                        int index = ccbListCaToken.Items.Add(item);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, Numbers.GetInt(17864) != 0);
                }
            }
            store.Close();
        }

        /// <summary>
        /// Builds the preview text from the checked radio button, the certificate's common name or
        /// a placeholder, and the current time. btnSign_Click builds its own text again, so the
        /// preview time is not the signing time.
        /// </summary>
        private void ShowSigner()
        {
            string typeForm = StringLookup.Get(34979);
            if (rbSignTypeFirst.Checked)
            {
                typeForm = StringLookup.Get(34990);
            }
            else if (rbSignTypeSecond.Checked)
            {
                typeForm = StringLookup.Get(35005);
            }
            string name = StringLookup.Get(35024);
            if (m_certInfo != null)
            {
                name = m_certInfo.CommonName;
            }
            lbSigningInformation.Text = string.Format(StringLookup.Get(35093),
                typeForm, name, DateTime.Now.ToString(StringLookup.Get(35148)));
        }

        /// <summary>
        /// SelectedItem is null after the list is cleared. Otherwise the new certificate is stored
        /// before the check starts, because the worker reads m_certInfo.
        /// </summary>
        private void CertAndKeyUsages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ccbListCaToken.SelectedItem == null) return;
            m_certInfo = ccbListCaToken.SelectedItem as CertInfo;
            pbInvalidCertificate.Image = Resources.loading2;
            Init_pbInvalidCertificateRun();
            ShowSigner();
        }

        /// <summary>
        /// Empty combo text drops the current certificate and shows the alert image with the same
        /// tip the constructor sets.
        /// </summary>
        private void ccbListCaToken_TextChanged(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ccbListCaToken.Text))
            {
                m_certInfo = null;
                pbInvalidCertificate.Image = Resources.alert2;
                toolTip.SetToolTip(pbInvalidCertificate, StringLookup.Get(29643));
                toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(17868);
                lbMessages.Text = StringLookup.Get(29643);
            }
        }

        /// <summary>
        /// Attached to Shown, so loading and any error message boxes from Init_form appear only
        /// after the window is on screen. TopMost is set before and after the call.
        /// </summary>
        private void DoTheJob(object sender, EventArgs e)
        {
            TopMost = Numbers.GetInt(17872) != 0;
            Init_form();
            TopMost = Numbers.GetInt(17876) != 0;
        }

        /// <summary>
        /// Refuses to sign while either worker is busy, with no certificate listed or selected, or
        /// before a passing check. It then signs into a new temp file with iText settings from
        /// m_cryptoConfig and starts the upload.
        /// </summary>
        private void btnSign_Click(object sender, EventArgs e)
        {
            if (m_backgroundWorker.IsBusy)
            {
                lbMessages.Text = StringLookup.Get(30175);
                return;
            }
            if (m_backgroundSignForPublicWorker.IsBusy)
            {
                lbMessages.Text = StringLookup.Get(35193);
                return;
            }

            if (ccbListCaToken.Items.Count <= Numbers.GetInt(17880))
            {
                lbMessages.Text = StringLookup.Get(30273);
                return;
            }

            if (ccbListCaToken.SelectedItem == null)
            {
                lbMessages.Text = StringLookup.Get(30342);
                return;
            }
            // Records a failure result but keeps the form open, so another certificate can be
            // tried. The result stands if the dialog is then closed.
            if (!m_validSign)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(32497),
                    Status = Numbers.GetInt(17884)
                };
                lbMessages.Text = StringLookup.Get(30447);
                return;
            }

            btnSign.Enabled = Numbers.GetInt(17888) != 0;
            // The signing input is taken counting back from the end of m_tempFiles. The new output
            // is appended before signing, and the catch removes it again on failure.
            string file = m_tempFiles[m_tempFiles.Count - Numbers.GetInt(17892)];
            string output = Path.GetTempFileName();
            m_tempFiles.Add(output);
            m_listFilesToDelete.Add(output);
            string outputCrl = Path.GetTempFileName();
            m_listFilesToDelete.Add(outputCrl);
            try
            {
                Cursor = Cursors.WaitCursor;
                lbMessages.Text = StringLookup.Get(35232);
                if (!m_validSign)
                {
                    throw new Exception(StringLookup.Get(35277));
                }
                string typeForm = StringLookup.Get(34979);
                if (rbSignTypeFirst.Checked)
                {
                    typeForm = StringLookup.Get(34990);
                }
                else if (rbSignTypeSecond.Checked)
                {
                    typeForm = StringLookup.Get(35005);
                }
                string name = m_certInfo.CommonName;
                string signedTime = string.Concat(StringLookup.Get(14515), DateTime.Now.ToString(StringLookup.Get(35148)));
                string genInfo = string.Format(StringLookup.Get(35348), typeForm, name, signedTime);
                // Width and height of the signature box are measured from the text that will be
                // drawn in it, at font sizes read from Numbers.
                float width = PdfTextFinder.GetTextWidth(Numbers.GetFloat(17904), genInfo);
                float height = PdfTextFinder.GetLineHeight(Numbers.GetFloat(17908), signedTime);
                var pdfSigner = new VGCACrypto.PdfSigner(file, output, m_certInfo.X509);
                iText.Kernel.Geom.Rectangle pagesize = pdfSigner.GetPageSize(Numbers.GetInt(17912));
                pdfSigner.Reason = string.Format(StringLookup.Get(31214), m_certInfo.CommonName);
                pdfSigner.Location = m_certInfo.Location;
                pdfSigner.Contact = SupportHelpers.SettingFour;
                pdfSigner.RenderingMode = (iText.Signatures.PdfSignatureAppearance.RenderingMode)Numbers.GetInt(17916);
                // When the full text is wider than a fraction of the page width, a different
                // description layout is used. The width is re-measured on a shorter string and the
                // height scaled.
                if (width > pagesize.GetWidth() * Numbers.GetFloat(17920) / Numbers.GetFloat(17924))
                {
                    pdfSigner.SignatureDescription = string.Format(StringLookup.Get(35375), typeForm, name, signedTime);
                    width = PdfTextFinder.GetTextWidth(Numbers.GetFloat(17928), string.Format(StringLookup.Get(35402), typeForm, name));
                    height *= Numbers.GetFloat(17932);
                }
                else
                {
                    pdfSigner.SignatureDescription = genInfo;
                }

                pdfSigner.DescriptionFontSize = Numbers.GetInt(17936);
                pdfSigner.RSAPSSMode = m_cryptoConfig.IsPss;
                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                // A timestamp client is created only when the configuration enables one. Otherwise
                // null is passed to Sign.
                if (m_cryptoConfig.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(m_cryptoConfig.TsaAddress, null, null, Numbers.GetInt(17940), StringLookup.Get(3348));
                }
                if (m_cryptoConfig.UsedCAdES)
                    pdfSigner.Standard = (iText.Signatures.PdfSigner.CryptoStandard)Numbers.GetInt(17944);
                else
                    pdfSigner.Standard = (iText.Signatures.PdfSigner.CryptoStandard)Numbers.GetInt(17948);
                // Box size and a margin are subtracted from the page size. For a 595×842 page and
                // a 200×40 box this gives x = 395 − margin and y = 802 − margin, which is near the
                // top-right corner because PDF coordinates start at the bottom left.
                float x = pagesize.GetWidth() - width - Numbers.GetFloat(17960);
                float y = pagesize.GetHeight() - height - Numbers.GetFloat(17964);
                // The float coordinates are truncated by the int casts, and padding is added to
                // width and height.
                pdfSigner.Sign(Numbers.GetInt(17968), (int)x, (int)y, (int)width + Numbers.GetInt(17972), (int)height + Numbers.GetInt(17976), tsaClient, (iText.Signatures.IOcspClient)null);
                lbMessages.Text = StringLookup.Get(31327);
                // Reached only when Sign returned normally. Success or failure of the whole
                // operation is then decided in Work_RunWorkerCompleted.
                Init_UploadRun();
            }
            catch (Exception ex)
            {
                // The failure result carries the exception text, and the form stays open for
                // another try.
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = string.Format(StringLookup.Get(35417), ex.Message),
                    Status = Numbers.GetInt(17980)
                };
                lbMessages.Text = string.Format(StringLookup.Get(35417), ex.Message);
                SupportHelpers.LogException(ex, Numbers.GetInt(17984) != 0);
                m_tempFiles.Remove(output);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Click handler of btnClose. It fills a default result only when none exists, so an
        /// earlier success or failure is kept.
        /// </summary>
        private void CloseForm(object sender, EventArgs e)
        {
            if (m_signResult == null)
            {
                m_signResult = new FileSignResult()
                {
                    FileName = m_fileToSign,
                    FileServer = "",
                    Message = StringLookup.Get(8419),
                    Status = Numbers.GetInt(17988)
                };
            }
            Close();
        }

        /// <summary>
        /// Runs on every close. It ensures a result exists and deletes the registered temp files.
        /// Any exception is swallowed, so cleanup never keeps the form from closing.
        /// </summary>
        private void SignForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (m_signResult == null)
                {
                    m_signResult = new FileSignResult()
                    {
                        FileName = m_fileToSign,
                        FileServer = "",
                        Message = StringLookup.Get(8419),
                        Status = Numbers.GetInt(17992)
                    };
                }
                foreach (var item in m_listFilesToDelete)
                {
                    File.Delete(item);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the list each time the drop-down opens.
        /// </summary>
        private void HsmCertificates_DropDown(object sender, EventArgs e)
        {
            LoadDsCertListFromStore();
        }

        /// <summary>
        /// After the settings dialog closes, a freshly constructed CryptoConfig replaces the one
        /// built in the constructor. Later checks and signing use it.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            FormConfig formConfig = new FormConfig();
            formConfig.ShowDialog();
            m_cryptoConfig = new CryptoConfig();
        }

        private void SigningInformation_Changed(object sender, EventArgs e)
        {
            ShowSigner();
        }

        /// <summary>
        /// CheckedChanged fires for both the button being checked and the one being unchecked. The
        /// test makes ShowSigner run once per switch.
        /// </summary>
        private void rbSignTypeDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSignTypeDefault.Checked)
            {
                ShowSigner();
            }
        }

        private void rbSignTypeFirst_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSignTypeFirst.Checked)
            {
                ShowSigner();
            }
        }

        private void rbSignTypeSecond_CheckedChanged(object sender, EventArgs e)
        {
            if (rbSignTypeSecond.Checked)
            {
                ShowSigner();
            }
        }

        /// <summary>
        /// Standard designer dispose: disposes the components container, which owns toolTip, then
        /// the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls and wires the events: the combo's DropDown,
        /// SelectedIndexChanged and TextChanged, the three buttons, the radio buttons, FormClosing,
        /// and Shown to DoTheJob. btnSign is the AcceptButton and btnClose the CancelButton, so
        /// Enter and Esc trigger them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SignForm));
            gbCertificate = new GroupBox();
            pbInvalidCertificate = new PictureBox();
            ccbListCaToken = new ComboBox();
            gbSigningInformation = new GroupBox();
            pnSigningInformationBorder = new Panel();
            pnSigningInformation = new Panel();
            lbSigningInformation = new Label();
            btnSign = new Button();
            btnClose = new Button();
            toolTip = new ToolTip(components);
            btnConfig = new Button();
            pnHeader = new Panel();
            tbFileName = new TextBox();
            lbFileNameTitle = new Label();
            statusStrip = new StatusStrip();
            pbProgressBar = new ToolStripProgressBar();
            lbMessages = new ToolStripStatusLabel();
            gbSignType = new GroupBox();
            rbSignTypeSecond = new RadioButton();
            rbSignTypeFirst = new RadioButton();
            rbSignTypeDefault = new RadioButton();
            lbCertInvalid = new Label();
            gbCertificate.SuspendLayout();
            ((ISupportInitialize)pbInvalidCertificate).BeginInit();
            gbSigningInformation.SuspendLayout();
            pnSigningInformationBorder.SuspendLayout();
            pnSigningInformation.SuspendLayout();
            pnHeader.SuspendLayout();
            statusStrip.SuspendLayout();
            gbSignType.SuspendLayout();
            SuspendLayout();

            gbCertificate.Anchor = (AnchorStyles)Numbers.GetInt(17996);
            gbCertificate.Controls.Add(lbCertInvalid);
            gbCertificate.Controls.Add(pbInvalidCertificate);
            gbCertificate.Controls.Add(ccbListCaToken);
            gbCertificate.Font = new Font(StringLookup.Get(5532), Numbers.GetFloat(18000), (FontStyle)Numbers.GetInt(18004), (GraphicsUnit)Numbers.GetInt(18008), (byte)Numbers.GetInt(18012));
            gbCertificate.Location = new Point(Numbers.GetInt(18016), Numbers.GetInt(18020));
            gbCertificate.Name = StringLookup.Get(5853);
            gbCertificate.Size = new Size(Numbers.GetInt(18024), Numbers.GetInt(18028));
            gbCertificate.TabIndex = Numbers.GetInt(18032);
            gbCertificate.TabStop = Numbers.GetInt(18036) != 0;
            gbCertificate.Text = StringLookup.Get(33264);

            pbInvalidCertificate.Anchor = (AnchorStyles)Numbers.GetInt(18040);
            pbInvalidCertificate.Image = Resources.alert2;
            pbInvalidCertificate.Location = new Point(Numbers.GetInt(18044), Numbers.GetInt(18048));
            pbInvalidCertificate.Name = StringLookup.Get(28878);
            pbInvalidCertificate.Size = new Size(Numbers.GetInt(18052), Numbers.GetInt(18056));
            pbInvalidCertificate.SizeMode = (PictureBoxSizeMode)Numbers.GetInt(18060);
            pbInvalidCertificate.TabIndex = Numbers.GetInt(18064);
            pbInvalidCertificate.TabStop = Numbers.GetInt(18068) != 0;
            toolTip.SetToolTip(pbInvalidCertificate, StringLookup.Get(28903));

            ccbListCaToken.Anchor = (AnchorStyles)Numbers.GetInt(18072);
            ccbListCaToken.BackColor = SystemColors.Control;
            ccbListCaToken.DropDownStyle = (ComboBoxStyle)Numbers.GetInt(18076);
            ccbListCaToken.FormattingEnabled = Numbers.GetInt(18080) != 0;
            ccbListCaToken.Location = new Point(Numbers.GetInt(18084), Numbers.GetInt(18088));
            ccbListCaToken.Name = StringLookup.Get(28952);
            ccbListCaToken.Size = new Size(Numbers.GetInt(18092), Numbers.GetInt(18096));
            ccbListCaToken.TabIndex = Numbers.GetInt(18100);
            ccbListCaToken.DropDown += new EventHandler(HsmCertificates_DropDown);
            ccbListCaToken.SelectedIndexChanged += new EventHandler(CertAndKeyUsages_SelectedIndexChanged);
            ccbListCaToken.TextChanged += new EventHandler(ccbListCaToken_TextChanged);

            gbSigningInformation.Anchor = (AnchorStyles)Numbers.GetInt(18104);
            gbSigningInformation.Controls.Add(pnSigningInformationBorder);
            gbSigningInformation.Font = new Font(StringLookup.Get(5532), Numbers.GetFloat(18108), (FontStyle)Numbers.GetInt(18112), (GraphicsUnit)Numbers.GetInt(18116), (byte)Numbers.GetInt(18120));
            gbSigningInformation.Location = new Point(Numbers.GetInt(18124), Numbers.GetInt(18128));
            gbSigningInformation.Name = StringLookup.Get(19382);
            gbSigningInformation.Size = new Size(Numbers.GetInt(18132), Numbers.GetInt(18136));
            gbSigningInformation.TabIndex = Numbers.GetInt(18140);
            gbSigningInformation.TabStop = Numbers.GetInt(18144) != 0;
            gbSigningInformation.Text = StringLookup.Get(17633);

            pnSigningInformationBorder.Anchor = (AnchorStyles)Numbers.GetInt(18148);
            pnSigningInformationBorder.BackColor = Color.White;
            pnSigningInformationBorder.Controls.Add(pnSigningInformation);
            pnSigningInformationBorder.Location = new Point(Numbers.GetInt(18152), Numbers.GetInt(18156));
            pnSigningInformationBorder.Name = StringLookup.Get(28981);
            pnSigningInformationBorder.Size = new Size(Numbers.GetInt(18160), Numbers.GetInt(18164));
            pnSigningInformationBorder.TabIndex = Numbers.GetInt(18168);

            pnSigningInformation.BackColor = SystemColors.ControlLightLight;
            pnSigningInformation.BorderStyle = (BorderStyle)Numbers.GetInt(18172);
            pnSigningInformation.Controls.Add(lbSigningInformation);
            pnSigningInformation.Location = new Point(Numbers.GetInt(18176), Numbers.GetInt(18180));
            pnSigningInformation.Name = StringLookup.Get(16021);
            pnSigningInformation.Size = new Size(Numbers.GetInt(18184), Numbers.GetInt(18188));
            pnSigningInformation.TabIndex = Numbers.GetInt(18192);

            lbSigningInformation.Font = new Font(StringLookup.Get(29017), Numbers.GetFloat(18196), (FontStyle)Numbers.GetInt(18200), (GraphicsUnit)Numbers.GetInt(18204), (byte)Numbers.GetInt(18208));
            lbSigningInformation.Location = new Point(Numbers.GetInt(18212), Numbers.GetInt(18216));
            lbSigningInformation.Name = StringLookup.Get(17877);
            lbSigningInformation.Size = new Size(Numbers.GetInt(18220), Numbers.GetInt(18224));
            lbSigningInformation.TabIndex = Numbers.GetInt(18228);
            lbSigningInformation.Text = StringLookup.Get(35474);

            btnSign.Anchor = (AnchorStyles)Numbers.GetInt(18232);
            btnSign.Font = new Font(StringLookup.Get(5532), Numbers.GetFloat(18236), (FontStyle)Numbers.GetInt(18240), (GraphicsUnit)Numbers.GetInt(18244), (byte)Numbers.GetInt(18248));
            btnSign.ImageAlign = (ContentAlignment)Numbers.GetInt(18252);
            btnSign.Location = new Point(Numbers.GetInt(18256), Numbers.GetInt(18260));
            btnSign.Name = StringLookup.Get(24518);
            btnSign.Size = new Size(Numbers.GetInt(18264), Numbers.GetInt(18268));
            btnSign.TabIndex = Numbers.GetInt(18272);
            btnSign.Text = StringLookup.Get(29331);
            btnSign.UseVisualStyleBackColor = Numbers.GetInt(18276) != 0;
            btnSign.Click += new EventHandler(btnSign_Click);

            btnClose.Anchor = (AnchorStyles)Numbers.GetInt(18280);
            btnClose.DialogResult = (DialogResult)Numbers.GetInt(18284);
            btnClose.Font = new Font(StringLookup.Get(5532), Numbers.GetFloat(18288), (FontStyle)Numbers.GetInt(18292), (GraphicsUnit)Numbers.GetInt(18296), (byte)Numbers.GetInt(18300));
            btnClose.ImageAlign = (ContentAlignment)Numbers.GetInt(18304);
            btnClose.Location = new Point(Numbers.GetInt(18308), Numbers.GetInt(18312));
            btnClose.Name = StringLookup.Get(6405);
            btnClose.Size = new Size(Numbers.GetInt(18316), Numbers.GetInt(18320));
            btnClose.TabIndex = Numbers.GetInt(18324);
            btnClose.Text = StringLookup.Get(5500);
            btnClose.UseVisualStyleBackColor = Numbers.GetInt(18328) != 0;
            btnClose.Click += new EventHandler(CloseForm);

            toolTip.ToolTipIcon = (ToolTipIcon)Numbers.GetInt(18332);

            btnConfig.Anchor = (AnchorStyles)Numbers.GetInt(18336);
            btnConfig.Font = new Font(StringLookup.Get(5532), Numbers.GetFloat(18340), (FontStyle)Numbers.GetInt(18344), (GraphicsUnit)Numbers.GetInt(18348), (byte)Numbers.GetInt(18352));
            btnConfig.ImageAlign = (ContentAlignment)Numbers.GetInt(18356);
            btnConfig.Location = new Point(Numbers.GetInt(18360), Numbers.GetInt(18364));
            btnConfig.Name = StringLookup.Get(29342);
            btnConfig.Size = new Size(Numbers.GetInt(18368), Numbers.GetInt(18372));
            btnConfig.TabIndex = Numbers.GetInt(18376);
            btnConfig.Text = StringLookup.Get(29361);
            btnConfig.UseVisualStyleBackColor = Numbers.GetInt(18380) != 0;
            btnConfig.Click += new EventHandler(btnConfig_Click);

            pnHeader.BackColor = SystemColors.ActiveCaption;
            pnHeader.Controls.Add(tbFileName);
            pnHeader.Controls.Add(lbFileNameTitle);
            pnHeader.Dock = (DockStyle)Numbers.GetInt(18384);
            pnHeader.ForeColor = SystemColors.ControlLightLight;
            pnHeader.Location = new Point(Numbers.GetInt(18388), Numbers.GetInt(18392));
            pnHeader.Name = StringLookup.Get(29378);
            pnHeader.Size = new Size(Numbers.GetInt(18396), Numbers.GetInt(18400));
            pnHeader.TabIndex = Numbers.GetInt(18404);

            tbFileName.Anchor = (AnchorStyles)Numbers.GetInt(18408);
            tbFileName.BackColor = SystemColors.ActiveCaption;
            tbFileName.BorderStyle = (BorderStyle)Numbers.GetInt(18412);
            tbFileName.Location = new Point(Numbers.GetInt(18416), Numbers.GetInt(18420));
            tbFileName.Name = StringLookup.Get(35648);
            tbFileName.ReadOnly = Numbers.GetInt(18424) != 0;
            tbFileName.Size = new Size(Numbers.GetInt(18428), Numbers.GetInt(18432));
            tbFileName.TabIndex = Numbers.GetInt(18436);

            lbFileNameTitle.AutoSize = Numbers.GetInt(18440) != 0;
            lbFileNameTitle.Font = new Font(StringLookup.Get(5532), Numbers.GetFloat(18444), (FontStyle)Numbers.GetInt(18448), (GraphicsUnit)Numbers.GetInt(18452), (byte)Numbers.GetInt(18456));
            lbFileNameTitle.ForeColor = SystemColors.ActiveCaptionText;
            lbFileNameTitle.Location = new Point(Numbers.GetInt(18460), Numbers.GetInt(18464));
            lbFileNameTitle.Name = StringLookup.Get(2507);
            lbFileNameTitle.Size = new Size(Numbers.GetInt(18468), Numbers.GetInt(18472));
            lbFileNameTitle.TabIndex = Numbers.GetInt(18476);
            lbFileNameTitle.Text = StringLookup.Get(35671);

            statusStrip.Items.AddRange(new ToolStripItem[] { pbProgressBar, lbMessages });
            statusStrip.Location = new Point(Numbers.GetInt(18492), Numbers.GetInt(18496));
            statusStrip.Name = StringLookup.Get(24371);
            statusStrip.Size = new Size(Numbers.GetInt(18500), Numbers.GetInt(18504));
            statusStrip.TabIndex = Numbers.GetInt(18508);
            statusStrip.Text = StringLookup.Get(24371);

            pbProgressBar.Name = StringLookup.Get(24396);
            pbProgressBar.Size = new Size(Numbers.GetInt(18512), Numbers.GetInt(18516));

            lbMessages.Name = StringLookup.Get(24439);
            lbMessages.Size = new Size(Numbers.GetInt(18520), Numbers.GetInt(18524));
            lbMessages.Text = StringLookup.Get(24456);

            gbSignType.Controls.Add(rbSignTypeSecond);
            gbSignType.Controls.Add(rbSignTypeFirst);
            gbSignType.Controls.Add(rbSignTypeDefault);
            gbSignType.Location = new Point(Numbers.GetInt(18528), Numbers.GetInt(18532));
            gbSignType.Name = StringLookup.Get(19518);
            gbSignType.Size = new Size(Numbers.GetInt(18536), Numbers.GetInt(18540));
            gbSignType.TabIndex = Numbers.GetInt(18544);
            gbSignType.TabStop = Numbers.GetInt(18548) != 0;
            gbSignType.Text = StringLookup.Get(35760);

            rbSignTypeSecond.AutoSize = Numbers.GetInt(18552) != 0;
            rbSignTypeSecond.Location = new Point(Numbers.GetInt(18556), Numbers.GetInt(18560));
            rbSignTypeSecond.Name = StringLookup.Get(35787);
            rbSignTypeSecond.Size = new Size(Numbers.GetInt(18564), Numbers.GetInt(18568));
            rbSignTypeSecond.TabIndex = Numbers.GetInt(18572);
            rbSignTypeSecond.Text = StringLookup.Get(35005);
            rbSignTypeSecond.UseVisualStyleBackColor = Numbers.GetInt(18576) != 0;
            rbSignTypeSecond.CheckedChanged += new EventHandler(rbSignTypeSecond_CheckedChanged);

            rbSignTypeFirst.AutoSize = Numbers.GetInt(18580) != 0;
            rbSignTypeFirst.Location = new Point(Numbers.GetInt(18584), Numbers.GetInt(18588));
            rbSignTypeFirst.Name = StringLookup.Get(35808);
            rbSignTypeFirst.Size = new Size(Numbers.GetInt(18592), Numbers.GetInt(18596));
            rbSignTypeFirst.TabIndex = Numbers.GetInt(18600);
            rbSignTypeFirst.Text = StringLookup.Get(34990);
            rbSignTypeFirst.UseVisualStyleBackColor = Numbers.GetInt(18604) != 0;
            rbSignTypeFirst.CheckedChanged += new EventHandler(rbSignTypeFirst_CheckedChanged);

            rbSignTypeDefault.AutoSize = Numbers.GetInt(18608) != 0;
            rbSignTypeDefault.Checked = Numbers.GetInt(18612) != 0;
            rbSignTypeDefault.Location = new Point(Numbers.GetInt(18616), Numbers.GetInt(18620));
            rbSignTypeDefault.Name = StringLookup.Get(35825);
            rbSignTypeDefault.Size = new Size(Numbers.GetInt(18624), Numbers.GetInt(18628));
            rbSignTypeDefault.TabIndex = Numbers.GetInt(18632);
            rbSignTypeDefault.TabStop = Numbers.GetInt(18636) != 0;
            rbSignTypeDefault.Text = StringLookup.Get(34979);
            rbSignTypeDefault.UseVisualStyleBackColor = Numbers.GetInt(18640) != 0;
            rbSignTypeDefault.CheckedChanged += new EventHandler(rbSignTypeDefault_CheckedChanged);

            lbCertInvalid.AutoSize = Numbers.GetInt(18644) != 0;
            lbCertInvalid.Location = new Point(Numbers.GetInt(18648), Numbers.GetInt(18652));
            lbCertInvalid.Name = StringLookup.Get(29532);
            lbCertInvalid.Size = new Size(Numbers.GetInt(18656), Numbers.GetInt(18660));
            lbCertInvalid.TabIndex = Numbers.GetInt(18664);

            AcceptButton = btnSign;
            AutoScaleDimensions = new SizeF(Numbers.GetFloat(18668), Numbers.GetFloat(18672));
            AutoScaleMode = (AutoScaleMode)Numbers.GetInt(18676);
            BackColor = SystemColors.ControlLightLight;
            CancelButton = btnClose;
            ClientSize = new Size(Numbers.GetInt(18680), Numbers.GetInt(18684));
            Controls.Add(gbSignType);
            Controls.Add(statusStrip);
            Controls.Add(gbCertificate);
            Controls.Add(pnHeader);
            Controls.Add(gbSigningInformation);
            Controls.Add(btnClose);
            Controls.Add(btnConfig);
            Controls.Add(btnSign);
            Icon = (Icon)resources.GetObject(StringLookup.Get(2601));
            MaximizeBox = Numbers.GetInt(18688) != 0;
            MinimizeBox = Numbers.GetInt(18692) != 0;
            MinimumSize = new Size(Numbers.GetInt(18696), Numbers.GetInt(18700));
            Name = StringLookup.Get(35838);
            ShowInTaskbar = Numbers.GetInt(18704) != 0;
            StartPosition = (FormStartPosition)Numbers.GetInt(18708);
            Text = StringLookup.Get(33728);
            TopMost = Numbers.GetInt(18712) != 0;
            FormClosing += new FormClosingEventHandler(SignForm_FormClosing);
            Shown += new EventHandler(DoTheJob);
            gbCertificate.ResumeLayout(Numbers.GetInt(18716) != 0);
            gbCertificate.PerformLayout();
            ((ISupportInitialize)pbInvalidCertificate).EndInit();
            gbSigningInformation.ResumeLayout(Numbers.GetInt(18720) != 0);
            pnSigningInformationBorder.ResumeLayout(Numbers.GetInt(18724) != 0);
            pnSigningInformation.ResumeLayout(Numbers.GetInt(18728) != 0);
            pnHeader.ResumeLayout(Numbers.GetInt(18732) != 0);
            pnHeader.PerformLayout();
            statusStrip.ResumeLayout(Numbers.GetInt(18736) != 0);
            statusStrip.PerformLayout();
            gbSignType.ResumeLayout(Numbers.GetInt(18740) != 0);
            gbSignType.PerformLayout();
            ResumeLayout(Numbers.GetInt(18744) != 0);
            PerformLayout();
        }
    }
}
