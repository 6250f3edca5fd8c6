namespace PdfSigning
{
    /// <summary>
    /// SignerDialog's messages (the text follows the member names) and the days before expiry from which it warns.
    /// </summary>
    internal static class constant
    {
        public static readonly string OperationCanceled = "Thao tác đã bị hủy";
        public static readonly string SelectCert = "Chưa chọn chứng thư số";
        public static readonly string Ok = "Đang xử lý, vui lòng đợi";
        public static readonly string ok = "Chưa chọn chứng thư số để ký";
        public static readonly string AccessInfo = "Chưa chọn mẫu chữ ký";
        public static readonly string CertErrorChain = "Không tìm thấy chứng thư số của nhà cung cấp";
        public static readonly string CertGetForIssuer = "Không lấy được chứng thư số của nhà cung cấp trên máy này";
        public static readonly string CertVerifi = "Không kiểm tra được chữ ký trên chứng thư số";
        public static readonly string CertTemporarilyLocked = "Chứng thư số đã bị thu hồi hoặc tạm dừng";
        public static readonly string CertExpired = "Chứng thư số đã hết hạn";
        public static readonly string CrlUnavailable = "Không lấy được danh sách thu hồi chứng thư số";
        public static readonly string CertBadStatus = "Trạng thái chứng thư số không hợp lệ";
        public static readonly string UnConnectedOCSP = "Không kết nối được máy chủ OCSP";
        public static readonly string CerE = "Chứng thư số hợp lệ";
        public static readonly string UnknownCertStatus = "Không xác định được trạng thái chứng thư số";
        public static readonly int WarningTime = 30;
        public static readonly string CertError = "Lỗi chứng thư số: ";
        public static readonly string VGCASignReturnException = "Ký số không thành công: {0}";
        public static readonly string StartSignPdf = "Bắt đầu ký tệp PDF...";
        public static readonly string fStampImage = "Không tạo được ảnh con dấu";
        public static readonly string S__cauc_a_kA_x200By_boi_0_tu_toolkit = "Được ký bởi {0}";
        public static readonly string ESignPdfError = "Lỗi ký tệp PDF: {0}";
        public static readonly string CertErrorMsg = "Chứng thư số không hợp lệ, vui lòng chọn chứng thư số khác";
    }

    /// <summary>SignerDialog's expiry warning (the text follows the member name).</summary>
    internal static class Tku
    {
        public static readonly string Thoi_gian_hieu_luc_cua_chung_thu_so_se_ket_thu_vao_ngay_0 = "Thời gian hiệu lực của chứng thư số sẽ kết thúc vào ngày {0}";
    }
}
