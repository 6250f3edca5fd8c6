/*
 * Handles a WebSocket request to sign one income file. Each message is passed to a new STA thread,
 * which parses the JSON parameters and asks the user for a file when none is named. It then shows
 * the signing form modally over the current foreground window and sends the form's result back as
 * JSON. Every outcome, including a cancel or a failure, is answered on the same socket.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using PdfSigning;
using ObsaNor.Crypto;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class SignIncome : WebSocketBehavior
    {
        public SignIncome() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                FileSignParameter fileSignParameter = JsonConvert.DeserializeObject<FileSignParameter>((string)_FileServerInfoJson);
                // An empty or missing file name falls back to an open-file dialog. If the JSON
                // itself is null, this line throws and the request ends with the Status 3 reply.
                if (string.IsNullOrEmpty(fileSignParameter.FileName))
                {
                    System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                    dialog.Multiselect = false;
                    dialog.Filter = Alert.Chua_Chon_File_Ky;
                    if (dialog.ShowDialog(thisForm) == System.Windows.Forms.DialogResult.OK)
                        fileSignParameter.FileName = dialog.FileName;
                    else
                    {
                        // Cancelling the dialog replies with Status 0 and returns without showing
                        // the signing form.
                        var retVal = new FileSignResult
                        {
                            Message = Alert.Huy_Chon_File_Ky,
                            Status = 0
                        };
                        Send(JsonConvert.SerializeObject(retVal));
                        return;
                    }
                }
                SignFileForm thread = new SignFileForm(fileSignParameter.FileName, fileSignParameter.FileUploadHandler, fileSignParameter.SessionId, fileSignParameter.JWTToken, fileSignParameter.MetaData);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignResult));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                // Any failure, including malformed JSON or an error inside the form, is logged and
                // answered with Status 3 and the exception message.
                var retVal = new FileSignResult
                {
                    Message = string.Format(Alert.Xac_Nhan_Ky_That_Bai_Voi_LoiF, ex.Message),
                    Status = 3
                };
                Send(JsonConvert.SerializeObject(retVal));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadMain));
            // WinForms dialogs need a single-threaded apartment, so the work runs on a separate
            // STA thread. OnMessage returns at once, and ThreadMain sends the reply later.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
}
