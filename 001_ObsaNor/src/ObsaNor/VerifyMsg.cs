/*
 * Answers each WebSocket message with a JSON report on a CMS signature. OnMessage hands the raw
 * message text to verify on a new STA thread. verify decodes the request, checks signature
 * integrity, then checks the signer certificate and any TSA certificate at the timestamp or
 * signing time. Each path ends by sending a serialized CMS_VERIRY_RV back through Send: either the
 * full result with SigInfo and ValidationDetails, or an error-only result with just a status code
 * and CheckingTime. Certificate-check failures do not stop the reply; they are recorded in the
 * details while the overall ValidationStatus stays valid.
 */
using System;
using System.Threading;
using WebSocketSharp;
using System.Windows.Forms;
using WebSocketSharp.Server;
using ObsaNor.Services;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using ObsaNor.Crypto;

namespace ObsaNor
{
    /// <summary>
    /// Runs under the WebSocketSharp server as a per-session behavior, so every Send below replies
    /// to the client whose message started the check.
    /// </summary>
    public class VerifyMsg : WebSocketBehavior
    {
        public VerifyMsg()
        {
        }
        /// <summary>
        /// obj must be the JSON text of CMS_VERIFY_PRMS; a non-string obj fails the cast and a null
        /// one fails deserialization, and both are reported by the outer catch with status 502.
        /// </summary>
        private void verify(object obj)
        {
            CMS_VERIFY_PRMS verifyPrms = null;
            try
            {
                verifyPrms = JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>((string)obj);
                // Base64Content and Signature are both required: a null or malformed Base64 value
                // throws here and ends in the outer catch as status 502.
                byte[] data = Convert.FromBase64String(verifyPrms.Base64Content);
                byte[] signInfo = Convert.FromBase64String(verifyPrms.Signature);
                // The verifier gets the content bytes, the signature bytes, the request's Encode
                // value and the configured database; nothing is checked until Verify2 runs.
                VGCACrypto.CMSVerifier cmsVerifier = new VGCACrypto.CMSVerifier(data, signInfo, verifyPrms.Encode, VELTARA.Config.CRYPTOD.Database);

                byte[] certInfo = null;
                // A signer certificate is set only when the client sends one. Otherwise SignerCert
                // holds whatever the verifier provides, and the lines after Verify2 dereference
                // it.
                if (!string.IsNullOrEmpty(verifyPrms.SignerCert))
                {
                    X509CertificateParser p = new X509CertificateParser();
                    certInfo = Convert.FromBase64String(verifyPrms.SignerCert);
                    cmsVerifier.SignerCert = p.ReadCertificate(certInfo);
                }

                SignatureInfo sigInfo = new SignatureInfo();
                SignatureStatusDetails details = new SignatureStatusDetails();
                // Integrity phase: any failure here sends an error-only reply and returns, so the
                // certificate checks never run after a failed signature. A
                // CMSVerificationException is reported as status 1 with its own message. Any other
                // exception, including a null SignerCert at the line below Verify2, is reported as
                // status 501.
                try
                {
                    cmsVerifier.Verify2();


                    details.Integrity = new StatusDescription() { Status = (int)SignatureValidity.VALID, Description = "Kiểm tra toàn vẹn: Chữ ký hợp lệ!" };
                    // Signer details are read only after Verify2 succeeds; Base64Data re-encodes
                    // the certificate the verifier actually used, which may differ from any
                    // certificate the client sent.
                    BCCertInfo signerInfo = new BCCertInfo(cmsVerifier.SignerCert.GetEncoded());
                    sigInfo.SignerCert = new JsonCertInfo() { Subject = signerInfo.CommonName, Email = signerInfo.Email, SerialNumber = signerInfo.SerialNumber, ValidTo = signerInfo.ValidTo.ToString(), ValidFrom = signerInfo.ValidFrom.ToString(), Base64Data = Convert.ToBase64String(signerInfo.RawData) };

                    sigInfo.SigningTime = cmsVerifier.SigningTime.ToString();

                    // TSACert stays null in the reply unless the verifier exposes a TSA
                    // certificate.
                    if (cmsVerifier.TsaCert != null)
                    {
                        BCCertInfo tsaInfo = new BCCertInfo(cmsVerifier.TsaCert.GetEncoded());
                        sigInfo.TSACert = new JsonCertInfo() { Subject = tsaInfo.CommonName, SerialNumber = tsaInfo.SerialNumber, ValidTo = tsaInfo.ValidTo.ToString(), ValidFrom = tsaInfo.ValidFrom.ToString() };
                    }

                    // DateTime.MaxValue is treated as "no timestamp value", so TspValue is left
                    // unset in that case.
                    if (cmsVerifier.TspValue != DateTime.MaxValue)
                    {
                        sigInfo.TspValue = cmsVerifier.TspValue.ToString();
                    }
                }
                catch (VGCACrypto.CMSVerificationException sex)
                {
                    CMS_VERIRY_RV r = new CMS_VERIRY_RV()
                    {
                        ValidationStatus = new StatusDescription() { Status = 1, Description = sex.Message },
                        CheckingTime = DateTime.Now.ToString()
                    };
                    this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(r));
                    return;
                }
                catch (Exception ex)
                {
                    CMS_VERIRY_RV r = new CMS_VERIRY_RV()
                    {
                        ValidationStatus = new StatusDescription() { Status = 501, Description = "Không xác định toàn vẹn dữ liệu ký." + ex.Message },
                        CheckingTime = DateTime.Now.ToString()
                    };
                    this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(r));
                    return;
                }

                // This single config supplies the online, OCSP and extra-CRL settings for both the
                // signer check and the TSA check below.
                VELTARA.Config.CryptoConfig cryptoConfig = new VELTARA.Config.CryptoConfig();


                // Certificates are judged at the timestamp time when there is one, otherwise at
                // the signing time; for example, TspValue equal to MaxValue makes usingTime equal
                // SigningTime.
                DateTime usingTime = cmsVerifier.TspValue == DateTime.MaxValue ? cmsVerifier.SigningTime : cmsVerifier.TspValue;
                try
                {
                    VGCACrypto.CertChecker certChecker = new VGCACrypto.CertChecker(new X509CertificateParser().ReadCertificate(cmsVerifier.SignerCert.GetEncoded()), usingTime, true, true);
                    certChecker.OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert;
                    certChecker.OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert;
                    certChecker.CrlURLs = cryptoConfig.AdditionalCrls;
                    // Each failing result is turned into an exception so the catches below map it
                    // to a status. CMSVerificationException cases (issuer, X.509 format, duplicate
                    // serial, blocked, revoked, hash) become status 2. Plain Exception cases
                    // (serial not found, out of date, token size, timeframe) become status 1.
                    // VALID and unrecognized results set SignerCertStatus directly.
                    switch (certChecker.Verify())
                    {
                        case VGCACrypto.CertCheckingResult.INVALID_ISSUER_CERTIFICATE:
                            throw new VGCACrypto.CMSVerificationException("Không tìm thấy chứng thư cơ quan cấp Chứng thư số.");
                        case VGCACrypto.CertCheckingResult.INVALID_SIGNATURE_CERTIFICATE:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số không đúng chuẩn X.509.");
                        case VGCACrypto.CertCheckingResult.INVALID_SN_DUPLICATED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số trùng số sê-ri.");
                        case VGCACrypto.CertCheckingResult.INVALID_SN_NOT_FOUND:
                            throw new Exception("Chứng thư số không tồn tại trên hệ thống.");
                        case VGCACrypto.CertCheckingResult.INVALID_SN_HAS_BLOCKED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số bị tạm ngừng.");
                        case VGCACrypto.CertCheckingResult.INVALID_SN_HAS_REVOKED:
                            throw new VGCACrypto.CMSVerificationException("Chứng thư số bị thu hồi.");
                        case VGCACrypto.CertCheckingResult.INVALID_SN_OUTOF_DATE:
                            throw new Exception("Chứng thư số không còn hiệu lực.");

                        case VGCACrypto.CertCheckingResult.INVALID_TOKEN_SIZE:
                            throw new Exception("Độ dài Token không đúng.");
                        case VGCACrypto.CertCheckingResult.INVALID_TIMEFRAME:
                            throw new Exception("Lỗi thời gian Token hết hiệu lực.");

                        case VGCACrypto.CertCheckingResult.INVALID_HASH:
                            throw new VGCACrypto.CMSVerificationException("Chữ ký số không hợp lệ.");
                        case VGCACrypto.CertCheckingResult.VALID:
                            details.SignerCertStatus = new StatusDescription() { Status = (int)SignatureValidity.VALID, Description = "Chứng thư số còn hiệu lực."};
                            break;
                        default:
                            details.SignerCertStatus = new StatusDescription() { Status = 1, Description = "Không xác định được trạng thái chứng thư số."};
                            break;
                    }
                }
                catch (VGCACrypto.CMSVerificationException cmsVex)
                {
                    // Only SignerCertStatus records the failure; processing continues to the TSA
                    // check and the normal reply.
                    details.SignerCertStatus = new StatusDescription() { Status = 2, Description = "Trạng thái chứng chỉ: " + cmsVex.Message };
                }
                catch (Exception ex)
                {
                    details.SignerCertStatus = new StatusDescription() { Status = 1, Description = "Trạng thái chứng chỉ: " + ex.Message };
                }

                // A missing TSA certificate is reported as undetermined (status 1) rather than as
                // a failure, and the reply still goes out.
                if (cmsVerifier.TsaCert == null)
                {
                    details.TSACertStatus = new StatusDescription() { Status = 1, Description = "Không tìm thấy chứng thư TSA. Trạng thái CT: Không xác định được." };
                }
                else
                {
                    try
                    {
                        // Same mapping as the signer check, applied to the TSA certificate at the
                        // same usingTime; it also reuses the signing-certificate OCSP setting.
                        VGCACrypto.CertChecker checker = new VGCACrypto.CertChecker(new X509CertificateParser().ReadCertificate(cmsVerifier.TsaCert.GetEncoded()), usingTime, true, true);
                        checker.OnlineCheckingAllowed = cryptoConfig.AllowedOnlineCheckingCert;
                        checker.OCSPCheckingAllowed = cryptoConfig.AllowedOCSPForCheckingSigningCert;
                        checker.CrlURLs = cryptoConfig.AdditionalCrls;
                        switch (checker.Verify())
                        {
                            case VGCACrypto.CertCheckingResult.INVALID_ISSUER_CERTIFICATE:
                                throw new VGCACrypto.CMSVerificationException("Không tìm thấy chứng thư cơ quan cấp Chứng thư số.");
                            case VGCACrypto.CertCheckingResult.INVALID_SIGNATURE_CERTIFICATE:
                                throw new VGCACrypto.CMSVerificationException("Chứng thư số không đúng chuẩn X.509.");
                            case VGCACrypto.CertCheckingResult.INVALID_SN_DUPLICATED:
                                throw new VGCACrypto.CMSVerificationException("Chứng thư số trùng số sê-ri.");
                            case VGCACrypto.CertCheckingResult.INVALID_SN_NOT_FOUND:
                                throw new Exception("Chứng thư số không tồn tại trên hệ thống.");
                            case VGCACrypto.CertCheckingResult.INVALID_SN_HAS_BLOCKED:
                                throw new VGCACrypto.CMSVerificationException("Chứng thư số bị tạm ngừng.");
                            case VGCACrypto.CertCheckingResult.INVALID_SN_HAS_REVOKED:
                                throw new VGCACrypto.CMSVerificationException("Chứng thư số bị thu hồi.");
                            case VGCACrypto.CertCheckingResult.INVALID_SN_OUTOF_DATE:
                                throw new Exception("Chứng thư số không còn hiệu lực.");

                            case VGCACrypto.CertCheckingResult.INVALID_TOKEN_SIZE:
                                throw new Exception("Độ dài Token không đúng.");
                            case VGCACrypto.CertCheckingResult.INVALID_TIMEFRAME:
                                throw new Exception("Lỗi thời gian Token hết hiệu lực.");

                            case VGCACrypto.CertCheckingResult.INVALID_HASH:
                                throw new VGCACrypto.CMSVerificationException("Chữ ký số không hợp lệ.");
                            case VGCACrypto.CertCheckingResult.VALID:
                                details.TSACertStatus = new StatusDescription() { Status = (int)SignatureValidity.VALID, Description = "Chứng thư số còn hiệu lực." };
                                break;
                            default:
                                details.TSACertStatus = new StatusDescription() { Status = 1, Description = "Không xác định được trạng thái chứng thư số." };
                                break;
                        }
                    }
                    catch (VGCACrypto.CMSVerificationException cmsVex)
                    {
                        details.TSACertStatus = new StatusDescription() { Status = 2, Description = "Trạng thái CT: " + cmsVex.Message };
                    }
                    catch (Exception ex)
                    {
                        details.TSACertStatus = new StatusDescription() { Status = 1, Description = "Trạng thái CT: " + ex.Message };
                    }
                }

                // The overall status is VALID whenever integrity passed, even if a certificate
                // check failed, so clients must read ValidationDetails to see certificate
                // problems.
                CMS_VERIRY_RV result = new CMS_VERIRY_RV()
                {
                    ValidationStatus = new StatusDescription() { Status = (int)SignatureValidity.VALID, Description = "Kiểm tra toàn vẹn chữ ký số thành công" },
                    CheckingTime = DateTime.Now.ToString(),
                    SigInfo = sigInfo,
                    ValidationDetails = details
                };

                this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(result));


            }
            catch (Exception ex)
            {
                // Reached for failures outside the inner handlers, such as bad JSON, bad Base64 in
                // any field or errors while building the verifier; these are reported as status
                // 502 with the exception message appended.
                CMS_VERIRY_RV r = new CMS_VERIRY_RV()
                {
                    ValidationStatus = new StatusDescription() { Status = 502, Description = "Lỗi kiểm tra toàn vẹn chữ ký số:" + ex.Message },
                    CheckingTime = DateTime.Now.ToString()
                };
                this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(r));
                return;
            }
        }

        private void SignDataHash(object obj)
        {
            try
            {
                CMS_VERIFY_PRMS verifyPrms = JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>((string)obj);
                byte[] data = Convert.FromBase64String(verifyPrms.Base64Content);
                byte[] signInfo = Convert.FromBase64String(verifyPrms.Signature);
            }
            catch (Exception ex)
            {
                CMS_VERIRY_RV r = new CMS_VERIRY_RV()
                {
                    ValidationStatus = new StatusDescription() { Status = 502, Description = "Lỗi kiểm tra toàn vẹn chữ ký số:" + ex.Message },
                    CheckingTime = DateTime.Now.ToString()
                };
                this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(r));
                return;
            }
        }

        /// <summary>
        /// Each message gets its own new thread, so verifications of concurrent messages run in
        /// parallel and their replies can arrive in a different order than the requests. The
        /// apartment state must be set before Start, because it cannot be changed on a started
        /// thread.
        /// </summary>
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(verify));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
}
