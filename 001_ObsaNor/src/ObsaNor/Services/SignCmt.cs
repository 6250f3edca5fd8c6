/*
 * Handles a WebSocket request to sign a PDF. The message text goes to a new STA thread, which
 * parses it as a FileSignParameter, lets the user pick a PDF when no file name was given, and then
 * shows FormComment modally over the current foreground window. The form's SignResult is
 * serialized to JSON and sent back on the same connection. A cancelled file choice replies with
 * Status 0, and any exception replies with Status -5.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp.Server;
using ObsaNor.Crypto;
using Newtonsoft.Json;
using WebSocketSharp;
using PdfSigning;

namespace ObsaNor.Services
{
    public class SignCmt : WebSocketBehavior
    {
        /// <summary>
        /// Each message gets its own thread, so the WebSocket receive loop is not blocked while a
        /// modal dialog waits for the user.
        /// </summary>
        protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(SignFile);
            Thread thr = new Thread(pts);
            // Windows Forms dialogs such as OpenFileDialog need a single-threaded apartment, and
            // the apartment state must be set before Start.
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start(e.Data);
        }

        private void SignFile(object state)
        {
            try
            {
                // Captured first so that both the file dialog and the signing form open over the
                // window that was in front when the request arrived.
                ForegroundWindow window = ForegroundWindow.CurrentWindow;

                FileSignParameter fileSignParam = JsonConvert.DeserializeObject<FileSignParameter>(state.ToString());

                // Always true here, so FormComment is always told to show the certificate.
                bool showCert = true;

                // A null or empty file name means the client wants the user to choose the file on
                // this machine.
                if(String.IsNullOrEmpty(fileSignParam.FileName))
                {
                    //Chọn tập tin muốn ký
                    OpenFileDialog dialog = new OpenFileDialog();
                    dialog.Multiselect = false;
                    dialog.Filter = "PDF files (*.pdf)|*.pdf";

                    if (dialog.ShowDialog(window) == DialogResult.OK)
                    {
                        fileSignParam.FileName = dialog.FileName;
                    }
                    else
                    {
                        // Status 0 marks a cancelled file choice, which the client can tell apart
                        // from the -5 sent on exceptions.
                        FileSignResult ret = new FileSignResult() { Message = "Bạn chưa chọn file để ký", Status = 0 };
                        Send(JsonConvert.SerializeObject(ret));
                        return;
                    }
                }

                FormComment frm = new FormComment(fileSignParam.FileUploadHandler, fileSignParam.FileName, fileSignParam.SessionId, fileSignParam.JWTToken, fileSignParam.MetaData, showCert);

                //Hiển thị Form ký số và chờ đợi kết quả trả về
                frm.ShowDialog(window);
                frm.Dispose();
                Send(JsonConvert.SerializeObject(frm.SignResult));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception("Error on SignFile", ex), false);
                // The client still gets a reply after a failure, with a fixed message and Status
                // -5 but without the exception text.
                FileSignResult ret = new FileSignResult() { Message = "Lỗi truy xuất thông tin khi ký số", Status = -5 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
    }
}
