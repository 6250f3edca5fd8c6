/*
 * Shows a dialog that signs a batch of remote PDF files with a certificate from the current user's
 * personal store and reports each file's outcome back to the caller. When the form is shown, it
 * lists certificates that allow digital signatures, selects the first one and checks it on a
 * background worker, and that check sets allowCert. It also loads the signature profiles of two
 * types and fills the file list from SignParameter.Files. The sign button first starts a second
 * worker, which downloads each file, finds where to place the signature from text in the PDF,
 * signs it, uploads the result and writes per-row status to the list. The temporary files it
 * creates are collected in listTemp and deleted when the form closes. SignParameter must be set
 * before the form is shown, because the Shown handler reads its Files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using VELTARACrypto;
using ObsaNor.Services;
using ObsaNor.Utils;
using VELTARA.Config;
using Newtonsoft.Json;
using iText.Signatures;
using Org.BouncyCastle.Security;
using System.ComponentModel;
using Org.BouncyCastle.X509;
using PdfSigning;

namespace ObsaNor.Crypto
{
    public class FormSignLyLich : Form
    {
        /// <summary>
        /// Minimum X coordinate a signer-name match needs to be used in the display-profile
        /// placement, when the keyword was found in the document; matches further left are skipped.
        /// </summary>
        private const double MIN_SIGNER_NAME_X = 200;

        /// <summary>
        /// Runs the certificate check; handlers are attached in checkCertValidate and detached in
        /// worker_RunWorkerCompleted, so each run has exactly one set of subscribers.
        /// </summary>
        private BackgroundWorker x_worker_getCertList = new BackgroundWorker();
        /// <summary>
        /// Runs the download-sign-upload loop; same attach-per-run, detach-on-completion pattern as
        /// the certificate worker, done in doPing and x_worker_signFiles_RunWorkerCompleted.
        /// </summary>
        private BackgroundWorker x_worker_signFiles = new BackgroundWorker();
        private CryptoConfig _config;
        /// <summary>
        /// Written only by worker_ProgressChanged from the check result; doPing refuses to start
        /// signing while it is false, which is its initial value.
        /// </summary>
        private bool allowCert;
        /// <summary>
        /// Certificate currently selected in the combo; read on worker threads by the check and by
        /// the signing loop.
        /// </summary>
        private CertInfo _CertInfo;
        /// <summary>
        /// Paths of temporary files created by the signing loop (input downloads and signed
        /// outputs), deleted in the FormClosing handler.
        /// </summary>
        private List<string> listTemp = new List<string>();
        /// <summary>
        /// Profile captured on the UI thread in doPing before the worker starts, so the worker
        /// reads this field and not the combo box.
        /// </summary>
        private SignatureProfile selected_SignatureDisplayProfile;
        /// <summary>
        /// Reset at the start of each signing run and incremented only in the per-file catch block,
        /// so it ends up equal to the number of files whose processing threw; the completion
        /// message uses Count minus this value and the value itself.
        /// </summary>
        private int successCount;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel x_panel_header;
        private System.Windows.Forms.Label x_lbl_title;
        private System.Windows.Forms.PictureBox x_img_logo;
        private System.Windows.Forms.GroupBox x_group_files;
        private System.Windows.Forms.ListView listV_files;
        private System.Windows.Forms.ColumnHeader col_order;
        private System.Windows.Forms.ColumnHeader col_fileName;
        private System.Windows.Forms.ColumnHeader col_url;
        private System.Windows.Forms.ColumnHeader col_result;
        private System.Windows.Forms.StatusStrip x_statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel x_msg;
        private System.Windows.Forms.Panel x_panel_bottom;
        private System.Windows.Forms.PictureBox x_img_status;
        private System.Windows.Forms.Button x_btnCancel;
        private System.Windows.Forms.Button x_btnSign;
        private System.Windows.Forms.ToolTip x_toolTip_msg;
        private System.Windows.Forms.GroupBox x_group_profile;
        private System.Windows.Forms.ComboBox x_cb_SignatureProfile;
        private System.Windows.Forms.Label x_lbl_profile;
        private System.Windows.Forms.GroupBox x_group_cert;
        private System.Windows.Forms.Label x_lbl_cert;
        private System.Windows.Forms.ComboBox x_cb_ListCert;
        private System.Windows.Forms.Button x_btnConfig;
        private System.Windows.Forms.Label x_lbl_certWarning;

        /// <summary>
        /// signPrms may be null here, but it then has to be assigned through SignParameter before
        /// Shown fires, since updateGridFileInfo and the signing loop dereference it.
        /// </summary>
        public FormSignLyLich(FilesSignParameter signPrms = null)
        {
            #region PDF Parameter
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Set after InitializeComponent so the formatted title replaces the empty Text the
            // designer code assigns.
            Text = string.Format(Consts.INTERFACE_LABEL_TYPESIGN_LYLICH, SupportHelpers.SettingTwo);
            _SignParameter = signPrms;

            // Settings for online checks, OCSP, CRLs, TSA, PSS, CAdES and signature profiles;
            // x_btnConfig_Click builds a new instance after the settings dialog closes.
            _config = new CryptoConfig();

            UploadClient.EnableCertificateValidation();

            // Both workers call ReportProgress, which throws InvalidOperationException unless
            // WorkerReportsProgress is true.
            this.x_worker_getCertList.WorkerReportsProgress = true;
            this.x_worker_getCertList.WorkerSupportsCancellation = true;

            this.x_worker_signFiles.WorkerReportsProgress = true;
            this.x_worker_signFiles.WorkerSupportsCancellation = true;

            x_toolTip_msg.SetToolTip(x_img_status, Consts.MSG_CERT_CHECKING);
            x_toolTip_msg.ToolTipIcon = ToolTipIcon.Info;
            #endregion
        }

        private FilesSignParameter _SignParameter;
        /// <summary>
        /// Carries the files, the upload handler and the session or token credentials in, and
        /// receives the overall Status and Message (0 on completion, 1 on a run-level error) back
        /// out.
        /// </summary>
        public FilesSignParameter SignParameter
        {
            get { return _SignParameter; }
            set { _SignParameter = value; }
        }

        #region Global methods

        //List Certificate
        private void updateCertList()
        {
            // Cleared first so repeated calls do not add each certificate twice.
            x_cb_ListCert.Items.Clear();
            // Opens the CurrentUser personal store read-only; OpenExistingOnly makes Open fail
            // instead of creating the store when it does not exist.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 item in store.Certificates)
            {
                // Each certificate is handled in its own try, so one that CertInfo cannot read is
                // logged and skipped while the rest are still listed.
                try
                {
                    CertInfo cInfo = new CertInfo(item);
                    // Bitwise test of the key-usage flags: a certificate with
                    // DigitalSignature|NonRepudiation passes, one with only KeyEncipherment is
                    // left out.
                    if (((int)cInfo.KeyUsages & (int)X509KeyUsageFlags.DigitalSignature) != 0)
                    {
                        int iCert = x_cb_ListCert.Items.Add(cInfo);
                    }
                }
                catch (Exception ex)
                {
                    SupportHelpers.LogException(ex, true);
                }
            }
            store.Close();
        }


        //Get Cert Info from CertInfoList
        private void x_cb_ListCert_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (x_cb_ListCert.SelectedItem == null) return;
            _CertInfo = x_cb_ListCert.SelectedItem as CertInfo;

            x_img_status.Image = global::ObsaNor.Properties.Resources.loading2;
            checkCertValidate();
        }

        private void x_cb_ListCert_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(x_cb_ListCert.Text))
            {
                _CertInfo = null;
                x_img_status.Image = global::ObsaNor.Properties.Resources.alert2;
                x_toolTip_msg.SetToolTip(x_img_status, Consts.MSG_CERT_CHECKING);
                x_toolTip_msg.ToolTipIcon = ToolTipIcon.Warning;
                x_msg.Text = Consts.MSG_CERT_CHECKING;
            }
        }

        private void x_cb_ListCert_DropDown(object sender, EventArgs e)
        {
            updateCertList();
        }

        // Check the selected certificate in the background
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (x_worker_getCertList.CancellationPending)
            {
                e.Cancel = true;
                x_worker_getCertList.ReportProgress(100, "");
                return;
            }
            try
            {
                // A missing selection is turned into an exception so it reaches the catch below
                // and is reported as an Exception state, which clears allowCert.
                if (_CertInfo == null)
                {
                    throw new Exception("");
                }

                // Re-parses the certificate's raw DER bytes into a BouncyCastle certificate and
                // verifies it at the current time, with the online, OCSP and extra-CRL options
                // copied from _config.
                int checkResult = new CertChecker(new X509CertificateParser().ReadCertificate(_CertInfo.X509.RawData), DateTime.Now, true, true)
                {
                    OnlineCheckingAllowed = _config.AllowedOnlineCheckingCert,
                    OCSPCheckingAllowed = _config.AllowedOCSPForCheckingSigningCert,
                    CrlURLs = _config.AdditionalCrls
                }.Verify();

                // Every listed code throws, which sends an Exception state to ProgressChanged and
                // clears allowCert. Code 6 (valid) reports a string state and any other code reports null;
                // both allow signing.
                switch (checkResult)
                {
                    case 8:
                        throw new Exception("");
                    case 1:
                        throw new Exception("");
                    case 2:
                        throw new Exception("");
                    case 7:
                        throw new Exception("");
                    case 9:
                        throw new Exception("");
                    case 3:
                        throw new Exception("");
                    case 10:
                        throw new Exception("");
                    case 5:
                        throw new Exception("");
                    case 11:
                        throw new Exception("");
                    case 4:
                        throw new Exception("");
                    case 6:
                        x_worker_getCertList.ReportProgress(100, "");
                        return;
                    default:
                        x_worker_getCertList.ReportProgress(100);
                        return;
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing, verification or the result switch is handed to
                // ProgressChanged as the user state; ReportProgress delivers it on the UI thread,
                // so the handler can touch controls.
                x_worker_getCertList.ReportProgress(100, ex);
            }
        }

        /// <summary>
        /// Only the 100 percent report is acted on; every path through worker_DoWork reports 100
        /// exactly once.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 100)
            {
                // The warning label is reset on every result so an expiry warning from a
                // previously selected certificate does not remain.
                x_lbl_certWarning.Text = "";
                x_lbl_certWarning.BackColor = Color.White;
                // Null state comes from the default branch of the result switch: the icon turns
                // green and signing is allowed.
                if (e.UserState == null)
                {
                    x_toolTip_msg.SetToolTip(x_img_status, "");
                    x_toolTip_msg.ToolTipIcon = ToolTipIcon.Info;
                    x_btnSign.Enabled = true;
                    x_msg.Text = "";
                    x_img_status.Image = global::ObsaNor.Properties.Resources.ok16;
                    x_btnSign.Enabled = true;
                    allowCert = true;
                    // Expiry warning: if NotAfter is 10 days away, 10 <= 30 shows the yellow
                    // label; an already expired date gives a negative value and also matches.
                    // Signing stays allowed.
                    if ((_CertInfo.X509.NotAfter - DateTime.Now).TotalDays <= 30)
                    {
                        string expireMsg = string.Format("", _CertInfo.X509.NotAfter.ToString(""));
                        x_lbl_certWarning.Text = expireMsg;
                        x_lbl_certWarning.BackColor = Color.Yellow;
                        return;
                    }
                }
                else
                {
                    // A string state, including the empty one from code 6 or from cancellation,
                    // allows signing but shows the text as a warning.
                    if (e.UserState is string)
                    {
                        x_toolTip_msg.SetToolTip(x_img_status, (string)e.UserState);
                        x_toolTip_msg.ToolTipIcon = ToolTipIcon.Warning;
                        x_btnSign.Enabled = true;
                        x_msg.Text = (string)e.UserState;
                        x_img_status.Image = global::ObsaNor.Properties.Resources.ok16;
                        x_btnSign.Enabled = true;
                        allowCert = true;
                        return;
                    }
                    // Exception state: the message is shown in the tooltip and status bar and
                    // allowCert becomes false, so doPing stops with
                    // MSG_SELECT_CERT_REQUIRED_INVALID.
                    if (e.UserState is Exception)
                    {
                        Exception err = e.UserState as Exception;
                        x_toolTip_msg.SetToolTip(x_img_status, err.Message);
                        x_toolTip_msg.ToolTipIcon = ToolTipIcon.Error;
                        x_btnSign.Enabled = true;
                        x_msg.Text = "" + err.Message;
                        x_img_status.Image = global::ObsaNor.Properties.Resources.alert2;
                        allowCert = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fires after all ProgressChanged events of the run.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enables the combo disabled in checkCertValidate and unhooks the handlers so the
            // next checkCertValidate's += does not stack a second copy.
            x_cb_ListCert.Enabled = true;
            x_worker_getCertList.DoWork -= worker_DoWork;
            x_worker_getCertList.ProgressChanged -= worker_ProgressChanged;
            x_worker_getCertList.RunWorkerCompleted -= worker_RunWorkerCompleted;
        }

        // Check Cert Validate
        private void checkCertValidate()
        {
            // RunWorkerAsync throws while the worker is busy, so a selection change during a
            // running check starts no new check.
            if (x_worker_getCertList.IsBusy) return;
            Application.DoEvents();

            x_worker_getCertList.DoWork += worker_DoWork;
            x_worker_getCertList.ProgressChanged += worker_ProgressChanged;
            x_worker_getCertList.RunWorkerCompleted += worker_RunWorkerCompleted;

            x_worker_getCertList.RunWorkerAsync();

            // Sign button and certificate combo stay disabled until the check completes.
            x_img_status.Image = global::ObsaNor.Properties.Resources.loading2;
            x_btnSign.Enabled = false;
            x_cb_ListCert.Enabled = false;
        }

        //Load Files
        private void updateGridFileInfo()
        {
            // Clearing also removes the empty placeholder row added by InitializeComponent.
            listV_files.Items.Clear();

            // A null file list leaves the grid empty.
            if (_SignParameter.Files == null)
                return;

            int i = 0;
            foreach (FileInfoParam item in _SignParameter.Files)
            {
                // Row numbers start at 0 in Files order, matching the fileOrder the signing worker
                // reports and uses as the Items index in x_worker_signFiles_ProgressChanged.
                ListViewItem row_item = new ListViewItem((i++).ToString());
                row_item.SubItems.Add(item.FileName);
                row_item.SubItems.Add(item.URL);
                // Fourth column (SubItems[3]) is the status cell the signing worker updates.
                row_item.SubItems.Add("");
                row_item.Tag = item;
                ListViewItem i_row = listV_files.Items.Add(row_item);
            }
        }

        /// <summary>
        /// Selecting index 0 fires x_cb_ListCert_SelectedIndexChanged_1, which starts the first
        /// certificate check; with no certificates nothing is selected and allowCert stays false.
        /// </summary>
        private void FormSignLyLich_Shown(object sender, EventArgs e)
        {
            updateCertList();
            if (x_cb_ListCert.Items.Count > 0)
            {
                x_cb_ListCert.SelectedIndex = 0;
            }
            loadAllSignatureProfile();
            // Selects the first profile, or -1 when no profile of the two accepted types exists.
            x_cb_SignatureProfile.SelectedIndex = x_cb_SignatureProfile.Items.Count == 0 ? -1 : 0;
            updateGridFileInfo();
        }

        #endregion

        #region Button action
        private void x_btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //Thực hiện ký tập tin
        private void x_btnSign_Click(object sender, EventArgs e)
        {
            // The button has two roles: while it shows INTERFACE_LABEL_PING it starts signing;
            // after a run ends without a run-level error its text becomes INTERFACE_LABEL_CLOSE,
            // and a click then sets DialogResult OK, which closes a modal dialog.
            if (x_btnSign.Text == Consts.INTERFACE_LABEL_PING)
            {
                doPing();
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        // Xac Nhan Don Vi
        private void doPing()
        {
            // Guards run in order: a running certificate check, a running signing job, an empty
            // certificate list, no selection, then a failed check; each shows its own status
            // message and stops.
            if (x_worker_getCertList.IsBusy)
            {
                x_msg.Text = String.Format(Consts.MSG_SIGN_ALREADY_PROGRESS, Consts.INTERFACE_LABEL_CHECK_CERT);
                return;
            }
            if (x_worker_signFiles.IsBusy)
            {
                x_msg.Text = Consts.MSG_SIGN_ALREADY_PROGRESS;
                return;
            }
            if (x_cb_ListCert.Items.Count < 1)
            {
                x_msg.Text = Consts.MSG_USBTOKEN_REQUIRED;
                return;
            }

            if (x_cb_ListCert.SelectedItem == null)
            {
                x_msg.Text = Consts.MSG_SELECT_CERT_REQUIRED;
                return;
            }

            if (!allowCert)
            {
                x_msg.Text = Consts.MSG_SELECT_CERT_REQUIRED_INVALID;
                return;
            }
            // Wait cursor and the disabled sign button are restored in
            // x_worker_signFiles_RunWorkerCompleted.
            this.Cursor = Cursors.WaitCursor;
            // Lấy mẫu để ký
            selected_SignatureDisplayProfile = x_cb_SignatureProfile.SelectedItem as SignatureProfile;

            // Cho phép ký
            x_msg.Text = Consts.MSG_SIGN_INPROGRESS;
            x_btnSign.Enabled = false;

            // Handlers are attached for this run only and removed on completion, so a later run
            // does not process each event twice.
            this.x_worker_signFiles.DoWork += x_worker_signFiles_DoWork;
            this.x_worker_signFiles.ProgressChanged += x_worker_signFiles_ProgressChanged;
            this.x_worker_signFiles.RunWorkerCompleted += x_worker_signFiles_RunWorkerCompleted;

            this.x_worker_signFiles.RunWorkerAsync();
        }

        //Worker completed
        private void x_worker_signFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            x_btnSign.Enabled = true;

            this.x_worker_signFiles.DoWork -= x_worker_signFiles_DoWork;
            this.x_worker_signFiles.ProgressChanged -= x_worker_signFiles_ProgressChanged;
            this.x_worker_signFiles.RunWorkerCompleted -= x_worker_signFiles_RunWorkerCompleted;

            // Result stays null when the outer try in x_worker_signFiles_DoWork finished; failures
            // of single files do not set it. Example: 5 files, 2 threw, so the message gets 5, 3
            // and 2.
            if (e.Result == null)
            {
                x_btnSign.Text = Consts.INTERFACE_LABEL_CLOSE;
                x_msg.Text = string.Format(Consts.SIGN_SUCCCESSFULLY, _SignParameter.Files.Count, (_SignParameter.Files.Count - successCount), successCount);
                _SignParameter.Status = 0;
                _SignParameter.Message = x_msg.Text;
                return;
            }

            // Otherwise Result holds the run-level exception, for example a missing appearance
            // image; the button text is left unchanged so signing can be started again.
            var _err = e.Result as Exception;
            _SignParameter.Status = 1;
            _SignParameter.Message = _err.Message;
            var result = MessageBox.Show(Consts.ERR_OCCUR + _err.Message, SupportHelpers.SettingTwo, MessageBoxButtons.OK, MessageBoxIcon.Information);
            SupportHelpers.LogException(new Exception(Consts.ERR_SIGN_FILES, _err), true);
        }

        //Worker event 
        private void x_worker_signFiles_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Reports without an object[] state, such as the final ReportProgress(100) and the
            // run-level error report, are ignored here.
            object[] userState = e.UserState as object[];
            if (userState == null)
                return;

            // State layout is { row index, status text }; the index addresses the list-view row
            // built by updateGridFileInfo.
            Int32 fileOrder = (Int32)userState[0];
            String status = (String)userState[1];
            listV_files.Items[fileOrder].SubItems[3].Text = status;
        }

        //Thread do perform file signing
        private void x_worker_signFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                #region Lay Anh
                // Cookies are parsed from SessionId only when it is present; they are used for
                // downloads only when no JWT token is set.
                System.Net.CookieCollection t_CookieCollection = new System.Net.CookieCollection();
                if (!String.IsNullOrEmpty(_SignParameter.SessionId))
                    CookieParser.TryParseCookieHeader(_SignParameter.SessionId, out t_CookieCollection);

                int fileOrder = 0; successCount = 0;
                Bitmap tmp_BMP = null;

                // The appearance bitmap is written to a temporary file and reloaded below, so the
                // bitmap disposed in the finally block is not the one used for signing.
                String s_pFileName = System.IO.Path.GetTempFileName();

                Bitmap bmp = null;
                try
                {
                    // Uses the profile's base64 image when present, otherwise the built-in
                    // resource image.
                    if (!String.IsNullOrEmpty((String)selected_SignatureDisplayProfile.Image))
                    {
                        bmp = CryptoConfig.Base64ToBitmap(selected_SignatureDisplayProfile.Image);
                    }
                    else
                    {
                        bmp = global::ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }
                    bmp.Save(s_pFileName);
                }
                catch
                {
                    // Any failure decoding or saving the image aborts the whole run through the
                    // outer catch, before any file is processed.
                    throw new Exception(Consts.MSG_SIGNATURE_APPEARANCE_MISSING);
                }
                finally
                {
                    if (bmp != null)
                        bmp.Dispose();
                }

                // Loaded once and reused as the signature image for every file.
                tmp_BMP = (Bitmap)Image.FromFile(s_pFileName);

                #endregion

                foreach (FileInfoParam commonFileInfo in _SignParameter.Files)
                {
                    // Per-file try: a failing file is marked and reported, and the loop moves on
                    // to the next file.
                    try
                    {
                        x_worker_signFiles.ReportProgress(fileOrder, new object[] { fileOrder, Consts.MSG_SIGN_STATUS_DOWNLOADING_FILE });

                        string tmpLocalFilenameToSign = System.IO.Path.GetTempFileName();
                        listTemp.Add(tmpLocalFilenameToSign);

                        // A JWT token, when present, is used instead of the cookie collection.
                        if (!String.IsNullOrEmpty(_SignParameter.JWTToken))
                            UploadClient.DownloadWithToken(commonFileInfo.URL, tmpLocalFilenameToSign, _SignParameter.JWTToken);
                        else
                            UploadClient.DownloadToFile(commonFileInfo.URL, tmpLocalFilenameToSign, t_CookieCollection, "");

                        x_worker_signFiles.ReportProgress(fileOrder, new object[] { fileOrder, Consts.MSG_SIGN_STATUS_CHECKING_APPEARANCE });

                        String s_FileOutName = System.IO.Path.GetTempFileName();
                        listTemp.Add(s_FileOutName);

                        // dynamic becomes 1 when the keyword is not found; then placement ignores
                        // the keyword's page and position. page, lx and ly default to 1, 0 and 0.
                        int dynamic = 0;
                        int page = 1;
                        int lx = 0;
                        int ly = 0;

                        List<PdfTextFinder.PageMatches> searchText;
                        // With no AdditionalInfo in the profile, the built-in keyword is searched;
                        // otherwise the profile's text is.
                        if (String.IsNullOrEmpty(selected_SignatureDisplayProfile.AdditionalInfo))
                        {
                            searchText = PdfTextFinder.FindPagesWithText(tmpLocalFilenameToSign, "(ĐƠN VỊ KÝ)", Consts.MAX_LENGTH_LOOKING_KEYWORD, false);
                        }
                        else
                        {
                            searchText = PdfTextFinder.FindPagesWithText(tmpLocalFilenameToSign, selected_SignatureDisplayProfile.AdditionalInfo, Consts.DEFAULT_MAX_VALUE, false);
                        }

                        if (searchText.Count == 0)
                        {
                            dynamic = 1;
                        }

                        // A profile without SignerName fails each file, because the signature is
                        // anchored to that name.
                        if (String.IsNullOrEmpty(selected_SignatureDisplayProfile.SignerName))
                        {
                            throw new ArgumentException(Consts.MSG_SIGNER_NAME_MISSING);
                        }

                        // The signer name must occur in the PDF; with no match this file fails.
                        List<PdfTextFinder.PageMatches> signerName = PdfTextFinder.FindPagesWithText(tmpLocalFilenameToSign, selected_SignatureDisplayProfile.SignerName, Consts.DEFAULT_MAX_VALUE, false);
                        if (signerName.Count == 0)
                        {
                            throw new SignatureException(Consts.MSG_SIGNER_NAME_MISSING);
                        }

                        // Display profile: walks the name matches from the last page entry to the
                        // first; with the keyword found, only matches on the keyword's first page
                        // are considered.
                        if (selected_SignatureDisplayProfile.ProfileType == Consts.INTERFACE_SELECT_INDEX_SIGNATURE_DISPLAY)    // loai ky nhay
                        {
                            Boolean foundPosition = false;
                            for (int i = signerName.Count - 1; i >= 0; i--)
                            {
                                var eachFile = signerName[i];
                                if (dynamic == 0 && eachFile.Page != searchText[0].Page)
                                    continue;

                                // Falls back to the first location when no location passes the
                                // filters below.
                                PdfTextFinder.TextBounds position = eachFile.Locations[0];
                                // Scans locations from last to first; with the keyword found, a
                                // location is taken only if X >= MIN_SIGNER_NAME_X and its Y is
                                // below the keyword's first Y value; without the keyword the last
                                // location is taken at once.
                                for (int j = eachFile.Locations.Count - 1; j >= 0; j--)
                                {
                                    PdfTextFinder.TextBounds location = eachFile.Locations[j];

                                    if (dynamic == 0)
                                    {
                                        if (location.X < MIN_SIGNER_NAME_X)
                                            continue;

                                        if (!(location.Y < searchText[0].Locations[0].Y))
                                            continue;
                                        position = location;
                                        break;
                                    }
                                    position = location;

                                    break;
                                }

                                page = eachFile.Page;
                                // Centres the signature horizontally on the name: X 300, Width
                                // 100, SignatureWidth 160 gives 300 + (100 - 160) / 2 = 270. ly
                                // shifts Y by REVISE_HEIGHT times the text height plus MARGIN_py.
                                lx = (int)(position.X + (position.Width - selected_SignatureDisplayProfile.SignatureWidth) / 2);
                                ly = (int)(position.Y + Consts.REVISE_HEIGHT * position.Height) + Consts.MARGIN_py;
                                foundPosition = true;
                                // The first qualifying page entry from the end wins.
                                break;
                            }

                            // With the keyword found but no match on its page, the file fails.
                            if (!foundPosition)
                            {
                                throw new SignatureException(Consts.MSG_UNABLE_FIND_SIGN_POSITION);
                            }
                        }
                        else // STAMP
                        {
                            // Stamp profile: the loop does not break, so the last qualifying match
                            // sets the position; if none qualifies, page 1 and coordinates 0, 0
                            // remain.
                            foreach (PdfTextFinder.PageMatches eachFile in signerName)
                            {
                                if (dynamic == 0 && eachFile.Page != searchText[0].Page)
                                    continue;

                                page = eachFile.Page;
                                // Horizontal offset uses half of SignatureHeight: X 250 and
                                // SignatureHeight 80 give 250 - 40 - MARGIN_px.
                                lx = (int)(eachFile.Locations[0].X - selected_SignatureDisplayProfile.SignatureHeight / 2) - Consts.MARGIN_px;
                                ly = (int)(eachFile.Locations[0].Y + Consts.REVISE_HEIGHT * eachFile.Locations[0].Height) + Consts.MARGIN_py;
                            }
                        }

                        #region Ky file PDF

                        // Reads the downloaded file and writes the signed copy to the output
                        // temporary file, using the selected certificate.
                        VELTARACrypto.PdfSigner signer = new global::VELTARACrypto.PdfSigner(tmpLocalFilenameToSign, s_FileOutName, _CertInfo.X509);
                        signer.Reason = String.Format(Consts.SIGN_REASON, _CertInfo.CommonName);
                        signer.Location = _CertInfo.Location;
                        signer.Contact = SupportHelpers.SettingFour;

                        // Mode 0 gives description text only, INTERFACE_CHK_SHOW_TEXT gives image
                        // plus description, and any other value gives the image only.
                        switch (selected_SignatureDisplayProfile.Mode)
                        {
                            case 0:
                                signer.RenderingMode = PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                                break;
                            case Consts.INTERFACE_CHK_SHOW_TEXT:
                                signer.RenderingMode = PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                                signer.SignatureImage = CryptoConfig.BitmapToImage(tmp_BMP);
                                break;
                            default:
                                signer.RenderingMode = PdfSignatureAppearance.RenderingMode.GRAPHIC;
                                signer.SignatureImage = CryptoConfig.BitmapToImage(tmp_BMP);
                                break;
                        }
                        signer.DescriptionFontSize = selected_SignatureDisplayProfile.FontSize;

                        // Description text is built from the certificate, with the label, email,
                        // organisation and date parts switched by the profile flags.
                        String s_signatureDescription = VELTARACrypto.PdfSigner.GetDefaultDescription(_CertInfo.X509, selected_SignatureDisplayProfile.ShowLabel,
                                                                                                selected_SignatureDisplayProfile.ShowEmail, selected_SignatureDisplayProfile.ShowOrg,
                                                                                                selected_SignatureDisplayProfile.ShowDate);
                        signer.SignatureDescription = s_signatureDescription;
                        signer.RSAPSSMode = _config.IsPss;

                        // Stays null when the configuration disables TSA, and is passed to Sign as
                        // null.
                        TSAClientBouncyCastle tsa = null;
                        #region Get TSA
                        if (_config.UsedTsa)
                        {
                            tsa = new TSAClientBouncyCastle(_config.TsaAddress, null, null, Consts.TSA_TOKEN_EXPIRED_SECOND, Consts.HASH_ALGORITHM);
                        }
                        #endregion

                        // Chooses CAdES or plain CMS signature format from the configuration.
                        if (_config.UsedCAdES)
                        {
                            signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                        }
                        else
                        {
                            signer.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                        }
                        // Places the signature box on the computed page at lx, ly with the
                        // profile's width and height.
                        signer.Sign(page, lx, ly, selected_SignatureDisplayProfile.SignatureWidth, selected_SignatureDisplayProfile.SignatureHeight, tsa, null);

                        x_worker_signFiles.ReportProgress(fileOrder, new object[] { fileOrder, Consts.MSG_CERT_UPLOAD_INPROGRESS });

                        // The file's ID is sent as an extra form field under SIGN_FILE_ID with the
                        // upload.
                        System.Collections.Specialized.NameValueCollection filebase64 = new System.Collections.Specialized.NameValueCollection();
                        filebase64.Add(Consts.SIGN_FILE_ID, commonFileInfo.FileID);

                        string retResult = null;
                        if (!String.IsNullOrEmpty(_SignParameter.JWTToken))
                            retResult = UploadClient.PostMultipartFileWithToken(_SignParameter.FileUploadHandler, s_FileOutName, commonFileInfo.FileName, Consigfile.INPUT_NAME__UPLOAD_FILE, Consigfile.CONTENT__UPLOAD_FILE, filebase64, _SignParameter.JWTToken);
                        else
                            retResult = UploadClient.PostMultipartFile(_SignParameter.FileUploadHandler, s_FileOutName, commonFileInfo.FileName, Consigfile.INPUT_NAME__UPLOAD_FILE, Consigfile.CONTENT__UPLOAD_FILE, filebase64, _SignParameter.SessionId);

                        // The server reply is read as a JSON UploadResult; a false Status becomes
                        // an exception, so the file is reported with the server's message.
                        UploadResult fileInfo = JsonConvert.DeserializeObject<UploadResult>(retResult);
                        if (!fileInfo.Status)
                        {
                            throw new Exception(fileInfo.Message);
                        }
                        else
                        {
                            // On success the caller's FileInfoParam gets Status 0 and the URL
                            // returned in FileServer.
                            commonFileInfo.Status = 0;
                            commonFileInfo.Message = "";
                            commonFileInfo.FileSignedURL = fileInfo.FileServer;

                            x_worker_signFiles.ReportProgress(fileOrder, new object[] { fileOrder, Consts.MSG_UPLOAD_COMPLETED });
                        }

                        #endregion end Ky PDF
                    }
                    catch (Exception errF)
                    {
                        // Failure: Status 1, the error message and an empty signed URL are stored,
                        // and the row shows the message.
                        commonFileInfo.Status = 1;
                        commonFileInfo.Message = errF.Message;
                        commonFileInfo.FileSignedURL = "";
                        successCount = successCount + 1;
                        x_worker_signFiles.ReportProgress(fileOrder, new object[] { fileOrder, errF.Message });
                    }

                    // Incremented after every file, successful or not, so reported indexes stay
                    // aligned with the grid rows.
                    fileOrder = fileOrder + 1;
                }
                x_worker_signFiles.ReportProgress(100);
            }
            catch (Exception errSum)
            {
                // Run-level error: Result is set so the completed handler sets Status 1 and shows
                // a message box.
                x_worker_signFiles.ReportProgress(Consts.DEFAULT_MAX_VALUE, errSum);
                e.Result = errSum;
            }
        }

        // clean rac
        private void Frm_VELTARA_SignService_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Deletes every temporary file from all runs; a failed delete is logged and the
            // remaining files are still tried.
            foreach (String tmpfile in listTemp)
            {
                try
                {
                    System.IO.File.Delete(tmpfile);
                }
                catch (Exception err)
                {
                    SupportHelpers.LogException(new Exception(Consts.MSG_REMOVE_FILE_EXCEPTION, err), true);
                }
            }
        }

        #endregion

        private void loadAllSignatureProfile()
        {
            // Reloaded from _config each time; only display and stamp profiles are listed, and any
            // other ProfileType is skipped.
            x_cb_SignatureProfile.Items.Clear();
            foreach (SignatureProfile item in _config.PdfSignerProfiles)
            {
                if (item.ProfileType != Consts.INTERFACE_SELECT_INDEX_SIGNATURE_DISPLAY
                    && item.ProfileType != Consts.INTERFACE_SELECT_INDEX_STAMP)
                {
                    continue;
                }
                x_cb_SignatureProfile.Items.Add(item);
            }
        }

        private void x_cb_SignatureProfile_DropDown(object sender, EventArgs e)
        {
            loadAllSignatureProfile();
        }

        /// <summary>
        /// Handler wired in InitializeComponent: stores the selected certificate and starts its
        /// background check.
        /// </summary>
        private void x_cb_ListCert_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (x_cb_ListCert.SelectedItem == null) return;
            _CertInfo = x_cb_ListCert.SelectedItem as CertInfo;

            x_img_status.Image = global::ObsaNor.Properties.Resources.loading2;
            checkCertValidate();
        }

        private void x_btnConfig_Click(object sender, EventArgs e)
        {
            // Settings dialog is modal; afterwards a fresh CryptoConfig is read so later checks
            // and signing use the changed settings, and the profile list is rebuilt.
            FormConfig x_FormConfig = new FormConfig();
            x_FormConfig.ShowDialog();

            _config = new CryptoConfig();
            loadAllSignatureProfile();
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
        /// Builds the layout and wires the events this form uses: Shown, FormClosing, the
        /// certificate combo's SelectedIndexChanged_1, the profile combo's DropDown and the three
        /// buttons. The sign button starts with INTERFACE_LABEL_PING, the text x_btnSign_Click
        /// compares against.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
            "",
            "",
            "",
            ""}, -1);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSignLyLich));
            this.x_panel_header = new System.Windows.Forms.Panel();
            this.x_lbl_title = new System.Windows.Forms.Label();
            this.x_img_logo = new System.Windows.Forms.PictureBox();
            this.x_group_files = new System.Windows.Forms.GroupBox();
            this.listV_files = new System.Windows.Forms.ListView();
            this.col_order = new System.Windows.Forms.ColumnHeader();
            this.col_fileName = new System.Windows.Forms.ColumnHeader();
            this.col_url = new System.Windows.Forms.ColumnHeader();
            this.col_result = new System.Windows.Forms.ColumnHeader();
            this.x_statusStrip = new System.Windows.Forms.StatusStrip();
            this.x_msg = new System.Windows.Forms.ToolStripStatusLabel();
            this.x_panel_bottom = new System.Windows.Forms.Panel();
            this.x_btnConfig = new System.Windows.Forms.Button();
            this.x_group_cert = new System.Windows.Forms.GroupBox();
            this.x_cb_ListCert = new System.Windows.Forms.ComboBox();
            this.x_lbl_cert = new System.Windows.Forms.Label();
            this.x_img_status = new System.Windows.Forms.PictureBox();
            this.x_group_profile = new System.Windows.Forms.GroupBox();
            this.x_lbl_profile = new System.Windows.Forms.Label();
            this.x_cb_SignatureProfile = new System.Windows.Forms.ComboBox();
            this.x_btnCancel = new System.Windows.Forms.Button();
            this.x_btnSign = new System.Windows.Forms.Button();
            this.x_toolTip_msg = new System.Windows.Forms.ToolTip(this.components);
            this.x_lbl_certWarning = new System.Windows.Forms.Label();
            this.x_panel_header.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.x_img_logo)).BeginInit();
            this.x_group_files.SuspendLayout();
            this.x_statusStrip.SuspendLayout();
            this.x_panel_bottom.SuspendLayout();
            this.x_group_cert.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.x_img_status)).BeginInit();
            this.x_group_profile.SuspendLayout();
            this.SuspendLayout();
            // 
            // x_panel_header
            // 
            this.x_panel_header.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.x_panel_header.Controls.Add(this.x_lbl_title);
            this.x_panel_header.Controls.Add(this.x_img_logo);
            this.x_panel_header.Dock = System.Windows.Forms.DockStyle.Top;
            this.x_panel_header.Location = new System.Drawing.Point(0, 0);
            this.x_panel_header.Margin = new System.Windows.Forms.Padding(4);
            this.x_panel_header.Name = "x_panel_header";
            this.x_panel_header.Size = new System.Drawing.Size(700, 60);
            this.x_panel_header.TabIndex = 0;
            // 
            // x_lbl_title
            // 
            this.x_lbl_title.AutoSize = true;
            this.x_lbl_title.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 12F, System.Drawing.FontStyle.Bold);
            this.x_lbl_title.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.x_lbl_title.Location = new System.Drawing.Point(70, 20);
            this.x_lbl_title.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.x_lbl_title.Name = "x_lbl_title";
            this.x_lbl_title.Size = new System.Drawing.Size(0, 20);
            this.x_lbl_title.TabIndex = 1;
            this.x_lbl_title.Text = "";
            // 
            // x_img_logo
            // 
            this.x_img_logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.x_img_logo.Image = global::ObsaNor.Properties.Resources.veltara;
            this.x_img_logo.Location = new System.Drawing.Point(10, 5);
            this.x_img_logo.Margin = new System.Windows.Forms.Padding(4);
            this.x_img_logo.Name = "x_img_logo";
            this.x_img_logo.Size = new System.Drawing.Size(50, 50);
            this.x_img_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.x_img_logo.TabIndex = 0;
            this.x_img_logo.TabStop = false;
            // 
            // x_group_files
            // 
            this.x_group_files.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.x_group_files.Controls.Add(this.listV_files);
            this.x_group_files.Location = new System.Drawing.Point(8, 66);
            this.x_group_files.Margin = new System.Windows.Forms.Padding(4);
            this.x_group_files.Name = "x_group_files";
            this.x_group_files.Padding = new System.Windows.Forms.Padding(4);
            this.x_group_files.Size = new System.Drawing.Size(684, 206);
            this.x_group_files.TabIndex = 1;
            this.x_group_files.TabStop = false;
            this.x_group_files.Text = "";
            // 
            // listV_files
            // 
            this.listV_files.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_order,
            this.col_fileName,
            this.col_url,
            this.col_result});
            this.listV_files.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listV_files.FullRowSelect = true;
            this.listV_files.GridLines = true;
            this.listV_files.HideSelection = false;
            this.listV_files.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.listV_files.Location = new System.Drawing.Point(4, 19);
            this.listV_files.Margin = new System.Windows.Forms.Padding(4);
            this.listV_files.MultiSelect = false;
            this.listV_files.Name = "listV_files";
            this.listV_files.ShowItemToolTips = true;
            this.listV_files.Size = new System.Drawing.Size(676, 183);
            this.listV_files.TabIndex = 0;
            this.listV_files.UseCompatibleStateImageBehavior = false;
            this.listV_files.View = System.Windows.Forms.View.Details;
            // 
            // col_order
            // 
            this.col_order.Text = "";
            this.col_order.Width = 40;
            // 
            // col_fileName
            // 
            this.col_fileName.Text = "";
            this.col_fileName.Width = 200;
            // 
            // col_url
            // 
            this.col_url.Text = "";
            this.col_url.Width = 300;
            // 
            // col_result
            // 
            this.col_result.Text = "";
            this.col_result.Width = 130;
            // 
            // x_statusStrip
            // 
            this.x_statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.x_statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.x_msg});
            this.x_statusStrip.Location = new System.Drawing.Point(0, 438);
            this.x_statusStrip.Name = "x_statusStrip";
            this.x_statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.x_statusStrip.Size = new System.Drawing.Size(700, 22);
            this.x_statusStrip.TabIndex = 2;
            this.x_statusStrip.Text = "x_statusStrip";
            // 
            // x_msg
            // 
            this.x_msg.Name = "x_msg";
            this.x_msg.Size = new System.Drawing.Size(0, 17);
            this.x_msg.Text = "";
            // 
            // x_panel_bottom
            // 
            this.x_panel_bottom.Controls.Add(this.x_btnConfig);
            this.x_panel_bottom.Controls.Add(this.x_group_cert);
            this.x_panel_bottom.Controls.Add(this.x_group_profile);
            this.x_panel_bottom.Controls.Add(this.x_btnCancel);
            this.x_panel_bottom.Controls.Add(this.x_btnSign);
            this.x_panel_bottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.x_panel_bottom.Location = new System.Drawing.Point(0, 278);
            this.x_panel_bottom.Margin = new System.Windows.Forms.Padding(4);
            this.x_panel_bottom.Name = "x_panel_bottom";
            this.x_panel_bottom.Size = new System.Drawing.Size(700, 160);
            this.x_panel_bottom.TabIndex = 3;
            // 
            // x_btnConfig
            // 
            this.x_btnConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.x_btnConfig.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.x_btnConfig.Location = new System.Drawing.Point(12, 122);
            this.x_btnConfig.Margin = new System.Windows.Forms.Padding(4);
            this.x_btnConfig.Name = "x_btnConfig";
            this.x_btnConfig.Size = new System.Drawing.Size(100, 30);
            this.x_btnConfig.TabIndex = 4;
            this.x_btnConfig.Text = "";
            this.x_btnConfig.UseVisualStyleBackColor = true;
            this.x_btnConfig.Click += new System.EventHandler(this.x_btnConfig_Click);
            // 
            // x_group_cert
            // 
            this.x_group_cert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.x_group_cert.Controls.Add(this.x_lbl_certWarning);
            this.x_group_cert.Controls.Add(this.x_cb_ListCert);
            this.x_group_cert.Controls.Add(this.x_lbl_cert);
            this.x_group_cert.Controls.Add(this.x_img_status);
            this.x_group_cert.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.x_group_cert.Location = new System.Drawing.Point(12, 4);
            this.x_group_cert.Name = "x_group_cert";
            this.x_group_cert.Size = new System.Drawing.Size(676, 64);
            this.x_group_cert.TabIndex = 0;
            this.x_group_cert.TabStop = false;
            // 
            // x_cb_ListCert
            // 
            this.x_cb_ListCert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.x_cb_ListCert.BackColor = System.Drawing.SystemColors.Control;
            this.x_cb_ListCert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.x_cb_ListCert.FormattingEnabled = true;
            this.x_cb_ListCert.Location = new System.Drawing.Point(100, 16);
            this.x_cb_ListCert.Name = "x_cb_ListCert";
            this.x_cb_ListCert.Size = new System.Drawing.Size(540, 23);
            this.x_cb_ListCert.TabIndex = 1;
            this.x_cb_ListCert.SelectedIndexChanged += new System.EventHandler(this.x_cb_ListCert_SelectedIndexChanged_1);
            // 
            // x_lbl_cert
            // 
            this.x_lbl_cert.AutoSize = true;
            this.x_lbl_cert.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F);
            this.x_lbl_cert.Location = new System.Drawing.Point(6, 20);
            this.x_lbl_cert.Name = "x_lbl_cert";
            this.x_lbl_cert.Size = new System.Drawing.Size(0, 15);
            this.x_lbl_cert.TabIndex = 0;
            this.x_lbl_cert.Text = "";
            // 
            // x_img_status
            // 
            this.x_img_status.Image = global::ObsaNor.Properties.Resources.alert2;
            this.x_img_status.Location = new System.Drawing.Point(648, 19);
            this.x_img_status.Name = "x_img_status";
            this.x_img_status.Size = new System.Drawing.Size(16, 16);
            this.x_img_status.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.x_img_status.TabIndex = 2;
            this.x_img_status.TabStop = false;
            // 
            // x_group_profile
            // 
            this.x_group_profile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.x_group_profile.Controls.Add(this.x_lbl_profile);
            this.x_group_profile.Controls.Add(this.x_cb_SignatureProfile);
            this.x_group_profile.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.x_group_profile.Location = new System.Drawing.Point(12, 70);
            this.x_group_profile.Name = "x_group_profile";
            this.x_group_profile.Size = new System.Drawing.Size(676, 48);
            this.x_group_profile.TabIndex = 1;
            this.x_group_profile.TabStop = false;
            // 
            // x_lbl_profile
            // 
            this.x_lbl_profile.AutoSize = true;
            this.x_lbl_profile.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F);
            this.x_lbl_profile.Location = new System.Drawing.Point(6, 20);
            this.x_lbl_profile.Name = "x_lbl_profile";
            this.x_lbl_profile.Size = new System.Drawing.Size(0, 15);
            this.x_lbl_profile.TabIndex = 0;
            this.x_lbl_profile.Text = "";
            // 
            // x_cb_SignatureProfile
            // 
            this.x_cb_SignatureProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.x_cb_SignatureProfile.BackColor = System.Drawing.SystemColors.Control;
            this.x_cb_SignatureProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.x_cb_SignatureProfile.FormattingEnabled = true;
            this.x_cb_SignatureProfile.Location = new System.Drawing.Point(100, 16);
            this.x_cb_SignatureProfile.Name = "x_cb_SignatureProfile";
            this.x_cb_SignatureProfile.Size = new System.Drawing.Size(564, 23);
            this.x_cb_SignatureProfile.TabIndex = 1;
            this.x_cb_SignatureProfile.DropDown += new System.EventHandler(this.x_cb_SignatureProfile_DropDown);
            // 
            // x_btnCancel
            // 
            this.x_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.x_btnCancel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F);
            this.x_btnCancel.Location = new System.Drawing.Point(588, 122);
            this.x_btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.x_btnCancel.Name = "x_btnCancel";
            this.x_btnCancel.Size = new System.Drawing.Size(100, 30);
            this.x_btnCancel.TabIndex = 3;
            this.x_btnCancel.Text = "";
            this.x_btnCancel.UseVisualStyleBackColor = true;
            this.x_btnCancel.Click += new System.EventHandler(this.x_btnCancel_Click);
            // 
            // x_btnSign
            // 
            this.x_btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.x_btnSign.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.x_btnSign.Location = new System.Drawing.Point(480, 122);
            this.x_btnSign.Margin = new System.Windows.Forms.Padding(4);
            this.x_btnSign.Name = "x_btnSign";
            this.x_btnSign.Size = new System.Drawing.Size(100, 30);
            this.x_btnSign.TabIndex = 2;
            this.x_btnSign.Text = Consts.INTERFACE_LABEL_PING;
            this.x_btnSign.UseVisualStyleBackColor = true;
            this.x_btnSign.Click += new System.EventHandler(this.x_btnSign_Click);
            // 
            // x_lbl_certWarning
            // 
            this.x_lbl_certWarning.AutoSize = true;
            this.x_lbl_certWarning.Location = new System.Drawing.Point(100, 43);
            this.x_lbl_certWarning.Name = "x_lbl_certWarning";
            this.x_lbl_certWarning.Size = new System.Drawing.Size(0, 15);
            this.x_lbl_certWarning.TabIndex = 3;
            // 
            // FormSignLyLich
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.Controls.Add(this.x_panel_bottom);
            this.Controls.Add(this.x_statusStrip);
            this.Controls.Add(this.x_group_files);
            this.Controls.Add(this.x_panel_header);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSignLyLich";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_VELTARA_SignService_FormClosing);
            this.Shown += new System.EventHandler(this.FormSignLyLich_Shown);
            this.x_panel_header.ResumeLayout(false);
            this.x_panel_header.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.x_img_logo)).EndInit();
            this.x_group_files.ResumeLayout(false);
            this.x_statusStrip.ResumeLayout(false);
            this.x_statusStrip.PerformLayout();
            this.x_panel_bottom.ResumeLayout(false);
            this.x_group_cert.ResumeLayout(false);
            this.x_group_cert.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.x_img_status)).EndInit();
            this.x_group_profile.ResumeLayout(false);
            this.x_group_profile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
