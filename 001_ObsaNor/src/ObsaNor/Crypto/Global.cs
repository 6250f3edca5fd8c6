using System.Collections.Generic;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// The case-file signing form's shared values: its messages and layout numbers by key (the text follows the keys),
    /// and the key algorithms it signs with (RSA, EC).
    /// </summary>
    public static partial class Global
    {
        public static readonly string[] SIGN_OIDS = { "1.2.840.113549.1.1.1", "1.2.840.10045.2.1" };

        public static readonly ResourceTable RESOURCE = new ResourceTable(new Dictionary<string, string>
        {
            { "tipHinhRaCuaChukySo", "Hình thức hiển thị của chữ ký số" },
            { "downloadTaiLieu", "Đang tải tài liệu xuống..." },
            { "downloadTaiLieuSuccess", "Tải tài liệu xuống thành công" },
            { "downloadTaiLieuError", "Tải tài liệu xuống không thành công: {0}" },
            { "uploadHoSoKy", "Đang tải hồ sơ đã ký lên..." },
            { "uploadHoSoKySuccess", "Tải hồ sơ đã ký lên thành công" },
            { "uploadHoSoKyError", "Tải hồ sơ đã ký lên không thành công: " },
            { "updateTemplatePreviewError", "Lỗi hiển thị mẫu chữ ký: " },
            { "tenChuKy", "Chữ ký số" },
            { "nguoi_ky", "Người ký: " },
            { "font_name", "Times New Roman" },
            { "chuKyKySoVBDT", "10" },
            { "chuKyPiasXacThuc", "10" },
            { "DATEFORMAT", "dd/MM/yyyy HH:mm:ss" },
            { "DATEFORMAT_PIAS", "dd/MM/yyyy HH:mm:ss" },
            { "CultureInfo", "vi-VN" },
            { "dangKiemTraChungThuSo", "Đang kiểm tra chứng thư số..." },
            { "chuaChonChungThuSo", "Chưa chọn chứng thư số" },
            { "chungThuSoHopLe", "Chứng thư số hợp lệ" },
            { "chungThuExpireWarning", "Chứng thư số sẽ hết hạn vào {0}" },
            { "EXPIRED_HINT", "Chứng thư số sẽ hết hạn vào {0}, lưu ý gia hạn" },
            { "verifyOnlineError", "Không kiểm tra trực tuyến được chứng thư số" },
            { "chungThuTrustError", "Chứng thư số không được tin cậy" },
            { "chungThuInvalidFormatError", "Chứng thư số không đúng định dạng" },
            { "chungThuInvalidOIDError", "Chứng thư số có mã định danh (OID) không hợp lệ" },
            { "chungThuInvalidOrgUnitError", "Chứng thư số có đơn vị (OU) không hợp lệ" },
            { "chungThuInsuffRevokInfoError", "Không đủ thông tin thu hồi để kiểm tra chứng thư số" },
            { "chungThuRevokedError", "Chứng thư số đã bị thu hồi" },
            { "rootChungThuUntrustedError", "Chứng thư số gốc không được tin cậy" },
            { "verifyResultUnknown", "Không xác định được trạng thái chứng thư số" },
            { "chungthuExpirdError", "Chứng thư số đã hết hạn" },
            { "chuKyKhongHopLe", "Chữ ký số không hợp lệ" },
            { "chuKyMatchOIDError", "Loại khóa của chứng thư số không được hỗ trợ" },
            { "chuKyDigestTokenError", "Lỗi ký số dữ liệu: {0}" },
            { "timestampTimeout", "4096" },
            { "nhanSoVanBan", "Số:" },
            { "viTriStringKhongTonTai", "Không tìm thấy vị trí đặt số văn bản" },
            { "viTriReplacerKhongTonTai", "Không tìm thấy vị trí đặt chữ ký" },
            { "viTriNoiNhan", "Nơi nhận" },
            { "pdfSignReason", "Đã ký bởi {0}" },
            { "pdfSignY", "1" },
            { "pdfSignYPadding", "5" },
            { "signToPDFError", "Lỗi ký tệp PDF: {0}" },
            { "SIGN_PDF_FAILED", "Ký tệp PDF không thành công: {0}" },
            { "chuKyImageError", "Ảnh chữ ký không hợp lệ" },
            { "khongTimDuocChuKy", "Không tìm thấy chứng thư số để ký" },
            { "chuaChonChuKy", "Chưa chọn chứng thư số hoặc mẫu chữ ký" },
            { "chuKyKhongTrungKhop", "Chứng thư số không trùng khớp với chứng thư số được yêu cầu" },
            { "dangKySo", "Đang ký số..." },
            { "dangKySoSuccess", "Ký số thành công" },
        });

        public class ResourceTable
        {
            private readonly Dictionary<string, string> strings;

            public ResourceTable(Dictionary<string, string> strings)
            {
                this.strings = strings;
            }

            public string getString(string key)
            {
                return strings[key];
            }
        }
    }
}
