using Outcome = VGCACrypto.CertChecker.Outcome;

namespace ObsaNor.Support.Const
{
    /// <summary>
    /// The ND63 signing form's messages (the text follows the names), its statuses (0 signed and uploaded, 1 the file
    /// could not be had or uploaded, 2 signing failed, 3 cancelled), progress steps and stamp layout, and the
    /// certificate check's results by name (CertChecker.Verify()'s numbers; the token's own checks never come here).
    /// </summary>
    public static class Constants
    {
        public const int CHECK_CERT_ERROR_EXPIRED = (int)Outcome.Expired;
        public const int CHECK_CERT_ERROR_DATE = (int)Outcome.NotYetValid;
        public const int CHECK_CERT_ERROR_UNTRUSTED = (int)Outcome.Untrusted;
        public const int CHECK_CERT_ERROR_KEYUASGE = (int)Outcome.KeyUsage;
        public const int CHECK_CERT_ERROR_REVOKED = (int)Outcome.Revoked;
        public const int CHECK_CERT_ERROR_UNKNOWN = (int)Outcome.CantCheckOnline;
        public const int CHECK_CERT_ERROR_INVALID_TOKEN = 101;
        public const int CHECK_CERT_ERROR_INVALID_TOKEN_VALUE = 102;
        public const int CHECK_CERT_ERROR_INVALID_TOKEN_EXPIRED = 103;
        public const int CHECK_CERT_ERROR_INVALID_TOKEN_ALGORITHM = 104;
        public const int CHECK_CERT_ERROR_INVALID_TOKEN_USER = 105;

        public static int SIGN_OK = 0;
        public static int SIGN_FAIL = 1;
        public static int SIGN_ERORR = 2;
        public static int SIGN_INVALID = 3;

        public static int UPLOAD_START = 0;
        public static int UPLOAD_PROGRESS = 50;
        public static int UPLOAD_FINSIH = 100;
        public static int UPLOAD_FAIL = 100;
        public static int VERIFY_OK = 100;
        public static int VERIFY_FAIL = 100;

        public static int SIGNING_IMAGE_WIDTH = 10;
        public static int SIGNING_IMAGE_HEIGHT = 10;
        public static int MAX_CHAR_SIGNING_AT = 10;
        public static int SIGNING_AT_FONT_SIZE = 10;
        public static float SIGNING_AT_NUMBER_LINE = 4;
        public static int TSA_TOKEN_SIZE = 8192;

        public static string FIELD_FILE = "file";
        public static string SIGNATURE_TYPE_NAME = "application/pdf";
        public static string VIET_NAM = "Việt Nam";
        public static string FORM_TITLE_TEMPLATE = "{0} - {1}";
        public static string SIGNING_AT_TEMPLATE = "Ký tại: {0}\nChức vụ: {1}\nNgười ký: {2}\nThời gian: {3}";
        public static string SIGNATURE_DESCRIPTION_TEMPLATE = "Ký bởi: {2}\nChức vụ: {1}\nCơ quan: {0}\nThời gian ký: {3}";
        public static string SIGN_REASON = "Đã ký bởi {0}";

        public static string LOADING = "Đang tải";
        public static string SIGNING_WITH_CERT = "Ký bằng chứng thư số";
        public static string NOT_PDF_FILE = "Tệp cần ký không phải tệp PDF";
        public static string OPEN_FILE_ERROR = "Không mở được tệp cần ký";
        public static string OPEN_FILE_ERROR_LOG = "Lỗi mở tệp cần ký";
        public static string LOAD_FILE_ERROR = "Không tải được tệp cần ký";
        public static string LOAD_FILE_ERROR_LOG = "Lỗi tải tệp cần ký";
        public static string DOWNLOADING_FILE = "Đang tải tệp xuống...";
        public static string DOWNLOAD_PROGRESS = "Đang tải tệp xuống...";
        public static string DONE = "Hoàn thành";
        public static string DOWNLOAD_FAIL_MSG = "Tải tệp xuống không thành công";
        public static string DOWNLOAD_ERROR_MSG = "Không tải được tệp cần ký từ máy chủ";
        public static string DOWNLOAD_ERROR_LOG = "Lỗi tải tệp cần ký từ máy chủ";
        public static string ERROR_MSG = "Đã có lỗi xảy ra, ký số không thành công";
        public static string ERROR_MSG_UNKNOWN = "Đã có lỗi không xác định";
        public static string CANCEL_DOWNLOAD = "Người dùng hủy tải tệp xuống";
        public static string EXTENSION_ERROR = "Lỗi tiện ích ký số, tải tệp xuống không thành công";
        public static string EXTENSION_ERROR_STATUS = "Lỗi tiện ích ký số";
        public static string INVALID_DOWNLOADED_FILE = "Tệp tải xuống không hợp lệ";
        public static string INVALID_DOWNLOADED_FILE_MSG = "Tệp tải xuống không phải tệp PDF hợp lệ";
        public static string INVALID_DOWNLOADED_FILE_LOG = "Lỗi tệp tải xuống không hợp lệ";
        public static string UPLOADING_FILE = "Đang tải tệp đã ký lên...";
        public static string UPLOAD_PROCESS = "Đang tải tệp đã ký lên, vui lòng đợi";
        public static string UPLOAD_ERROR = "Tải tệp đã ký lên không thành công";
        public static string UPLOAD_ERROR_LOG = "Lỗi tải tệp đã ký lên";
        public static string UPLOAD_ERROR_UNKNOWN = "Lỗi không xác định khi tải tệp đã ký lên";
        public static string UPLOAD_ERROR_UNKNOWN_MSG = "Đã có lỗi không xác định khi tải tệp đã ký lên";
        public static string UPLOAD_ERROR_UNKNOWN_LOG = "Lỗi không xác định khi tải tệp đã ký lên";
        public static string UPLOAD_EXTENSION_ERROR = "Lỗi tiện ích ký số, tải tệp lên không thành công";
        public static string UPLOAD_EXTENSION_ERROR_LOG = "Lỗi tiện ích ký số khi tải tệp lên";
        public static string CANCEL_SIGN = "Người dùng hủy ký";
        public static string CANCEL_SIGN_LOG = "Người dùng hủy ký";
        public static string CANCEL_VERIFY = "Đã hủy kiểm tra chứng thư số";
        public static string VERIFY_WARNING = "Không kiểm tra trực tuyến được chứng thư số";
        public static string VERIFY_FAIL_ERROR_KEYUASGE = "Chứng thư số không dùng được để ký";
        public static string VERIFY_FAIL_ERROR_DATE = "Chứng thư số chưa có hiệu lực";
        public static string VERIFY_FAIL_CERE_REVOKED = "Chứng thư số đã bị thu hồi";
        public static string VERIFY_FAIL_CERT_CHAIN = "Chứng thư số không được tin cậy";
        public static string CERT_EXPIRED = "Chứng thư số đã hết hạn";
        public static string INVALID_TOKEN = "Thiết bị ký số không hợp lệ";
        public static string INVALID_TOKEN_VALUE = "Giá trị trên thiết bị ký số không hợp lệ";
        public static string INVALID_TOKEN_EXPIRED = "Thiết bị ký số đã hết hạn";
        public static string INVALID_TOKEN_ALGORITHM = "Thuật toán của thiết bị ký số không được hỗ trợ";
        public static string INVALID_TOKEN_USER = "Người dùng thiết bị ký số không hợp lệ";
        public static string VERIFY_FAIL_MESSAGE = "Chứng thư số không hợp lệ: ";
        public static string TOOLTIP_INFO_FILE = "Chứng thư số hợp lệ";
        public static string TOOL_TIP_READY = "Sẵn sàng ký";
        public static string NO_CERT = "Không có chứng thư số trên máy tính";
        public static string SELECT_CERT = "Chưa chọn chứng thư số";
        public static string INVALID_KEYPAIR = "Chứng thư số chưa được kiểm tra hợp lệ";
        public static string INVALID_KEYPAIR_ERROR = "Chứng thư số chưa được kiểm tra hợp lệ";
        public static string CERT_NOT_VERIFIED = "Chứng thư số chưa được kiểm tra hợp lệ";
        public static string SIGN_PROCESS = "Đang ký số...";
        public static string SIGN_ERROR = "Ký số không thành công: {0}";
        public static string SIGN_DONE = "Ký số thành công";
    }
}
