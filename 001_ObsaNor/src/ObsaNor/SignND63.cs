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
    /// Class xử lý chữ ký ND63
    /// </summary>
    public class SignND63 : WebSocketBehavior
    {
        /// <summary>
        /// Function ký văn bản theo ND63
        /// Thiết lập tham số ký ND63SignParameter
        /// hiển thị form SignFileForm2
        /// Gửi kết thúc trả về nội dung JSON của FileSignResult
        /// </summary>
        /// <param name="nameObject">Nội dung json gửi từ client</param>
        private void StartForm(object nameObject)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow myWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;

                ND63SignParameter parameter = JsonConvert.DeserializeObject<ND63SignParameter>((string)nameObject);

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

                SignFileForm2 formSionND63 = new SignFileForm2(parameter.FileName, parameter.FileUploadHandler,
                    parameter.Position, parameter.SessionId, parameter.JWTToken, parameter.MetaData, isAppendix);

                formSionND63.ShowDialog(myWindow);
                formSionND63.Dispose();

                Send(JsonConvert.SerializeObject(formSionND63.SignResult));
            }
            catch (Exception exc)
            {
                SupportHelpers.LogException(exc, false);
                FileSignResult signResult = new FileSignResult
                {
                    Message = $"{exc.Message}",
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
