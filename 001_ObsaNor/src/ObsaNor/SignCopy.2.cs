/*
 * Handles a WebSocket request to sign a copy of a PDF. The JSON payload becomes a
 * SignCopyParameter, and if it names no file the user picks one. A SignPdfForm dialog then does
 * the signing, and its SignResult is sent back as JSON. This is the same single-file flow as the
 * other sign behaviours, except that the request's Form value is passed on to the dialog.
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
    public class SignCopy : WebSocketBehavior
    {
        private void doSign(object param)
        {
            try
            {
                ForegroundWindow form = ForegroundWindow.CurrentWindow;

                SignCopyParameter signCopyParam = JsonConvert.DeserializeObject<SignCopyParameter>((string)param);

                // isTmp is true when the request names the file. It becomes false when the file
                // comes from the picker, and SignPdfForm receives it as its last argument.
                bool isTmp = true;
                if (String.IsNullOrEmpty(signCopyParam.FileName))
                {
                    isTmp = false;

                    // Create openfile
                    OpenFileDialog openFileDialog1 = new OpenFileDialog();
                    openFileDialog1.Multiselect = false;
                    openFileDialog1.Filter = Resources.fileFilter;
                    if (openFileDialog1.ShowDialog(form) == DialogResult.OK)
                    {
                        signCopyParam.FileName = openFileDialog1.FileName;
                    }
                    else
                    {
                        // Closing the picker without a file sends CancelSelectFiles and returns
                        // before any signing dialog is built.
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
                SignPdfForm invoker = new SignPdfForm(signCopyParam.FileName, signCopyParam.FileUploadHandler,
                                                                signCopyParam.Form, signCopyParam.SessionId,
                                                                signCopyParam.JWTToken, signCopyParam.MetaData, isTmp);
                DialogResult dialogResult = invoker.ShowDialog(form);
                invoker.Dispose();

                // This is whatever SignResult SignPdfForm set before closing, sent without
                // checking dialogResult.
                Send(JsonConvert.SerializeObject(invoker.SignResult));
                
            }
            catch (Exception e)
            {
                ServiceHelper.LogException(e, true);
                // The client sees the exception message inside error_message_standard with status
                // ErrorSign. If deserialization yields null, the FileName access above throws and
                // ends up here.
                FileSignResult error = new FileSignResult
                {
                    Message = String.Format(Resources.error_message_standard, e.Message),
                    Status = (int)EnumStatus.ErrorSign
                };
                Send(JsonConvert.SerializeObject(error));
            }
        }
        
        protected override void OnMessage(MessageEventArgs e)
        {
            // A dedicated STA thread per message lets the file and signing dialogs run without
            // blocking the WebSocket callback.
            Thread th = new Thread(new ParameterizedThreadStart(doSign));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }

    }
}
