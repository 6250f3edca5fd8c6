/*
 * Receives a multi-file signing request as JSON and handles it on a new STA thread. The request
 * must produce a FilesSignParameter with a Files list and a non-empty FileUploadHandler. When it
 * does, a FormSignLyLich dialog is shown over the current foreground window, and its SignParameter
 * is serialized back to the client. Every error is turned into an ErrorSign FileSignResult reply.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;
using Newtonsoft.Json;
using PdfSigning;
using ObsaNor.Services;
using ObsaNor.Crypto;
using ObsaNor.Licensing;

namespace ObsaNor
{
    public class SignFiles : WebSocketBehavior
    {

        private void doSign(object param)
        {
            try
            {
                ForegroundWindow form = ForegroundWindow.CurrentWindow;

                FilesSignParameter filesSignParam = JsonConvert.DeserializeObject<FilesSignParameter>((string)param);

                // Null here means the payload did not deserialize to an object. The Files and
                // handler checks that follow reject incomplete requests before the form opens.
                if (filesSignParam == null)
                {
                    throw new Exception(Resources.error_filesSignJSONInvalid);
                }
                if (filesSignParam.Files == null)
                {
                    throw new Exception(Resources.error_fileSignJSONListInvalid);
                }

                if (String.IsNullOrEmpty(filesSignParam.FileUploadHandler))
                {
                    throw new Exception(Resources.error_fileSignJSONHandlerURLInvalid);
                }

                // mở form ký
                FormSignLyLich invoker = new FormSignLyLich(filesSignParam);
                DialogResult dialogResult = invoker.ShowDialog(form);
                invoker.Dispose();

                Send(JsonConvert.SerializeObject(invoker.SignParameter));

            }
            catch (Exception e)
            {
                ServiceHelper.LogException(e, true);
                // The exception message is embedded through error_message_standard, so a
                // validation failure reaches the client with its reason.
                FileSignResult error = new FileSignResult
                {
                    Message = String.Format(Resources.error_message_standard, e.Message),
                    Status = (int)EnumStatus.ErrorSign
                };
                Send(JsonConvert.SerializeObject(error));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            // The dialog needs an STA thread, so each incoming message starts its own instead of
            // using the WebSocket thread.
            Thread th = new Thread(new ParameterizedThreadStart(doSign));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    
    }
}
