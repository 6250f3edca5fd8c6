/*
 * Signs a hash supplied over a WebSocket. The JSON RSAParameter is parsed, and its HashValue is
 * checked to be valid Base64. The FormSignMsg dialog is then shown on a separate STA thread, and
 * its SignResult is sent back as JSON.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using PdfSigning;
using ObsaNor.Crypto;
using ObsaNor.Crypto.cert;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class SignMsg : WebSocketBehavior
    {
        public SignMsg() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                RSAParameter rSAParameter = null;
                try
                {
                    rSAParameter = JsonConvert.DeserializeObject<RSAParameter>((string)_FileServerInfoJson);
                }
                catch(Exception ex)
                {
                    // Wrapping the error keeps the parsing failure as the inner exception for the
                    // log.
                    throw new Exception(Alert.Loi_Tham_So, ex);
                }
                try
                {
                    // The decoded bytes are discarded, since the call only proves that HashValue
                    // is Base64. If the JSON was a literal null, rSAParameter is still null here,
                    // so that case is also reported with this step's message.
                    var data = Convert.FromBase64String(rSAParameter.HashValue);
                }
                catch(Exception ex)
                {
                    throw new Exception(Alert.Du_Lieu_Khong_Dung_Chuan5831, ex);
                }

                FormSignMsg thread = new FormSignMsg(rSAParameter);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignResult));
            }
            catch (Exception ex)
            {
                // Every failure is answered with an RSAResult of Status 3 and a fixed message,
                // while the details go only to the log.
                SupportHelpers.LogException(new Exception(Alert.Ky_That_Bai, ex), false);
                var retVal = new RSAResult
                {
                    Message = Alert.Ky_That_Bai,
                    Status = 3
                };
                Send(JsonConvert.SerializeObject(retVal));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadMain));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
}
