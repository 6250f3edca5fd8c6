namespace ObsaNor.Crypto.cert
{
    /// <summary>
    /// FormLoginIAM's message table (the text follows the member names).
    /// </summary>
    internal static class TitleKeys
    {
        public static string N_A = "N/A";
        public static string WarningSelectCert = "Vui lòng chọn chứng thư số";
        public static string NotChooseCert = "Chưa chọn chứng thư số";
        public static string Product = "Đăng nhập bằng chứng thư số";
        public static string Unknown = "Không xác định được trạng thái chứng thư số";
        public static string Expired = "Chứng thư số đã hết hạn";
        public static string NotYetValid = "Chứng thư số chưa có hiệu lực";
        public static string IssuerCertNotFound = "Không tìm thấy chứng thư của cơ quan cấp";
        public static string NotValid = "Chứng thư số không hợp lệ";
        public static string PathError = "Lỗi đường dẫn chứng thực";
        public static string CrlUrlNotFound = "Không tìm thấy địa chỉ CRL";
        public static string Revoked = "Chứng thư số đã bị thu hồi";
        public static string CheckOnlineNotAllowed = "Không cho phép kiểm tra trực tuyến";
        public static string Verified = "Chứng thư số hợp lệ (đã kiểm tra trực tuyến)";
        public static string VerifiedLocal = "Chứng thư số hợp lệ";
        public static string ClickSign = "Nhấn Đăng nhập để ký";
        public static string DoneVerify = "Đã kiểm tra xong";
        public static string Error = "Lỗi: ";
        public static string Verify = "Đang kiểm tra chứng thư số...";
        public static string ProccessError = "Lỗi xử lý: ";
    }
}
