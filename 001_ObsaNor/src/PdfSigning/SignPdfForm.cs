/*
 * Loads a PDF (a local path or a copy downloaded from the server), lists the user's signing
 * certificates, checks the chosen one in the background, signs page 1 with a visible description
 * box, and uploads the signed file. The caller reads the outcome from SignResult. Control flows
 * from Shown to DoSign. In download mode, the download's completion handler loads the
 * certificates. Picking a certificate starts verification, which sets IsCertValid and enables OK.
 * OK signs and then starts the upload, whose completion sets DialogResult. One BackgroundWorker
 * serves both download and upload, so each phase attaches its handlers before running and detaches
 * them when it completes. The fileDownloaded list carries the current working file between phases.
 */
#region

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
using ObsaNor.Crypto;
using ObsaNor.Properties;
using ObsaNor.Services;

#endregion

namespace PdfSigning;

/// <summary>
///     Form mẫu ký số PDF
/// </summary>
internal class SignPdfForm : Form
{
    private const string SignDateFormat = "yyyy-MM-ddTHH:mm:sszzz";

    /// <summary>
    /// Runs the certificate check off the UI thread. VerifyCert attaches its handlers and
    /// BkWorkerCertVerify_RunWorkerCompleted removes them, so each check runs with exactly one set.
    /// </summary>
    private readonly BackgroundWorker CertVerifyProcess = new();
    /// <summary>
    /// Shared by the download and the upload. Whichever phase starts it supplies its own
    /// DoWork/ProgressChanged/RunWorkerCompleted handlers, and those handlers are removed on
    /// completion so the other phase does not also run them.
    /// </summary>
    private readonly BackgroundWorker UploadToStorageProcess = new();

    private Button btnCancel;
    private Button btnConfig;
    private Button btnOk;
    private ComboBox CboCertificate;

    private IContainer components;
    /// <summary>
    /// Read by the certificate checker and the signer for online, OCSP, CRL, TSA, PSS and CAdES
    /// settings. btnConfig_Click replaces it after the settings dialog closes.
    /// </summary>
    private VELTARA.Config.CryptoConfig cryptoConfig;
    private int defaultOffset = 50;
    private readonly string DownloadCookies;
    private readonly bool EnableSignType = true;
    /// <summary>
    /// Ordered working files. Entry 0 is the source PDF (the local path or the downloaded temp
    /// copy), and the last entry is what the next step uses. Example: after download [tempA]; after
    /// a successful OK [tempA, tempB]; the upload then sends tempB.
    /// </summary>
    private readonly List<string> fileDownloaded = new();
    /// <summary>
    /// Temp files created by this form, deleted in CMSSign_FormClosing. In local mode the caller's
    /// own file goes only into fileDownloaded, so it is not deleted on close.
    /// </summary>
    private readonly List<string> fileDownloadedTemps = new();
    /// <summary>
    /// Name shown in the window title: the name returned by the download when there is one,
    /// otherwise the last segment of GlobalFilePath.
    /// </summary>
    private string GlobalFileNameSign;
    private readonly string GlobalFilePath;
    /// <summary>
    /// Extra key/value pairs sent as form fields with the upload; may be null, in which case no
    /// extra fields are sent.
    /// </summary>
    private readonly List<KeyValue> GlobalSignInfos;

    private readonly string StorageFolder;
    /// <summary>
    /// When non-empty, this value selects the token-based download and upload calls instead of the
    /// cookie-based ones.
    /// </summary>
    private readonly string UploadCookies;
    /// <summary>
    /// Only used in the constructor to choose which sign-type radio button starts checked.
    /// </summary>
    private readonly int SignMode;
    private Panel GuideSignInfoPanel;

    private GroupBox grpCertificate;

    private GroupBox grpGuideSign;

    private GroupBox grpSignType;

    /// <summary>
    /// Set only by BkWorkerCertVerify_ProgressChanged; btnOk_Click refuses to sign while it is
    /// false.
    /// </summary>
    private bool IsCertValid;
    private Label lbContent;
    private Label lbGuide;

    private Label lbNgayKy;
    private Panel panelBackground;
    private Panel panelNotification;
    private PictureBox picStatus;
    private ToolStripProgressBar pgbTask;
    private RadioButton radioCAdES;

    private RadioButton radioCMSHash;
    private RadioButton radioPadES;

    /// <summary>
    /// Set from the combo selection and cleared when the combo text empties; read on the
    /// verification worker thread and when signing.
    /// </summary>
    private VGCACrypto.CertInfo selectedCert;

    /// <summary>
    /// Outcome exposed through SignResult. Each failure path writes its own Status number, a
    /// successful upload writes 0, and closing fills a default (Status 14) when nothing else was
    /// recorded.
    /// </summary>
    private FileSignResult signResult;
    private StatusStrip statusStrip1;

    private ToolStripStatusLabel status;
    private TextBox txtSignerName;
    private ToolTip txtStatus;

    /// <summary>
    ///     Contructor
    /// </summary>
    /// <param name="fileName">Đường dẫn file phiên bản FILE</param>
    /// <param name="fileUploadUrl">Url upload file sau khi ký</param>
    /// <param name="Mode">Kiểu ký số. Mode = 0: CMS, 1: PadES-PDF, 2: CAdES-XML</param>
    /// <param name="downloadCookies">Cookie tải file và tải lên</param>
    /// <param name="uploadCookies">Bearer token tải file và tải lên</param>
    /// <param name="globalSignInfos">Thông tin gửi kèm khi tải file lên</param>
    /// <param name="enableSignType">true: tải file từ máy chủ; false: ký trên file cục bộ</param>
    public SignPdfForm(string fileName, string fileUploadUrl, int Mode, string downloadCookies = "",
        string uploadCookies = "", List<KeyValue> globalSignInfos = null, bool enableSignType = true)
    {
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        InitializeComponent();

        // Settings are read once here; btnConfig_Click re-reads them after the settings dialog.
        cryptoConfig = new VELTARA.Config.CryptoConfig();

        // ReportProgress throws unless WorkerReportsProgress is true, and CancelAsync throws
        // unless WorkerSupportsCancellation is true. Both are used on these workers.
        CertVerifyProcess.WorkerReportsProgress = true;
        CertVerifyProcess.WorkerSupportsCancellation = true;
        UploadToStorageProcess.WorkerReportsProgress = true;
        UploadToStorageProcess.WorkerSupportsCancellation = true;

        SignMode = Mode;
        // 1 selects PadES, 2 selects CAdES, and any other value (0 included) selects CMS. The
        // radio choice only changes the label text in the guide and the signature description; the
        // crypto standard used for signing comes from cryptoConfig.UsedCAdES.
        switch (SignMode)
        {
            case 1:
                radioPadES.Checked = true;
                break;
            case 2:
                radioCAdES.Checked = true;
                break;
            default:
                radioCMSHash.Checked = true;
                break;
        }

        StorageFolder = fileUploadUrl;
        DownloadCookies = downloadCookies;
        UploadCookies = uploadCookies;

        GlobalFilePath = fileName;

        GlobalSignInfos = globalSignInfos;
        EnableSignType = enableSignType;

        // The header text box and its tooltip show the path or URL being signed. The status icon
        // tooltip starts as a "no certificate chosen" warning until verification succeeds.
        txtStatus.SetToolTip(txtSignerName, fileName);
        txtStatus.ToolTipIcon = ToolTipIcon.Info;
        txtSignerName.Text = fileName;
        txtStatus.SetToolTip(picStatus, "Chưa chọn chứng thư");
        txtStatus.ToolTipIcon = ToolTipIcon.Warning;
    }

    /// <summary>
    /// Read by the caller after the dialog closes; CMSSign_FormClosing supplies a default when no
    /// step recorded a result.
    /// </summary>
    public FileSignResult SignResult => signResult;

    /// <summary>
    ///     Hàm thực thi tiến trình chính
    /// </summary>
    private void DoSign()
    {
        // Called once from CMSSign_Shown. Any exception not handled below is recorded as Status 20
        // and closes the form.
        try
        {
            // Local mode: the given path itself is signed, with no download step.
            if (!EnableSignType)
            {
                try
                {
                    // Makes the local file both entry 0 and the last entry of fileDownloaded, so
                    // btnOk_Click signs it directly.
                    fileDownloaded.Add(GlobalFilePath);
                    GlobalFileNameSign = Path.GetFileName(GlobalFilePath);
                    Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel,
                        GlobalFileNameSign);

                    // A non-PDF input drops into the inner catch, which records Status 21, shows a
                    // message and closes the form.
                    if (!VGCACrypto.PdfSigner.IsPDF(GlobalFilePath))
                        throw new Exception("File upload không phải định dạng PDF");

                    RefreshCertificate();

                    // Selecting index 0 raises SelectedIndexChanged, which starts verification of
                    // the first certificate. With an empty list, -1 leaves nothing selected and
                    // btnOk_Click reports that no certificates exist.
                    CboCertificate.SelectedIndex = CboCertificate.Items.Count == 0 ? -1 : 0;
                }
                catch (Exception ex)
                {
                    signResult = new FileSignResult
                    {
                        FileName = GlobalFilePath,
                        FileServer = "",
                        Message = StringResources.DecodeString(19835),
                        Status = 21
                    };
                    var res = MessageBox.Show(
                        StringResources.DecodeString(19835),
                        ServiceHelper.SecondaryLabel, MessageBoxButtons.OK,
                        MessageBoxIcon.Question);
                    ServiceHelper.LogException(
                        new Exception(StringResources.DecodeString(19969), ex), true);
                    Close();
                }

                // Returns so local mode never reaches the download.
                return;
            }

            // Server mode: this only starts the worker. Certificate loading happens later in
            // Exec_Btn_DownloadVanban_RunWorkerCompleted.
            DownloadVersionFileSignProcess();
        }
        catch (Exception ex)
        {
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(20119),
                Status = 20
            };
            var res = MessageBox.Show(
                StringResources.DecodeString(20119),
                ServiceHelper.SecondaryLabel, MessageBoxButtons.OK,
                MessageBoxIcon.Question);
            ServiceHelper.LogException(
                new Exception(StringResources.DecodeString(20253), ex), true);
            Close();
        }
    }

    /// <summary>
    ///     Hàm tải file từ máy chủ
    /// </summary>
    private void DownloadVersionFileSignProcess()
    {
        // The wait cursor stays until the completion handler restores it.
        Cursor = Cursors.WaitCursor;
        if (UploadToStorageProcess.IsBusy)
            UploadToStorageProcess.CancelAsync();
        while (UploadToStorageProcess.CancellationPending)
            Thread.Sleep(100);

        status.Text = StringResources.DecodeString(20403);
        // These handlers are removed again in Exec_Btn_DownloadVanban_RunWorkerCompleted;
        // otherwise the later upload run on the same worker would also fire them.
        UploadToStorageProcess.DoWork +=
            Exec_Btn_DownloadVanban_DoWork;
        UploadToStorageProcess.ProgressChanged +=
            Exec_Btn_DownloadVanban_ProgressChanged;
        UploadToStorageProcess.RunWorkerCompleted +=
            Exec_Btn_DownloadVanban_RunWorkerCompleted;
        UploadToStorageProcess.RunWorkerAsync();
    }

    /// <summary>
    ///     Hàm xử lý sự kiện downloadVersionFile_DoWork
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Exec_Btn_DownloadVanban_DoWork(object sender, DoWorkEventArgs e)
    {
        try
        {
            new VELTARA.Config.CryptoConfig();
            UploadToStorageProcess.ReportProgress(10);
            // The cookie header is parsed only when supplied; otherwise the cookie download gets
            // an empty collection.
            var cookieCollection = new CookieCollection();
            if (!string.IsNullOrEmpty(DownloadCookies))
                CookieParser.TryParseCookieHeader(DownloadCookies, out cookieCollection);

            // The temp file is registered for deletion before the download starts, so it is
            // removed on close even if the download fails.
            string tempFile = Path.GetTempFileName();
            fileDownloadedTemps.Add(tempFile);
            string fileName = null;
            // A non-empty token selects the token download; otherwise cookies are used. A returned
            // file name replaces the name taken from the path.
            if (!string.IsNullOrEmpty(UploadCookies))
                fileName = UploadClient.DownloadWithToken(
                    GlobalFilePath,
                    tempFile, UploadCookies);
            else
                fileName = UploadClient.DownloadToFile(
                    GlobalFilePath,
                    tempFile, cookieCollection, "");
            if (string.IsNullOrEmpty(fileName))
                GlobalFileNameSign = Path.GetFileName(GlobalFilePath);
            else
                GlobalFileNameSign = fileName;

            // Added only after a successful download, so on success fileDownloaded[0] is this temp
            // copy.
            fileDownloaded.Add(tempFile);
            // Success is signalled by a null Result. Exceptions are caught here and passed back in
            // Result rather than thrown, so the completion handler tests e.Result first.
            e.Result = null;
            UploadToStorageProcess.ReportProgress(100);
        }
        catch (Exception ex)
        {
            // The exception rides along as progress state, but the progress handler ignores the
            // state; the failure is acted on through e.Result.
            UploadToStorageProcess.ReportProgress(100, ex);
            e.Result = ex;
        }
    }

    /// <summary>
    ///     Hàm xử lý sự kiện downloadVersionFile_ProgressChanged
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Exec_Btn_DownloadVanban_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Each report advances the bar by one Step (two reports per run, 10 and 100); the reported
        // percentage is not applied to the bar and only gates the status text.
        pgbTask.PerformStep();
        if (e.ProgressPercentage < 0 || e.ProgressPercentage > 100) return;
        status.Text = StringResources.DecodeString(20502);
    }

    /// <summary>
    ///     Hàm xử lý sự kiện downloadVersionFile_RunWorkerCompleted
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Exec_Btn_DownloadVanban_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Runs on the UI thread. The bar is shown full and the handlers are detached whatever the
        // outcome.
        Cursor = Cursors.Default;
        pgbTask.Value = pgbTask.Maximum;
        UploadToStorageProcess.DoWork -= Exec_Btn_DownloadVanban_DoWork;
        UploadToStorageProcess.ProgressChanged -= Exec_Btn_DownloadVanban_ProgressChanged;
        UploadToStorageProcess.RunWorkerCompleted -= Exec_Btn_DownloadVanban_RunWorkerCompleted;

        status.Text = StringResources.DecodeString(20601);

        // Non-null Result means DoWork caught an exception: the failure is logged, Status 23 is
        // recorded (or 24 if reporting it fails), and the form closes.
        if (e.Result != null)
        {
            try
            {
                var exc = e.Result as Exception;
                ServiceHelper.LogException(
                    new Exception(StringResources.DecodeString(20618), exc), true);
                signResult = new FileSignResult
                {
                    FileName = GlobalFilePath,
                    FileServer = "",
                    Message = StringResources.DecodeString(20709),
                    Status = 23
                };
                var res = MessageBox.Show(
                    StringResources.DecodeString(20709),
                    ServiceHelper.SecondaryLabel, MessageBoxButtons.OK,
                    MessageBoxIcon.Question);
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(ex, true);
                signResult = new FileSignResult
                {
                    FileName = GlobalFilePath,
                    FileServer = "",
                    Message = StringResources.DecodeString(20877),
                    Status = 24
                };
                var res = MessageBox.Show(
                    StringResources.DecodeString(20877),
                    ServiceHelper.SecondaryLabel, MessageBoxButtons.OK,
                    MessageBoxIcon.Question);
            }

            Close();
        }
        else if (e.Cancelled)
        {
            // Status 25. Setting DialogResult on the modal dialog closes it.
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(21045),
                Status = 25
            };
            status.Text = StringResources.DecodeString(21045);
            MessageBox.Show(StringResources.DecodeString(21045), ServiceHelper.SecondaryLabel,
                MessageBoxButtons.OK,
                MessageBoxIcon.Question);
            DialogResult = DialogResult.Cancel;
        }
        else if (e.Error != null)
        {
            // Status 26 for an exception that escaped DoWork; DialogResult.Abort closes the
            // dialog.
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(21094),
                Status = 26
            };
            status.Text = StringResources.DecodeString(21262);
            MessageBox.Show(StringResources.DecodeString(21094), ServiceHelper.SecondaryLabel, MessageBoxButtons.OK,
                MessageBoxIcon.Question);
            ServiceHelper.LogException(
                new Exception(StringResources.DecodeString(21430), e.Error), true);
            DialogResult = DialogResult.Abort;
        }
        else
        {
            // The download succeeded: the temp copy in fileDownloaded[0] must be a PDF before
            // certificates are listed and the first one is selected.
            try
            {
                // Thực hiện hàm ký
                if (!VGCACrypto.PdfSigner.IsPDF(fileDownloaded[0]))
                    throw new Exception("File upload không phải định dạng PDF");

                Text = string.Format(StringResources.DecodeString(19725), ServiceHelper.SecondaryLabel,
                    GlobalFileNameSign);
                RefreshCertificate();

                CboCertificate.SelectedIndex = CboCertificate.Items.Count == 0 ? -1 : 0;
            }
            catch (Exception ex)
            {
                // Failure after download (not a PDF, or certificate listing failed): Status 27,
                // log, close.
                signResult = new FileSignResult
                {
                    FileName = GlobalFilePath,
                    FileServer = "",
                    Message = StringResources.DecodeString(21648),
                    Status = 27
                };
                var res = MessageBox.Show(
                    StringResources.DecodeString(21868),
                    ServiceHelper.SecondaryLabel, MessageBoxButtons.OK,
                    MessageBoxIcon.Question);
                ServiceHelper.LogException(
                    new Exception(StringResources.DecodeString(34465), ex), true);
                Close();
            }
        }
    }

    /// <summary>
    ///     Hàm nạp danh sách chứng thư ký số từ kho chứng thư của người dùng
    /// </summary>
    private void RefreshCertificate()
    {
        // The list is rebuilt from scratch on every call, including each time the drop-down opens.
        CboCertificate.Items.Clear();
        // The current user's personal store. OpenExistingOnly makes Open throw rather than create
        // a missing store, and that exception propagates to the caller.
        var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.OpenExistingOnly);
        var coll = store.Certificates;
        var enumerator = coll.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var cert = enumerator.Current;
            try
            {
                // Certificates without the NonRepudiation key usage are skipped. A certificate
                // that cannot be wrapped is logged and skipped, so one bad entry does not stop the
                // listing.
                var certInfo = new VGCACrypto.CertInfo(cert);
                if ((certInfo.KeyUsages & X509KeyUsageFlags.NonRepudiation) == 0)
                    continue;
                int det = CboCertificate.Items.Add(certInfo);
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(ex, true);
            }
        }

        store.Close();
    }

    /// <summary>
    ///     Hàm cập nhật thông tin hiển thị chữ ký
    /// </summary>
    private void UpdateSignStatus()
    {
        // Builds the guide preview from the checked radio (CMS by default), the selected
        // certificate's common name (or a placeholder), and the current time. btnOk_Click builds
        // its own text at signing time.
        var signType = StringResources.DecodeString(34791);
        if (radioPadES.Checked) signType = StringResources.DecodeString(34802);
        else if (radioCAdES.Checked) signType = StringResources.DecodeString(34817);

        var signer = StringResources.DecodeString(34836);
        if (selectedCert != null)
            signer = selectedCert.CommonName;

        lbGuide.Text = string.Format(StringResources.DecodeString(34905), signType, signer,
            DateTime.Now.ToString(StringResources.DecodeString(34960)));
    }

    private void signType_CheckedChanged(object sender, EventArgs e)
    {
        UpdateSignStatus();
    }

    #region Wind Button

    /// <summary>
    /// Re-reads the certificate store each time the list is opened, so newly inserted certificates
    /// appear.
    /// </summary>
    private void RefreshCerts_DropDown(object sender, EventArgs e)
    {
        RefreshCertificate();
    }

    /// <summary>
    /// The dialog's result is ignored: settings are reloaded whenever it closes, and the next
    /// verification and signing use them.
    /// </summary>
    private void btnConfig_Click(object sender, EventArgs e)
    {
        var fr = new FormConfig();
        var ret = fr.ShowDialog();
        cryptoConfig = new VELTARA.Config.CryptoConfig();
    }

    #endregion

    #region Button events

    private void CboCertificate_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Skips when the list was cleared or nothing is selected, so verification never starts
        // with an empty selection.
        if (CboCertificate.SelectedItem == null) return;

        // The cast yields null for an item that is not a CertInfo; the verification worker then
        // reports that as an error.
        selectedCert = CboCertificate.SelectedItem as VGCACrypto.CertInfo;
        picStatus.Image = Resources.loading2;
        VerifyCert();
        UpdateSignStatus();
    }

    private void CboCertificate_TextChanged(object sender, EventArgs e)
    {
        // With a DropDownList combo, the text is empty only when nothing is selected; the icon,
        // tooltip and status go back to the not-chosen warning.
        if (string.IsNullOrEmpty(CboCertificate.Text))
        {
            selectedCert = null;
            picStatus.Image = Resources.alert2;
            txtStatus.SetToolTip(picStatus, "Chưa chọn chứng thư");
            txtStatus.ToolTipIcon = ToolTipIcon.Warning;
            status.Text = "Chưa chọn chứng thư";
        }
    }

    #endregion

    #region Cert process

    private void VerifyCert()
    {
        // Only one check runs at a time. The combo is disabled while a check runs, so a second
        // call here can normally only come from code.
        if (CertVerifyProcess.IsBusy) return;
        // Pumps pending UI messages before the worker is wired up and started.
        Application.DoEvents();

        // The handlers are detached in BkWorkerCertVerify_RunWorkerCompleted, so each check
        // attaches a fresh set.
        CertVerifyProcess.DoWork +=
            BkWorkerCertVerify_DoWork;
        CertVerifyProcess.ProgressChanged +=
            BkWorkerCertVerify_ProgressChanged;
        CertVerifyProcess.RunWorkerCompleted +=
            BkWorkerCertVerify_RunWorkerCompleted;
        CertVerifyProcess.RunWorkerAsync();
        picStatus.Image = Resources.loading2;
        // OK stays disabled until the progress handler reports a passing check; the combo stays
        // disabled until the completion handler re-enables it.
        btnOk.Enabled = false;
        CboCertificate.Enabled = false;
    }

    /// <summary>
    ///     Hàm thực hiện kiểm tra chứng thư
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BkWorkerCertVerify_DoWork(object sender, DoWorkEventArgs e)
    {
        // Cancellation is observed only before the check begins; a 0-percent report is ignored by
        // the progress handler.
        if (CertVerifyProcess.CancellationPending)
        {
            e.Cancel = true;
            CertVerifyProcess.ReportProgress(0, StringResources.DecodeString(29830));
            return;
        }

        try
        {
            if (selectedCert == null)
                throw new Exception(StringResources.DecodeString(24997));

            // Re-parses the certificate's raw DER bytes into a BouncyCastle certificate, which is
            // the form CertChecker takes.
            var bcCert = new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(
                selectedCert.X509.RawData);
            // Checks validity at the current time. Whether online, OCSP and extra CRL checks are
            // used comes from cryptoConfig.
            var checker = new VGCACrypto.CertChecker(bcCert,
                DateTime.Now, true, true)
            {
                OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert,
                OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert,
                CrlURLs = cryptoConfig.AdditionalCrls
            };

            // The ten listed codes become exceptions and mark the certificate invalid. Code 7
            // passes with a message. Any other value passes silently. Example: 7 leads to
            // ReportProgress(100, text), the string branch, and OK enabled; 3 leads to an
            // exception, the Exception branch, and OK disabled.
            int certStatus = checker.Verify();
            switch (certStatus)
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
                    CertVerifyProcess.ReportProgress(100,
                        StringResources.DecodeString(10062));
                    break;
                default:
                    CertVerifyProcess.ReportProgress(100);
                    break;
            }
        }
        catch (Exception ex)
        {
            // Exceptions never leave DoWork; they travel as progress state, so the completion
            // handler only re-enables the combo and detaches handlers.
            CertVerifyProcess.ReportProgress(100, ex);
        }
    }

    /// <summary>
    ///     Hàm thực hiện hiển thị cảnh báo (nếu có)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BkWorkerCertVerify_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Only the final 100-percent report changes the UI. The expiry warning is cleared first so
        // a previous certificate's warning does not linger.
        if (e.ProgressPercentage == 100)
        {
            lbNgayKy.Text = "";
            lbNgayKy.BackColor = Color.White;
            // No state means a silent pass: OK is enabled, the icon shows success, and IsCertValid
            // becomes true.
            if (e.UserState == null)
            {
                txtStatus.SetToolTip(picStatus, StringResources.DecodeString(29895));
                txtStatus.ToolTipIcon = ToolTipIcon.Info;
                btnOk.Enabled = true;
                status.Text = StringResources.DecodeString(31784);
                picStatus.Image = Resources.ok16;
                btnOk.Enabled = true;
                IsCertValid = true;

                // Warns when 60 or fewer days remain. Example: NotAfter 30 days ahead gives
                // TotalDays about 30, which is at most 60, so the label turns yellow with the
                // expiry date.
                if ((selectedCert.X509.NotAfter - DateTime.Now).TotalDays <= 60)
                {
                    var content = string.Format(StringResources.DecodeString(25133),
                        selectedCert.X509.NotAfter.ToString(StringResources.DecodeString(25256)));
                    lbNgayKy.Text = content;
                    lbNgayKy.BackColor = Color.Yellow;
                }
            }
            else
            {
                // A string state is a pass with a message (the code 7 path), shown in the status
                // bar and tooltip.
                if (e.UserState is string)
                {
                    txtStatus.SetToolTip(picStatus, e.UserState as string);
                    txtStatus.ToolTipIcon = ToolTipIcon.Info;
                    btnOk.Enabled = true;
                    status.Text = e.UserState as string;
                    picStatus.Image = Resources.ok16;
                    btnOk.Enabled = true;
                    IsCertValid = true;
                }
                else
                {
                    // An Exception state marks the certificate invalid and disables OK. A state of
                    // any other type leaves the UI unchanged.
                    if (e.UserState is Exception)
                    {
                        var exc = e.UserState as Exception;
                        txtStatus.SetToolTip(picStatus, exc.Message);
                        txtStatus.ToolTipIcon = ToolTipIcon.Warning;
                        btnOk.Enabled = false;
                        status.Text = StringResources.DecodeString(29943) + exc.Message;
                        picStatus.Image = Resources.alert2;
                        IsCertValid = false;
                    }
                }
            }
        }
    }

    /// <summary>
    ///     Hàm kết thúc kiểm tra chứng thư
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BkWorkerCertVerify_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Re-enables the combo and removes this check's handlers so the next VerifyCert can attach
        // its own.
        CboCertificate.Enabled = true;
        CertVerifyProcess.DoWork -=
            BkWorkerCertVerify_DoWork;
        CertVerifyProcess.ProgressChanged -=
            BkWorkerCertVerify_ProgressChanged;
        CertVerifyProcess.RunWorkerCompleted -=
            BkWorkerCertVerify_RunWorkerCompleted;
    }

    #endregion

    #region Button Events

    /// <summary>
    ///     Hàm thực hiện ký file PDF
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btnOk_Click(object sender, EventArgs e)
    {
        // Guards in order: a check running, a download or upload running, no certificates, no
        // selection, certificate not valid. Only the last records a result (Status 19); the others
        // just set the status text.
        if (CertVerifyProcess.IsBusy)
        {
            status.Text = StringResources.DecodeString(29987);
            return;
        }

        if (UploadToStorageProcess.IsBusy)
        {
            status.Text = StringResources.DecodeString(35005);
            return;
        }

        if (CboCertificate.Items.Count <= 0)
        {
            status.Text = StringResources.DecodeString(30085);
            return;
        }

        if (CboCertificate.SelectedItem == null)
        {
            status.Text = StringResources.DecodeString(30154);
            return;
        }

        if (!IsCertValid)
        {
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(32309),
                Status = 19
            };
            status.Text = StringResources.DecodeString(30259);
            return;
        }

        btnOk.Enabled = false;
        // Signs the newest working file. The new output is appended to fileDownloaded so the
        // upload sends it, and it is registered for deletion on close. Example: [src] becomes
        // [src, out1], and out1 is uploaded.
        var inputFileName = fileDownloaded[fileDownloaded.Count - 1];
        var outputFileName = Path.GetTempFileName();
        fileDownloaded.Add(outputFileName);
        fileDownloadedTemps.Add(outputFileName);
        var outputFileName2 = Path.GetTempFileName();
        fileDownloadedTemps.Add(outputFileName2);

        try
        {
            Cursor = Cursors.WaitCursor;
            status.Text = StringResources.DecodeString(35044);
            if (!IsCertValid)
                throw new Exception(StringResources.DecodeString(35089));

            // The same label choice as UpdateSignStatus; it only affects the visible text.
            string signType = StringResources.DecodeString(34791);
            if (radioPadES.Checked) signType = StringResources.DecodeString(34802);
            else if (radioCAdES.Checked) signType = StringResources.DecodeString(34817);

            var signer = selectedCert.CommonName;
            var datePrefix = StringResources.DecodeString(14352);
            var signDate = datePrefix + DateTime.Now.ToString(StringResources.DecodeString(34960));
            var signDescription = string.Format(StringResources.DecodeString(35160), signType, signer, signDate);

            float width = 0f;
            float height = 0f;
            // Sizes are measured at 10 pt, matching DescriptionFontSize below: the width of the
            // full description and one line height from the date text.
            width = PdfTextFinder.GetTextWidth(10f, signDescription);
            height = PdfTextFinder.GetLineHeight(10f, signDate);

            var pdfSigner = new VGCACrypto.PdfSigner(inputFileName, outputFileName, selectedCert.X509);
            var pageSize = pdfSigner.GetPageSize(1);
            pdfSigner.Reason = string.Format(StringResources.DecodeString(31026), selectedCert.CommonName);
            pdfSigner.Location = selectedCert.Location;
            pdfSigner.Contact = ServiceHelper.QuaternaryLabel;
            pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
            // If the description is wider than two thirds of page 1, the alternate format is used,
            // the width is re-measured from the type and signer alone, and the height is doubled.
            // Example: a 595 pt wide page gives a limit of about 396.7, so a 420 pt description
            // switches.
            if (width > pageSize.GetWidth() * 2f / 3f)
            {
                pdfSigner.SignatureDescription =
                    string.Format(StringResources.DecodeString(35187), signType, signer, signDate);
                width = PdfTextFinder.GetTextWidth(10f,
                    string.Format(StringResources.DecodeString(35214), signType, signer));
                height *= 2f;
            }
            else
            {
                pdfSigner.SignatureDescription = signDescription;
            }

            pdfSigner.DescriptionFontSize = 10;
            pdfSigner.RSAPSSMode = cryptoConfig.IsPss;

            iText.Signatures.TSAClientBouncyCastle tsaClient = null;
            // A timestamp client is created only when configured. 4096 is passed as the estimated
            // token size, with no username or password.
            if (cryptoConfig.UsedTsa)
                tsaClient = new iText.Signatures.TSAClientBouncyCastle(
                    cryptoConfig.TsaAddress,
                    null,
                    null,
                    4096,
                    StringResources.DecodeString(3245));

            // The crypto standard comes from the configuration, not from the radio buttons.
            if (cryptoConfig.UsedCAdES)
                pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
            else
                pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;

            // Places the box in the page's top-right corner, with 10 added to each size. Example:
            // width 300 and height 12 on a 595 by 842 page give x 285 and y 815 and a 310 by 22
            // box, whose right edge lands at 595.
            float x = 0f;
            float y = 0f;
            x = pageSize.GetWidth() - width - 10f;
            y = pageSize.GetHeight() - height - 15f;
            pdfSigner.Sign(1, (int)x, (int)y, (int)width + 10, (int)height + 10, tsaClient, null);

            status.Text = StringResources.DecodeString(31139);
            // The upload starts only after signing succeeded.
            SignProcessingStart();
        }
        catch (Exception ex)
        {
            // The failed output is dropped from fileDownloaded so a retry signs the same input
            // again. It remains in fileDownloadedTemps for deletion on close. Status 14 carries
            // the exception text.
            fileDownloaded.Remove(outputFileName);
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = string.Format(StringResources.DecodeString(35229), ex.Message),
                Status = 14
            };
            status.Text = string.Format(StringResources.DecodeString(35229), ex.Message);
            ServiceHelper.LogException(ex, true);
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Keeps any result already recorded; otherwise records the default cancel result before
        // closing.
        if (signResult == null)
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(8266),
                Status = 14
            };
        Close();
    }

    private void CMSSign_FormClosing(object sender, FormClosingEventArgs e)
    {
        try
        {
            // The default result is written before temp cleanup. Any exception is swallowed so
            // closing always proceeds.
            if (signResult == null)
                signResult = new FileSignResult
                {
                    FileName = GlobalFilePath,
                    FileServer = "",
                    Message = StringResources.DecodeString(8266),
                    Status = 14
                };

            foreach (var tempFile in fileDownloadedTemps)
                File.Delete(tempFile);
        }
        catch
        {
        }
    }

    #endregion

    #region Sign

    /// <summary>
    ///     Hàm chạy background thực hiện tải file đã ký lên máy chủ
    /// </summary>
    private void SignProcessingStart()
    {
        // The bar is reset and OK disabled; BkSignProcessWorker_RunWorkerCompleted restores both
        // and detaches these handlers.
        Cursor = Cursors.WaitCursor;
        if (UploadToStorageProcess.IsBusy)
            UploadToStorageProcess.CancelAsync();
        while (UploadToStorageProcess.CancellationPending)
            Thread.Sleep(100);

        status.Text = StringResources.DecodeString(22402);
        pgbTask.Value = pgbTask.Minimum;
        btnOk.Enabled = false;
        UploadToStorageProcess.DoWork +=
            BkSignProcessWorker_DoWork;
        UploadToStorageProcess.ProgressChanged +=
            BkSignProcessWorker_ProgressChanged;
        UploadToStorageProcess.RunWorkerCompleted +=
            BkSignProcessWorker_RunWorkerCompleted;
        UploadToStorageProcess.RunWorkerAsync();
    }

    /// <summary>
    ///     Hàm tải file đã ký lên máy chủ
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BkSignProcessWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Declared outside the try so the catch can log the raw server response, which is null if
        // the request itself failed.
        string res = null;
        try
        {
            UploadToStorageProcess.ReportProgress(10);

            // Caller-supplied pairs become extra form fields. NameValueCollection.Add keeps
            // repeated keys by grouping their values under one key.
            var valuesCoreWebApi = new NameValueCollection();
            UploadResult uploadResult;
            if (GlobalSignInfos != null)
                foreach (var keyValue in GlobalSignInfos)
                    valuesCoreWebApi.Add(keyValue.Key, keyValue.Value);

            // Uploads the newest working file (the signed output) to StorageFolder along with
            // GlobalFilePath and fixed label strings, using the token when one is set, otherwise
            // cookies.
            if (!string.IsNullOrEmpty(UploadCookies))
            {
                res = UploadClient.PostMultipartFileWithToken(
                    StorageFolder,
                    fileDownloaded[fileDownloaded.Count - 1],
                    GlobalFilePath,
                    "Người ký 01",
                    "Chữ ký số trong thư mục phiên bản",
                    valuesCoreWebApi,
                    UploadCookies);
            }
            else
            {
                res = UploadClient.PostMultipartFile(
                    StorageFolder,
                    fileDownloaded[fileDownloaded.Count - 1],
                    GlobalFilePath,
                    "Người ký 01",
                    "Chữ ký số trong thư mục phiên bản",
                    valuesCoreWebApi,
                    DownloadCookies);
            }

            // The JSON reply decides the outcome: a true Status records success (Status 0) with
            // the server's file reference; a false Status throws with the server's message.
            uploadResult = JsonConvert.DeserializeObject<UploadResult>(res);

            if (uploadResult.Status)
            {
                signResult = new FileSignResult
                {
                    Status = 0,
                    Message = "",
                    FileName = GlobalFilePath,
                    FileServer = uploadResult.FileServer
                };
                e.Result = null;
                UploadToStorageProcess.ReportProgress(100);
                return;
            }

            throw new Exception(uploadResult.Message);
        }
        catch (Exception ex)
        {
            // The failure goes back through Result, as in the download worker; the progress state
            // is ignored by BkSignProcessWorker_ProgressChanged.
            UploadToStorageProcess.ReportProgress(100, ex);
            e.Result = ex;
            ServiceHelper.LogException(new Exception(res), true);
        }
    }

    /// <summary>
    ///     Hàm thực hiện báo cáo tiến trình ký
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BkSignProcessWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Advances by one Step per report; the percentage is not used.
        pgbTask.PerformStep();
    }

    /// <summary>
    ///     Hàm kết thúc tiến trình ký
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BkSignProcessWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Runs on the UI thread. The cursor, OK button and bar are restored and this upload's
        // handlers are removed before the outcome is examined.
        Cursor = Cursors.Default;
        btnOk.Enabled = true;
        pgbTask.Value = pgbTask.Maximum;
        UploadToStorageProcess.DoWork -=
            BkSignProcessWorker_DoWork;
        UploadToStorageProcess.ProgressChanged -=
            BkSignProcessWorker_ProgressChanged;
        UploadToStorageProcess.RunWorkerCompleted -=
            BkSignProcessWorker_RunWorkerCompleted;

        // An upload failure records Status 28 (29 if reporting it fails) and closes the form.
        if (e.Result != null)
        {
            try
            {
                var exc = e.Result as Exception;
                signResult = new FileSignResult
                {
                    FileName = GlobalFilePath,
                    FileServer = "",
                    Message = StringResources.DecodeString(22523),
                    Status = 28
                };
                var res = MessageBox.Show(StringResources.DecodeString(22705), ServiceHelper.SecondaryLabel,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Question);

                ServiceHelper.LogException(
                    new Exception(StringResources.DecodeString(22887), exc), true);
            }
            catch (Exception ex)
            {
                signResult = new FileSignResult
                {
                    FileName = GlobalFilePath,
                    FileServer = "",
                    Message = StringResources.DecodeString(22948),
                    Status = 29
                };
                var res = MessageBox.Show(StringResources.DecodeString(23130), ServiceHelper.SecondaryLabel,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Question);
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(23312), ex), true);
            }

            Close();
        }
        else if (e.Cancelled)
        {
            // Status 30 for a cancelled upload; DialogResult.Cancel closes the dialog.
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(23367),
                Status = 30
            };
            status.Text = StringResources.DecodeString(23367);
            var res = MessageBox.Show(StringResources.DecodeString(23367), ServiceHelper.SecondaryLabel,
                MessageBoxButtons.OK,
                MessageBoxIcon.Question);
            ServiceHelper.LogException(new Exception(StringResources.DecodeString(23527)), true);
            DialogResult = DialogResult.Cancel;
        }
        else if (e.Error != null)
        {
            // Status 31 for an exception that escaped DoWork; DialogResult.Abort closes the
            // dialog.
            signResult = new FileSignResult
            {
                FileName = GlobalFilePath,
                FileServer = "",
                Message = StringResources.DecodeString(23594),
                Status = 31
            };
            status.Text = StringResources.DecodeString(23788);
            var res = MessageBox.Show(StringResources.DecodeString(23788), ServiceHelper.SecondaryLabel,
                MessageBoxButtons.OK,
                MessageBoxIcon.Question);
            ServiceHelper.LogException(
                new Exception(StringResources.DecodeString(23982), e.Error), true);
            DialogResult = DialogResult.Abort;
        }
        else
        {
            // Success: the Status 0 result written by DoWork stays, and DialogResult.OK closes the
            // dialog.
            DialogResult = DialogResult.OK;
        }
    }

    #endregion

    #region Signtype

    private void radioButtonIndentity_Checked(object sender, EventArgs e)
    {
        // Each radio handler refreshes only when its own button becomes checked, so a switch
        // refreshes the guide once rather than also for the button being unchecked.
        if (radioCMSHash.Checked) UpdateSignStatus();
    }

    private void radioButtonCustomHash_Checked(object sender, EventArgs e)
    {
        if (radioPadES.Checked) UpdateSignStatus();
    }

    private void radioCAdES_CheckedChanged(object sender, EventArgs e)
    {
        if (radioCAdES.Checked) UpdateSignStatus();
    }

    #endregion


    #region Components

    /// <summary>
    ///     Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            if (components != null)
                components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    ///     Required method for Designer support - do not modify
    ///     the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        var resources = new ComponentResourceManager(typeof(SignPdfForm));
        grpCertificate = new GroupBox();
        picStatus = new PictureBox();
        CboCertificate = new ComboBox();
        grpGuideSign = new GroupBox();
        GuideSignInfoPanel = new Panel();
        panelBackground = new Panel();
        lbGuide = new Label();
        btnOk = new Button();
        btnCancel = new Button();
        txtStatus = new ToolTip(components);
        btnConfig = new Button();
        panelNotification = new Panel();
        txtSignerName = new TextBox();
        lbContent = new Label();
        statusStrip1 = new StatusStrip();
        pgbTask = new ToolStripProgressBar();
        status = new ToolStripStatusLabel();
        grpSignType = new GroupBox();
        radioCAdES = new RadioButton();
        radioPadES = new RadioButton();
        radioCMSHash = new RadioButton();
        lbNgayKy = new Label();
        grpCertificate.SuspendLayout();
        ((ISupportInitialize)picStatus).BeginInit();
        grpGuideSign.SuspendLayout();
        GuideSignInfoPanel.SuspendLayout();
        panelBackground.SuspendLayout();
        panelNotification.SuspendLayout();
        statusStrip1.SuspendLayout();
        grpSignType.SuspendLayout();
        SuspendLayout();

        grpCertificate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grpCertificate.Controls.Add(lbNgayKy);
        grpCertificate.Controls.Add(picStatus);
        grpCertificate.Controls.Add(CboCertificate);
        grpCertificate.Font =
            new Font(StringResources.DecodeString(5379), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        grpCertificate.Location = new Point(12, 61);
        grpCertificate.Name = "grpCertificate";
        grpCertificate.Size = new Size(539, 65);
        grpCertificate.TabIndex = 0;
        grpCertificate.TabStop = false;
        grpCertificate.Text = "Chứng thư chữ ký";

        picStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        picStatus.Image = Resources.alert2;
        picStatus.Location = new Point(503, 16);
        picStatus.Name = "picStatus";
        picStatus.Size = new Size(24, 24);
        picStatus.SizeMode = PictureBoxSizeMode.Zoom;
        picStatus.TabIndex = 2;
        picStatus.TabStop = false;
        txtStatus.SetToolTip(picStatus, "Cấu hình Trust");

        CboCertificate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        CboCertificate.BackColor = SystemColors.Control;
        CboCertificate.DropDownStyle = ComboBoxStyle.DropDownList;
        CboCertificate.FormattingEnabled = true;
        CboCertificate.Location = new Point(11, 21);
        CboCertificate.Name = "CboCertificate";
        CboCertificate.Size = new Size(486, 21);
        CboCertificate.TabIndex = 0;
        CboCertificate.DropDown += RefreshCerts_DropDown;
        CboCertificate.SelectedIndexChanged += CboCertificate_SelectedIndexChanged;
        CboCertificate.TextChanged += CboCertificate_TextChanged;

        grpGuideSign.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        grpGuideSign.Controls.Add(GuideSignInfoPanel);
        grpGuideSign.Font =
            new Font(StringResources.DecodeString(5379), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        grpGuideSign.Location = new Point(12, 197);
        grpGuideSign.Name = "grpGuideSign";
        grpGuideSign.Size = new Size(539, 108);
        grpGuideSign.TabIndex = 4;
        grpGuideSign.TabStop = false;
        grpGuideSign.Text = "Trợ giúp";

        GuideSignInfoPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        GuideSignInfoPanel.BackColor = Color.White;
        GuideSignInfoPanel.Controls.Add(panelBackground);
        GuideSignInfoPanel.Location = new Point(11, 14);
        GuideSignInfoPanel.Name = "GuideSignInfoPanel";
        GuideSignInfoPanel.Size = new Size(517, 88);
        GuideSignInfoPanel.TabIndex = 6;

        panelBackground.BackColor = SystemColors.ControlLightLight;
        panelBackground.BorderStyle = BorderStyle.FixedSingle;
        panelBackground.Controls.Add(lbGuide);
        panelBackground.Location = new Point(16, 13);
        panelBackground.Name = "panelBackground";
        panelBackground.Size = new Size(498, 62);
        panelBackground.TabIndex = 4;

        lbGuide.Font = new Font(StringResources.DecodeString(28763), 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
        lbGuide.Location = new Point(3, 2);
        lbGuide.Name = "lbGuide";
        lbGuide.Size = new Size(490, 54);
        lbGuide.TabIndex = 3;
        lbGuide.Text = StringResources.DecodeString(35286);

        btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnOk.Font = new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Bold, GraphicsUnit.Point, 163);
        btnOk.ImageAlign = ContentAlignment.MiddleLeft;
        btnOk.Location = new Point(216, 333);
        btnOk.Name = "btnOk";
        btnOk.Size = new Size(129, 34);
        btnOk.TabIndex = 1;
        btnOk.Text = StringResources.DecodeString(29077);
        btnOk.UseVisualStyleBackColor = true;
        btnOk.Click += btnOk_Click;

        btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btnCancel.DialogResult = DialogResult.Cancel;
        btnCancel.Font =
            new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
        btnCancel.Location = new Point(455, 333);
        btnCancel.Name = "btnCancel";
        btnCancel.Size = new Size(96, 34);
        btnCancel.TabIndex = 1;
        btnCancel.Text = StringResources.DecodeString(5347);
        btnCancel.UseVisualStyleBackColor = true;
        btnCancel.Click += btnCancel_Click;

        txtStatus.ToolTipIcon = ToolTipIcon.Info;

        btnConfig.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        btnConfig.Font =
            new Font(StringResources.DecodeString(5379), 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
        btnConfig.ImageAlign = ContentAlignment.MiddleLeft;
        btnConfig.Location = new Point(12, 333);
        btnConfig.Name = "btnConfig";
        btnConfig.Size = new Size(88, 34);
        btnConfig.TabIndex = 1;
        btnConfig.Text = "Cấu hình";
        btnConfig.UseVisualStyleBackColor = true;
        btnConfig.Click += btnConfig_Click;

        panelNotification.BackColor = SystemColors.ActiveCaption;
        panelNotification.Controls.Add(txtSignerName);
        panelNotification.Controls.Add(lbContent);
        panelNotification.Dock = DockStyle.Top;
        panelNotification.ForeColor = SystemColors.ControlLightLight;
        panelNotification.Location = new Point(0, 0);
        panelNotification.Name = "panelNotification";
        panelNotification.Size = new Size(570, 55);
        panelNotification.TabIndex = 5;

        txtSignerName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        txtSignerName.BackColor = SystemColors.ActiveCaption;
        txtSignerName.BorderStyle = BorderStyle.None;
        txtSignerName.Location = new Point(16, 35);
        txtSignerName.Name = "txtSignerName";
        txtSignerName.ReadOnly = true;
        txtSignerName.Size = new Size(549, 13);
        txtSignerName.TabIndex = 2;

        lbContent.AutoSize = true;
        lbContent.Font = new Font(StringResources.DecodeString(5379), 12F, FontStyle.Bold, GraphicsUnit.Point, 163);
        lbContent.ForeColor = SystemColors.ActiveCaptionText;
        lbContent.Location = new Point(12, 8);
        lbContent.Name = "lbContent";
        lbContent.Size = new Size(463, 20);
        lbContent.TabIndex = 0;
        lbContent.Text = StringResources.DecodeString(35483);

        statusStrip1.Items.AddRange(new ToolStripItem[] { pgbTask, status });
        statusStrip1.Location = new Point(0, 399);
        statusStrip1.Name = "statusStrip1";
        statusStrip1.Size = new Size(570, 22);
        statusStrip1.TabIndex = 6;
        statusStrip1.Text = "statusStrip1";

        pgbTask.Name = StringResources.DecodeString(24233);
        pgbTask.Size = new Size(100, 16);

        status.Name = "status";
        status.Size = new Size(16, 17);
        status.Text = "...";

        grpSignType.Controls.Add(radioCAdES);
        grpSignType.Controls.Add(radioPadES);
        grpSignType.Controls.Add(radioCMSHash);
        grpSignType.Location = new Point(12, 132);
        grpSignType.Name = "grpSignType";
        grpSignType.Size = new Size(539, 59);
        grpSignType.TabIndex = 7;
        grpSignType.TabStop = false;
        grpSignType.Text = "Hình thức trình ký";

        radioCAdES.AutoSize = true;
        radioCAdES.Location = new Point(413, 29);
        radioCAdES.Name = "radioCAdES";
        radioCAdES.Size = new Size(83, 17);
        radioCAdES.TabIndex = 0;
        radioCAdES.Text = StringResources.DecodeString(34817);
        radioCAdES.UseVisualStyleBackColor = true;
        radioCAdES.CheckedChanged += radioCAdES_CheckedChanged;

        radioPadES.AutoSize = true;
        radioPadES.Location = new Point(213, 28);
        radioPadES.Name = "radioPadES";
        radioPadES.Size = new Size(71, 17);
        radioPadES.TabIndex = 0;
        radioPadES.Text = StringResources.DecodeString(34802);
        radioPadES.UseVisualStyleBackColor = true;
        radioPadES.CheckedChanged += radioButtonCustomHash_Checked;

        radioCMSHash.AutoSize = true;
        radioCMSHash.Checked = true;
        radioCMSHash.Location = new Point(27, 29);
        radioCMSHash.Name = "radioCMSHash";
        radioCMSHash.Size = new Size(57, 17);
        radioCMSHash.TabIndex = 0;
        radioCMSHash.TabStop = true;
        radioCMSHash.Text = StringResources.DecodeString(34791);
        radioCMSHash.UseVisualStyleBackColor = true;
        radioCMSHash.CheckedChanged += radioButtonIndentity_Checked;

        lbNgayKy.AutoSize = true;
        lbNgayKy.Location = new Point(8, 47);
        lbNgayKy.Name = "lbNgayKy";
        lbNgayKy.Size = new Size(0, 13);
        lbNgayKy.TabIndex = 3;

        AcceptButton = btnOk;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = SystemColors.ControlLightLight;
        CancelButton = btnCancel;

        ClientSize = new Size(570, 421);
        Controls.Add(grpSignType);
        Controls.Add(statusStrip1);
        Controls.Add(grpCertificate);
        Controls.Add(panelNotification);
        Controls.Add(grpGuideSign);
        Controls.Add(btnCancel);
        Controls.Add(btnConfig);
        Controls.Add(btnOk);
        Icon = ((Icon)resources.GetObject("$this.Icon"));
        MaximizeBox = false;
        MinimizeBox = false;
        MinimumSize = new Size(386, 460);
        Name = "CMSSign";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "Ký số trên file";
        TopMost = true;
        FormClosing += CMSSign_FormClosing;
        Shown += CMSSign_Shown;
        grpCertificate.ResumeLayout(false);
        grpCertificate.PerformLayout();
        ((ISupportInitialize)picStatus).EndInit();
        grpGuideSign.ResumeLayout(false);
        GuideSignInfoPanel.ResumeLayout(false);
        panelBackground.ResumeLayout(false);
        panelNotification.ResumeLayout(false);
        panelNotification.PerformLayout();
        statusStrip1.ResumeLayout(false);
        statusStrip1.PerformLayout();
        grpSignType.ResumeLayout(false);
        grpSignType.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private void CMSSign_Shown(object sender, EventArgs e)
    {
        // The form is topmost while DoSign runs. In download mode DoSign returns as soon as the
        // worker starts, so TopMost is cleared before the download finishes.
        TopMost = true;
        DoSign();
        TopMost = false;
    }
}
