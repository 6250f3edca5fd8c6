namespace ObsaNor.Properties
{
    // The signing options dialog's messages (SigningForm4 reads them by number; the text follows where each is used).
    internal partial class Resources
    {
        internal static string Content16 = "Vui lòng chọn mẫu chữ ký";
        internal static string Content17 = "Chưa có mẫu chữ ký nào, vui lòng tạo mẫu chữ ký trong phần cấu hình";
        internal static string Content21 = "Chưa có nội dung chữ ký";
        internal static string Content30 = "Vui lòng đợi kiểm tra chứng thư số trong giây lát";
        internal static string Content43 = "Chưa có mẫu dấu ngày tháng, vui lòng tạo trong phần cấu hình";
        internal static string Content44 = "Vui lòng chọn chứng thư số để ký";
        internal static string Content45 = "Không có chứng thư số nào để ký";
        internal static string Content68 = "Chưa có mẫu chữ ký số, vui lòng tạo trong phần cấu hình";
        internal static string Content69 = "Chữ ký";
        internal static string Content70 = "Không tìm thấy vị trí đặt chữ ký trong tài liệu";
        internal static string Content71 = "Lỗi ký tài liệu: {0}";
        internal static string Content72 = "Lỗi đóng dấu ngày: {0}";
        internal static string Content73 = "Lỗi đóng dấu tháng: {0}";
        internal static string Content74 = "Lỗi đóng dấu năm: {0}";
        internal static string Content76 = "Không tìm thấy vị trí đóng dấu trong tài liệu";
        internal static string Content77 = "Không có vị trí đóng dấu phù hợp trong tài liệu";
        internal static string Content78 = "Đang ký, vui lòng đợi trong giây lát";
        internal static string Content82 = "Chưa có ngày ban hành";
        internal static string Content84 = "Chứng thư số không hợp lệ";
        internal static string Content90 = "Ký bởi {0}";
        internal static string Menu2_Close19 = "Người dùng đã hủy thao tác";
    }
}
