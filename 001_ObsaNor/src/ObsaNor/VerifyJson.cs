/*
 * Verifies a signed JSON token sent as a WebSocket text message. The raw string is decoded by
 * JwtSignature, and its signing certificate is wrapped in CertInfo and must pass X509.Verify. On
 * success the reply holds the JSON content, the headers and a summary of the certificate. Any
 * exception becomes a reply with status 401 (Unauthorized) and the formatted message.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using WebSocketSharp;
using WebSocketSharp.Server;
using System.Threading;
using PdfSigning;
using ObsaNor.Crypto.json;
using VELTARACrypto;
using ObsaNor.Licensing;
using ObsaNor.Services;


namespace ObsaNor
{
    public class VerifyJson : WebSocketBehavior
    {

        /// <summary>
        /// Despite its name, this method only verifies; it runs on the STA thread started by
        /// OnMessage and sends exactly one reply.
        /// </summary>
        private void doSign(object param)
        {
            try
            {
                String jwtString = (String)param;
                // A null or empty payload is rejected using the error_file_not_exsits resource.
                if(string.IsNullOrEmpty(jwtString))
                {
                    throw new Exception(Resources.error_file_not_exsits);
                }

                JwtSignature jwtSigature = new JwtSignature();
                jwtSigature.Decode(jwtString);


                CertInfo certInfo = new CertInfo(jwtSigature.Certificate);
                // A false result from X509.Verify throws, so no certificate details are sent for a
                // certificate that fails it.
                if (!certInfo.X509.Verify())
                {
                    throw new Exception("The signing certificate is not trusted, not valid or revoked.");
                }

                // Validity dates use the fixed yyyy-MM-dd HH:mm:ss pattern, and the whole
                // certificate is included as Base64 of its raw bytes.
                JsonCertInfo jsonCertInfo = new JsonCertInfo()
                {
                    Subject = certInfo.X509.Subject,
                    Email = certInfo.Email,
                    Issuer = certInfo.IssuerName,
                    SerialNumber = certInfo.X509.SerialNumber,
                    ValidFrom = certInfo.X509.NotBefore.ToString("yyyy-MM-dd HH:mm:ss"),
                    ValidTo = certInfo.X509.NotAfter.ToString("yyyy-MM-dd HH:mm:ss"),
                    Base64Data = Convert.ToBase64String(certInfo.X509.RawData),
                    Thumbprint = certInfo.Thumbprint
                };

                // Status 0 marks success. Headers is serialized on its own, so it reaches the
                // client as a JSON string nested inside the reply.
                JsonVerifyResulf result = new JsonVerifyResulf() {
                    Status = 0,
                    Message = Resources.verify_signature_OK,
                    JsonContent = jwtSigature.JsonContent,
                    SigningCertInfo = jsonCertInfo,
                    Headers = JsonConvert.SerializeObject(jwtSigature.Headers)
                };

                this.Send(JsonConvert.SerializeObject(result));
            }
            catch (Exception e)
            {
                ServiceHelper.LogException(e, true);
                // Failures use the numeric value of HttpStatusCode.Unauthorized, which is 401, as
                // Status.
                JsonVerifyResulf result = new JsonVerifyResulf()
                {
                    Message = String.Format(Resources.error_message_standard, e.Message),
                    Status = (int)HttpStatusCode.Unauthorized
                };
                Send(JsonConvert.SerializeObject(result));
            }
                
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // Each message is verified on its own new STA thread.
            Thread th = new Thread(new ParameterizedThreadStart(doSign));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }
}
