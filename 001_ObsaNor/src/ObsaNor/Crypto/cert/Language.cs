namespace ObsaNor.Crypto.cert
{
    /// <summary>
    /// FormRSASign's message table (the text follows the member names).
    /// </summary>
    internal static class Language
    {
        public static string s_null_ = "-";
        public static string x509_no_selected = "Chưa chọn chứng thư số";
        public static string user_cancel = "Người dùng hủy thao tác";
        public static string cert_invalid = "Chứng thư số không hợp lệ. ";
        public static string dinh_dang_ngay_gio = "dd/MM/yyyy HH:mm:ss";
        public static string cert_revoked = "Chứng thư số đã bị thu hồi";
        public static string cert_ca_revoked = "Chứng thư của cơ quan cấp đã bị thu hồi";
        public static string cert_expired = "Chứng thư số đã hết hạn";
        public static string cert_future = "Chứng thư số chưa đến thời gian có hiệu lực";
        public static string cert_empty = "Không tìm thấy chứng thư của cơ quan cấp";
        public static string cert_chain_invalid = "Chuỗi chứng thư không hợp lệ";
        public static string cert_not_trusted = "Chứng thư số không được tin cậy";
        public static string cert_sign_invalid = "Chữ ký trên chứng thư số không hợp lệ";
        public static string cert_time_invalid = "Thời gian hiệu lực của chứng thư số không hợp lệ";
        public static string cert_unknown_error = "Lỗi không xác định khi kiểm tra chứng thư số";
        public static string cert_warn_ocsp = "Không kiểm tra được trạng thái trực tuyến của chứng thư số";
        public static string x509_dang_kiem_tra = "Chứng thư số hợp lệ";
        public static string cert_dang_kiem_tra = "Chứng thư số đã được kiểm tra";
        public static string cert_context = "Sẵn sàng ký số";
        public static string kiem_tra_trang_thai_chung_thu_so = "Đang kiểm tra trạng thái chứng thư số...";
        public static string kiem_tra_trang_thai_bao_mat_chung_thu_so = "Đang kiểm tra trạng thái bảo mật của chứng thư số...";
        public static string khong_the_ky_du_lieu_co_huong_dan_khac = "Không thể ký dữ liệu: ";
        public static string ban_chua_chon_chung_thu_so = "Bạn chưa chọn chứng thư số";
        public static string signng_key_su_dung_chu_ky_so_cua_ng = "Ký số sử dụng chứng thư số của người dùng - {0}";
        public static string pdf_sig_online_test = "Thử nghiệm ký trực tuyến";
        public static string x509_status = "Trạng thái:";
        public static string x509_expired_stt = "Hết hạn:";
        public static string x509_eff_start = "Hiệu lực từ:";
        public static string x509_serial_number = "Số hiệu:";
        public static string x509_issuer_name = "Cơ quan cấp:";
        public static string x509_subject_name = "Chủ thể:";
    }
}
