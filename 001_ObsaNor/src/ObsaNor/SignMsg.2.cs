/*
 * Signs a hash supplied by the client. The JSON becomes an RSAParameter, and its HashValue must be
 * valid Base64 before a FormRSASign dialog is shown over the current foreground window. The form's
 * SignResult is sent back as JSON. Any failure is logged under error_RSASignFailed and answered
 * with an RSAResult error.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;
using Newtonsoft.Json;
using PdfSigning;
using ObsaNor.Crypto;
using ObsaNor.Crypto.cert;
using ObsaNor.Services;
using ObsaNor.Licensing;


namespace ObsaNor
{
    public class SignMsg : WebSocketBehavior
    {

        private void doSign(object param)
        {

            try
            {
                ForegroundWindow form = ForegroundWindow.CurrentWindow;

                RSAParameter rsaParam = null;
                // A JSON parse failure is rethrown with error_RSASignInvalidParameterJSON, so the
                // log records which stage failed.
                try
                {
                    rsaParam = JsonConvert.DeserializeObject<RSAParameter>((string)param);
                }
                catch (Exception e)
                {
                    throw new Exception(Resources.error_RSASignInvalidParameterJSON, e);
                }

                try
                {
                     // The decoded bytes are thrown away; decoding only proves the hash is Base64,
                     // so malformed input fails before the dialog opens.
                     Convert.FromBase64String(rsaParam.HashValue);
                }
                catch (Exception e)
                {
                    throw new Exception(Resources.error_RSASignHashValueInvalidBase64, e);
                }

                FormRSASign invoker = new FormRSASign(rsaParam);
                DialogResult dialogResult = invoker.ShowDialog(form);
                invoker.Dispose();
                
                Send(JsonConvert.SerializeObject(invoker.SignResult));
                
            }
            catch (Exception e)
            {
                ServiceHelper.LogException(new Exception(Resources.error_RSASignFailed, e), true);
                // Whatever the cause, the client gets the fixed error_CreateDialogSign message
                // with status ErrorSign, and the detail stays in the log.
                RSAResult error = new RSAResult
                {
                    Message = Resources.error_CreateDialogSign,
                    Status = (int)EnumStatus.ErrorSign
                };
                Send(JsonConvert.SerializeObject(error));
            }

        }
        
        protected override void OnMessage(MessageEventArgs e)
        {
            // A separate STA thread per message runs the modal signing form.
            Thread th = new Thread(new ParameterizedThreadStart(doSign));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }

    }
}
