namespace ObsaNor.Crypto
{
    /// <summary>
    /// The comment form's messages and caption (the names are the ones FormComment reads; the text follows the names).
    /// </summary>
    public static class Share
    {
        public static class Message
        {
            public static string FILE_UPLOAD_ERROR = "Không tải được tệp";
            public static string FILE_UPLOAD_ERROR_MESSAGE = "Lỗi tải tệp";
            public static string OPEN_FILE_ERROR = "Không mở được tệp cần ký";
            public static string OPEN_FILE_ERROR_MESSAGE = "Lỗi mở tệp cần ký";
            public static string SIGN_PROCESS = "Đang ký số...";
            public static string SIGN_PROCESS_ERROR = "Ký số không thành công";
            public static string SIGN_PROCESS_ERROR_MESSAGE = "Lỗi trong quá trình ký số";
            public static string SIGN_PROCESS_ERROR_UNKNOWN = "Ký số không thành công do lỗi không xác định";
            public static string SIGN_PROCESS_CANCEL = "Người dùng hủy ký số";
            public static string VERIFY_FILE_SIGN_NOT_PDF = "Tệp cần ký không phải tệp PDF";
            public static string UPLOAD_PROCESS_ERROR_MESSAGE = "Lỗi tải tệp đã ký lên";
            public static string UPLOADING_PROCESS = "Đang tải tệp...";
            public static string SIGN_MESSAGE = "Đang hiển thị tài liệu...";
        }

        public static class FormCaption
        {
            /// <summary>The program's title and the file's name.</summary>
            public static string VerifyForm = "{0} - {1}";
        }
    }
}
