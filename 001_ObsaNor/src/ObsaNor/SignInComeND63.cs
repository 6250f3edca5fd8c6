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
    /// Class xử lý chữ ký công văn đến văn bản
    /// </summary>
    public class SignInComeND63 : WebSocketBehavior
    {
        /// <summary>
        /// Function ký văn bản đến
        /// Thiết lập tham số ký InComeND63SignParameter
        /// hiển thị form SigningForm3
        /// Gửi kết thúc trả về nội dung JSON của FileSignResult
        /// </summary>
        /// <param name="nameObject">Nội dung json gửi từ client</param>
        private void StartForm(object nameObject)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow myWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;
                InComeND63SignParameter parameter = JsonConvert.DeserializeObject<InComeND63SignParameter>((string)nameObject);

                if (string.IsNullOrEmpty(parameter.FileName))
                {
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

                SigningForm3 formInCome = new SigningForm3(parameter.FileName, parameter.FileUploadHandler,
                    parameter.SessionId, parameter.JWTToken, parameter.MetaData, parameter.Organization, parameter.Number, parameter.Date);

                formInCome.ShowDialog(myWindow);
                formInCome.Dispose();

                Send(JsonConvert.SerializeObject(formInCome.SignResult));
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
