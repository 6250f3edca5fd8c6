/*
 * Handles a PDF signing request that arrives over a WebSocket. The JSON message becomes a
 * FileSignParameter. If no file name was sent, a PDF picker is shown first. FormComment is then
 * opened modally over the current foreground window. The form's SignResult, or an error result if
 * anything throws, is serialized and sent back as the only reply to that message.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp;
using WebSocketSharp.Server;
using ObsaNor.Crypto;
using PdfSigning;

namespace ObsaNor.Services
{
    public class SignCmt : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                // Read before any dialog opens, so the picker and the form both use it as their
                // owner window.
                ForegroundWindow ffWindow = ForegroundWindow.CurrentWindow;

                FileSignParameter arguments = JsonConvert.DeserializeObject<FileSignParameter>((string)prms);

                //Neu Filename ko ton tai thi hien thi dialogue thuc hien chon file
                bool bShowInput = true;
                // An empty name means the user picks the file here; bShowInput then becomes false,
                // and FormComment receives that flag.
                if (string.IsNullOrEmpty(arguments.FileName))
                {
                    bShowInput = false;

                    using (OpenFileDialog openFileDialog = new OpenFileDialog() { Multiselect = false, Filter = "PDF file|*.pdf" })
                    {
                        if (openFileDialog.ShowDialog(ffWindow) != DialogResult.OK)
                        {
                            // Cancelling the picker ends the request with status 14, and
                            // FormComment is never created.
                            FileSignResult retResult1 = new FileSignResult() { Message = "Bạn phải chọn file pdf!", Status = 14 };
                            Send(JsonConvert.SerializeObject(retResult1));
                            return;
                        }

                        arguments.FileName = openFileDialog.FileName;
                    }
                }
                FormComment frmSig = new FormComment(arguments.FileUploadHandler, arguments.FileName, arguments.SessionId, arguments.JWTToken, arguments.MetaData, bShowInput);
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);
                //Dispose resources
                frmSig.Dispose();
                Send(JsonConvert.SerializeObject(frmSig.SignResult));
                return;
            }
            catch (Exception exp)
            {
                // Any failure, including a null or malformed JSON payload, is logged and answered
                // with status 19 and a fixed message.
                ServiceHelper.LogException(new Exception("Lỗi ký cmt", exp), true);
                FileSignResult ret = new FileSignResult() { Message = "Có lỗi xảy ra khi ký số tài liệu cmt", Status = 19 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            // Each message gets its own STA thread, the apartment Windows Forms dialogs need.
            // OnMessage therefore returns at once, and two messages can show two dialogs at the
            // same time.
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }
}
