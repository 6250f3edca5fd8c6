using System;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using PdfSigning;
using ObsaNor.Crypto;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    /// <summary>
    /// Class xử lý chữ ký biên bản, Cán bộ biên bản ký và các công chức của cơ quan ban hành ký
    /// </summary>
    public class SignAppendix : WebSocketBehavior
    {
        /// <summary>
        /// Functiong ký biên bản, gọi ký với nhiều file cho phép
        /// Thiết lập tham số ký FileSignParameter
        /// hiển thị form SigningForm5
        /// Gửi kết thúc trả về nội dung JSON của FileSignResult
        /// </summary>
        /// <param name="nameObject">Nội dung json gửi từ client</param>
        private void StartForm(object nameObject)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow myWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;

                FileSignParameter parameter = JsonConvert.DeserializeObject<FileSignParameter>((string)nameObject);
                if (string.IsNullOrEmpty(parameter.DocNumber))
                {
                    throw new Exception("Số hiệu tài liệu để ký không xác định");
                }
            
                bool isAppendix = true;
                if (string.IsNullOrEmpty(parameter.FileName))
                {
                    isAppendix = true;
                    OpenFileDialog openFileDialog1 = new OpenFileDialog();
                    openFileDialog1.Multiselect = true;
                    openFileDialog1.Filter = "PDF files (*.pdf)|*.pdf";

                    DialogResult result = openFileDialog1.ShowDialog(myWindow);
                    if (result == DialogResult.OK)
                    {
                        parameter.FileName = openFileDialog1.FileName;
                    }
                    else
                    {
                        FileSignResult signResult = new FileSignResult
                        {
                            Message = "Không chọn file ký đầu vào",
                            Status = 1,
                        };
                        Send(JsonConvert.SerializeObject(signResult));
                        return;
                    }
                }

                SigningForm5 formAppendix = new SigningForm5(parameter.FileName, parameter.FileUploadHandler,
                    parameter.DocNumber, parameter.SessionId, parameter.JWTToken, parameter.MetaData, isAppendix);

                formAppendix.ShowDialog(myWindow);
                formAppendix.Dispose();

                Send(JsonConvert.SerializeObject(formAppendix.SignResult));
            }
            catch (Exception exc)
            {
                SupportHelpers.LogException(new Exception("Lỗi khi ký biên bản PDF :", exc), false);
                FileSignResult signResult = new FileSignResult
                {
                    Message = "Lỗi khi ký biên bản PDF",
                    Status = 1,
                };
                Send(JsonConvert.SerializeObject(signResult));
            }
        }

        protected override void OnMessage (MessageEventArgs e)
        {
            Thread th = new Thread(StartForm);
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }
    }
}
