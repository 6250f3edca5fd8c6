/*
 * Exposes a set of websocket-sharp endpoint handlers, one class per endpoint, that each turn an
 * incoming JSON text message into a signing or verification job and answer on the same socket with
 * one JSON reply. Every handler starts a new STA thread per message. Five signing handlers
 * deserialize a parameter object, check required fields, then show a modal WinForms signing dialog
 * owned by the window that was in front when the job started, and send back the dialog's result
 * object. VerifyPKCS7 shows no UI: it checks a detached PKCS#7 signature over supplied content,
 * then the signer and timestamp authority certificates. Failures are caught and returned as JSON
 * with a nonzero Status instead of closing the socket.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp;
using WebSocketSharp.Server;
using PdfSigning;

namespace ObsaNor.Services
{
    /// <summary>
    /// Handler whose required fields depend on the request's Type. Requests with Type "hoso" must
    /// name a file, file id, record id and upload handler. Any other Type needs only YeuCauId and
    /// the upload handler. A failed check is reported to the client as Status 1.
    /// </summary>
    public class SignHoSoUQ68 : WebSocketBehavior
    {
        /// <summary>
        /// Runs on the STA thread started by OnMessage; prms is the raw message text passed to
        /// Thread.Start, so the string cast always holds for websocket text frames.
        /// </summary>
        private void SignDocument(object prms)
        {
            try
            {
                // Captured before any work so the dialog is owned by, and shown over, the window
                // that was in front when the request arrived.
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;

                // Malformed JSON throws here, and a literal "null" payload yields null, so the
                // first field access below throws. Both cases end in the catch block as a Status 1
                // reply.
                SignHoSoParameter arguments = JsonConvert.DeserializeObject<SignHoSoParameter>((string)prms);

                #region kiem tra du lieu
                // The match is exact and case-sensitive: "HoSo" or null takes the else branch and
                // is validated as a request-id based job.
                if (arguments.Type == "hoso")
                {
                    if (string.IsNullOrEmpty(arguments.FileUploadHandler))
                    {
                        throw new Exception("Không có đường dẫn lưu file kết quả (FileUploadHandler)");
                    }
                    if (string.IsNullOrEmpty(arguments.FileName))
                    {
                        throw new Exception("Không có tệp hồ sơ ký số (FileName)");
                    }
                    if (string.IsNullOrEmpty(arguments.FileId))
                    {
                        throw new Exception("Không có Id tệp hồ sơ ký số (FileId)");
                    }
                    if (string.IsNullOrEmpty(arguments.HoSoId))
                    {
                        throw new Exception("Không có Id hồ sơ ký số (HoSoId)");
                    }
                }
                else
                {
                    // In this branch FileName, FileId and HoSoId are not required at all.
                    if (string.IsNullOrEmpty(arguments.YeuCauId))
                    {
                        throw new Exception("Không có Id hồ sơ ký số (HoSoId)");
                    }
                    if (string.IsNullOrEmpty(arguments.FileUploadHandler))
                    {
                        throw new Exception("Không có đường dẫn lưu file kết quả (FileUploadHandler)");
                    }
                }
                // These two checks apply to both branches, so every request must carry a hash and
                // a token whatever its Type.
                if (string.IsNullOrEmpty(arguments.HashHoSo))
                {
                    throw new Exception("Không có chuỗi hash hồ sơ ký số");
                }
                if (string.IsNullOrEmpty(arguments.JWTToken))
                {
                    throw new Exception("Không có JWTToken");
                }
                #endregion

                // The whole validated parameter object is handed to the form, which does the
                // actual signing; this method only validates and relays.
                CertificateSignForm frmSig = new CertificateSignForm(arguments);
                // ShowDialog blocks this worker thread until the user closes the form, which is
                // why each message gets its own thread.
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);

                // The form's SignResult is serialized and sent once the dialog closes, with no
                // branch on the dialog's return value, so the reply's content is whatever the form
                // left there.
                Send(JsonConvert.SerializeObject(frmSig.SignResult));

                //Dispose resources
                frmSig.Dispose();
                return;
            }
            catch (Exception exp)
            {
                // The exception is logged first, then its message is embedded in the reply so the
                // client sees which validation failed, e.g. the missing JWTToken text.
                ServiceHelper.LogException(exp, true);
                // Status 1 is the failure code for both document-signing handlers (this one and
                // SignHoSo); the hash, XML and JSON handlers use 19.
                FileSignResult ret = new FileSignResult() { Message = $"Có lỗi xảy ra khi ký số tài liệu {exp.Message}", Status = 1 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
        /// <summary>
        /// websocket-sharp raises this on its own receive path; handing the work to a new thread
        /// lets it return at once while the modal dialog stays open. Two messages in quick
        /// succession start two threads and two dialogs.
        /// </summary>
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(SignDocument);
            // WinForms dialogs need a single-threaded apartment, so the apartment state must be
            // set before Start; after Start the call would fail.
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }


    /// <summary>
    /// Handler that signs a single value described by an RSAParameter, with no field validation
    /// beyond successful deserialization.
    /// </summary>
    public class SignHash : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;
                // Declared outside the inner try so the deserialized value is still in scope after
                // it.
                RSAParameter arguments = null;
                try
                {
                    arguments = JsonConvert.DeserializeObject<RSAParameter>((string)prms);
                }
                catch (Exception exp)
                {
                    // Wraps a JSON parse failure with a format message; the outer catch then wraps
                    // it again for logging.
                    throw new Exception("Định dạng tham số không đúng", exp);
                }

                // The form receives the parameter object unchecked, so a null result from a "null"
                // payload reaches the form constructor as is.
                ObsaNor.Crypto.cert.SignHashValue frmSig = new ObsaNor.Crypto.cert.SignHashValue(arguments);
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);
                //Dispose resources
                frmSig.Dispose();
                // Success sends the form's SignResult; the error path below sends a fixed message.
                Send(JsonConvert.SerializeObject(frmSig.SignResult));
                return;
            }
            catch (Exception exp)
            {
                // Unlike the document handlers, the reply below carries no exception text; the
                // detail exists only in the log.
                ServiceHelper.LogException(new Exception("Lỗi ký chuỗi", exp), true);
                // Status 19 is the generic failure code shared by the hash, hashes, XML and JSON
                // handlers.
                RSAResult ret = new RSAResult() { Message = "Có lỗi xảy ra khi ký chuỗi", Status = 19 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }

    /// <summary>
    /// Handler for signing several hash values in one dialog; the same SignHashesPrms type is used
    /// for the request, the success reply and the error reply, so the client always parses one
    /// shape.
    /// </summary>
    public class SignHashes : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;
                // A payload of "null" deserializes to null, which the next check turns into a
                // readable error instead of a NullReferenceException.
                SignHashesPrms arguments = JsonConvert.DeserializeObject<SignHashesPrms>((string)prms);
                if (arguments == null)
                {
                    throw new Exception("Tham số đầu vào không hợp lệ");
                }
                else if (arguments.HashValues == null)
                {
                    // Only a missing HashValues collection is rejected; an empty collection passes
                    // through to the form.
                    throw new Exception("Chữ ký số hash trả về ko hợp lệ");
                }

                // The form takes the same object it later exposes as SignParameter, so results are
                // read back from that parameter object.
                ObsaNor.Crypto.FormSignHashes frmSig = new ObsaNor.Crypto.FormSignHashes(arguments);
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);
                //Dispose resources
                frmSig.Dispose();
                // The reply is the form's SignParameter rather than a separate result type.
                Send(JsonConvert.SerializeObject(frmSig.SignParameter));
                return;
            }
            catch (Exception exp)
            {
                ServiceHelper.LogException(exp, true);
                // Error replies reuse the request type with Message and Status set, keeping the
                // reply shape the same as on success.
                SignHashesPrms ret = new SignHashesPrms() { Message = $"Có lỗi xảy ra khi ký số tài liệu {exp.Message}", Status = 19 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }

    /// <summary>
    /// Handler with the strictest checks: every request needs file, upload handler, file id, record
    /// id, hash, a nonzero TrangThai, token, NguoiKy and NoiNhan. There is no Type branch.
    /// </summary>
    public class SignHoSo : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;

                // Invalid JSON or a "null" payload ends in the catch as a Status 1 reply, as in
                // SignHoSoUQ68.
                SignHoSoParameter arguments = JsonConvert.DeserializeObject<SignHoSoParameter>((string)prms);

                #region kiem tra du lieu
                // The checks run in this fixed order and stop at the first failure, so a request
                // missing both FileName and JWTToken reports only the FileName error.
                if (string.IsNullOrEmpty(arguments.FileName))
                {
                    throw new Exception("Không có tệp hồ sơ ký số (FileName)");
                }
                if (string.IsNullOrEmpty(arguments.FileUploadHandler))
                {
                    throw new Exception("Không có đường dẫn lưu file kết quả (FileUploadHandler)");
                }
                if (string.IsNullOrEmpty(arguments.FileId))
                {
                    throw new Exception("Không có Id tệp hồ sơ ký số (FileId)");
                }
                if (string.IsNullOrEmpty(arguments.HoSoId))
                {
                    throw new Exception("Không có Id hồ sơ ký số (HoSoId)");
                }
                if (string.IsNullOrEmpty(arguments.HashHoSo))
                {
                    throw new Exception("Không có chuỗi hash hồ sơ ký số");
                }
                // TrangThai is compared with zero only: any nonzero value, negative included,
                // passes.
                if (arguments.TrangThai == 0)
                {
                    throw new Exception("Trạng thái hồ sơ hiện không được ký");
                }
                if (string.IsNullOrEmpty(arguments.JWTToken))
                {
                    throw new Exception("Không có JWTToken");
                }
                if (string.IsNullOrEmpty(arguments.NguoiKy))
                {
                    throw new Exception("Không có người ký");
                }
                if (string.IsNullOrEmpty(arguments.NoiNhan))
                {
                    throw new Exception("Không có nơi nhận");
                }
                #endregion

                // A different form from SignHoSoUQ68's CertificateSignForm, receiving the fully
                // validated parameters.
                SignDocumentForm frmSig = new SignDocumentForm(arguments);
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);

                Send(JsonConvert.SerializeObject(frmSig.SignResult));

                //Dispose resources
                frmSig.Dispose();
                return;
            }
            catch (Exception exp)
            {
                ServiceHelper.LogException(exp, true);
                // Same failure shape and Status 1 as SignHoSoUQ68, so clients of either endpoint
                // can share error handling.
                FileSignResult ret = new FileSignResult() { Message = $"Có lỗi xảy ra khi ký số tài liệu {exp.Message}", Status = 1 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }

    /// <summary>
    /// Handler that signs XML content supplied as Base64, passing the form only four fields of the
    /// request instead of the whole object.
    /// </summary>
    public class SignXML : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;
                // No field checks are made; a null argument object fails on the next line's member
                // access and is reported through the catch.
                XMLParameter arguments = JsonConvert.DeserializeObject<XMLParameter>((string)prms);

                // ReturnSignatureOnly, HashAlg and XmlDsigForm are passed through unchanged; this
                // method does not interpret them.
                ObsaNor.Crypto.xml.FormSignXML frmSig = new ObsaNor.Crypto.xml.FormSignXML(arguments.Base64Content, arguments.ReturnSignatureOnly, arguments.HashAlg, arguments.XmlDsigForm);
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);
                //Dispose resources
                frmSig.Dispose();
                Send(JsonConvert.SerializeObject(frmSig.SignResult));
                return;
            }
            catch (Exception exp)
            {
                ServiceHelper.LogException(new Exception("Lỗi ký xml", exp), true);
                // The reply embeds the exception text, unlike SignHash, and uses the generic
                // Status 19.
                JsonResult ret = new JsonResult() { Message = $"Có lỗi xảy ra khi ký tài liệu {exp.Message}", Status = 19 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }

    /// <summary>
    /// Handler that signs JSON content through CertificateSignForm2, with the same structure and
    /// error reply as SignXML.
    /// </summary>
    public class SignJson : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;
                JsonParameter arguments = JsonConvert.DeserializeObject<JsonParameter>((string)prms);

                // The parameter object is passed whole and unchecked; any validation happens
                // inside the form.
                CertificateSignForm2 frmSig = new CertificateSignForm2(arguments);
                // The dialog's return value is not captured; only SignResult is used afterwards.
                frmSig.ShowDialog(ffWindow);
                frmSig.Dispose();
                Send(JsonConvert.SerializeObject(frmSig.SignResult));
                return;
            }
            catch (Exception exp)
            {
                ServiceHelper.LogException(new Exception("Lỗi ký xml", exp), true);
                // The log wrapper and reply text match SignXML, so log entries from the two
                // endpoints read the same.
                JsonResult ret = new JsonResult() { Message = $"Có lỗi xảy ra khi ký tài liệu {exp.Message}", Status = 19 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }

    /// <summary>
    /// Handler that verifies a detached PKCS#7 signature in three stages: signature integrity,
    /// signer certificate status, then timestamp authority certificate status. Only an integrity
    /// failure or an unexpected error changes the top-level ValidationStatus; certificate problems
    /// are reported inside ValidationDetails while the top level stays 0.
    /// </summary>
    public class VerifyPKCS7 : WebSocketBehavior
    {
        /// <summary>
        /// Status codes in the reply: 0 verified, 1 signature rejected, 501 error during signature
        /// verification, 502 any other processing error such as bad JSON or bad Base64.
        /// </summary>
        private void VerifyPKCS7Signature(object prms)
        {
            try
            {
                CMS_VERIFY_PRMS arguments = JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>((string)prms);
                // Invalid Base64 throws FormatException here, outside the inner try, so it
                // surfaces as Status 502.
                byte[] bytesContent = Convert.FromBase64String(arguments.Base64Content);

                // The signature is Base64-decoded DER; the content is supplied separately and fed
                // in by Update, so the signature does not have to embed the content.
                ObsaNor.Crypto.PKCS7SignedData signedData = new ObsaNor.Crypto.PKCS7SignedData(Convert.FromBase64String(arguments.Signature));
                // All content bytes must be fed before Verify is called, since Verify checks the
                // digest of what was fed.
                signedData.Update(bytesContent, 0, bytesContent.Length);
                SignatureInfo sigInfo = new SignatureInfo();
                SignatureStatusDetails sigInfoDetail = new SignatureStatusDetails();

                try
                {
                    // Verify returning false and Verify throwing are kept apart: false becomes a
                    // CMSVerificationException (Status 1), a throw becomes Status 501.
                    if (signedData.Verify())
                    {
                        #region SigInfo and SigTime
                        //Common
                        sigInfoDetail.Integrity = new StatusDescription()
                        {
                            Status = 0,
                            Description = "Chữ ký hợp lệ và tài liệu không bị thay đổi sau khi ký"
                        };

                        //SignerCertInfo
                        ObsaNor.Crypto.BCCertInfo dataCertInfo = new ObsaNor.Crypto.BCCertInfo(signedData.SigningCertificate.GetEncoded());
                        // Signer details come from re-parsing the signing certificate's encoding
                        // with BCCertInfo; dates are rendered with ToString and so follow the
                        // machine's current culture.
                        sigInfo.SignerCert = new JsonCertInfo()
                        {
                            Subject = dataCertInfo.CommonName,
                            Email = dataCertInfo.Email,
                            SerialNumber = dataCertInfo.SerialNumber,
                            ValidTo = dataCertInfo.ValidTo.ToString(),
                            ValidFrom = dataCertInfo.ValidFrom.ToString()
                        };

                        // SignDate is the time claimed inside the signature, which may differ from
                        // a trusted timestamp reported in TspValue.
                        sigInfo.SigningTime = signedData.SignDate.ToString();

                        //TSA Cert
                        if (signedData.TimeStampToken != null) //Co chung thu so TSA
                        {
                            // Only runs when a timestamp token exists; the TSA entry carries no
                            // Email, unlike the signer entry.
                            ObsaNor.Crypto.BCCertInfo tsaCertInfo = new ObsaNor.Crypto.BCCertInfo(signedData.TimeStampCertificate.GetEncoded());
                            sigInfo.TSACert = new JsonCertInfo()
                            {
                                Subject = tsaCertInfo.CommonName,
                                SerialNumber = tsaCertInfo.SerialNumber,
                                ValidTo = tsaCertInfo.ValidTo.ToString(),
                                ValidFrom = tsaCertInfo.ValidFrom.ToString()
                            };
                        }

                        //TSP
                        if (signedData.TimeStampDate != DateTime.MaxValue)
                        {
                            // DateTime.MaxValue is the marker for no timestamp date, so TspValue
                            // stays unset when the signature has no usable timestamp.
                            sigInfo.TspValue = signedData.TimeStampDate.ToString();
                        }
                        #endregion
                    }
                    else
                    {
                        // Thrown so that a false result shares the Status 1 reply path with
                        // rejections raised by the library itself.
                        throw new VGCACrypto.CMSVerificationException("Chữ ký không hợp lệ");
                    }
                }
                catch (VGCACrypto.CMSVerificationException exp)
                {
                    // This reply carries no SigInfo or ValidationDetails; the method returns
                    // before any certificate checks.
                    CMS_VERIRY_RV retException = new CMS_VERIRY_RV()
                    {
                        ValidationStatus = new StatusDescription()
                        {
                            Status = 1,
                            Description = exp.Message
                        },
                        CheckingTime = DateTime.Now.ToString()
                    };
                    Send(JsonConvert.SerializeObject(retException));
                    return;
                }
                catch (Exception exp)
                {
                    // Any other error inside the integrity stage, including certificate parsing
                    // for SigInfo, is reported as 501 and also stops processing.
                    CMS_VERIRY_RV retException = new CMS_VERIRY_RV()
                    {
                        ValidationStatus = new StatusDescription()
                        {
                            Status = 501,
                            Description = "Có lỗi xảy ra trong quá trình xác thực chữ ký số (Quá trình xác thực chữ ký số bị lỗi. " + exp.Message + ")"
                        },
                        CheckingTime = DateTime.Now.ToString()
                    };
                    Send(JsonConvert.SerializeObject(retException));
                    return;
                }

                #region Kiem tra cert
                // Supplies the online checking, OCSP and extra CRL settings applied to both
                // certificate checks below.
                var config = new VELTARA.Config.CryptoConfig();
                // Certificates are checked as of the trusted time when one exists. E.g. with no
                // timestamp, TimeStampDate is MaxValue and the signer's own SignDate is used; with
                // a timestamp, its date is used even if the certificate has expired since.
                DateTime checkingTime = signedData.TimeStampDate == DateTime.MaxValue ? signedData.SignDate : signedData.TimeStampDate;

                try
                {
                    // The certificate is re-parsed into a BouncyCastle X509Certificate because
                    // CertChecker takes that type; Verify returns an int status code handled by
                    // the switch.
                    int sts = new VGCACrypto.CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(signedData.SigningCertificate.GetEncoded()), checkingTime, true, true)
                    {
                        OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = config.AdditionalCrls
                    }.Verify();

                    // Each failure code is turned into an exception so the two catches below set
                    // the status. CMSVerificationException codes become Status 2 and plain
                    // Exception codes, such as unknown state or parse errors, become Status 1.
                    switch (sts)
                    {
                        case VGCACrypto.CertChecker.CERT_EXPIRED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số đã hết hiệu lực");
                        case VGCACrypto.CertChecker.CERT_ERR_CERTIFICATE_POLICIES_IS_NULL:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_REVOKED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số đã bị thu hồi");
                        case VGCACrypto.CertChecker.CERT_ERR_VALIDITY_PERIOD_IS_NULL:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_UNKNOWN_STATE:
                            throw new Exception("Không rõ trạng thái chứng thư số");
                        case VGCACrypto.CertChecker.CERT_ERR_CRL_SIGN_NOT_ASSERTED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số có lỗi");
                        case VGCACrypto.CertChecker.CERT_ERR_PARSING_CERT:
                            throw new Exception("Parsing chứng thư số lỗi");
                        case VGCACrypto.CertChecker.ERR_OTHER:
                            throw new Exception("Parsing chứng thư số lỗi");
                        case VGCACrypto.CertChecker.CERT_ERR_NOT_YET_VALID:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_ERR_NON_TRUSTED_CA:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số của bộ công an");
                        case VGCACrypto.CertChecker.CERT_ERR_PARSING_CA:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_ERR_CHECKING_TIME_NULL:
                            throw new Exception("CERT_ERR_CHECKING_TIME_NULL");
                        // The only branch that records an OK certificate.
                        case VGCACrypto.CertChecker.CERT_OK:
                            sigInfoDetail.SignerCertStatus = new StatusDescription() { Status = 0, Description = "Chứng thư số hợp lệ" };
                            break;
                        // Codes not listed above are recorded with Status 0 and an unknown-state
                        // description rather than thrown.
                        default:
                            sigInfoDetail.SignerCertStatus = new StatusDescription() { Status = 0, Description = "Không rõ trạng thái chứng thư số" };
                            break;
                    }
                }
                catch (VGCACrypto.CMSVerificationException exp)
                {
                    // A certificate rejection is recorded in the details only; the overall reply
                    // still reports Status 0 for the signature.
                    sigInfoDetail.SignerCertStatus = new StatusDescription() { Status = 2, Description = "Kiểm tra trạng thái chứng thư số người ký bị lỗi. Chi tiết: " + exp.Message };
                }
                catch (Exception exp)
                {
                    // Unexpected errors, including network failures during online checks, are kept
                    // apart from rejections by using Status 1 instead of 2.
                    sigInfoDetail.SignerCertStatus = new StatusDescription() { Status = 1, Description = "Có lỗi xảy ra khi kiểm tra trạng thái chứng thư số người ký. Chi tiết: " + exp.Message };
                }

                // The TSA certificate is checked at the timestamp's own date, not at checkingTime.
                DateTime tsaTime = signedData.TimeStampDate;
                // Only a timestamped signature has a timestamp authority's certificate to check.
                if (signedData.TimeStampToken != null)
                try
                {
                    // Uses the same online and OCSP settings as the signer check, including the
                    // signing-certificate OCSP flag.
                    int sts = new VGCACrypto.CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(signedData.TimeStampCertificate.GetEncoded()), tsaTime, true, true)
                    {
                        OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = config.AdditionalCrls
                    }.Verify();

                    // The code-to-outcome mapping is identical to the signer switch, but the
                    // result goes to TSACertStatus.
                    switch (sts)
                    {
                        case VGCACrypto.CertChecker.CERT_EXPIRED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số đã hết hiệu lực");
                        case VGCACrypto.CertChecker.CERT_ERR_CERTIFICATE_POLICIES_IS_NULL:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_REVOKED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số đã bị thu hồi");
                        case VGCACrypto.CertChecker.CERT_ERR_VALIDITY_PERIOD_IS_NULL:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_UNKNOWN_STATE:
                            throw new Exception("Không rõ trạng thái chứng thư số");
                        case VGCACrypto.CertChecker.CERT_ERR_CRL_SIGN_NOT_ASSERTED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số có lỗi");
                        case VGCACrypto.CertChecker.CERT_ERR_PARSING_CERT:
                            throw new Exception("Parsing chứng thư số lỗi");
                        case VGCACrypto.CertChecker.ERR_OTHER:
                            throw new Exception("Parsing chứng thư số lỗi");
                        case VGCACrypto.CertChecker.CERT_ERR_NOT_YET_VALID:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_ERR_NON_TRUSTED_CA:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số của bộ công an");
                        case VGCACrypto.CertChecker.CERT_ERR_PARSING_CA:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không hợp lệ");
                        case VGCACrypto.CertChecker.CERT_ERR_CHECKING_TIME_NULL:
                            throw new Exception("CERT_ERR_CHECKING_TIME_NULL");
                        case VGCACrypto.CertChecker.CERT_OK:
                            sigInfoDetail.TSACertStatus = new StatusDescription() { Status = 0, Description = "Chứng thư số hợp lệ" };
                            break;
                        default:
                            sigInfoDetail.TSACertStatus = new StatusDescription() { Status = 0, Description = "Không rõ trạng thái chứng thư số" };
                            break;
                    }
                }
                catch (VGCACrypto.CMSVerificationException exp)
                {
                    // Status 2 here means the TSA certificate was rejected, mirroring the signer's
                    // rejection code.
                    sigInfoDetail.TSACertStatus = new StatusDescription() { Status = 2, Description = "Kiểm tra trạng thái chứng thư số TSA bị lỗi. Chi tiết: " + exp.Message };
                }
                catch (Exception exp)
                {
                    // Status 1 records an unexpected error while checking the TSA certificate; the
                    // message text is the same one used for the signer check.
                    sigInfoDetail.TSACertStatus = new StatusDescription() { Status = 1, Description = "Có lỗi xảy ra khi kiểm tra trạng thái chứng thư số người ký. Chi tiết: " + exp.Message };
                }
                #endregion

                // Reached only after integrity passed; SigInfo and ValidationDetails are attached
                // only here, and TSACertStatus stays unset when there is no timestamp token.
                CMS_VERIRY_RV ret = new CMS_VERIRY_RV()
                {
                    ValidationStatus = new StatusDescription()
                    {
                        Status = 0,
                        Description = "Xác thực chữ ký thành công"
                    },
                    CheckingTime = DateTime.Now.ToString(),
                    SigInfo = sigInfo,
                    ValidationDetails = sigInfoDetail
                };
                Send(JsonConvert.SerializeObject(ret));
            }
            catch (Exception exp)
            {
                // Catches errors outside the inner handlers, e.g. JSON, Base64 or config failures,
                // as Status 502 with no details.
                CMS_VERIRY_RV retException = new CMS_VERIRY_RV()
                {
                    ValidationStatus = new StatusDescription()
                    {
                        Status = 502,
                        Description = "Có lỗi xảy ra trong quá trình xác thực chữ ký số (Lỗi trong quá trình xử lý. " + exp.Message + ")"
                    },
                    CheckingTime = DateTime.Now.ToString()
                };
                Send(JsonConvert.SerializeObject(retException));
            }
        }

        /// <summary>
        /// Verification shows no dialog, but it still runs on its own STA thread like the signing
        /// handlers, so slow online certificate checks do not block the socket's receive path.
        /// </summary>
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread th = new Thread(VerifyPKCS7Signature);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }
}
