using System.Collections.Generic;

namespace ObsaNor.Localization
{
    /// <summary>
    /// The signing dialogs' texts by key ("group.name"); the text follows the key's name.
    /// </summary>
    internal static class JalneDor
    {
        private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "2.CertExpired", "Chứng thư số đã hết hạn" },
            { "2.CertInvalid", "Chứng thư số không hợp lệ" },
            { "2.CertNotice", "Chứng thư số hợp lệ, lưu ý: không kiểm tra được trực tuyến" },
            { "2.CertUnknown", "Không xác định được trạng thái chứng thư số" },
            { "2.CertificateNull", "Chưa chọn chứng thư số" },
            { "2.OcspFailedConnect", "Không kết nối được máy chủ OCSP" },
            { "2.OcspFailedConnectToGetCRL", "Không kết nối được để tải CRL" },
            { "2.OcspFailedCreateCRL", "Không tạo được CRL" },
            { "2.OcspFailedInvalid", "Kết quả OCSP không hợp lệ" },
            { "2.OcspFailedInvalidCRL", "CRL không hợp lệ" },
            { "2.OcspFailedLoadingCRL", "Không tải được CRL" },
            { "2.OcspFailedNotFoundCRL", "Không tìm thấy CRL" },
            { "2.SignedChecking", "Chứng thư số hợp lệ" },
            { "6.AlertCertChecking", "Đang kiểm tra chứng thư số..." },
            { "6.CancelButton", "Hủy" },
            { "6.CertificateInfo", "Thông tin chứng thư số" },
            { "6.CertificateStatus", "Trạng thái chứng thư số" },
            { "6.FormTitle", "Ký số dữ liệu" },
            { "6.Header", "Chọn chứng thư số để ký" },
            { "6.Issuer", "Cơ quan cấp:" },
            { "6.NotvalidCertificate", "Chưa có chứng thư số hợp lệ" },
            { "6.Null", "-" },
            { "6.SelectCertificate", "Chứng thư số" },
            { "6.SerialNumber", "Số hiệu:" },
            { "6.SignButton", "Ký số" },
            { "6.Status", "Trạng thái:" },
            { "6.StatusReady", "Sẵn sàng" },
            { "6.Subject", "Chủ thể:" },
            { "6.ValidFrom", "Hiệu lực từ:" },
            { "6.ValidTo", "Hiệu lực đến:" },
            { "7.AlertCertChecking", "Đang kiểm tra chứng thư số, vui lòng chờ" },
            { "7.AlertNoCertificate", "Không tìm thấy chứng thư số" },
            { "7.AlertNoSelectCertificate", "Chưa chọn chứng thư số" },
            { "7.CertInfoError", "Chứng thư số không hợp lệ" },
            { "7.ErrorCertInfo", "Lỗi chứng thư số: " },
            { "7.SignDialog CertificateSignNull", "Chưa chọn chứng thư số để ký" },
            { "7.SignDialog InvalidSelected", "Chứng thư số đã chọn không hợp lệ" },
            { "7.Signature Succeeded", "Ký số thành công" },
            { "7.SignatureFailed", "Ký số không thành công: " },
            { "7.UserCancelnoti", "Người dùng hủy ký số" },
            { "9.VGCA Cancel", "Đã hủy" },
        };

        public static string Str(string key)
        {
            return texts[key];
        }
    }
}
