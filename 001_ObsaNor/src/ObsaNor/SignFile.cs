/*
 * Handles a WebSocket signing request by running Windows Forms dialogs on their own thread and
 * replying on the same session. OnMessage passes the raw message text to SignPDFProc, which parses
 * it as FileSignParameter and asks the user for a file when none was given. It then shows
 * SignatureForm2 modally and sends back its serialized Result. Each message gets exactly one JSON
 * reply: the form's result, status 14 when the file picker is cancelled, or status 19 when
 * anything throws.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebSocketSharp.Server;
using WebSocketSharp;
using Newtonsoft.Json;
using System.Windows.Forms;
using PdfSigning;
using ObsaNor.Crypto;
using ObsaNor.Services;

namespace ObsaNor
{
    public class SignFile : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            // A new thread per message lets the WebSocket handler return at once while the modal
            // dialogs wait for the user. The STA apartment is what OpenFileDialog and other
            // Windows Forms dialogs require.
            Thread t = new Thread(SignPDFProc);
            t.SetApartmentState(ApartmentState.STA);
            t.Start(e.Data);
        }

        private void SignPDFProc(object obj)
        {
            try
            {
                // Captured once and used as the owner of both the picker and the signing form.
                ForegroundWindow fw = ForegroundWindow.CurrentWindow;
                string p = (string)obj;
                var param = JsonConvert.DeserializeObject<FileSignParameter>(p);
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
                        FileSignResult cancelled = new FileSignResult
                        {
                            Message = Dictionary.Messages["01125"],
                            Status = 14
                        };
                        Send(JsonConvert.SerializeObject(cancelled));
                        return;
                    }
                }
                SignatureForm2 form = new SignatureForm2(param.FileName, param.FileUploadHandler, param.SessionId, formFields: param.MetaData);
                var result = form.ShowDialog(fw);
                Send(JsonConvert.SerializeObject(form.Result));
            }
            catch (Exception ex)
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
