/*
 * Handles an RSA signing request. The message is parsed on a fresh STA thread into RSAParameter,
 * FormRSASign is shown modally over the current foreground window, and its SignResult is
 * serialized back to the client. A JSON parse failure is wrapped in an exception with its own
 * message, caught by the outer handler, logged, and answered with an RSAResult carrying Status -5.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp.Server;
using ObsaNor.Crypto;
using ObsaNor.Crypto.cert;
using Newtonsoft.Json;
using WebSocketSharp;
using PdfSigning;

namespace ObsaNor.Services
{
    public class SignHash : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(SignFile);
            Thread thr = new Thread(pts);
            thr.SetApartmentState(ApartmentState.STA);
            // The raw message text is the thread argument and is read back with ToString inside
            // SignFile.
            thr.Start(e.Data);
        }

        private void SignFile(object state)
        {
            try
            {
                ForegroundWindow window = ForegroundWindow.CurrentWindow;
                // Declared outside the inner try so that the parsed value is still available after
                // it.
                RSAParameter rsP = null;
                try
                {
                    //Chuyển đổi chuỗi json nhận từ client gửi về thành đối tượng RSAParameter
                    rsP = JsonConvert.DeserializeObject<RSAParameter>(state.ToString());
                } catch (Exception ex)
                {
                    // The parse error is kept as the inner exception, so the log written below
                    // records the original cause.
                    throw new Exception("Tham số đầu vào không xác định", ex);
                }

                FormRSASign frm = new FormRSASign(rsP);

                //Hiển thị Form ký số và chờ đợi kết quả trả về
                DialogResult ret = frm.ShowDialog(window);
                frm.Dispose();

                //Chuỗi json trả về kết quả để Client lưu xuống CSDL
                Send(JsonConvert.SerializeObject(frm.SignResult));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception("Error on SignFile", ex), false);
                // The error reply is an RSAResult with Status -5 and a fixed message, without the
                // exception text.
                RSAResult ret = new RSAResult() { Message = "Lỗi truy xuất thông tin khi ký số", Status = -5 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
    }
}
