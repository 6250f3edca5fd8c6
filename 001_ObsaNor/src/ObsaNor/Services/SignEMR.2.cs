/*
 * Handles a request to put a visible signature on a PDF. The JSON message becomes a
 * FileSignEMRParameter, and its file, signer, page, position, size, image and font values go
 * straight into PdfSignForm. That form is shown modally over the foreground window. The dialog
 * result alone decides the status of the single FileSignResult sent back.
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp;
using WebSocketSharp.Server;
using PdfSigning;

namespace ObsaNor.Services
{
    public class SignEMR : WebSocketBehavior
    {
        private void SignDocument(object prms)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow ffWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;
                
                FileSignEMRParameter arguments = JsonConvert.DeserializeObject<FileSignEMRParameter>((string)prms);

                PdfSignForm frmSig = new PdfSignForm(arguments.FileName, arguments.FileSigned, arguments.SignerInfo, arguments.CustomOrgName, arguments.Reason, arguments.PAGE,
                    arguments.LLX, arguments.LLY, arguments.WIDTH, arguments.HEIGHT, arguments.EmailSigner, arguments.PngImage, arguments.FontSize);
                FileSignResult ret = new FileSignResult() { FileName = arguments.FileName, FileServer = "", Message = "", Status = 0 };
                DialogResult frmResult = frmSig.ShowDialog(ffWindow);
                // Any close other than OK, including a cancel, gives status 501 with the form's
                // ErrMessage. OK gives status 0. Both replies carry the form's SignedServerFile.
                if (frmResult != DialogResult.OK)
                {
                    ret = new FileSignResult() { FileName = arguments.FileName, FileServer = frmSig.SignedServerFile, Message = frmSig.ErrMessage, Status = 501 };
                }
                else
                {
                    ret = new FileSignResult() { FileName = arguments.FileName, FileServer = frmSig.SignedServerFile, Message = "", Status = 0 };
                }
                //Dispose resources
                frmSig.Dispose();
                Send(JsonConvert.SerializeObject(ret));
                return;
            }
            catch (Exception exp)
            {
                ServiceHelper.LogException(exp, true);
                // The exception text is appended to the reply message, and the status is 19.
                FileSignResult ret = new FileSignResult() { Message = $"Có lỗi xảy ra khi ký số tài liệu {exp.Message}", Status = 19 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            // A new STA thread per message lets the form run its own modal loop without blocking
            // the WebSocket handler.
            Thread th = new Thread(SignDocument);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }
}
