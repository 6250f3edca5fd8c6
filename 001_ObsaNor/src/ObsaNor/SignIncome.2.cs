/*
 * Handles a single-file signing request over WebSocket. It deserializes the JSON into a
 * FileSignParameter and opens a file picker when no file is named. It then shows a SignatureForm2
 * dialog owned by the current foreground window and sends the form's Result back as JSON. Unlike
 * the other single-file behaviours, it keeps no flag for whether the file came from the request or
 * the picker.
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
    // ký thu nhập cá nhân
    public class SignIncome : WebSocketBehavior
    {
        /// <summary>
        /// Runs on the STA thread started by OnMessage. Every path ends by sending one JSON reply,
        /// either Result, a cancel notice or an error.
        /// </summary>
        private void doSign(object param)
        {
            try
            {
                ForegroundWindow form = ForegroundWindow.CurrentWindow;

                FileSignParameter fileSignParam = JsonConvert.DeserializeObject<FileSignParameter>((string)param);

                if (String.IsNullOrEmpty(fileSignParam.FileName))
                {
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
                        // A cancelled picker yields status CancelSelectFiles with the
                        // warningCancelSelectFile text, and signing is skipped.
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
                SignatureForm2 invoker = new SignatureForm2(fileSignParam.FileName, fileSignParam.FileUploadHandler, fileSignParam.SessionId, fileSignParam.JWTToken, fileSignParam.MetaData);
                DialogResult dialogResult = invoker.ShowDialog(form);
                invoker.Dispose();

                // The reply is the form's Result, which is a different property from the
                // SignResult used by the other forms.
                Send(JsonConvert.SerializeObject(invoker.Result));

            }
            catch (Exception e)
            {
                ServiceHelper.LogException(e, true);
                // The error reply carries the caught exception's message wrapped by
                // error_message_standard, with status ErrorSign.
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
            // ShowDialog and OpenFileDialog require a single-threaded apartment, so every message
            // runs doSign on a new STA thread.
            Thread th = new Thread(new ParameterizedThreadStart(doSign));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }
}
