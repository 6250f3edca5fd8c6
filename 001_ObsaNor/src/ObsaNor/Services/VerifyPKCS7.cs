/*
 * Checks a PKCS#7 signature against separately supplied content received over a WebSocket, and
 * replies with a JSON verdict. Each incoming message starts its own STA thread running VerifyData.
 * VerifyData decodes the base64 content and signature and checks integrity. It then checks the
 * signer certificate and, for a timestamped signature, the timestamp authority certificate through
 * CertChecker. An integrity failure ends processing early with a status 2 reply, while certificate
 * problems are recorded in the details without stopping. Every reply carries the local checking
 * time, and errors not caught by the inner handlers become a status 8 reply.
 */
using Org.BouncyCastle.X509;
using System;
using System.Threading;
using VELTARA.Config;
using VELTARACrypto;
using ObsaNor.Crypto;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor.Services
{
    public class VerifyPKCS7 : WebSocketBehavior
    {
        public VerifyPKCS7()
        {
        }

        /// <summary>
        /// Takes the message text as object because it is the entry point of a parameterized
        /// thread. It sends exactly one JSON reply per path taken: an early return on integrity
        /// failure, the full result, or the outer error reply.
        /// </summary>
        private void VerifyData(object jsonData)
        {
            try
            {
                // The JSON must supply Base64Content and Signature as base64 strings. Malformed
                // JSON or base64 throws here and is turned into the status 8 reply by the outer
                // catch.
                CMS_VERIFY_PRMS fj = Newtonsoft.Json.JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>((string)jsonData);
                byte[] content = Convert.FromBase64String(fj.Base64Content);
                PKCS7SignedData pKCS7SignedData = new PKCS7SignedData(Convert.FromBase64String(fj.Signature));
                // The signed content is not taken from the signature blob but fed in here, so
                // Verify compares the signature against these exact bytes.
                pKCS7SignedData.Update(content, 0, content.Length);
                SignatureInfo sigInfo = new SignatureInfo();
                SignatureStatusDetails validationDetails = new SignatureStatusDetails();
                try
                {
                    // Only on success is the signer and timestamp information filled in. On
                    // failure sigInfo stays empty and is never sent.
                    if (pKCS7SignedData.Verify())
                    {
                        validationDetails.Integrity = new StatusDescription
                        {
                            Status = 1,
                            Description = "Tính toàn vẹn của dữ liệu được đảm bảo"
                        };
                        // The signing certificate is re-parsed from its encoded bytes so its
                        // common name, email, serial number and validity dates can be copied into
                        // the reply.
                        BCCertInfo signDetail = new BCCertInfo(pKCS7SignedData.SigningCertificate.GetEncoded());
                        sigInfo.SignerCert = new JsonCertInfo
                        {
                            Subject = signDetail.CommonName,
                            Email = signDetail.Email,
                            SerialNumber = signDetail.SerialNumber,
                            ValidTo = signDetail.ValidTo.ToString(),
                            ValidFrom = signDetail.ValidFrom.ToString()
                        };
                        sigInfo.SigningTime = pKCS7SignedData.SignDate.ToString();
                        if (pKCS7SignedData.TimeStampToken != null)
                        {
                            BCCertInfo tspDetail = new BCCertInfo(pKCS7SignedData.TimeStampCertificate.GetEncoded());
                            sigInfo.TSACert = new JsonCertInfo
                            {
                                Subject = tspDetail.CommonName,
                                SerialNumber = tspDetail.SerialNumber,
                                ValidTo = tspDetail.ValidTo.ToString(),
                                ValidFrom = tspDetail.ValidFrom.ToString()
                            };
                        }
                        // A TimeStampDate equal to DateTime.MaxValue is treated as meaning no
                        // usable timestamp. In that case TspValue is left unset rather than
                        // reporting the max date.
                        if (pKCS7SignedData.TimeStampDate != DateTime.MaxValue)
                        {
                            sigInfo.TspValue = pKCS7SignedData.TimeStampDate.ToString();
                        }
                    }
                    else
                    {
                        // Thrown inside the inner try so the first catch below handles it and
                        // replies immediately with status 2.
                        throw new CMSVerificationException("Tính toàn vẹn của dữ liệu không được đảm bảo");
                    }
                }
                catch (CMSVerificationException exc)
                {
                    // Integrity failure: status 2 carries the exception message, and the method
                    // returns so no certificate checks run.
                    CMS_VERIRY_RV retCMS = new CMS_VERIRY_RV
                    {
                        ValidationStatus = new StatusDescription
                        {
                            Status = 2,
                            Description = exc.Message
                        }
                    };
                    retCMS.CheckingTime = DateTime.Now.ToString();
                    this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(retCMS));
                    return;
                }
                catch (Exception exc2)
                {
                    // Any other error during verification or certificate parsing also ends with
                    // status 2, with the exception message appended to the description.
                    CMS_VERIRY_RV retCMS = new CMS_VERIRY_RV
                    {
                        ValidationStatus = new StatusDescription
                        {
                            Status = 2,
                            Description = "Dữ liệu được kí trùng với tài liệu ban đầu. Chi tiết " + exc2.Message
                        }
                    };
                    retCMS.CheckingTime = DateTime.Now.ToString();
                    this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(retCMS));
                    return;
                }
                CryptoConfig serviceCfg = new CryptoConfig();
                // Certificates are judged at the moment the signature came into being. With a
                // timestamp this is the TSA's time; otherwise it is the signer-claimed SignDate.
                // For example, a signature without a timestamp has TimeStampDate == MaxValue, so
                // SignDate is used.
                DateTime checkingTime = (pKCS7SignedData.TimeStampDate == DateTime.MaxValue) ? pKCS7SignedData.SignDate : pKCS7SignedData.TimeStampDate;
                try
                {
                    X509CertificateParser certificateParser = new X509CertificateParser();
                    // Online checking and OCSP use are both taken from configuration and passed
                    // both to the constructor and as properties. Extra CRL locations also come
                    // from CryptoConfig.AdditionalCrls.
                    CertChecker certChecker = new CertChecker(certificateParser.ReadCertificate(pKCS7SignedData.SigningCertificate.GetEncoded()), checkingTime, serviceCfg.AllowedOnlineCheckingCert, serviceCfg.AllowedOCSPForCheckingSigningCert)
                    {
                        OnlineCheckingAllowed = serviceCfg.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = serviceCfg.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = serviceCfg.AdditionalCrls
                    };
                    int certCheckedValue = certChecker.Verify();
                    // Verify returns an integer code. Code 6 is the only one treated as valid.
                    // Codes with a defined rejection throw either CMSVerificationException or a
                    // plain Exception, which decides whether the signer status becomes 4 or 5
                    // below.
                    switch (certCheckedValue)
                    {
                        case 7:
                            throw new CMSVerificationException("Chứng thư số hết hạn");
                        case 0:
                            throw new CMSVerificationException("Chứng thư số bị thu hồi");
                        case 1:
                            throw new CMSVerificationException("Cert không thuộc một trong các nhà cung cấp dịch vụ được phép ");
                        case 5:
                            throw new Exception("Cert có format có CN không đúng yêu cầu hoặc không nằm trong danh sách hỗ trợ của VELTARAService");
                        case 8:
                            throw new CMSVerificationException("Cert không có dịch vụ kiểm tra OCSP");
                        case 2:
                            throw new CMSVerificationException("Cert không có dịch vụ kiểm tra CRL");
                        case 9:
                            throw new Exception("Cert có format chứng nhận đủ điều kiện không đúng yêu cầu hoặc không nằm trong danh sách hỗ trợ của VELTARAService");
                        case 4:
                            throw new Exception("Cert dành cho chữ kí số chuyên dùng (HSM) nhưng được ký file PDF và lưu dưới dạng PKCS7");
                        case 10:
                            throw new Exception("Cert không xác định được loại chữ ký số (Không thuộc chữ ký cá nhân hoặc cơ quan tổ chức");
                        case 3:
                            throw new CMSVerificationException("Cert có giấy phép đã hết hạn");
                        // A valid signer certificate gets status 3. That value later decides the
                        // overall verdict.
                        case 6:
                            validationDetails.SignerCertStatus = new StatusDescription
                            {
                                Status = 3,
                                Description = "Cert hợp lệ"
                            };
                            break;
                        // Any code not listed above is reported as status 5 without throwing.
                        default:
                            validationDetails.SignerCertStatus = new StatusDescription
                            {
                                Status = 5,
                                Description = "Cert sử dụng không đúng yêu cầu"
                            };
                            break;
                    }
                }
                catch (CMSVerificationException exc3)
                {
                    // Status 4 marks rejections thrown as CMSVerificationException, such as
                    // expired, revoked, disallowed provider, no OCSP or CRL service, or expired
                    // licence.
                    validationDetails.SignerCertStatus = new StatusDescription
                    {
                        Status = 4,
                        Description = "Trạng thái cert không hợp lệ: " + exc3.Message
                    };
                }
                catch (Exception exc4)
                {
                    // Status 5 covers format and type rejections thrown as plain Exception, as
                    // well as failures inside CertChecker itself. Every path through this block
                    // therefore leaves SignerCertStatus set.
                    validationDetails.SignerCertStatus = new StatusDescription
                    {
                        Status = 5,
                        Description = "Trạng thái cert không hợp lệ: " + exc4.Message
                    };
                }
                // Reassigned for the TSA check. When no token is present the check is skipped, so
                // this value is then unused.
                checkingTime = pKCS7SignedData.TimeStampDate;
                // Only a timestamped signature has a timestamp authority's certificate to check.
                if (pKCS7SignedData.TimeStampToken != null)
                try
                {
                    X509CertificateParser certificateParser = new X509CertificateParser();
                    // Same checks as for the signer, applied to the TSA certificate at the
                    // timestamp time and using the same configuration flags.
                    CertChecker certChecker = new CertChecker(certificateParser.ReadCertificate(pKCS7SignedData.TimeStampCertificate.GetEncoded()), checkingTime, serviceCfg.AllowedOnlineCheckingCert, serviceCfg.AllowedOCSPForCheckingSigningCert)
                    {
                        OnlineCheckingAllowed = serviceCfg.AllowedOnlineCheckingCert,
                        OCSPCheckingAllowed = serviceCfg.AllowedOCSPForCheckingSigningCert,
                        CrlURLs = serviceCfg.AdditionalCrls
                    };
                    int certCheckedValue = certChecker.Verify();
                    // Uses the same code mapping as the signer check, but writes to TSACertStatus.
                    // If the signature has no timestamp, TSACertStatus stays unset.
                    switch (certCheckedValue)
                    {
                        case 7:
                            throw new CMSVerificationException("Chứng thư số hết hạn");
                        case 0:
                            throw new CMSVerificationException("Chứng thư số bị thu hồi");
                        case 1:
                            throw new CMSVerificationException("Cert không thuộc một trong các nhà cung cấp dịch vụ được phép ");
                        case 5:
                            throw new Exception("Cert có format có CN không đúng yêu cầu hoặc không nằm trong danh sách hỗ trợ của VELTARAService");
                        case 8:
                            throw new CMSVerificationException("Cert không có dịch vụ kiểm tra OCSP");
                        case 2:
                            throw new CMSVerificationException("Cert không có dịch vụ kiểm tra CRL");
                        case 9:
                            throw new Exception("Cert có format chứng nhận đủ điều kiện không đúng yêu cầu hoặc không nằm trong danh sách hỗ trợ của VELTARAService");
                        case 4:
                            throw new Exception("Cert dành cho chữ kí số chuyên dùng (HSM) nhưng được ký file PDF và lưu dưới dạng PKCS7");
                        case 10:
                            throw new Exception("Cert không xác định được loại chữ ký số (Không thuộc chữ ký cá nhân hoặc cơ quan tổ chức");
                        case 3:
                            throw new CMSVerificationException("Cert có giấy phép đã hết hạn");
                        case 6:
                            validationDetails.TSACertStatus = new StatusDescription
                            {
                                Status = 3,
                                Description = "Cert hợp lệ"
                            };
                            break;
                        default:
                            validationDetails.TSACertStatus = new StatusDescription
                            {
                                Status = 5,
                                Description = "Cert sử dụng không đúng yêu cầu"
                            };
                            break;
                    }
                }
                catch (CMSVerificationException exc5)
                {
                    // TSA rejections thrown as CMSVerificationException get status 6, so they are
                    // told apart from signer status 4.
                    validationDetails.TSACertStatus = new StatusDescription
                    {
                        Status = 6,
                        Description = "Trạng thái cert không hợp lệ: " + exc5.Message
                    };
                }
                catch (Exception exc6)
                {
                    // Other TSA failures get status 7, in contrast to signer status 5.
                    validationDetails.TSACertStatus = new StatusDescription
                    {
                        Status = 7,
                        Description = "Trạng thái cert không hợp lệ: " + exc6.Message
                    };
                }
                // The overall verdict depends only on the signer certificate, not on the TSA
                // result. Status 3 becomes a summary success message; otherwise the signer status
                // object is reused. For example, a revoked signer makes ValidationStatus status 4
                // with the revocation text.
                CMS_VERIRY_RV ret = new CMS_VERIRY_RV
                {
                    ValidationStatus = (validationDetails.SignerCertStatus.Status == 3) ? new StatusDescription
                    {
                        Status = 3,
                        Description = "Thông tin chữ kí của file hợp lệ"
                    } : validationDetails.SignerCertStatus,
                    CheckingTime = DateTime.Now.ToString(),
                    SigInfo = sigInfo,
                    ValidationDetails = validationDetails
                };
                // The full reply includes the signer and TSA details and the per-part statuses
                // alongside the overall verdict.
                this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(ret));
            }
            catch (Exception exc7)
            {
                // Status 8 catches anything outside the inner handlers, such as bad JSON, bad
                // base64 or a failure building the PKCS7 object.
                CMS_VERIRY_RV retCMS = new CMS_VERIRY_RV
                {
                    ValidationStatus = new StatusDescription
                    {
                        Status = 8,
                        Description = "Có lỗi trong quá trình kiểm tra dữ liệu. Chi tiết " + exc7.Message
                    }
                };
                retCMS.CheckingTime = DateTime.Now.ToString();
                this.Send(Newtonsoft.Json.JsonConvert.SerializeObject(retCMS));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // Verification may block on network revocation checks, so it runs on a new thread per
            // message instead of the WebSocket callback. Each message gets its own thread, with
            // nothing limiting how many run at once.
            Thread StartSign = new Thread(VerifyData);
            // The apartment state must be set before Start, otherwise the call throws.
            StartSign.SetApartmentState(ApartmentState.STA);
            StartSign.Start(e.Data);
        }
    }
}
