/*
 * Handles each WebSocket text message as a JSON signing request: OnMessage starts a new STA
 * thread, and that thread deserializes the payload into a JsonParameter, shows a
 * SignCertificateForm modally over the current foreground window, then sends the form's Result
 * back as JSON on the same socket. Any exception is logged and answered with a JsonResult whose
 * Status is 0 and whose Message carries the exception text.
 */
using Newtonsoft.Json;
using PdfSigning;
using System;
using System.Threading;
using System.Windows.Forms;
using ObsaNor.Crypto;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor.Services
{
    public class SignJson : WebSocketBehavior
    {
        public SignJson()
        {
        }

        private void signMessage(object jsonData)
        {
            try
            {
                IWin32Window prntWindow = ForegroundWindow.CurrentWindow;
                JsonParameter fj = JsonConvert.DeserializeObject<JsonParameter>((string)jsonData);
                SignCertificateForm signForm = new SignCertificateForm(fj);
                DialogResult result = signForm.ShowDialog(prntWindow);
                signForm.Dispose();
                this.Send(JsonConvert.SerializeObject(signForm.Result));
            }
            catch (Exception exc)
            {
                SupportHelpers.LogException(new Exception("signMessage", exc), true);
                JsonResult jsonResult = new JsonResult
                {
                    Message = string.Format("Có lỗi trong quá trình ký số. Chi tiết {0}", exc.Message),
                    Status = 0
                };
                this.Send(JsonConvert.SerializeObject(jsonResult));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // A dedicated thread per message keeps the WebSocket receive callback from blocking
            // while the modal dialog waits for the user.
            Thread StartSign = new Thread(signMessage);
            // Windows Forms dialogs need a single-threaded apartment, so this must be set before
            // Start.
            StartSign.SetApartmentState(ApartmentState.STA);
            StartSign.Start(e.Data);
        }
    }
}
