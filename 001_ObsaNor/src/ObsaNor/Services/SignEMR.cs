/*
 * Signs a PDF using placement values supplied by the client. The WebSocket message is parsed on
 * its own STA thread into FileSignEMRParameter, whose values are passed unchanged to SignerForm,
 * which is shown modally over the foreground window. The dialog result decides the reply: OK gives
 * Status 1, and anything else gives Status -1 with the form's ErrorMessage. Both replies report
 * the form's TempOutputPath as FileServer. Parse or form failures reply with Status -5 and the
 * exception message.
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
    /// <summary>
    /// JSON shape of a SignEMR request. Json.NET matches the keys to these property names, and any
    /// numeric key missing from the JSON deserializes to 0.
    /// </summary>
    public class FileSignEMRParameter
    {
        public string FileName { get; set; }
        public string FileSigned { get; set; }
        public string SignerInfo { get; set; }
        public string CustomOrgName { get; set; }
        public string Reason { get; set; }
        public int PAGE { get; set; }
        public int LLX { get; set; }
        public int LLY { get; set; }
        public int WIDTH { get; set; }
        public int HEIGHT { get; set; }
        public string EmailSigner { get; set; }
        public string PngImage { get; set; }
        public int FontSize { get; set; }
    }

    public class SignEMR : WebSocketBehavior
    {
        protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(SignFile);
            Thread thr = new Thread(pts);
            // STA is required so that this worker thread can show a Windows Forms dialog.
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start(e.Data);
        }

        private void SignFile(object state)
        {
            try
            {
                // Taken before the form is built, so the dialog is owned by whichever window was
                // in front when the request arrived.
                ForegroundWindow window = ForegroundWindow.CurrentWindow;
                FileSignEMRParameter fileSignParam = JsonConvert.DeserializeObject<FileSignEMRParameter>(state.ToString());
                SignerForm frm = new SignerForm(
                    fileSignParam.FileName,
                    fileSignParam.FileSigned,
                    fileSignParam.SignerInfo,
                    fileSignParam.CustomOrgName,
                    fileSignParam.Reason,
                    fileSignParam.PAGE,
                    fileSignParam.LLX,
                    fileSignParam.LLY,
                    fileSignParam.WIDTH,
                    fileSignParam.HEIGHT,
                    fileSignParam.EmailSigner,
                    fileSignParam.PngImage,
                    fileSignParam.FontSize);

                // This starting value is always replaced by one of the two branches below.
                FileSignResult ret = new FileSignResult() { FileName = fileSignParam.FileName, FileServer = "", Message = "", Status = 0 };

                //Hiển thị Form ký số và chờ đợi kết quả trả về
                if (frm.ShowDialog(window) != DialogResult.OK) //Nếu ký có lỗi
                {
                    // On failure, FileServer still carries the form's temporary output path and
                    // Message carries the form's own error text.
                    ret = new FileSignResult() { FileName = fileSignParam.FileName, FileServer = frm.TempOutputPath, Message = frm.ErrorMessage, Status = -1 };
                }
                else
                {
                    ret = new FileSignResult() { FileName = fileSignParam.FileName, FileServer = frm.TempOutputPath, Message = "", Status = 1 };
                }
                // The reply object is fully built from the form's values before disposal, so
                // nothing is read from the form afterwards.
                frm.Dispose();
                Send(JsonConvert.SerializeObject(ret));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                FileSignResult ret = new FileSignResult() {
                    Message = String.Format("Lỗi truy xuất thông tin khi ký số: {0}", ex.Message), Status = -5 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
    }
}
