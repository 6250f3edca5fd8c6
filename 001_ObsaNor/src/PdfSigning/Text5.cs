namespace PdfSigning
{
    /// <summary>
    /// The signing options dialog's texts, read settings-style as Text5.Default.X (the text follows the names).
    /// </summary>
    internal static class Text5
    {
        internal static class Default
        {
            internal const string DS_chứcNăngThấyNoiDungKy = "Chức năng xem nội dung ký";
            internal const string DS_nguoiDungHuy = "Người dùng đã hủy";
            internal const string DS_chuaChonTaiKhoan = "Chưa chọn chứng thư số";
            internal const string DS_certHetHan = "Chứng thư số đã hết hạn";
            internal const string DS_chuaCoHieuLuc = "Chứng thư số chưa có hiệu lực";
            internal const string DS_certBiThuHoi = "Chứng thư số đã bị thu hồi";
            internal const string DS_ketNoiMatBiChan = "Kết nối mạng bị chặn";
            internal const string DS_certDangBiTamNgung = "Chứng thư số đang bị tạm ngưng";
            internal const string DS_OCSPLoiKhiKTra = "Lỗi OCSP khi kiểm tra chứng thư số";
            internal const string DS_loiDangKyDVKT = "Lỗi đăng ký dịch vụ kiểm tra";
            internal const string DS_chuaDangKy = "Chứng thư số chưa được đăng ký";
            internal const string DS_loiKiemTraCert = "Lỗi kiểm tra chứng thư số";
            internal const string DS_certDungDinhDang = "Chứng thư số đúng định dạng";
            internal const string DS_duongDanGiayChungThuc_thucHien = "Chứng thư số hợp lệ, có thể thực hiện ký";
            internal const string DS_duongDanNutKy = "Nhấn nút Ký để thực hiện";
            internal const string DS_thatBaiTen_thatBai = "Thất bại: ";
            internal const string DS_dangThucHienCauHinhKy = "Đang thực hiện ký theo cấu hình...";
            internal const string DS_thucHienKyThatBai = "Thực hiện ký thất bại: {0}";
            internal const string DS_dangKyKyTaiLieu = "Đang ký tài liệu...";
            internal const string DS_dangKyKyThoiGianTaiLieu = "Đang đóng dấu ngày...";
            internal const string DS_dangKyKyThoiGianThang = "Đang đóng dấu tháng...";
            internal const string DS_dangKyKyThoiGianNam = "Đang đóng dấu năm...";
            internal const string DS_dangKyKyNguoi = "Đang ký người ký...";
            internal const string Content12 = "Chưa chọn chứng thư số";
            internal const string text_cert_is_going_to_expired_in_28_days = "Chứng thư số sẽ hết hạn vào ngày {0}";
        }
    }
}
