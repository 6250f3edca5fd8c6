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
    public class SignApproved : WebSocketBehavior
    {
        public SignApproved() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            try
            {
                ForegroundWindow thisForm = ForegroundWindow.CurrentWindow;
                FileSignParameter fileSignParameter = JsonConvert.DeserializeObject<FileSignParameter>((string)_FileServerInfoJson);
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
                FormSignApproved thread = new FormSignApproved(fileSignParameter.FileUploadHandler, fileSignParameter.FileName, fileSignParameter.SessionId, fileSignParameter.JWTToken, fileSignParameter.MetaData, debug);
                System.Windows.Forms.DialogResult dialogResult = thread.ShowDialog(thisForm);
                thread.Dispose();
                Send(JsonConvert.SerializeObject(thread.SignResult));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(new Exception(Alert.Xac_Nhan_Ky_That_Bai, ex), false);
                var retVal = new FileSignResult
                {
                    Message = Alert.Ky_That_Bai,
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
