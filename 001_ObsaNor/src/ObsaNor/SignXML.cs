/*
 * Signs an XML message through an interactive form on a per-message STA thread and answers with a
 * CMS_RV JSON object. The raw message text goes to FormSignMsg without any parsing here, so the
 * form alone interprets the payload.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebSocketSharp.Server;
using WebSocketSharp;
using Newtonsoft.Json;
using System.Windows.Forms;
using ObsaNor.Crypto;
using ObsaNor.Crypto.xml;

namespace ObsaNor
{
    public class SignXML : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread t = new Thread(SignXMLProc);
            t.SetApartmentState(ApartmentState.STA);
            t.Start(e.Data);
        }

        private void SignXMLProc(object obj)
        {
            try
            {
                FormSignMsg form = new FormSignMsg((string)obj);
                // Only DialogResult.OK counts as success, returning form.Signature with status 0
                // and an empty Error. Any other way of closing gives an empty Signature, status 14
                // and the unformatted message.
                if (form.ShowDialog(ForegroundWindow.CurrentWindow) == DialogResult.OK)
                {
                    CMS_RV rv = new CMS_RV
                    {
                        Signature = form.Signature,
                        Error = "",
                        Status = 0
                    };
                    Send(JsonConvert.SerializeObject(rv));
                }
                else
                {
                    CMS_RV rv = new CMS_RV
                    {
                        Signature = "",
                        Error = Dictionary.Messages["01125"],
                        Status = 14
                    };
                    Send(JsonConvert.SerializeObject(rv));
                }
            }
            catch (Exception ex)
            {
                // An exception gives status 19, an empty Signature and the exception text
                // formatted into the same message.
                PdfSigning.ServiceHelper.LogException(ex, false);
                CMS_RV rv = new CMS_RV
                {
                    Signature = "",
                    Error = string.Format(Dictionary.Messages["01125"], ex.Message),
                    Status = 19
                };
                Send(JsonConvert.SerializeObject(rv));
            }
        }
    }
}
