using System;
using System.Net.WebSockets;
using System.Threading;
using VGCACrypto;
using Org.BouncyCastle.X509;
using Newtonsoft.Json;
using ObsaNor.Services;
using Org.BouncyCastle.X509.Store;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using static Org.BouncyCastle.Math.EC.ECCurve;
using Newtonsoft.Json.Linq;
using System.Linq;
using VELTARA.Config;
using ObsaNor.Crypto;
using VGCA.Crypto;
using VGCA.Ldap;

namespace ObsaNor
{
    public class VerifyJson : WebSocketSharp.Server.WebSocketBehavior
    {
        public VerifyJson()
        {
        }
        private void ParseMsg(Object obj)
        {
            try
            {
                string strData = (string)obj;
                if (String.IsNullOrEmpty(strData))
                {
                    throw new Exception("Invalid data");
                }
                ObsaNor.Crypto.json.JwtSignature jwtSignature = new Crypto.json.JwtSignature();
                jwtSignature.Decode(strData);
                CertInfo certInfo = new CertInfo(jwtSignature.Certificate);
                if (!certInfo.X509.Verify())
                {
                    throw new Exception("The signing certificate is not trusted, not valid or revoked.");
                }
                var retCertInfo = new JsonCertInfo
                {
                    Subject = certInfo.X509.Subject,
                    Email = certInfo.Email,
                    Issuer = certInfo.IssuerName,
                    SerialNumber = certInfo.X509.SerialNumber,
                    ValidFrom = certInfo.X509.NotBefore.ToString("yyyyMMddHHmmss"),
                    ValidTo = certInfo.X509.NotAfter.ToString("yyyyMMddHHmmss"),
                    Base64Data = Convert.ToBase64String(certInfo.X509.RawData),
                    Thumbprint = certInfo.Thumbprint,
                };
                var outputJson = new JsonVerifyResulf
                {
                    Status = (int)CMS_VERIRY_RV.Status.OK,
                    Message = "Success",
                    JsonContent = jwtSignature.JsonContent,
                    SigningCertInfo = retCertInfo,
                    Headers = JsonConvert.SerializeObject(jwtSignature.Headers)
                };
                Send(JsonConvert.SerializeObject(outputJson));
            }
            catch (Exception ex)
            {
                PdfSigning.SupportHelpers.LogException(ex, ObsaNor.Properties.Settings.Default.Debug);
                var outputJson = new JsonVerifyResulf
                {
                    Message = string.Format("Xác thực file xml thất bại (Lỗi: {0})", ex.Message),
                    Status = (int)CMS_VERIRY_RV.Status.FALSED
                };
                Send(JsonConvert.SerializeObject(outputJson));
            }
        }
        protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
        {
            Thread threadCog = new Thread(ParseMsg);
            threadCog.SetApartmentState(ApartmentState.STA);
            threadCog.Start(e.Data);
        }
    }

    public class VerifyMsg : WebSocketSharp.Server.WebSocketBehavior
    {
        public VerifyMsg()
        {
        }
        private void ParseMsg(Object obj)
        {
            CMS_VERIFY_PRMS jsonData = null;
            try
            {
                jsonData = JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>((string)obj);
                var content = Convert.FromBase64String(jsonData.Base64Content);
                var signature = Convert.FromBase64String(jsonData.Signature);

                CMSVerifier cmsVerifier = new CMSVerifier(content, signature, jsonData.Encode, ObsaNor.Properties.Settings.Default.LdapUrl);

                if (!String.IsNullOrEmpty(jsonData.SignerCert))
                {
                    X509CertificateParser x509CertificateParser = new X509CertificateParser();
                    var certBytes = Convert.FromBase64String(jsonData.SignerCert);
                    cmsVerifier.SignerCert = x509CertificateParser.ReadCertificate(certBytes);
                }

                SignatureInfo signatureInfo = new SignatureInfo();
                SignatureStatusDetails statusDetail = new SignatureStatusDetails();

                try
                {
                    cmsVerifier.Verify2();
                    statusDetail.Integrity = new StatusDescription
                    {
                        Status = (int)CMS_VERIRY_RV.Status.OK,
                        Description = "Integrity checking: Verified successfully",
                    };
                    BCCertInfo info = new BCCertInfo(cmsVerifier.SignerCert.GetEncoded());
                    signatureInfo.SignerCert = new JsonCertInfo
                    {
                        Subject = info.CommonName,
                        Email = info.Email,
                        SerialNumber = info.SerialNumber,
                        ValidTo = info.ValidTo.ToString(),
                        ValidFrom = info.ValidFrom.ToString(),
                        Base64Data = Convert.ToBase64String(info.RawData)
                    };
                    signatureInfo.SigningTime = cmsVerifier.SigningTime.ToString();

                    if (cmsVerifier.TsaCert != null)
                    {
                        var tsaCert = new BCCertInfo(cmsVerifier.TsaCert.GetEncoded());
                        signatureInfo.TSACert = new JsonCertInfo()
                        {
                            Subject = tsaCert.CommonName,
                            SerialNumber = tsaCert.SerialNumber,
                            ValidTo = tsaCert.ValidTo.ToString(),
                            ValidFrom = tsaCert.ValidFrom.ToString()
                        };
                    }
                    if (cmsVerifier.TspValue != DateTime.MaxValue)
                    {
                        signatureInfo.TspValue = cmsVerifier.TspValue.ToString();
                    }
                }
                catch (CMSVerificationException cmsEx)
                {
                    CMS_VERIRY_RV result = new CMS_VERIRY_RV
                    {
                        ValidationStatus = new StatusDescription
                        {
                            Status = (int)CMS_VERIRY_RV.Status.FALSED,
                            Description = cmsEx.Message
                        },
                        CheckingTime = DateTime.Now.ToString()
                    };

                    Send(JsonConvert.SerializeObject(result));
                    return;

                }
                catch (Exception ex)
                {
                    CMS_VERIRY_RV result = new CMS_VERIRY_RV
                    {
                        ValidationStatus = new StatusDescription
                        {
                            Status = (int)CMS_VERIRY_RV.Status.FALSED,
                            Description = $"{ex.Message}"
                        },
                        CheckingTime = DateTime.Now.ToString()
                    };
                    Send(JsonConvert.SerializeObject(result));
                    return;
                }

                CryptoConfig config = new CryptoConfig();
                DateTime checkingDatetime = cmsVerifier.TspValue == DateTime.MaxValue ? cmsVerifier.SigningTime : cmsVerifier.TspValue;
                try
                {
                    var signerParser = new X509CertificateParser();
                    int verifyCertRes = new CertChecker(signerParser.ReadCertificate(cmsVerifier.SignerCert.GetEncoded()), 
                        checkingDatetime, 
                        config.AllowedOnlineCheckingCert, 
                        config.AllowedOCSPCheckingCert)
                        {
                            OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                            OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                            CrlURLs = config.AdditionalCrls,
                        }.Verify();
                    switch (verifyCertRes)
                    {
                        case CertChecker.CERT_INVALID_TIME_VALIDITY:
                            throw new CMSVerificationException("Certificate has expired or is not yet valid");
                        case CertChecker.CERT_INVALID_CRL:
                            throw new CMSVerificationException("Certificate has expired or is not yet valid");
                        case CertChecker.CERT_INVALID_BUT_TRUST:
                            throw new CMSVerificationException("Ceritificate verify is failed but allow checking, withouth OCSP, certificate revocation status, support get CRL online from URL");
                        case CertChecker.ERR_GET_CRL_FAILED:
                            throw new Exception("Cannot get CRL from registed URLs");
                        case CertChecker.CERT_INVALID_CRL_NOT_CONTAIN_CERT:
                            throw new CMSVerificationException("Cannot find cert in CRL for validating status of certificate");
                        case CertChecker.CERT_INVALID_CRL_NOT_TRUST:
                            throw new CMSVerificationException("CRL is not trust");
                        case CertChecker.ERR_CONNECT_OCSP_FAILED:
                            throw new Exception("Cannot ask from OCSP");
                        case CertChecker.ERR_OCSP_INVALID_THUMBPRINT:
                            throw new CMSVerificationException("The OCSP response does not contain the certificate");
                        case CertChecker.CERT_INVALID_OCSP_NOT_TRUST:
                            throw new CMSVerificationException("OCSP response is not trust");
                        case CertChecker.CERT_VALID_OCSP_BUT_TRUST:
                            statusDetail.SignerCertStatus = new StatusDescription
                            {
                                Status = (int)CMS_VERIRY_RV.Status.OK,
                                Description = "Certificate is not revoked and verified",
                            };
                            break;
                        case CertChecker.CERT_VALID_NOT_CRL:
                            statusDetail.SignerCertStatus = new StatusDescription
                            {
                                Status = (int)CMS_VERIRY_RV.Status.OK,
                                Description = "Certificate is not in CRL List",
                            };
                            break;
                        default:
                            statusDetail.SignerCertStatus = new StatusDescription
                            {
                                Status = (int)CMS_VERIRY_RV.Status.OK,
                                Description = "Certificate is not revoked and verified"
                            };
                            break;
                    }
                }
                catch (CMSVerificationException ex)
                {
                    statusDetail.SignerCertStatus = new StatusDescription
                    {
                        Status = (int)CMS_VERIRY_RV.Status.FALSED,
                        Description = $"Certificate is invalid: {ex.Message}",
                    };
                }
                catch (Exception ex)
                {
                    statusDetail.SignerCertStatus = new StatusDescription
                    {
                        Status = (int)CMS_VERIRY_RV.Status.FALSED,
                        Description = $"Check certificate error: {ex.Message}",
                    };
                }


                if (cmsVerifier.TsaCert == null)
                {
                    statusDetail.TSACertStatus = new StatusDescription
                    {
                        Status = (int)CMS_VERIRY_RV.Status.OK,
                        Description = "Certificate TSA is doesn't exists",
                    };
                }
                else
                {
                    try
                    {
                        var signerParser = new X509CertificateParser();
                        int verifyCertRes = new CertChecker(signerParser.ReadCertificate(cmsVerifier.TsaCert.GetEncoded()), 
                            checkingDatetime, 
                            config.AllowedOnlineCheckingCert,
                            config.AllowedOCSPCheckingCert)
                            {
                                OnlineCheckingAllowed = config.AllowedOnlineCheckingCert,
                                OCSPCheckingAllowed = config.AllowedOCSPForCheckingSigningCert,
                                CrlURLs = config.AdditionalCrls,
                            }.Verify();
                        switch (verifyCertRes)
                        {
                            case CertChecker.CERT_INVALID_TIME_VALIDITY:
                                throw new CMSVerificationException("Certificate has expired or is not yet valid");
                            case CertChecker.CERT_INVALID_CRL:
                                throw new CMSVerificationException("Certificate has expired or is not yet valid");
                            case CertChecker.CERT_INVALID_BUT_TRUST:
                                throw new CMSVerificationException("Ceritificate verify is failed but allow checking, withouth OCSP, certificate revocation status, support get CRL online from URL");
                            case CertChecker.ERR_GET_CRL_FAILED:
                                throw new Exception("Cannot get CRL from registed URLs");
                            case CertChecker.CERT_INVALID_CRL_NOT_CONTAIN_CERT:
                                throw new CMSVerificationException("Cannot find cert in CRL for validating status of certificate");
                            case CertChecker.CERT_INVALID_CRL_NOT_TRUST:
                                throw new CMSVerificationException("CRL is not trust");
                            case CertChecker.ERR_CONNECT_OCSP_FAILED:
                                throw new Exception("Cannot ask from OCSP");
                            case CertChecker.ERR_OCSP_INVALID_THUMBPRINT:
                                throw new CMSVerificationException("The OCSP response does not contain the certificate");
                            case CertChecker.CERT_INVALID_OCSP_NOT_TRUST:
                                throw new CMSVerificationException("OCSP response is not trust");
                            case CertChecker.CERT_VALID_OCSP_BUT_TRUST:
                                statusDetail.TSACertStatus = new StatusDescription
                                {
                                    Status = (int)CMS_VERIRY_RV.Status.OK,
                                    Description = "Certificate is not revoked and verified",
                                };
                                break;
                            case CertChecker.CERT_VALID_NOT_CRL:
                                statusDetail.TSACertStatus = new StatusDescription
                                {
                                    Status = (int)CMS_VERIRY_RV.Status.OK,
                                    Description = "Certificate is not in CRL List",
                                };
                                break;
                            default:
                                statusDetail.TSACertStatus = new StatusDescription
                                {
                                    Status = (int)CMS_VERIRY_RV.Status.OK,
                                    Description = "Certificate is not revoked and verified"
                                };
                                break;
                        }
                    }
                    catch (CMSVerificationException ex)
                    {
                        statusDetail.TSACertStatus = new StatusDescription
                        {
                            Status = (int)CMS_VERIRY_RV.Status.FALSED,
                            Description = $"Certificate is invalid: {ex.Message}",
                        };
                    }
                    catch (Exception ex)
                    {
                        statusDetail.TSACertStatus = new StatusDescription
                        {
                            Status = (int)CMS_VERIRY_RV.Status.FALSED,
                            Description = $"Check certificate error: {ex.Message}",
                        };
                    }
                }

                bool signerCertOk = statusDetail.SignerCertStatus != null && statusDetail.SignerCertStatus.Status == (int)CMS_VERIRY_RV.Status.OK;
                CMS_VERIRY_RV resultMsg = new CMS_VERIRY_RV
                {
                    ValidationStatus = new StatusDescription
                    {
                        Status = signerCertOk ? (int)CMS_VERIRY_RV.Status.OK : (int)CMS_VERIRY_RV.Status.FALSED,
                        Description = signerCertOk ? "Verification is succeeded" : $"Verification is failed: {statusDetail.SignerCertStatus?.Description}"
                    },
                    CheckingTime = DateTime.Now.ToString(),
                    SigInfo = signatureInfo,
                    ValidationDetails = statusDetail
                };

                Send(JsonConvert.SerializeObject(resultMsg));
            }
            catch (Exception ex)
            {
                CMS_VERIRY_RV result = new CMS_VERIRY_RV
                {
                    ValidationStatus = new StatusDescription
                    {
                        Status = (int)CMS_VERIRY_RV.Status.FALSED,
                        Description = $"Verification is failed: {ex.Message}"
                    },
                    CheckingTime = DateTime.Now.ToString()
                };
                Send(JsonConvert.SerializeObject(result));
            }
        }

        private void VerifyDetach(Object obj)
        {
            try
            {
                var jsonData = JsonConvert.DeserializeObject<CMS_VERIFY_PRMS>((string)obj);
                var content = Convert.FromBase64String(jsonData.Base64Content);
                var signature = Convert.FromBase64String(jsonData.Signature);

            }
            catch (Exception ex)
            {
                CMS_VERIRY_RV result = new CMS_VERIRY_RV
                {
                    ValidationStatus = new StatusDescription
                    {
                        Status = (int)CMS_VERIRY_RV.Status.FALSED,
                        Description = $"Xác thực chữ ký thất bại: {ex.Message}"
                    },
                    CheckingTime = DateTime.Now.ToString()
                };
                Send(JsonConvert.SerializeObject(result));
            }
        }

        protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
        {
            Thread threadCog = new Thread(ParseMsg);
            threadCog.SetApartmentState(ApartmentState.STA);
            threadCog.Start(e.Data);
        }
    }
    
}
