namespace ObsaNor.Licensing
{
    /// <summary>
    /// The handlers' message table (the names are the ones the handlers read; the text follows the names).
    /// </summary>
    internal static class Resources
    {
        public static string error_file_not_exsits = "Dữ liệu cần xử lý không tồn tại";
        public static string verify_signature_OK = "Xác thực chữ ký thành công";
        public static string error_message_standard = "Có lỗi xảy ra: {0}";
        public static string error_RSASignInvalidParameterJSON = "Tham số ký số (JSON) không hợp lệ";
        public static string error_RSASignHashValueInvalidBase64 = "Giá trị băm không phải chuỗi Base64 hợp lệ";
        public static string error_RSASignFailed = "Ký số không thành công";
        public static string error_CreateDialogSign = "Không tạo được hộp thoại ký số";
        public static string ex_cannot_execute = "Không thực hiện được yêu cầu";
        public static string fileFilter = "Tệp PDF (*.pdf)|*.pdf";
        public static string warningCancelSelectFile = "Người dùng không chọn tệp cần ký";
        public static string error_file_format_not_support = "Định dạng dữ liệu không được hỗ trợ";
        public static string cannot_convert_data_to_xml = "Không chuyển được dữ liệu sang XML";
        public static string error_filesSignJSONInvalid = "Tham số ký danh sách tệp (JSON) không hợp lệ";
        public static string error_fileSignJSONListInvalid = "Danh sách tệp cần ký không hợp lệ";
        public static string error_fileSignJSONHandlerURLInvalid = "Địa chỉ tải tệp lên (FileUploadHandler) không hợp lệ";
    }
}

// A namespace that files import and that holds no type of its own.
namespace WebServiceSoapClient
{
}
