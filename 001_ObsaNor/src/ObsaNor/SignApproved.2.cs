/*
 * Handles a WebSocket request to sign one file. Each message gets its own STA thread, which reads
 * the JSON into a FileSignParameter and asks the user to pick a file if none is named. It then
 * shows a FormSignComment dialog over the current foreground window and sends the form's
 * SignResult back as JSON. Failures are answered with a FileSignResult error instead of being
 * dropped.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;
using Newtonsoft.Json;
using PdfSigning;
using ObsaNor.Licensing;
using ObsaNor.Services;
using ObsaNor.Crypto;


namespace ObsaNor
{
    public class SignApproved : WebSocketBehavior
    {

        private void doSign(object param)
        {
            try
            {
                ForegroundWindow form = ForegroundWindow.CurrentWindow;

                FileSignParameter fileSignParam = JsonConvert.DeserializeObject<FileSignParameter>((string)param);

                // isTmp stays true only when the caller supplies the file name. Choosing the file
                // through the picker sets it false, and the flag goes to FormSignComment.
                bool isTmp = true;
                if (String.IsNullOrEmpty(fileSignParam.FileName))
                {
                    isTmp = false;
                    // Create openfile
                    OpenFileDialog openFileDialog1 = new OpenFileDialog();
                    openFileDialog1.Multiselect = false;
                    openFileDialog1.Filter = Resources.fileFilter;
                    if (openFileDialog1.ShowDialog(form) == DialogResult.OK)
                    {
                        fileSignParam.FileName = openFileDialog1.FileName;
                    }
                    else
                    {
                        // Cancelling the picker is reported as CancelSelectFiles, and the request
                        // ends without opening the signing dialog.
                        FileSignResult error = new FileSignResult
                        {
                            Message = Resources.warningCancelSelectFile,
                            Status = (int)EnumStatus.CancelSelectFiles
                        };
                        Send(JsonConvert.SerializeObject(error));
                        return;
                    }
                }

                // Create dialog to sign
                FormSignComment invoker = new FormSignComment(fileSignParam.FileUploadHandler, fileSignParam.FileName,
                    fileSignParam.SessionId, fileSignParam.JWTToken, fileSignParam.MetaData, isTmp);
                DialogResult dialogResult = invoker.ShowDialog(form);
                invoker.Dispose();

                // This sends whatever SignResult the form holds once ShowDialog returns, however
                // the dialog was closed.
                Send(JsonConvert.SerializeObject(invoker.SignResult));

            }
            catch (Exception e)
            {
                // The log keeps the real cause inside ex_cannot_execute, but the client only gets
                // the fixed error_CreateDialogSign text.
                ServiceHelper.LogException(new Exception(Resources.ex_cannot_execute, e), true);
                FileSignResult error = new FileSignResult
                {
                    Message = Resources.error_CreateDialogSign,
                    Status = (int)EnumStatus.ErrorSign
                };
                Send(JsonConvert.SerializeObject(error));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            // Modal WinForms dialogs and OpenFileDialog need an STA thread, so a fresh one is
            // started and the WebSocket callback returns at once.
            Thread th = new Thread(new ParameterizedThreadStart(doSign));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }

    }
}
