/*
 * Verifies a PDF's signatures through a Windows Forms dialog started by a WebSocket message. Each
 * message runs on a new STA thread, and the payload becomes a FileVerifyParameter. An empty
 * FileName is filled by an OpenFileDialog before FormVerifyPolicyPDF is shown modally with the
 * file and session id. Replies are FileVerifyResult objects: status 0 with the verified path, 14
 * when the pick is cancelled, and 19 on any exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebSocketSharp.Server;
using WebSocketSharp;
using System.Windows.Forms;
using ObsaNor.Forms;
using ObsaNor.Services;
using Newtonsoft.Json;
using ObsaNor.Crypto;

namespace ObsaNor
{
    // Payload
    //{
    //    "FileName": "<path_to_your_file>"
    //    "SessionId": "<your_session_id>"
    //}
    public class VerifyPDF : WebSocketBehavior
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
                ForegroundWindow fw = ForegroundWindow.CurrentWindow;
                var param = JsonConvert.DeserializeObject<FileVerifyParameter>((string)obj);
                if (string.IsNullOrEmpty(param.FileName))
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Multiselect = false;
                    ofd.Filter = Dictionary.FilterFilesSignMessage;

                    if (ofd.ShowDialog(fw) == DialogResult.OK)
                    {
                        param.FileName = ofd.FileName;
                    }
                    else
                    {
                        // The cancel reply carries an empty FileName and the message text without
                        // any formatting.
                        FileVerifyResult fvr = new FileVerifyResult
                        {
                            Message = Dictionary.Messages["01125"],
                            Status = 14,
                            FileName = ""
                        };
                        Send(JsonConvert.SerializeObject(fvr));
                        return;
                    }
                }

                FormVerifyPolicyPDF form = new FormVerifyPolicyPDF(param.FileName, param.SessionId);
                DialogResult result = form.ShowDialog(fw);
                // Status 0 only means the dialog was shown and then closed, since its DialogResult
                // is ignored. FileName echoes the path actually used, which is the picked file
                // when the payload named none.
                FileVerifyResult rs = new FileVerifyResult
                {
                    Message = "",
                    Status = 0,
                    FileName = param.FileName
                };
                Send(JsonConvert.SerializeObject(rs));
            }
            catch(Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);
                // An exception reply, like the cancel reply, leaves FileName empty even if a file
                // had already been chosen.
                FileVerifyResult fvr = new FileVerifyResult
                {
                    Message = string.Format(Dictionary.Messages["01125"], ex.Message),
                    Status = 19,
                    FileName = ""
                };
                Send(JsonConvert.SerializeObject(fvr));
            }
        }
    }
}
