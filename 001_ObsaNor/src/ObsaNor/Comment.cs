/*
 * Serves one WebSocket endpoint for commented signing. Each incoming text message is handled on a
 * new STA thread, which deserializes a FileSignParameter and asks the user to pick a file when
 * none was given. It then shows FormComment, owned by the current foreground window. When the
 * modal form closes, its SignResult is serialized to JSON and sent back over the same connection.
 * If the user cancels the file choice or an exception occurs, the reply is a FileSignResult with
 * Canceled or Exception status, so each of these paths ends in one Send.
 */
using Newtonsoft.Json;
using PdfSigning;
using System;
using System.Windows.Forms;
using ObsaNor.Crypto;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class Comment : WebSocketBehavior
    {
        public Comment()
        {

        }

        /// <summary>
        /// Takes object because ParameterizedThreadStart requires it. The value is cast to string,
        /// so anything else fails the cast and is answered through the catch block.
        /// </summary>
        private void ShowWindow(object message)
        {
            try
            {
                // Lay cua so hien tai
                Crypto.ForegroundWindow window = Crypto.ForegroundWindow.CurrentWindow;

                // Deserialize parameter
                FileSignParameter Parameter = JsonConvert.DeserializeObject<FileSignParameter>((string)message);

                // Kiem tra file
                bool FileExists = true;
                if (string.IsNullOrEmpty(Parameter.FileName))
                {
                    // False tells FormComment that the path came from the local picker rather than
                    // from the caller.
                    FileExists = false;
                    // Hien thi hop thoai chon file
                    OpenFileDialog dlg = new OpenFileDialog();
                    dlg.Multiselect = false;
                    dlg.Filter = "All Files (*.*)|*.*";
                    if (dlg.ShowDialog(window) == DialogResult.OK)
                    {
                        Parameter.FileName = dlg.FileName;
                    }
                    else
                    {
                        FileSignResult result = new FileSignResult();
                        result.Message = "You have not selected a file to sign. Signing canceled";
                        result.Status = (int)FileSignResult.Statuses.Canceled;
                        Send(JsonConvert.SerializeObject(result));
                        return;
                    }
                }

                // Hien thi hop thoai ky file
                FormComment form = new FormComment(Parameter.FileUploadHandler, Parameter.FileName, Parameter.SessionId,
                    Parameter.JWTToken,
                    Parameter.MetaData, FileExists);
                DialogResult rs = form.ShowDialog(window);
                form.Dispose();

                // Gui ket qua
                Send(JsonConvert.SerializeObject(form.SignResult));
            }
            catch (Exception exc)
            {
                ServiceHelper.LogException(new Exception("Exception in OnMessage", exc), true);
                FileSignResult result = new FileSignResult();
                result.Message = "An error occurred! Please contact the support department";
                result.Status = (int)FileSignResult.Statuses.Exception;
                Send(JsonConvert.SerializeObject(result));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ShowWindow));
            // WinForms dialogs such as OpenFileDialog need an STA thread. Each message gets its
            // own thread, so OnMessage returns at once and several dialogs can be open together.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
}
