/*
 * Signs XML content. The message is parsed on its own STA thread into XMLParameter, whose four
 * values are passed to FormSignXML, which is shown modally over the foreground window. The form's
 * SignResult is serialized back to the client. Any error is logged and answered with a JsonResult
 * of Status -5 that includes the exception message.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using WebSocketSharp.Server;
using ObsaNor.Crypto;
using ObsaNor.Crypto.xml;
using Newtonsoft.Json;
using WebSocketSharp;
using PdfSigning;

namespace ObsaNor.Services
{
    /// <summary>
    /// Request shape for SignXML. Booleans missing from the JSON default to false, and strings
    /// default to null.
    /// </summary>
    public class XMLParameter
    {
        public string Base64Content { get; set; }
        public bool ReturnSignatureOnly { get; set; }
        public string HashAlg { get; set; }
        public bool XmlDsigForm { get; set; }
    }

    public class SignXML : WebSocketBehavior
    {
        protected override void OnMessage(MessageEventArgs e)
        {
            ParameterizedThreadStart pts = new ParameterizedThreadStart(SignFile);
            Thread thr = new Thread(pts);
            thr.SetApartmentState(ApartmentState.STA);
            // The message text becomes the thread argument, and this STA thread alone shows the
            // dialog.
            thr.Start(e.Data);
        }

        private void SignFile(object state)
        {
            try
            {
                ForegroundWindow window = ForegroundWindow.CurrentWindow;
                XMLParameter xmlP = JsonConvert.DeserializeObject<XMLParameter>(state.ToString());
                // A JSON null body leaves xmlP null, so this line throws, which still ends in the
                // Status -5 reply.
                FormSignXML frm = new FormSignXML(xmlP.Base64Content, xmlP.ReturnSignatureOnly, xmlP.HashAlg, xmlP.XmlDsigForm);

                //Hiển thị Form ký số và chờ đợi kết quả trả về
                frm.ShowDialog(window);
                frm.Dispose();
                Send(JsonConvert.SerializeObject(frm.SignResult));
            }
            catch(Exception ex)
            {
                SupportHelpers.LogException(new Exception("Error on SignFile", ex), false);
                // JsonResult is the error reply type, carrying only Message and Status.
                JsonResult ret = new JsonResult() { Message = String.Format("Lỗi truy xuất thông tin khi ký số: {0}", ex.Message), Status = -5 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
    }
}
