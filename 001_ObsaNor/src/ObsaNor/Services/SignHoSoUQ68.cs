/*
 * Signs a record in one of two modes, chosen by the request's Type. The message is parsed on its
 * own STA thread into SignHoSoParameter, and the required fields are checked according to Type.
 * CertificateSignForm is then shown modally over the foreground window. Its SignResult is sent as
 * JSON before the form is disposed. Any validation or runtime error is logged and answered with a
 * FileSignResult of Status -5 whose message includes the exception text.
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
    public class SignHoSoUQ68 : WebSocketBehavior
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
                //Chuỗi json chứa tất cả tham số yêu cầu ký hồ sơ chuỗi nhận từ client gửi về
                SignHoSoParameter signHoSoParameter = JsonConvert.DeserializeObject<SignHoSoParameter>(state.ToString());
                // The comparison is exact and case-sensitive, so "emr" or a missing Type takes the
                // else branch. For example, Type "EMR" requires FileUploadHandler, FileName,
                // FileId and HoSoId, while any other Type requires YeuCauId and FileUploadHandler.
                if (signHoSoParameter.Type == "EMR")
                {
                    if (String.IsNullOrEmpty(signHoSoParameter.FileUploadHandler))
                        throw new Exception("PropertyName: FileUploadHandler - Không có giá trị");
                    if (String.IsNullOrEmpty(signHoSoParameter.FileName))
                        throw new Exception("PropertyName: FileName - Không có giá trị");
                    if (String.IsNullOrEmpty(signHoSoParameter.FileId))
                        throw new Exception("PropertyName: FileId - Không có giá trị");
                    if (String.IsNullOrEmpty(signHoSoParameter.HoSoId))
                        throw new Exception("PropertyName: HoSoId - Không có giá trị");
                }
                else
                {
                    // In this branch FileName, FileId and HoSoId are not checked and may be empty.
                    if (String.IsNullOrEmpty(signHoSoParameter.YeuCauId))
                        throw new Exception("PropertyName: YeuCauId - Không có giá trị");
                    if (String.IsNullOrEmpty(signHoSoParameter.FileUploadHandler))
                        throw new Exception("PropertyName: FileUploadHandler - Không có giá trị");
                }

                // HashHoSo and JWTToken are required in both modes and are checked only after the
                // mode-specific fields.
                if (String.IsNullOrEmpty(signHoSoParameter.HashHoSo))
                    throw new Exception("PropertyName: HashHoSo - Không có giá trị");

                if (String.IsNullOrEmpty(signHoSoParameter.JWTToken))
                    throw new Exception("PropertyName: JWTToken - Không có giá trị");

                // The form receives the whole parameter object, so it sees Type and every field,
                // whether or not it was checked.
                CertificateSignForm frm = new CertificateSignForm(signHoSoParameter);

                //Hiển thị Form Ký hồ sơ và chờ đợi kết quả trả về
                DialogResult ret = frm.ShowDialog(window);

                //Chuỗi json trả về kết quả để Client lưu xuống CSDL
                Send(JsonConvert.SerializeObject(frm.SignResult));

                // Disposed only after SignResult has been sent.
                frm.Dispose();
                
            } catch(Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                FileSignResult ret = new FileSignResult() { Message = String.Format("Lỗi truy xuất thông tin khi ký số: {0}", ex.Message), Status = -5 };
                Send(JsonConvert.SerializeObject(ret));
            }
        }
    }
}
