/*
 * Shows a WinForms dialog that lets the user pick a personal certificate from the current user's
 * store and a PDF signature profile from the configuration, checks the certificate in the
 * background, and then signs a PDF into a temporary file. Selecting a certificate starts the first
 * BackgroundWorker, and its progress reports set validCert and enable the sign button.
 * btnSign_Click goes through SelectTokenCert to start the second worker, which calls signContent
 * to write the signed output. Each worker attaches its handlers when it starts and detaches them
 * when it completes. The source path, the temporary output path and the status message are exposed
 * as properties, and DialogResult.OK is set only when signing finishes without an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using VGCACrypto;
using VELTARA.Config;
using ObsaNor;
using ObsaNor.Crypto;

namespace PdfSigning
{
    internal partial class SignerDialog : Form
    {

        /// <summary>
        /// The four integers are kept in rectX1..rectY2 and used only by signContent to place the
        /// signature; the caller supplies them in the llx, lly, urx, ury order.
        /// </summary>
        public SignerDialog(string pathItemSign, int llx = 1, int lly = 0, int urx = 0, int ury = 0)
        {
            // The workers are created before InitializeComponent, so any designer code that
            // touches them finds them already built; their event handlers are not attached here
            // but each time a run starts.
            _BackgroundWorker1 = new BackgroundWorker();
            _BackgroundWorker2 = new BackgroundWorker();
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            _BackgroundWorker1.WorkerReportsProgress = true;
            _BackgroundWorker1.WorkerSupportsCancellation = true;
            _BackgroundWorker2.WorkerReportsProgress = true;
            _BackgroundWorker2.WorkerSupportsCancellation = true;
            _fileName = pathItemSign;
            // The validity tooltip starts empty and gets its text from the certificate check
            // reports.
            ttImageValid.SetToolTip(pictureBoxValid, "");
            ttImageValid.ToolTipIcon = ToolTipIcon.None;
            _lstfilesTemp = new List<String>();
            // Loads the signing configuration that supplies the profiles, the online/OCSP/CRL
            // checking options, the PSS, CAdES and TSA settings.
            _cryptoConfig = new CryptoConfig();
            rectX1 = llx;
            rectY1 = lly;
            rectX2 = urx;
            rectY2 = ury;
            // The window title comes from SupportHelpers.SettingTwo, not from the designer.
            this.Text = SupportHelpers.SettingTwo;
        }
        
        #region "Returns Parameters"
        /// <summary>
        /// Gets or sets the path of the PDF file to sign
        /// </summary>
        public string SourcePdfPath
        {
            set
            {
                _fileName = value;
            }
            get
            {
                return _fileName;
            }
        }
        /// <summary>
        /// Gets or sets the temporary path of the signed file
        /// </summary>
        public String TempOutputPath
        {
            set { _fileSaveTemp = value; }
            // wk2_DoWork sets this to a fresh temporary file, and wk2_ProgressChanged deletes that
            // file and resets the value to an empty string when signing fails.
            get { return this._fileSaveTemp; }
        }
        /// <summary>
        /// Gets or sets the status message of signing
        /// </summary>
        public String StatusMessage
        {
            set { this._statusMessage = value; }
            // btnSign_Click clears this, a signing exception fills it with a formatted error, and
            // btnCancel_Click fills it with the cancel text only when it is still empty.
            get { return this._statusMessage; }
        }
        #endregion

        #region "Support sign"
        /// <summary>
        /// get checking certificate of signer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked only once, before the check begins; a running Verify call is
            // not interrupted.
            if (_BackgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                _BackgroundWorker1.ReportProgress(0, constant.OperationCanceled);
                return;
            }
            else
            {
                try
                {
                    // With no selected certificate the thrown message goes to the catch below and
                    // is reported as an Exception with progress 4.
                    if (_certInfo == null)
                        throw new Exception(constant.SelectCert);

                    // The Windows certificate's raw DER bytes are parsed into a BouncyCastle
                    // certificate and checked against the current time, with online checking, OCSP
                    // and extra CRL URLs taken from the configuration.
                    int status = new VGCACrypto.CertChecker(
                        new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(_certInfo.X509.RawData),
                        DateTime.Now,
                        false, false)
                    {
                        OnlineCheckingAllowed = _cryptoConfig.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = _cryptoConfig.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = _cryptoConfig.AdditionalCrls
                    }.Verify();

                    // Each recognised failure status becomes an exception with a user-facing
                    // message, so every failure reaches the UI through the single catch below as
                    // progress 4.
                    switch (status)
                    {
                        case UNABLE_TO_GET_ISSUER_CERT:
                            throw new Exception(constant.CertErrorChain);

                        case UNABLE_TO_GET_ISSUER_CERT_LOCALLY:                            
                            throw new Exception(constant.CertGetForIssuer);

                        case UNABLE_TO_DECRYPT_CERT_SIGNATURE:
                            throw new Exception(constant.CertVerifi);

                        case CERT_REVOKED:
                            throw new Exception(constant.CertTemporarilyLocked);

                        case CERT_HAS_EXPIRED:
                            throw new Exception(constant.CertExpired);

                        case NO_CRL_RESPONSE:
                            throw new Exception(constant.CrlUnavailable);

                        case OCSP_INVALID_CERT_STATUS:
                            throw new Exception(constant.CertBadStatus);

                        case OCSP_NO_CONNECTED:
                            throw new Exception(constant.UnConnectedOCSP);
                        // A good certificate is reported as a string, and the progress handler
                        // treats a string as the signal to enable signing and set validCert.
                        case OK_CERT:
                            _BackgroundWorker1.ReportProgress(1, constant.CerE);
                            break;

                        default:
                            // Any status not listed above is reported with no user state, and the
                            // handler treats that as an unknown status that leaves signing
                            // disabled.
                            _BackgroundWorker1.ReportProgress(1);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The exception object itself is the user state, so the UI thread can show its
                    // Message; this method rethrows nothing, so the completed event sees no error.
                    _BackgroundWorker1.ReportProgress(4, ex);
                }
            }
        }
        /// <summary>
        /// Update the result of checking certificate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            {
                // Reports sent with progress 0, 1 or 4 change the UI; this handler ignores other
                // percentages.
                if (e.ProgressPercentage == 0 || e.ProgressPercentage == 1 || e.ProgressPercentage == 4)
                {
                    // Every handled report clears the yellow expiry warning first, so a warning
                    // from an earlier certificate does not stay on screen.
                    lblStatus.Text = "";
                    lblStatus.BackColor = Color.White;
                    if (e.UserState == null)
                    {
                        ttImageValid.SetToolTip(pictureBoxValid,
                            constant.UnknownCertStatus);
                        ttImageValid.ToolTipIcon = ToolTipIcon.None;
                        btnSign.Enabled = false;
                        lstatus.Text = constant.OperationCanceled;
                        pictureBoxValid.Image = ObsaNor.Properties.Resources.ok16;
                        btnSign.Enabled = false;

                        validCert = false;
                        // When the certificate expires within constant.WarningTime days, the
                        // expiry time is shown on a yellow background; for example, with NotAfter
                        // 10 days away and WarningTime 30, 10 <= 30 and the warning appears.
                        if ((_certInfo.X509.NotAfter - System.DateTime.Now).TotalDays <= constant.WarningTime)
                        {
                            string sremain = string.Format(Tku.Thoi_gian_hieu_luc_cua_chung_thu_so_se_ket_thu_vao_ngay_0, _certInfo.X509.NotAfter.ToString("hh:mm:ss dd/MM/yyyy"));
                            lblStatus.Text = sremain;
                            lblStatus.BackColor = Color.Yellow;
                            return;
                        }
                    }
                    else
                    {
                        // Only a string report turns signing on: it enables btnSign and sets
                        // validCert, which btnSign_Click requires before it starts signing.
                        if (e.UserState is string)
                        {
                            ttImageValid.SetToolTip(pictureBoxValid,
                                (string)e.UserState);
                            ttImageValid.ToolTipIcon = ToolTipIcon.Info;
                            btnSign.Enabled = true;
                            lstatus.Text = (string)e.UserState;

                            pictureBoxValid.Image = ObsaNor.Properties.Resources.ok16;
                            btnSign.Enabled = true;
                            validCert = true;
                            return;
                        }
                        else if (e.UserState is Exception)
                        {
                            // A failed check disables signing, shows the alert icon and puts the
                            // exception message in both the tooltip and the status bar.
                            Exception ex = (Exception)e.UserState;
                            ttImageValid.SetToolTip(pictureBoxValid,
                                ex.Message);
                            ttImageValid.ToolTipIcon = ToolTipIcon.None;
                            btnSign.Enabled = false;
                            lstatus.Text = constant.CertError + ex.Message;

                            pictureBoxValid.Image = ObsaNor.Properties.Resources.alert2;

                            validCert = false;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Calling when check finish
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The selector that CheckingCert disabled is turned back on here.
            cbCertSelector.Enabled = true;
            // The handlers are detached so that the next CheckingCert call, which attaches them
            // again, does not run each handler twice.
            this._BackgroundWorker1.DoWork -= new DoWorkEventHandler(backgroundWorker1_DoWork);
            this._BackgroundWorker1.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            this._BackgroundWorker1.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // When there is exactly one certificate and one profile, signing starts without a
            // click; btnSign_Click still refuses unless the check set validCert.
            if (cbCertSelector.Items.Count == 1 && cbConfigSign.Items.Count == 1)
            {
                btnSign_Click(null, null);
            }
        }

        /// <summary>
        /// Start to check certificate
        /// </summary>
        private void CheckingCert()
        {
            // The IsBusy guard stops a second check from starting while one runs, because
            // RunWorkerAsync throws on a busy worker.
            if (_BackgroundWorker1.IsBusy)
                return;

            // Application.DoEvents lets pending UI messages run before the handlers are attached
            // and the work starts.
            Application.DoEvents();
            _BackgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            _BackgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            _BackgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            _BackgroundWorker1.RunWorkerAsync();
            pictureBoxValid.Image = ObsaNor.Properties.Resources.loading2;
            // Signing and certificate selection stay disabled until the check reports and
            // completes.
            btnSign.Enabled = false;
            cbCertSelector.Enabled = false;
        }

        /// <summary>
        /// get all certificate in sub store "My" contains key pair in Windows
        /// </summary>
        void GetAllPersonalCert()
        {
            // The list is rebuilt from scratch on each call, and every drop-down of the selector
            // calls it again.
            cbCertSelector.Items.Clear();

            // Reads the current user's personal (My) store in read-only mode.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);


            foreach (X509Certificate2 cert in store.Certificates)
            {
                try
                {

                    CertInfo x509 = new CertInfo(cert);
                    // Only certificates whose key usage includes DigitalSignature are offered.
                    if ((x509.KeyUsages & X509KeyUsageFlags.DigitalSignature) !=0)
                    {
                        int i = cbCertSelector.Items.Add(x509);
                    }
                }
                catch (Exception ex)
                {
                    // A certificate that CertInfo cannot wrap is logged and skipped, so one bad
                    // entry does not stop the rest of the list from loading.
                    SupportHelpers.LogException(ex, false);
                }
            }

            store.Close();
        }
        /// <summary>
        /// Get all Sign Config of PDF file in config.xml file and show it.
        /// </summary>
        void GetSignatureInConfig()
        {
            // Only profiles whose ProfileType equals Constant.PDFSignatureProfile are listed, so
            // the other profile kinds in the configuration never show up here.
            cbConfigSign.Items.Clear();
            foreach (SignatureProfile item in _cryptoConfig.PdfSignerProfiles)
            {
                if (item.ProfileType == Constant.PDFSignatureProfile)
                {
                    int i = cbConfigSign.Items.Add(item);
                }
            }
        }
        
        /// <summary>
        /// Updates the preview panel for the chosen profile: Mode picks whether the text label or
        /// the logo picture is shown, the label text is built from the certificate subject or test
        /// values, and the logo comes from the profile image or a built-in resource.
        /// </summary>
        void DrawStampImage(CertInfo x509Cert, SignatureProfile profile)
        {
            // Mode 0 shows only the text label filling the panel, mode 1 only the logo, and mode 2
            // hides the label and shows a 400x93 logo docked to fill.
            if (profile.Mode == 0)
            {
                lbSignLocationPreview.Visible = true;
                lbSignLocationPreview.Dock = DockStyle.Fill;
                pictureBoxLogo.Visible = false;
            }
            else if (profile.Mode == 1)
            {
                lbSignLocationPreview.Visible = false;
                pictureBoxLogo.Visible = true;
                pictureBoxLogo.Dock = DockStyle.Fill;
            }
            else if (profile.Mode == 2)
            {
                lbSignLocationPreview.Visible = false;
                lbSignLocationPreview.Dock = DockStyle.Fill;
                lbSignLocationPreview.Location = new Point(0, 0);
                lbSignLocationPreview.Size = new Size(162, 93);
                pictureBoxLogo.Visible = true;
                pictureBoxLogo.Dock = DockStyle.Fill;
                pictureBoxLogo.Location = new Point(0, 0);
                pictureBoxLogo.Size = new Size(400, 93);
            }

            if (profile.Mode != 0)
            {
                float fontSize = 9f;
                String commonName, emailAddress, organization;
                // With no certificate selected, the preview uses the test subject constants, so a
                // profile can be shown before any certificate is chosen.
                if (x509Cert == null)
                {
                    commonName = Constant.TestSubjectCommonName;
                    emailAddress = Constant.TestSubjectEmailAddress;
                    organization = Constant.TestSubjectOrganization;
                }
                else
                {
                    commonName = x509Cert.CommonName;
                    emailAddress = x509Cert.Email;
                    organization = x509Cert.O;
                }

                StringBuilder strBuilder = new StringBuilder();
                // CAdES profiles show a fixed caption at 11 px, PDF profiles show today's date at
                // 9 px, and any other type builds a multi-line description from the profile's Show
                // flags.
                switch (profile.ProfileType)
                {
                    case Constant.PDFCAdeSSignatureProfile:
                        {
                            strBuilder.Append("+ ký bởi CAdeS");
                            fontSize = 11f;
                            lbSignLocationPreview.Font = new Font("Tahoma", fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                        }
                        break;

                    case Constant.PDFSignatureProfile:
                        {
                            {
                                strBuilder.Append(DateTime.Now.ToString("dd/MM/yyyy"));
                                fontSize = 9f;
                                lbSignLocationPreview.Font = new Font("Tahoma", fontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                            }
                        }
                        break;

                    default:
                        {
                            // ShowLabel decides whether each line has a caption such as "Tên: " or
                            // only the bare value; email is added only when it is non-empty, while
                            // organisation is added even when empty.
                            if (profile.ShowLabel)
                            {
                                strBuilder.Append("Tên: " + commonName);

                                if (profile.ShowEmail)
                                {
                                    if (!String.IsNullOrEmpty(emailAddress))
                                    {
                                        strBuilder.Append(System.Environment.NewLine);
                                        strBuilder.Append("Email: ");
                                        strBuilder.Append(emailAddress);
                                    }
                                }

                                if (profile.ShowOrg)
                                {
                                    strBuilder.Append(System.Environment.NewLine);
                                    strBuilder.Append("Tổ chức: ");
                                    strBuilder.Append(organization);
                                }

                                if (profile.ShowDate)
                                {
                                    strBuilder.Append(System.Environment.NewLine);
                                    strBuilder.Append("T.Gian: ");
                                    // With labels, the date is written day-first (dd/MM/yyyy); the
                                    // unlabelled branch below writes it month-first (MM/dd/yyyy),
                                    // both using the en-US culture.
                                    strBuilder.Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss zzz", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));
                                }
                            }
                            else
                            {
                                strBuilder.Append(commonName);
                                if (profile.ShowEmail)
                                {
                                    if (!String.IsNullOrEmpty(emailAddress))
                                    {
                                        strBuilder.Append(System.Environment.NewLine);
                                        strBuilder.Append(emailAddress);
                                    }
                                }

                                if (profile.ShowOrg)
                                {
                                    strBuilder.Append(System.Environment.NewLine);
                                    strBuilder.Append(organization);
                                }

                                if (profile.ShowDate)
                                {
                                    strBuilder.Append(System.Environment.NewLine);
                                    strBuilder.Append(DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss zzz", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")));
                                }
                            }

                            fontSize = 8f;
                            // The profile's FontSize is added to an 8 px base; for example,
                            // FontSize 2 gives a 10 px Tahoma font.
                            lbSignLocationPreview.Font = new Font("Tahoma", fontSize + profile.FontSize, FontStyle.Regular, GraphicsUnit.Pixel);
                            lbSignLocationPreview.TextAlign = ContentAlignment.MiddleLeft;
                        }
                        break;
                }
                lbSignLocationPreview.Text = strBuilder.ToString();
            }
            // For modes 1 and 2 the logo is replaced: the old image is disposed first to free its
            // GDI resources, and any failure leaves the preview as it was.
            if (profile.Mode != 0)
            {
                if (!String.IsNullOrEmpty(profile.Image))
                {
                    try
                    {
                        pictureBoxLogo.Image.Dispose();
                        pictureBoxLogo.Image =
                            CryptoConfig.Base64ToBitmap(profile.Image);
                    }
                    catch { }
                }
                else
                {
                    try
                    {
                        pictureBoxLogo.Image.Dispose();
                        pictureBoxLogo.Image =
                            (Image)ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Show results in UI interface
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbCertSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbCertSelector.SelectedItem == null)
                return;

            // The selected entry is stored as the active certificate before the check starts,
            // because the background check and signContent both read _certInfo.
            _certInfo = cbCertSelector.SelectedItem as CertInfo;
            pictureBoxValid.Image = ObsaNor.Properties.Resources.loading2;
            CheckingCert();
            // The preview is redrawn with the newly selected certificate's subject; errors such as
            // a missing profile are ignored, so the check still runs.
            try
            {
                SignatureProfile profile = cbConfigSign.SelectedItem as SignatureProfile;
                DrawStampImage(_certInfo, profile);
            }

            catch { }
        }
        private void cbCertSelector_Enter(object sender, EventArgs e)
        {
            // Entering an empty selector clears the active certificate and shows a prompt to
            // choose a certificate.
            if (String.IsNullOrEmpty(cbCertSelector.Text))
            {
                _certInfo = null;
                pictureBoxValid.Image = ObsaNor.Properties.Resources.alert2;
                ttImageValid.SetToolTip(pictureBoxValid, "Vui lòng lựa chọn chứng thư số");
                ttImageValid.ToolTipIcon = ToolTipIcon.None;
                lstatus.Text = "Vui lòng lựa chọn chứng thư số";
            }
        }
        private void cbConfigSign_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the profile only redraws the preview; it does not check the certificate
            // again.
            if (cbConfigSign.SelectedItem != null)
            {
                if (cbConfigSign.SelectedItem is SignatureProfile)
                {
                    SignatureProfile profile = cbConfigSign.SelectedItem as SignatureProfile;
                    DrawStampImage(this._certInfo, profile);
                }

            }
        }
        /// <summary>
        /// Start signing the pdf with the selected certificate
        /// </summary>
        private void SelectTokenCert()
        {
            // Uses the same pattern as CheckingCert: skip when busy, attach handlers, start, then
            // lock the inputs and show a wait cursor until wk2_RunWorkerCompleted restores them.
            if (_BackgroundWorker2.IsBusy)
                return;

            Application.DoEvents();
            _BackgroundWorker2.DoWork += new DoWorkEventHandler(wk2_DoWork);
            _BackgroundWorker2.ProgressChanged += new ProgressChangedEventHandler(wk2_ProgressChanged);
            _BackgroundWorker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(wk2_RunWorkerCompleted);
            _BackgroundWorker2.RunWorkerAsync();
            btnSign.Enabled = false;
            cbCertSelector.Enabled = false;
            cbConfigSign.Enabled = false;
            lstatus.Text = "Đang tải chứng thư số ....";
            this.Cursor = Cursors.WaitCursor;
        }
        /// <summary>
        /// Calling when signing is finished
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wk2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Cursor = Cursors.Default;
            btnSign.Enabled = true;
            cbCertSelector.Enabled = true;
            cbConfigSign.Enabled = true;
            // Detaching keeps the handler count at one for the next SelectTokenCert call.
            this._BackgroundWorker2.DoWork -= new DoWorkEventHandler(wk2_DoWork);
            this._BackgroundWorker2.ProgressChanged -= new ProgressChangedEventHandler(wk2_ProgressChanged);
            this._BackgroundWorker2.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(wk2_RunWorkerCompleted);
            // wk2_DoWork sets Result only when signing throws, so a null Result means success, and
            // setting DialogResult to OK closes the modal dialog; after a failure the dialog stays
            // open.
            if (e.Result == null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Update the progress of step hash and sign pdf by certifcate on this machine
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wk2_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A signing exception is formatted into _statusMessage, logged, and the partly written
            // output file is deleted so TempOutputPath does not point at an incomplete PDF.
            if (e.UserState is Exception)
            {
                Exception ex = e.UserState as Exception;
                _statusMessage = string.Format(constant.VGCASignReturnException, ex.Message);
                lstatus.Text = _statusMessage;
                SupportHelpers.LogException(ex, false);
                if (File.Exists(_fileSaveTemp))
                    File.Delete(_fileSaveTemp);
                _fileSaveTemp = "";

                return;
            }
            else
            {
                // String reports are step messages for the status bar; the progress 4 report sent
                // without a state after success changes nothing here.
                if (e.UserState is string)
                {
                    string userstring = (string)e.UserState;
                    lstatus.Text = userstring;
                    Application.DoEvents();
                }
            }
        }
        /// <summary>
        /// hash and sign pdf by certifcate choose on UI Interface
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void wk2_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                _BackgroundWorker2.ReportProgress(0, constant.StartSignPdf);
                String strInput = _fileName;
                // GetTempFileName creates an empty file with a unique name, and signContent writes
                // the signed PDF to it.
                _fileSaveTemp = Path.GetTempFileName();
                signContent(strInput, _fileSaveTemp);
                _BackgroundWorker2.ReportProgress(4);
            }
            catch (Exception ex)
            {
                // Storing the exception in Result tells wk2_RunWorkerCompleted not to close the
                // dialog, and the report with the exception lets the UI thread show the message
                // and delete the output file.
                e.Result = (object)ex;
                _BackgroundWorker2.ReportProgress(4, ex);

            }
        }
        #endregion
        /// <summary>
        /// PDF signing .........
        /// </summary>
        /// <param name="INPUT_FILE"></param>
        /// <param name="SIGNED_FILE"></param>
        void signContent(string INPUT_FILE, string SIGNED_FILE)
        {
            // Builds the stamp bitmap for the selected profile, sets up a VGCACrypto.PdfSigner
            // with the active certificate and profile settings, and signs INPUT_FILE into
            // SIGNED_FILE; any failure is rethrown wrapped with the ESignPdfError message.
            System.Drawing.Bitmap btStamp = null;
          
            try
            {
                // The stamp is first written to its own temporary file, which is recorded in
                // _lstfilesTemp so the form deletes it when it closes.
                string tempfile = Path.GetTempFileName();
                _lstfilesTemp.Add(tempfile);
                Bitmap btStampTemp = null;
                try
                {
                    // A profile image stored as Base64 takes priority; without one the built-in
                    // resource image is used.
                    if (!String.IsNullOrEmpty(_signatureProfile.Image))
                    {
                        btStampTemp = CryptoConfig.Base64ToBitmap(_signatureProfile.Image);
                    }
                    else
                    {
                        btStampTemp = (Bitmap)ObsaNor.Properties.Resources.quoc_huy_vietnam;
                    }
                    btStampTemp.Save(tempfile);
                }
                
                catch
                {
                    // Any failure decoding or saving the stamp is replaced by a single stamp-image
                    // error message.
                    throw new Exception(constant.fStampImage);
                }
                finally
                {
                    if (btStampTemp != null)
                        btStampTemp.Dispose();
                }

                // The stamp is loaded back from the file; GDI+ keeps a file opened with
                // Image.FromFile locked until the bitmap is disposed, which happens in the finally
                // below before the form deletes the file.
                btStamp = (Bitmap)System.Drawing.Image.FromFile(tempfile);
                VGCACrypto.PdfSigner pdfSigner = new VGCACrypto.PdfSigner(
                    INPUT_FILE, SIGNED_FILE,
                    _certInfo.X509);

                // The reason text is built from the certificate's string form, and the location
                // comes from the certificate.
                pdfSigner.Reason = string.Format(constant.S__cauc_a_kA_x200By_boi_0_tu_toolkit, (_certInfo).ToString());

                pdfSigner.Location = (_certInfo).Location;
                pdfSigner.Contact = SupportHelpers.SettingFour;


                // The visible description follows the same ShowLabel, ShowEmail, ShowOrg and
                // ShowDate flags as the preview, but the library builds it.
                string SignatureDescription = VGCACrypto.PdfSigner.GetDefaultDescription(
                    _certInfo.X509, _signatureProfile.ShowLabel,
                    _signatureProfile.ShowEmail,
                    _signatureProfile.ShowOrg,
                    _signatureProfile.ShowDate);

                pdfSigner.SignatureDescription = SignatureDescription;

                // Profile modes map to iText rendering modes: 0 gives description text only, 2
                // gives the image with the description, and every other value gives the image
                // only.
                switch (_signatureProfile.Mode)
                {
                    case 0:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION;
                        break;
                    case 2:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC_AND_DESCRIPTION;
                        pdfSigner.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(btStamp);
                        break;
                    default:
                        pdfSigner.RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.GRAPHIC;
                        pdfSigner.SignatureImage = VELTARA.Config.CryptoConfig.BitmapToImage(btStamp);
                        break;
                }

                // PSS padding and the CAdES or plain CMS container format both come from the
                // configuration.
                pdfSigner.RSAPSSMode = _cryptoConfig.IsPSS;
                if (_cryptoConfig.UsedCAdES)
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CADES;
                }
                else
                {
                    pdfSigner.Standard = iText.Signatures.PdfSigner.CryptoStandard.CMS;
                }

                // The rectangle's position is found by subtracting half the profile size from
                // rectY1 and rectX2; for example, rectY1 = 300 and SignatureWidth = 160 give x =
                // 220.
                int x = rectY1 - _signatureProfile.SignatureWidth / 2;
                int y = rectX2 - _signatureProfile.SignatureHeight / 2;
                iText.Signatures.TSAClientBouncyCastle tsaClient = null;
                // A timestamp client is created only when the configuration enables TSA; it has no
                // username or password, a 4096-byte token size estimate and SHA256, and null means
                // no timestamp.
                if (this._cryptoConfig.UsedTsa)
                {
                    tsaClient = new iText.Signatures.TSAClientBouncyCastle(this._cryptoConfig.TsaAddress, null, null, 4096, "SHA256");
                }
                // rectX1 is passed as the first argument, followed by the computed position, the
                // profile's width and height, and the optional timestamp client.
                pdfSigner.Sign(rectX1, x, y, _signatureProfile.SignatureWidth, _signatureProfile.SignatureHeight, tsaClient, null);
            }
            catch(Exception ex)
            {
                // The original exception is kept as InnerException, and its message is put into
                // the formatted error text.
                throw new Exception(string.Format(constant.ESignPdfError, ex.Message), ex);
            }
            finally
            {
                if (btStamp != null)
                {
                    btStamp.Dispose();
                }
            }

        }
        private void DefaultCertSelector_Shown(object sender, EventArgs e)
        {
            // Profiles are loaded and selected before certificates, so the preview drawn when the
            // first certificate is selected can use the chosen profile.
            Application.DoEvents();
            GetSignatureInConfig();
            if (cbConfigSign.Items.Count > 0)
            {
                cbConfigSign.SelectedIndex = 0;
            }
            Application.DoEvents();
            GetAllPersonalCert();
            if (cbCertSelector.Items.Count > 0)
            {
                // Selecting index 0 raises SelectedIndexChanged, which starts the certificate
                // check without user action.
                cbCertSelector.SelectedIndex = 0;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // An existing message, such as a signing error, is kept; otherwise cancelling records
            // the cancel text for whoever reads StatusMessage.
            if (String.IsNullOrEmpty(_statusMessage))
            {
                _statusMessage = constant.OperationCanceled;
            }
            Close();
        }

        private void DefaultCertSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
             
            try
            {
                // Disposes the logo and then deletes the temporary stamp files; any exception is
                // swallowed so the form still closes.
                pictureBoxLogo.Image.Dispose();
                foreach (string s in _lstfilesTemp)
                {
                    File.Delete(s);
                }
                // The two forced collections with a finalizer wait in between let GDI objects
                // still held by finalizers be released before the form closes.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
            catch (Exception)
            {
                
            }
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            // Resets the status message, then checks in order that no worker is busy, that a
            // profile and a certificate are selected, and that the last check passed, before it
            // starts signing.
            Application.DoEvents();
            _statusMessage = "";
            if (_BackgroundWorker1.IsBusy)
            {
                lstatus.Text = constant.Ok;
                return;
            }
            if (_BackgroundWorker2.IsBusy)
            {
                lstatus.Text = constant.Ok;
                return;
            }

            if (cbConfigSign.Items.Count == 0)
            {
                lstatus.Text = constant.AccessInfo;
                return;
            }

            if (cbConfigSign.SelectedItem == null)
            {
                lstatus.Text = constant.AccessInfo;
                return;
            }
            // The profile is fixed here, because signContent reads _signatureProfile from the
            // worker thread rather than from the combo box.
            _signatureProfile = cbConfigSign.SelectedItem as SignatureProfile;

            if (cbCertSelector.Items.Count == 0) 
            {
                lstatus.Text = constant.ok;
                return;
            }
            if (cbCertSelector.SelectedItem == null)
            {
                lstatus.Text = constant.ok;
                return;
            }

            // validCert is set only by the check's string report, so signing waits until the
            // background check has succeeded for the current selection.
            if (!validCert)
            {
                _statusMessage = constant.SelectCert;
                lstatus.Text = constant.CertErrorMsg;
                return;
            }
            SelectTokenCert();
        }

        private void btnViewChange_Click(object sender, EventArgs e)
        {
            // The configuration dialog is shown modally, and the configuration is reloaded
            // afterwards whatever result it returns, so later checks and signing use the saved
            // settings.
            FormConfig frmConfig = new FormConfig();
            DialogResult ret = frmConfig.ShowDialog(this);
            _cryptoConfig = new CryptoConfig();
            // The profile list is rebuilt from the reloaded configuration.
            GetSignatureInConfig();
        }

        private void cbCertSelector_DropDown(object sender, EventArgs e)
        {
            // Refreshing on drop-down picks up certificates added to the store while the dialog is
            // open.
            GetAllPersonalCert();
        }

        #region "Vo define"
        /// <summary>
        /// Runs the certificate check.
        /// </summary>
        private BackgroundWorker _BackgroundWorker1;
        /// <summary>
        /// Runs the signing.
        /// </summary>
        private BackgroundWorker _BackgroundWorker2;
        private CryptoConfig _cryptoConfig;
        /// <summary>
        /// True only after the last certificate check reported success; btnSign_Click requires it.
        /// </summary>
        private bool validCert;
        /// <summary>
        /// The certificate chosen in cbCertSelector; null until one is chosen, or after the
        /// selector is entered while empty.
        /// </summary>
        private VGCACrypto.CertInfo _certInfo;
        /// <summary>
        /// Temporary stamp image files created by signContent and deleted when the form closes.
        /// </summary>
        private List<string> _lstfilesTemp;
        /// <summary>
        /// rectX1..rectY2 hold the constructor's llx, lly, urx, ury values, read only in
        /// signContent.
        /// </summary>
        private int rectX1;
        private int rectY1;
        private int rectX2;
        private int rectY2;
        private String _fileName;
        /// <summary>
        /// Path of the signed output file, empty after a failed signing.
        /// </summary>
        private String _fileSaveTemp;
        private String _statusMessage;
        /// <summary>
        /// The profile captured when Sign is clicked; signContent reads it on the worker thread.
        /// </summary>
        private SignatureProfile _signatureProfile;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox gbCertSelector;
        private System.Windows.Forms.ComboBox cbCertSelector;
        private System.Windows.Forms.Button btnSign;
        private System.Windows.Forms.Button btnСancel;
        private System.Windows.Forms.PictureBox pictureBoxValid;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.GroupBox gbSigningInformation;
        private System.Windows.Forms.Label lbSignLocationPreview;
        private System.Windows.Forms.ToolTip ttImageValid;
        private System.Windows.Forms.Panel panelSignLocation;
        private System.Windows.Forms.ComboBox cbConfigSign;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.Panel panelInformation;
        private System.Windows.Forms.Label lbSignPreview;
        private System.Windows.Forms.Panel panelSignDocBg;
        private System.Windows.Forms.GroupBox gbInformation;
        private System.Windows.Forms.StatusStrip stus;
        private System.Windows.Forms.ToolStripStatusLabel lstatus;
        private System.Windows.Forms.PictureBox pictureBoxPreview;
        private System.Windows.Forms.Label lblStatus;
        #endregion
    }
}
