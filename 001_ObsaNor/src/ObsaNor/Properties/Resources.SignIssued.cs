namespace ObsaNor.Properties
{
    // The issued-document form's messages (the names are the ones FormSignIssued reads; the text follows the names).
    internal partial class Resources
    {
        internal static string FormText = "{0} - {1}";
        internal static string StatusDownloadFile = "Đang tải tệp từ máy chủ...";
        internal static string StatusDownloadFileProcessing = "Đang tải tệp...";
        internal static string StatusDownloadFileCompleted = "Đã tải xong tệp";
        internal static string StatusDownloadFileFromServerError = "Lỗi tải tệp từ máy chủ";
        internal static string StatusUploadFile = "Đang tải tệp đã ký lên máy chủ...";
        internal static string StatusUpFileFromServerError = "Lỗi tải tệp đã ký lên máy chủ";
        internal static string ErrorFileTypeNeedPDF = "Tệp cần ký phải là tệp PDF";
        internal static string ErrorInvalidPdfFile = "Tệp PDF không hợp lệ";
        internal static string ErrorCanNotOpenLocalFile = "Không mở được tệp trên máy";
        internal static string ErrorCanNotOpenLocalFileLog = "Không mở được tệp trên máy";
        internal static string ErrorCanNotLoadFile = "Không tải được tệp";
        internal static string ErrorCanNotLoadFileLog = "Không tải được tệp";
        internal static string ErrorCanNotLoadDocument = "Không mở được tài liệu";
        internal static string ErrorCanNotLoadDocumentLog = "Không mở được tài liệu";
        internal static string ErrorDownloadFileFromServer = "Không tải được tệp từ máy chủ";
        internal static string ErrorDownloadFileFromServerLog = "Không tải được tệp từ máy chủ";
        internal static string ErrorDownloadFileFromServerUnexpected = "Lỗi không xác định khi tải tệp từ máy chủ";
        internal static string ErrorDownloadFileFromServerCanceled = "Đã hủy tải tệp từ máy chủ";
        internal static string ErrorDownloadFileFromServerError = "Máy chủ báo lỗi khi tải tệp";
        internal static string ErrorUploadFileFromServer = "Không tải được tệp đã ký lên máy chủ";
        internal static string ErrorUploadFileFromServerLog = "Không tải được tệp đã ký lên máy chủ";
        internal static string ErrorUploadFileFromServerUnexpected = "Lỗi không xác định khi tải tệp đã ký lên máy chủ";
        internal static string ErrorUploadFileFromServerUnexpectedLog = "Lỗi không xác định khi tải tệp đã ký lên máy chủ";
        internal static string ErrorUpFileFromServerCanceled = "Đã hủy tải tệp đã ký lên máy chủ";
        internal static string ErrorUpFileFromServerCanceledLog = "Đã hủy tải tệp đã ký lên máy chủ";
        internal static string ErrorUpFileFromServerError = "Máy chủ báo lỗi khi tải tệp đã ký lên";
        internal static string ErrorUpFileFromServerErrorLog = "Máy chủ báo lỗi khi tải tệp đã ký lên";
        internal static string ErrorCanNotUpload = "Không tải được tệp đã ký lên";
        internal static string ErrorCanNotUploadUnexpected = "Lỗi không xác định khi tải tệp đã ký lên";
        internal static string ErrorCanNotDeleteTempFile = "Không xóa được tệp tạm";
        internal static string ErrorDoesNotSignedYet = "Tài liệu chưa được ký";
        internal static string ErrorPleaseEnterDocumentNumber = "Vui lòng nhập số văn bản";
        internal static string ErrorPleaseLoadPDFSigningProfile = "Vui lòng tạo mẫu chữ ký số PDF trong phần cấu hình";
        internal static string ErrorPleaseLoadVeryFYProfile = "Vui lòng tạo mẫu chữ ký xác thực trong phần cấu hình";
    }
}
