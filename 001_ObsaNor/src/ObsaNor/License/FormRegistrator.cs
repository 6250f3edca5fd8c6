/*
 * The form lets a user enter a product key, pick a signing certificate from the current user's
 * personal store, and register a license with a remote service. Showing the form loads the
 * certificates and selects the first one. Each change of selection starts an offline validity
 * check on a background worker, and that worker's progress handler sets _isChecked and enables the
 * OK button. The OK handler checks the product key locally with PkvKeyCheck; registrator then
 * starts a second worker. That worker signs the license terms as PKCS#7 with the chosen
 * certificate, posts them to the configured service, and validates and saves the license it gets
 * back.
 */
using Newtonsoft.Json;
using Org.BouncyCastle.X509;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Windows.Forms;
using ObsaNor.Crypto;
using VGCACrypto;

namespace ObsaNor.License
{
    public partial class FormRegistrator : Form
    {
        /// <summary>
        /// Becomes true only when the validation worker reports 100 with a null or string state. It
        /// is reset to false when a check starts or reports an exception, and registrator refuses
        /// to proceed while it is false.
        /// </summary>
        Boolean _isChecked = false;
        /// <summary>
        /// Holds the combo box item currently selected, or null when nothing is selected. The
        /// validation worker reads it on its own thread.
        /// </summary>
        CertInfo _selectedCert;
        /// <summary>
        /// Registration worker; its handlers are attached once, in the constructor.
        /// </summary>
        BackgroundWorker _bwc = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Validation worker. Its handlers are attached in validateCertificate and detached in its
        /// completion handler, so each run has exactly one set of subscriptions.
        /// </summary>
        BackgroundWorker _bwValidateCertificate = new BackgroundWorker();
        AppSoftware.LicenceEngine.KeyVerification.PkvKeyCheck pkvKeyCheck = new AppSoftware.LicenceEngine.KeyVerification.PkvKeyCheck();
        AppSoftware.LicenceEngine.Common.KeyByteSet[] keyByteValues;
        /// <summary>
        /// Count of key byte sets; it is passed to CheckKey and used as the exclusive upper bound
        /// when picking random sets.
        /// </summary>
        int noKeyByteSets = 5;


        public FormRegistrator()
        {
            InitializeComponent();
            Text = String.Format("{0} - Chọn chứng thư số ký để đăng ký bản quyền", Global._TITLE);

            // Both workers call ReportProgress, which throws InvalidOperationException unless
            // WorkerReportsProgress is true.
            _bwValidateCertificate.WorkerReportsProgress = true;
            _bwValidateCertificate.WorkerSupportsCancellation = true;

            _bwc.WorkerReportsProgress = true;
            _bwc.WorkerSupportsCancellation = true;
            _bwc.DoWork += new DoWorkEventHandler(_bwc_DoWork);
            _bwc.ProgressChanged += new ProgressChangedEventHandler(_bwc_ProgressChanged);
            _bwc.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bwc_RunWorkerCompleted);

            // Five sets numbered 1 to 5; the array length is passed to CheckKeyChecksum, while
            // noKeyByteSets (also 5) is passed to CheckKey.
            keyByteValues = new AppSoftware.LicenceEngine.Common.KeyByteSet[5] {
                new AppSoftware.LicenceEngine.Common.KeyByteSet(1, 132, 78, 234),
                new AppSoftware.LicenceEngine.Common.KeyByteSet(2, 45, 215, 176),
                new AppSoftware.LicenceEngine.Common.KeyByteSet(3, 243, 37, 119),
                new AppSoftware.LicenceEngine.Common.KeyByteSet(4, 12, 146, 9),
                new AppSoftware.LicenceEngine.Common.KeyByteSet(5, 163, 5, 206)
            };
        }

        /// <summary>
        /// The outcome goes back through ReportProgress rather than e.Result: a string or null
        /// state means the check passed, and an Exception state means it failed. Cancellation is
        /// checked only once, before the check starts.
        /// </summary>
        private void _bwValidateCertificate_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_bwValidateCertificate.CancellationPending)
            {
                e.Cancel = true;
                _bwValidateCertificate.ReportProgress(0, "Quá trình kiểm tra hiệu lực của chứng thư số bị dừng");
                return;
            }

            try
            {
                // With no selection, the thrown exception is reported like any other failed check.
                if (_selectedCert == null)
                {
                    throw new Exception("Chưa chọn chứng thư số");
                }

                // The checker runs against the current time with online checking, OCSP and extra
                // CRLs all turned off, so the result depends only on locally available data.
                CertChecker _checker = new CertChecker(_selectedCert.X509, DateTime.Now, true, false, null)
                {
                    OnlineCheckingAllowed = false,
                    CheckingViaOcsp = false,
                    AdditionalCRLs = null
                };
                // Every listed code except 7 throws with its own message, which the catch below
                // reports as a failure. Code 7 reports a message string, and any unlisted code
                // reports a null state; the progress handler treats both as a pass. For example, a
                // result of 8 throws, and the handler shows the message in red and keeps OK
                // disabled.
                int _result = _checker.Check();
                switch (_result)
                {
                    case 8:
                        throw new Exception(@"Chứng thư số đã hết hạn sử dụng");
                    case 1:
                        throw new Exception(@"Chứng thư số đã bị TẠM DỪNG hiệu lực");
                    case 2:
                        throw new Exception(@"Chứng thư số chưa có hiệu lực");
                    case 6:
                        throw new Exception(@"Không xác định được chuỗi tin cậy, nguồn gốc của chứng thư số");
                    case 9:
                        throw new Exception(@"Không xác định được chuỗi tin cậy, nguồn gốc của chứng thư số. Vì chuỗi tin cậy, nguồn gốc bị tạm dừng hiệu lực");
                    case 3:
                        throw new Exception(@"Không xác định được chuỗi tin cậy, nguồn gốc của chứng thư số. Vì chuỗi tin cậy, nguồn gốc bị thu hồi");
                    case 10:
                        throw new Exception(@"Hash của chứng thư số gốc không khớp với hash của Bộ chữ ký số công cộng. Chứng thư số có thể bị giả mạo hoặc thay đổi");
                    case 5:
                        throw new Exception(@"Chuỗi tin cậy, nguồn gốc của chứng thư số hiện tại không hợp lệ");
                    case 11:
                        throw new Exception(@"Chứng thư số đã bị thu hồi hiệu lực");
                    case 4:
                        throw new Exception(@"Không thể tin cậy được nguồn gốc của chứng thư số");
                    case 7:
                        _bwValidateCertificate.ReportProgress(100, "Đã kiểm tra xong hiệu lực của chứng thư số");
                        break;
                    default:
                        _bwValidateCertificate.ReportProgress(100);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failure is reported at 100 with the exception as state, so the UI-thread handler
                // can show it. DoWork itself ends normally, so RunWorkerCompleted sees no Error.
                _bwValidateCertificate.ReportProgress(100, ex);
            }
            return;
        }
        private void _bwValidateCertificate_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only 100 is acted on; the progress 0 sent on cancellation changes nothing here.
            if (e.ProgressPercentage == 100)
            {
                // Null state comes from a result code the switch does not list; it counts as a
                // pass and clears the status text.
                if (e.UserState == null)
                {
                    _lbValiddateStatus.Text = "";
                    _lbValiddateStatus.ForeColor = Color.Black;
                    _toolTip.SetToolTip(_pbStatus, "Đã sẵn sàng sử dụng chứng thư số để tiến hành kích hoạt bản quyền");
                    _toolTip.ToolTipIcon = ToolTipIcon.Info;
                    _btnOk.Enabled = true;

                    _statusLabel.Text = "Sẵn sàng";
                    _pbStatus.Image = Properties.Resources.ok16;
                    _btnOk.Enabled = true;

                    _isChecked = true;
                    return;
                }

                // String state comes from code 7; the text is shown as both the validity line and
                // the status.
                if (e.UserState is String)
                {
                    _lbValiddateStatus.Text = string.Format("Hiệu lực: {0}", e.UserState);
                    _lbValiddateStatus.ForeColor = Color.Black;
                    _toolTip.SetToolTip(_pbStatus, (String)e.UserState);
                    _toolTip.ToolTipIcon = ToolTipIcon.Info;
                    _btnOk.Enabled = true;

                    _statusLabel.Text = (String)e.UserState;
                    _pbStatus.Image = Properties.Resources.ok16;
                    _btnOk.Enabled = true;

                    _isChecked = true;
                    return;
                }

                // Exception state: show the message in red, swap in the alert icon and leave OK
                // disabled.
                if (e.UserState is Exception)
                {
                    Exception _ex = e.UserState as Exception;
                    _lbValiddateStatus.Text = String.Format("Hiệu lực: {0}", _ex.Message);
                    _lbValiddateStatus.ForeColor = Color.Red;
                    _toolTip.SetToolTip(_pbStatus, _ex.Message);
                    _toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    _btnOk.Enabled = false;

                    _statusLabel.Text = "Chứng thư số không hợp lệ: " + _ex.Message;
                    _pbStatus.Image = Properties.Resources.alert2;
                    _isChecked = false;
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread after the last progress report. Removing the handlers with new
        /// delegate instances works because delegates compare equal by target and method.
        /// </summary>
        private void _bwValidateCertificate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _cbCertificateCollection.Enabled = true;
            _bwValidateCertificate.DoWork -= new DoWorkEventHandler(_bwValidateCertificate_DoWork);
            _bwValidateCertificate.ProgressChanged -= new ProgressChangedEventHandler(_bwValidateCertificate_ProgressChanged);
            _bwValidateCertificate.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_bwValidateCertificate_RunWorkerCompleted);
        }
        /// <summary>
        /// Returns at once if a check is still running. The combo box is disabled for the length of
        /// a check, which keeps new selections from arriving meanwhile.
        /// </summary>
        private void validateCertificate()
        {
            if (_bwValidateCertificate.IsBusy)
            {
                return;
            }

            Application.DoEvents();
            _bwValidateCertificate.DoWork += new DoWorkEventHandler(_bwValidateCertificate_DoWork);
            _bwValidateCertificate.ProgressChanged += new ProgressChangedEventHandler(_bwValidateCertificate_ProgressChanged);
            _bwValidateCertificate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bwValidateCertificate_RunWorkerCompleted);

            // Cleared before starting, so a result from the previous certificate cannot let
            // registration go ahead.
            _isChecked = false;
            _bwValidateCertificate.RunWorkerAsync();

            // These updates follow RunWorkerAsync safely: progress callbacks are posted to the UI
            // thread and cannot run until this handler returns.
            _pbStatus.Image = Properties.Resources.loading2;
            _statusLabel.Text = "Đang kiểm tra hiệu lực của chứng thư số...";
            _btnOk.Enabled = false;
            _cbCertificateCollection.Enabled = false;
        }

        /// <summary>
        /// Lists only certificates whose key usages, as CertInfo reports them, include
        /// NonRepudiation. The store is opened read-only and closed after enumeration.
        /// </summary>
        void loadCertificates()
        {
            _cbCertificateCollection.Items.Clear();

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            X509Certificate2Enumerator _enumerator = store.Certificates.GetEnumerator();
            while (_enumerator.MoveNext())
            {
                CertInfo _ci = new CertInfo(_enumerator.Current);
                if ((_ci.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0)
                {
                    _cbCertificateCollection.Items.Add(_ci);
                }
            }

            store.Close();
        }

        /// <summary>
        /// The argument is the X509Certificate2 passed by registrator. Any failure is stored in
        /// e.Result, while success leaves it null; the completion handler relies on that
        /// difference.
        /// </summary>
        private void _bwc_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                X509Certificate2 _cert = (X509Certificate2)e.Argument;

                _bwc.ReportProgress(0, "Hệ thống đăng ký kích hoạt bản quyền ...");
                // Terms run for 365 days from now, carry the trimmed product key, and use
                // FingerPrint.Value() as ProductID.
                LicenseTerms _terms = new LicenseTerms
                {
                    UserName = Global._USER_DISPLAY_NAME,
                    ProductKey = txtProductID.Text.Trim(),
                    StartDate = DateTime.Now,
                    EndDate = DateTime.Now.AddDays(365),
                    ProductID = FingerPrint.Value()
                };

                // The chain holds only the signer's own certificate, converted to its BouncyCastle
                // form.
                X509CertificateParser _parser = new X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate[] _chain = new Org.BouncyCastle.X509.X509Certificate[] { _parser.ReadCertificate(_cert.RawData) };

                String _signature = null;
                try
                {
                    iTextSharp.text.pdf.security.IExternalSignature _es = null;
                    // The public key algorithm OID selects the signer: RSA (rsaEncryption),
                    // RSASSA-PSS, or an EC key for ECDSA, all with SHA-256. Any other algorithm
                    // throws.
                    if (_cert.PublicKey.Oid.Value == "1.2.840.113549.1.1.1")
                    {
                        _es = new iTextSharp.text.pdf.security.X509Signature(_cert, "SHA256");
                    }
                    else if (_cert.PublicKey.Oid.Value == "1.2.840.113549.1.1.10")
                    {
                        _es = new iTextSharp.text.pdf.security.X509PSSSignature(_cert, "SHA256");
                    }
                    else if (_cert.PublicKey.Oid.Value == "1.2.840.10045.2.1")
                    {
                        _es = new iTextSharp.text.pdf.security.ECDSA_Signature(_cert, "SHA256");
                    }
                    else
                    {
                        throw new Exception("Chứng thư số sử dụng thuật toán không được hỗ trợ");
                    }

                    String _hashAlgorithm = _es.GetHashAlgorithm();

                    // The PKCS#7 container is built from the chain and the hash name; the actual
                    // signature comes from _es further down.
                    PKCS7SignedData _pkcs7SignedData = new PKCS7SignedData(null, _chain, _hashAlgorithm, false);

                    // The digest covers the UTF-8 bytes of the serialized terms. What _es signs is
                    // the authenticated attributes built around that digest, not the JSON itself.
                    Org.BouncyCastle.Crypto.IDigest _jwtDigest = Org.BouncyCastle.Security.DigestUtilities.GetDigest(_hashAlgorithm);
                    byte[] _jsonBytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(_terms));
                    byte[] _jsonHash = iTextSharp.text.pdf.security.DigestAlgorithms.Digest(_jwtDigest, _jsonBytes, 0, _jsonBytes.Length);

                    // The same _now goes into the authenticated attributes and into the final
                    // encoding, so the signed attributes match the ones encoded.
                    DateTime _now = DateTime.UtcNow;

                    byte[] authenticatedAttributeBytes = _pkcs7SignedData.getAuthenticatedAttributeBytes(_jsonHash, _now, null, null);
                    byte[] _pkcs7ContentSignature = null;

                    _pkcs7ContentSignature = _es.Sign(authenticatedAttributeBytes);
                    // Places the externally produced signature into the container before it is
                    // encoded and turned into Base64.
                    _pkcs7SignedData.SetExternalDigest(_pkcs7ContentSignature, null, _es.GetEncryptionAlgorithm());

                    byte[] _pkcs7EncodeData = _pkcs7SignedData.GetEncodedPKCS7(_jsonBytes, _jsonHash, _now, null, null, null);
                    _signature = Convert.ToBase64String(_pkcs7EncodeData);

                    // The certificate is added to the cache only after signing succeeds.
                    CertificateCacheManager.Add(_cert);
                }
                catch (Exception ex)
                {
                    // Rethrows with just the message, minus two fixed fragments, so the status
                    // line shows only what remains.
                    throw new Exception(String.Format("{0}", ex.Message.Replace(@"jCiEFeature [ID=27] Not Found [errCode=2]", "")
                                                                       .Replace(@"jCiEFeature [ID=4] Not Found [errCode=2]", "")
                    ));
                }

                _bwc.ReportProgress(0, "Tiến hành gửi thông tin xin kích hoạt bản quyền");
                // Services are tried in order until one succeeds; here the list has one URL, taken
                // from the settings.
                String[] _registrationServices = new string[] {
                    Properties.Settings.Default.LicenseServiceUrl
                };

                // The body is form-encoded as signature=..., and the Base64 is URL-encoded because
                // it can contain +, / and =.
                Byte[] _bs = Encoding.UTF8.GetBytes(String.Format("signature={0}", HttpUtility.UrlEncode(_signature)));
                StringBuilder _detailReport = new StringBuilder();

                Boolean _registrationService_OK = false;
                foreach (String _url in _registrationServices)
                {
                    try
                    {
                        WebRequest request = WebRequest.Create(_url);
                        request.Method = "POST";
                        request.ContentType = "application/x-www-form-urlencoded";
                        request.ContentLength = _bs.Length;
                        request.Credentials = CredentialCache.DefaultCredentials;

                        using (Stream _requestStream = request.GetRequestStream())
                        {
                            _requestStream.Write(_bs, 0, _bs.Length);
                        }

                        String _responseString = null;
                        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                        {
                            // Error statuses usually raise a WebException inside GetResponse; both
                            // paths end in the catch below.
                            if (response.StatusCode != HttpStatusCode.OK)
                                throw new Exception(String.Format("Lỗi phản hồi của hệ thống đăng ký bản quyền: {0}: {1}", response.StatusCode, response.StatusDescription));

                            using (StreamReader _reader = new StreamReader(response.GetResponseStream()))
                            {
                                _responseString = _reader.ReadToEnd();
                            }
                        }

                        if (String.IsNullOrEmpty(_responseString))
                        {
                            throw new Exception("Không nhận được phản hồi");
                        }

                        _bwc.ReportProgress(0, "Hệ thống đã phản hồi kết quả đăng ký bản quyền ...");

                        // A Status of 200 means LicenseKey holds the license JSON as Base64. It is
                        // decoded, validated and saved, and any failure in those steps is caught
                        // like a network error.
                        VELTARALicenseResult _result = JsonConvert.DeserializeObject<VELTARALicenseResult>(_responseString);
                        if (_result.Status == 200)
                        {
                            VELTARALicense _license = JsonConvert.DeserializeObject<VELTARALicense>((Encoding.UTF8.GetString(Convert.FromBase64String(_result.LicenseKey))));
                            VELTARALicenseAuthorization.ValidateLicense(_license);
                            _license.Save(VELTARALicenseAuthorization.LICENSE_PATH);

                            _registrationService_OK = true;
                            break;
                        }
                        else
                        {
                            throw new Exception(String.Format("Hệ thống phản hồi kết quả lỗi [{0}] = {1} ", _result.Status, _result.Message));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Each failed service is logged and added as a "  - message" line, then
                        // the loop moves on to the next URL.
                        PdfSigning.ServiceHelper.LogException(ex, true);
                        _detailReport.AppendLine(@"  - " + ex.Message);
                    }
                }

                // When every service failed, the combined report becomes a single exception for
                // the outer catch.
                if (!_registrationService_OK)
                {
                    throw new Exception(_detailReport.ToString());
                }

                _bwc.ReportProgress(100);
            }
            catch (Exception ex)
            {
                // A non-null e.Result marks failure for RunWorkerCompleted. The message is
                // reported first, so the status label keeps showing it after the final report at
                // 100.
                e.Result = ex;
                PdfSigning.ServiceHelper.LogException(ex, true);
                _bwc.ReportProgress(0, @"  - " + ex.Message);
                _bwc.ReportProgress(100);
            }
        }
        private void _bwc_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The cast holds because every state sent by _bwc_DoWork is a string. Reports with no
            // state, such as the final 100, leave the last message in place.
            if (e.UserState != null)
                _statusLabel.Text = (String)e.UserState;
        }
        private void _bwc_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // OK is re-enabled either way. The success box and Close run only when e.Result is
            // null; on failure the error stays in the status label.
            _btnOk.Enabled = true;
            if (e.Result == null)
            {
                _statusLabel.Text = "Đăng ký bản quyền thành công";
                DialogResult _result = MessageBox.Show("Đăng ký bản quyền thành công", Global._TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);

                Close();
            }
        }
        /// <summary>
        /// Starts registration only when no validation or registration is running and the last
        /// check passed.
        /// </summary>
        private void registrator()
        {
            if (_bwValidateCertificate.IsBusy)
            {
                _statusLabel.Text = "Vui lòng đợi sẵn sàng chứng thư số";
                return;
            }

            if (_bwc.IsBusy) return;

            // OK is disabled before the _isChecked test, so after a refusal it stays off until a
            // new validation turns it back on.
            _btnOk.Enabled = false;
            if (!_isChecked)
            {
                _statusLabel.Text = "Chứng thư số không hợp lệ !!!";
                return;
            }

            _statusLabel.Text = "Khởi tạo hệ thống kích hoạt bản quyền ... ";
            // _selectedCert is non-null here, because _isChecked becomes true only after a check
            // of a non-null selection.
            _bwc.RunWorkerAsync(_selectedCert.X509);
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void _btnOk_Click(object sender, EventArgs e)
        {
            // The trimmed key must not be empty before any key checks run.
            if (String.IsNullOrEmpty(txtProductID.Text.Trim()))
            {
                DialogResult _rsl = MessageBox.Show("Vui lòng cung cấp mã kích hoạt bản quyền mua kèm", "Vui lòng nhập lại", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Each Random picks an index from 0 to 4, since the upper bound is exclusive; the two
            // picks can be the same set.
            AppSoftware.LicenceEngine.Common.KeyByteSet _kbs1 = keyByteValues[new System.Random().Next(0, noKeyByteSets)],
                                                        _kbs2 = keyByteValues[new System.Random().Next(0, noKeyByteSets)];

            AppSoftware.LicenceEngine.Common.KeyByteSet kbs1 = new AppSoftware.LicenceEngine.Common.KeyByteSet(_kbs1.KeyByteNo, _kbs1.KeyByteA, _kbs1.KeyByteB, _kbs1.KeyByteC),
                                                        kbs2 = new AppSoftware.LicenceEngine.Common.KeyByteSet(_kbs2.KeyByteNo, _kbs2.KeyByteA, _kbs2.KeyByteB, _kbs2.KeyByteC);

            // The key must pass the checksum test and then get okKey from CheckKey against the two
            // chosen sets.
            bool checkKeyOK = pkvKeyCheck.CheckKeyChecksum(txtProductID.Text.Trim(), keyByteValues.Length)
                                && AppSoftware.LicenceEngine.Common.KeyStatus.okKey == pkvKeyCheck.CheckKey(txtProductID.Text.Trim(), new AppSoftware.LicenceEngine.Common.KeyByteSet[2] { kbs1, kbs2 }, noKeyByteSets, null);

            if (!checkKeyOK)
            {
                DialogResult _rsl = MessageBox.Show("Mã kích hoạt bản quyền không hợp lệ", "Vui lòng nhập lại", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            registrator();
        }
        private void FormRegistrator_Shown(object sender, EventArgs e)
        {
            // Setting SelectedIndex fires SelectedIndexChanged, which starts validation. With no
            // certificates, nothing is selected and OK stays disabled as the designer left it.
            loadCertificates();

            if (_cbCertificateCollection.Items.Count > 0)
            {
                _cbCertificateCollection.SelectedIndex = 0;
            }
        }
        private void _cbCertificateCollection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection clears _selectedCert and shows a warning; no check is started.
            if (_cbCertificateCollection.SelectedItem == null)
            {
                _selectedCert = null;
                _pbStatus.Image = Properties.Resources.alert2;
                _toolTip.SetToolTip(_pbStatus, "Chứng thư số không phù hợp");
                _toolTip.ToolTipIcon = ToolTipIcon.Warning;
                _statusLabel.Text = "Chứng thư số không phù hợp";
                return;
            }

            // The certificate detail labels appear, and the centered placeholder label is hidden.
            _lbIssuer.Visible = true;
            _lbSubject.Visible = true;
            _lbValidDate.Visible = true;
            _lnkMoreInfo.Visible = true;
            _lbValiddateStatus.Visible = true;
            _lbValiddateStatus2.Visible = false;

            _selectedCert = _cbCertificateCollection.SelectedItem as CertInfo;

            _lbIssuer.Text = string.Format("Nhà cung cấp: {0}", _selectedCert.IssuerName);
            _lbSubject.Text = string.Format("Đơn vị: {0}", _selectedCert.ToString());
            _lbValidDate.Text = String.Format("Thời hạn sử dụng: Từ ngày {0} đến {1}", _selectedCert.X509.NotBefore.ToString("dd-MM-yyyy"), _selectedCert.X509.NotAfter.ToString("dd-MM-yyyy"));
            _pbStatus.Image = Properties.Resources.loading2;
            // The loading icon stays up until the validation progress handler replaces it.
            validateCertificate();
        }
    }
}
