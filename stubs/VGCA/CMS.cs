// Stand-in for VGCA.CMS, the texts, application settings and check codes of the VGCA licence-request library. The
// texts are worked out from their names; the check codes are the numbers CertChecker's Check() gives (0 valid,
// 1 expired, 8 can't check online, 9 bad signature), and names with no such result get numbers >= 100 it never gives.
using System.Reflection;

namespace VGCA.CMS
{
    public static class ConstantTexts
    {
        public const string LicenseRequestForm_RequestNewLicense = "{0} - Yêu cầu cấp bản quyền mới";
        public const string LicenseRequestForm_Cancelled = "Quá trình kiểm tra chứng thư số bị dừng";
        public const string LicenseRequestForm_RequestLicenseKeyAnnouce1 = "Nhập mã sản phẩm để tạo yêu cầu cấp bản quyền";
        public const string LicenseRequestForm_PleaseWaitForVerifingCASigningCert = "Vui lòng đợi kiểm tra xong chứng thư số";
        public const string LicenseRequestForm_GeneratingLicenseServer = "Đang tạo yêu cầu cấp bản quyền...";
        public const string LicenseRequestForm_ProcessSuccessfully = "Tạo yêu cầu cấp bản quyền thành công";
        public const string LicenseRequestForm_LicenseServerUnavailable = "Không tạo được yêu cầu cấp bản quyền: {0}";
        public const string Error_CertNotFound = "Không tìm thấy chứng thư số";
        public const string Error_NoCertificateFoundInCSP = "Không có chứng thư số nào trong kho chứng thư";
        public const string Error_NoKeyEntered = "Chưa nhập mã sản phẩm";
        public const string Error_PleaseSelectAnotherCertificate = "Vui lòng chọn chứng thư số khác";
        public const string Error_IncorrectKeyCode = "Mã sản phẩm không đúng";
        public const string Error_CASigningCertInvalid = "Chứng thư số không hợp lệ";
        public const string Verification_AdditionalCertAuthorityFound = "Tìm thấy thêm nhà cung cấp chứng thư số";
        public const string Verification_BinaryVerificationFail = "Kiểm tra chữ ký không thành công";
        public const string Verification_BinaryVerificationPass = "Kiểm tra chữ ký thành công";
        public const string Verification_CertificateAuthorityFound = "Tìm thấy nhà cung cấp chứng thư số";
        public const string Verification_CertJustExpired = "Chứng thư số vừa hết hạn";
        public const string Verification_ChecksumComputationFailed = "Không tính được mã kiểm tra";
        public const string Verification_CheckSumVerificationFail = "Mã kiểm tra không khớp";
        public const string Verification_CRLNotDue = "Danh sách thu hồi chứng thư số chưa đến hạn cập nhật";
        public const string Verification_VerifyFailed = "Kiểm tra chứng thư số không thành công";
        public const string Verification_OcspReferenceHandlerNotFound = "Không kiểm tra trực tuyến (OCSP) được chứng thư số";
        public const string CASigningCertValidation_Success = "Chứng thư số hợp lệ";
        public const string CASigningCertValidation_CertStatus = "Trạng thái chứng thư số: ";
        public const string CASigningCertValidation_Unknown = "Không xác định";
        public const string CASigningCertValidation_InvalidCertInformation = "Thông tin chứng thư số không hợp lệ: ";
        public const string CASigningCertValidation_VerifyingWithLicensingServer = "Đang kiểm tra chứng thư số...";
        public const string CertificateInfo_Issuer = "Nhà cung cấp: {0}";
        public const string CertificateInfo_Validity = "Thời hạn sử dụng: từ ngày {0} đến {1}";
        public const string SubjectName = "Chủ sở hữu: {0}";
        public const string DateTimeFormat = "dd/MM/yyyy";
        public const string TipOfTips_TakeNote = "Lưu ý: chứng thư số được dùng để ký yêu cầu cấp bản quyền";
        public const string RSA_Signing = "1.2.840.113549.1.1.1";
        public const string RSA_SigningPss = "1.2.840.113549.1.1.10";
        public const string ECC_Signing1 = "1.2.840.10045.2.1";
    }

    /// <summary>The running program's product and company names, as its assembly gives them.</summary>
    public static class AppSettings
    {
        private static readonly Assembly Program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

        public static readonly object AppName = Program.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        public static readonly string CompanyName = Program.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company;
    }

    public enum SignatureValidationCodes
    {
        Success = 0,
        CertJustExpired = 1,
        OcspReferenceHandlerNotFound = 8,
        BinaryVerificationFail = 9,
        AdditionalCertAuthorityFound = 100,
        BinaryVerificationPass = 101,
        CertificateAuthorityFound = 102,
        ChecksumComputationFailed = 103,
        CheckSumVerificationFail = 104,
        CRLNotDue = 105,
        Fail = 106
    }
}
