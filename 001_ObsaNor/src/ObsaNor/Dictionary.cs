using System.Collections.Generic;

namespace ObsaNor
{
    /// <summary>
    /// The file and XML handlers' messages by code, and the file filter of their open-file dialog.
    /// </summary>
    public static class Dictionary
    {
        public static Dictionary<string, string> Messages = new Dictionary<string, string>
        {
            { "01125", "Không thực hiện được việc ký số. {0}" },
            { "10101", "Lỗi ký số dữ liệu XML: {0}" },
        };

        public static string FilterFilesSignMessage = "Tệp PDF (*.pdf)|*.pdf|Tất cả các tệp (*.*)|*.*";
    }
}
