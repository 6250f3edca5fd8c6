/*
 * Opens an Office signature verification form for a WebSocket request on a per-message STA thread
 * and reports back once the form closes. The payload's SessionId and Url go to
 * FormVerifyPolicyOffice together with an empty third argument. No file picker is offered, so Url
 * is used exactly as sent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebSocketSharp.Server;
using WebSocketSharp;
using Newtonsoft.Json;
using ObsaNor;
using ObsaNor.Forms;
using System.Windows.Forms;
using ObsaNor.Services;
using ObsaNor.Crypto;

namespace ObsaNor
{
    // Payload
    //{
    //    "Url": "<URL>",
    //    "SessionId": "<your_session_id>"
    //}
    public class VerifyOffice : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread t = new Thread(VerifyPolicyProc);
            t.SetApartmentState(ApartmentState.STA);
            t.Start(e.Data);
        }

        private void VerifyPolicyProc(object obj)
        {
            try
            {
                var param = JsonConvert.DeserializeObject<OfficeVerifyParameter>((string)obj);
                FormVerifyPolicyOffice form = new FormVerifyPolicyOffice(param.SessionId, param.Url, "");
                form.ShowDialog(ForegroundWindow.CurrentWindow);
                // The reply is status 0 with an empty message however the form was closed, so the
                // verification outcome itself is never sent. Only an exception changes it, to
                // status 19.
                FileSignResult fsr = new FileSignResult
                {
                    Message = "",
                    Status = 0
                };
                Send(JsonConvert.SerializeObject(fsr));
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
