/*
 * Decrypts data sent over a WebSocket connection and replies on the same connection with a JSON
 * EncryptResult. Each message is handed to a new thread, which captures the current foreground
 * window, parses the text as an EncryptParameter, runs CryptoService.DecryptData with that window
 * and sends back a result that echoes the caller's MetaData. Any exception, including unparseable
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
    public class Decrypt : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            // Decryption runs on its own thread so OnMessage returns at once; the raw message text
            // is the thread's start argument.
            Thread thread = new Thread(DecryptExecute);
            // Apartment state has to be set before Start; STA lets COM or window-based components
            // used during decryption run on this thread.
            thread.SetApartmentState(ApartmentState.STA);

            thread.Start(e.Data);
        }
        
        void DecryptExecute(object data)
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

                CryptoService cryptoService = new CryptoService(par.InputData);
                // Zero means success; any other value is passed to the client as Status along with
                // the service's ErrorMessage.
                int status = cryptoService.DecryptData(foregroundWindow);
                string message = cryptoService.ErrorMessage;
                EncryptResult result = new EncryptResult();
                if (status == 0)
                {
                    // On success the decrypted text is read back from the service's InputData.
                    result = new EncryptResult
                    {
                        Status = 0,
                        Message = "",
                        MetaData = par.MetaData,
                        Content = cryptoService.InputData,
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
