/*
 * Signs a set of hash values. The message is parsed on its own STA thread into SignHashesPrms and
 * checked for a null object and a null HashValues. It is then handed to FormSignHashes, which is
 * shown modally over the foreground window. The form's SignParameter is serialized as the reply.
 * On any error a new SignHashesPrms carrying only a Message and Status -5 is sent, so success and
 * error replies share one type.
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
    public class SignHashes : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(SignFile);
            Thread thr = new Thread(pts);
            thr.SetApartmentState(ApartmentState.STA);
            thr.Start(e.Data);
        }

        private void SignFile(object state)
        {
            try
            {
                ForegroundWindow window = ForegroundWindow.CurrentWindow;

                SignHashesPrms signHashesPrms = JsonConvert.DeserializeObject<SignHashesPrms>(state.ToString());
                // Deserializing a JSON null literal yields null, and this check turns that case
                // into a normal error reply instead of a null reference later on.
                if (signHashesPrms == null)
                {
                    throw new Exception("Tham số đầu vào không xác định");
                }

                // Only a null HashValues is rejected here; any non-null value passes straight to
                // the form.
                if (signHashesPrms.HashValues == null)
                    throw new Exception("PropertyName: HashValues - Không có giá trị");

                FormSignHashes frm = new FormSignHashes(signHashesPrms);
                DialogResult ret = frm.ShowDialog(window);
                frm.Dispose();

                //Chuỗi json trả về kết quả để Client lưu xuống CSDL
                Send(JsonConvert.SerializeObject(frm.SignParameter));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                // The exception message is embedded, so the client learns which check or step
                // failed.
                SignHashesPrms rsa = new SignHashesPrms() { Message = String.Format("Lỗi truy xuất thông tin khi ký số: {0}", ex.Message), Status = -5 };
                Send(JsonConvert.SerializeObject(rsa));
            }
        }
    }
}
