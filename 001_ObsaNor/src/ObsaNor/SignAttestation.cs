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
    /// Class xử lý ký xác thực văn bản PDF
    /// </summary>
    public class SignAttestation : WebSocketBehavior
    {
        private void StartForm(object nameObject)
        {
            try
            {
                ObsaNor.Crypto.ForegroundWindow myWindow = ObsaNor.Crypto.ForegroundWindow.CurrentWindow;

                FileSignParameter parameter = JsonConvert.DeserializeObject<FileSignParameter>((string)nameObject);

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

                FormAttestation formAtt = new FormAttestation(parameter.FileUploadHandler, parameter.FileName,
                    parameter.SessionId, parameter.JWTToken, parameter.MetaData, isAppendix);

                formAtt.ShowDialog(myWindow);
                formAtt.Dispose();

                Send(JsonConvert.SerializeObject(formAtt.SignResult));
            }
            catch (Exception exc)
            {
                SupportHelpers.LogException(new Exception("Lỗi khi ký văn bản PDF :", exc), false);
                FileSignResult signResult = new FileSignResult
                {
                    Message = "Lỗi khi ký văn bản PDF",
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
