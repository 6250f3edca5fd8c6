/*
 * Serves the RSA signing WebSocket endpoint. Each message runs on its own STA thread, is
 * deserialized into an RSAParameter and is passed whole to the modal FormRSASign dialog. The
 * dialog's SignResult is then sent back as JSON. Any exception is logged and answered with an
 * RSAResult in Exception status.
 */
using Newtonsoft.Json;
using PdfSigning;
using System;
using System.Windows.Forms;
using ObsaNor.Crypto.cert;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class RSA : WebSocketBehavior
    {
        public RSA()
        {

        }

        private void ShowWindow(object message)
        {
            try
            {
                // Lay cua so hien tai
                Crypto.ForegroundWindow window = Crypto.ForegroundWindow.CurrentWindow;

                // Deserialize parameter
                RSAParameter Parameter = JsonConvert.DeserializeObject<RSAParameter>((string)message);

                // Hien thi hop thoai
                FormRSASign form = new FormRSASign(Parameter);
                // This endpoint has no file picker. The dialog's return value is not checked, and
                // SignResult alone is the reply.
                form.ShowDialog(window);
                form.Dispose();

                // Gui ket qua
                Send(JsonConvert.SerializeObject(form.SignResult));
            }
            catch (Exception exc)
            {
                ServiceHelper.LogException(new Exception("Exception in OnMessage", exc), true);
                RSAResult result = new RSAResult();
                result.Message = "An error occurred! Please contact the support department";
                result.Status = (int)RSAResult.Statuses.Exception;
                Send(JsonConvert.SerializeObject(result));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ShowWindow));
            // An STA thread lets the dialog run while the WebSocket handler returns immediately.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
}
