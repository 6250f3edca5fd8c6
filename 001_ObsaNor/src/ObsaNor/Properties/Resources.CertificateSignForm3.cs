namespace ObsaNor.Properties
{
    // The PDF comment signing dialog's messages (the names are the ones CertificateSignForm3 reads; the text follows the names).
    internal partial class Resources
    {
        internal static string certificateStatus_unknow = "Chưa rõ trạng thái chứng thư số";
        internal static string certificateStatus_wait = "Chưa xác định được trạng thái chứng thư số, vẫn có thể ký";
        internal static string certificateStatus_detail = "Chứng thư số chưa được kiểm tra hoặc không hợp lệ";
        internal static string invalid_certificate = "Chứng thư số không hợp lệ";
        internal static string signProcess1 = "Đang ký số...";
        internal static string signProcess2 = "Ký số không thành công: {0}";
        internal static string signProcess3 = "Bắt đầu ký số";
        internal static string signReason = "Ký bởi {0}";
        internal static string signContent = "Lỗi ký tệp PDF: {0}";
        internal static string signDesc = "Vui lòng nhập nội dung ý kiến";
        internal static string signError_s1 = "Đang ký số, vui lòng chờ";
        internal static string signError_s2 = "Đang kiểm tra chứng thư số, vui lòng chờ";
        internal static string signError_s3 = "Không có chứng thư số để ký";
        internal static string signError_s4 = "Chưa chọn chứng thư số";
        internal static string signError_s5 = "Chứng thư số không hợp lệ, không thể ký";
        internal static string cancel = "Người dùng hủy ký số";
    }
}
