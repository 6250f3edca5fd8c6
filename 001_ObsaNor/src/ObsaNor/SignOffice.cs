/*
 * Runs an Office signing dialog for each WebSocket message on a dedicated STA thread and replies
 * with JSON. The payload is parsed as OfficeSignParameter, and its SessionId, FileName and
 * Extensions go straight to FormSignOfficeCVD. There is no fallback file picker, so FileName is
 * passed on exactly as received.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebSocketSharp.Server;
using WebSocketSharp;
using ObsaNor.Services;
using Newtonsoft.Json;
using System.Windows.Forms;
using ObsaNor.Forms;
using ObsaNor.Crypto;

namespace ObsaNor
{
    // Payload
    //{
    //    FileName: <path_to_file>
    //    SessionId: "<your_session_id>"
    //}
    public class SignOffice : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread t = new Thread(SignPDFProc);
            t.SetApartmentState(ApartmentState.STA);
            t.Start(e.Data);
        }

        void SignPDFProc(object obj)
        {
            try
            {
                var param = JsonConvert.DeserializeObject<Crypto.OfficeSignParameter>((string)obj);
                FormSignOfficeCVD form = new FormSignOfficeCVD(param.SessionId, param.FileName, param.Extensions);
                var result = form.ShowDialog(ForegroundWindow.CurrentWindow);
                // The reply is the form's Result however the dialog was closed. A throw anywhere
                // above, including a malformed payload, gives a status 19 reply instead.
                Send(JsonConvert.SerializeObject(form.Result));
            }
            catch(Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);
                FileSignResult fsr = new FileSignResult
                {
                    Message = string.Format(Dictionary.Messages["01125"], ex.Message),
                    Status = 19
                };
                Send(JsonConvert.SerializeObject(fsr));
            }
        }
    }
}
