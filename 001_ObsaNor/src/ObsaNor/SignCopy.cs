using Newtonsoft.Json;
using System;
using System.Threading;
using PdfSigning;
using ObsaNor.Crypto;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class SignCopy : WebSocketBehavior
    {
        public SignCopy() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                SignCopyParameter fileSignParameter = JsonConvert.DeserializeObject<SignCopyParameter>((string)_FileServerInfoJson);
                bool debug = false;
#if DEBUG
                debug = true;
#endif
                if (string.IsNullOrEmpty(fileSignParameter.FileName))
                {
#if DEBUG
#else
                        debug = false;
#endif
                    System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
                    dialog.Multiselect = false;
                    dialog.Filter = Alert.Chua_Chon_File_Ky;
                    if (dialog.ShowDialog(thisForm) == System.Windows.Forms.DialogResult.OK)
                        fileSignParameter.FileName = dialog.FileName;
                    else
                    {
                        var retVal = new FileSignResult
                        {
                            Message = Alert.Huy_Chon_File_Ky,
                            Status = 0
                        };
                        Send(JsonConvert.SerializeObject(retVal));
                        return;
                    }
                }
                SignForm thread = new SignForm(fileSignParameter.FileName, 
                    fileSignParameter.FileUploadHandler,
                    fileSignParameter.Form,
                    fileSignParameter.SessionId,
                    fileSignParameter.JWTToken,
                    fileSignParameter.MetaData,
                    debug);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignResult));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                var retVal = new FileSignResult
                {
                    Message = string.Format(Alert.Xac_Nhan_Ky_That_Bai_Voi_LoiF, ex.Message),
                    Status = 3
                };
                Send(JsonConvert.SerializeObject(retVal));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadMain));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
    public class SignAttestationes : WebSocketBehavior
    {
        public SignAttestationes() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                FilesSignParameter fileSignParameter = JsonConvert.DeserializeObject<FilesSignParameter>((string)_FileServerInfoJson);
                if(fileSignParameter == null)
                {
                    throw new Exception("Thiếu tham số cấu hình ký file");
                }
                if (fileSignParameter.Files == null)
                {
                    throw new Exception("Thiếu danh sách các file ký");
                }
                if (string.IsNullOrEmpty(fileSignParameter.FileUploadHandler))
                {
                    throw new Exception("Thiếu địa chỉ service lưu các file đã ký");
                }
                FormSignAttestationes thread = new FormSignAttestationes(fileSignParameter);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignParameter));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                var retVal = new FileSignResult
                {
                    Message = string.Format(Alert.Xac_Nhan_Ky_That_Bai_Voi_LoiF, ex.Message),
                    Status = 3
                };
                Send(JsonConvert.SerializeObject(retVal));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadMain));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
    public class SignLyLich : WebSocketBehavior
    {
        public SignLyLich() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                FilesSignParameter fileSignParameter = JsonConvert.DeserializeObject<FilesSignParameter>((string)_FileServerInfoJson);
                if (fileSignParameter == null)
                {
                    throw new Exception("Thiếu tham số cấu hình ký file");
                }
                if (fileSignParameter.Files == null)
                {
                    throw new Exception("Thiếu danh sách các file ký");
                }
                if (string.IsNullOrEmpty(fileSignParameter.FileUploadHandler))
                {
                    throw new Exception("Thiếu địa chỉ service lưu các file đã ký");
                }
                FormSignLyLich thread = new FormSignLyLich(fileSignParameter);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignParameter));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                var retVal = new FileSignResult
                {
                    Message = string.Format(Alert.Xac_Nhan_Ky_That_Bai_Voi_LoiF, ex.Message),
                    Status = 3
                };
                Send(JsonConvert.SerializeObject(retVal));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadMain));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
    public class SignFiles : WebSocketBehavior
    {
        public SignFiles() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                FilesSignParameter fileSignParameter = JsonConvert.DeserializeObject<FilesSignParameter>((string)_FileServerInfoJson);
                if (fileSignParameter == null)
                {
                    throw new Exception("Thiếu tham số cấu hình ký file");
                }
                if (fileSignParameter.Files == null)
                {
                    throw new Exception("Thiếu danh sách các file ký");
                }
                if (string.IsNullOrEmpty(fileSignParameter.FileUploadHandler))
                {
                    throw new Exception("Thiếu địa chỉ service lưu các file đã ký");
                }
                FormSignFiles thread = new FormSignFiles(fileSignParameter);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignParameter));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
                var retVal = new FileSignResult
                {
                    Message  = string.Format(Alert.Xac_Nhan_Ky_That_Bai_Voi_LoiF, ex.Message),
                    Status = 3
                };
                Send(JsonConvert.SerializeObject(retVal));
            }
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadMain));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
    
}
