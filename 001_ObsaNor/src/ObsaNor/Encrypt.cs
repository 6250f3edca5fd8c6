/*
 * Encrypts data for a set of recipients on request over a WebSocket connection and replies with a
 * JSON EncryptResult. Each message is handed to a new thread, which parses the text as an
 * EncryptParameter, builds a CryptoService from the input data and recipients, runs EncryptData
 * and sends back the result, echoing the caller's MetaData. Any exception, including unparseable
 * input, is logged with the version tag and answered with a generic error reply.
 */
using System;
using System.Threading;
using Newtonsoft.Json;
using ObsaNor.Crypto;
using ObsaNor.Models;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class Encrypt : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            // Encryption runs on its own thread so OnMessage returns at once; the raw message text
            // is the thread's start argument.
            Thread thread = new Thread(EncryptExecute);
            // Apartment state has to be set before Start; STA lets COM or window-based components
            // run on this thread.
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start(e.Data);
        }
        
        void EncryptExecute(object data)
        {
            try
            {
                var foregroundWindow = ForegroundWindow.CurrentWindow;
                EncryptParameter par = null;
                try
                {
                    par = JsonConvert.DeserializeObject<EncryptParameter>((string) data);
                }
                catch (Exception paramex)
                {
                    // Wraps the parse failure so the outer handler logs this input-validation
                    // message with the JSON error as the inner exception.
                    throw new Exception("Giá trị đầu vào không hợp lệ.", paramex);
                }

                CryptoService cryptoService = new CryptoService(par.InputData, par.Recipients);
                // Zero means success; any other value is passed to the client as Status along with
                // the service's ErrorMessage.
                int status = cryptoService.EncryptData();
                string message = cryptoService.ErrorMessage;
                EncryptResult result = new EncryptResult();
                if (status == 0)
                {
                    // On success the encrypted output comes from the service's Result property.
                    result = new EncryptResult
                    {
                        Status = 0,
                        Message = "",
                        MetaData = par.MetaData,
                        Content = cryptoService.Result,
                    };
                }
                else
                {
                    result = new EncryptResult
                    {
                        Status = status,
                        Message = message,
                        MetaData = par.MetaData,
                        Content = "",
                    };
                }

                Send(JsonConvert.SerializeObject(result));
            }
            catch(Exception ex)
            {    
                PdfSigning.ServiceHelper.LogException(new Exception("[" + Version.version + "]ERROR :",ex), true);
                // This reply leaves MetaData and Content unset, so the client gets their default
                // values.
                EncryptResult result = new EncryptResult
                {
                    Message = "Có lỗi xảy ra, vui lòng thử lại!",
                    Status = (int) OS.error_unknown
                };
                Send(JsonConvert.SerializeObject(result));
            }
        }
    }
}
