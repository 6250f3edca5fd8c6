using ObsaNor.Crypto;

namespace ObsaNor.Utils
{
    /// <summary>
    /// The batch CV signing form's messages, labels and placement values (the names are the ones FormSignLyLich reads;
    /// the text follows the names).
    /// </summary>
    public static class Consts
    {
        public static string MSG_CERT_CHECKING = "Đang kiểm tra chứng thư số...";
        public static string MSG_SIGN_ALREADY_PROGRESS = "Đang {0}, vui lòng chờ";
        public static string MSG_SIGNER_NAME_MISSING = "Không tìm thấy tên người ký";
        public static string MSG_USBTOKEN_REQUIRED = "Không tìm thấy chứng thư số, vui lòng cắm USB Token";
        public static string MSG_SELECT_CERT_REQUIRED = "Vui lòng chọn chứng thư số";
        public static string MSG_SELECT_CERT_REQUIRED_INVALID = "Chứng thư số đã chọn không hợp lệ";
        public static string MSG_SIGN_INPROGRESS = "Đang ký số...";
        public static string MSG_SIGNATURE_APPEARANCE_MISSING = "Chưa có mẫu chữ ký";
        public static string MSG_SIGN_STATUS_DOWNLOADING_FILE = "Đang tải tệp";
        public static string MSG_SIGN_STATUS_CHECKING_APPEARANCE = "Đang tìm vị trí chữ ký";
        public static string MSG_CERT_UPLOAD_INPROGRESS = "Đang tải tệp đã ký lên";
        public static string MSG_UPLOAD_COMPLETED = "Đã ký và tải lên";
        public static string MSG_REMOVE_FILE_EXCEPTION = "Không xóa được tệp tạm";
        public static string MSG_UNABLE_FIND_SIGN_POSITION = "Không tìm được vị trí đặt chữ ký";
        public static string INTERFACE_LABEL_PING = "Ký số";
        public static string INTERFACE_LABEL_TYPESIGN_LYLICH = "{0} - Ký số lý lịch";
        public static string INTERFACE_LABEL_CHECK_CERT = "kiểm tra chứng thư số";
        public static string INTERFACE_LABEL_CLOSE = "Đóng";
        /// <summary>The number of files, of those signed and of those that failed.</summary>
        public static string SIGN_SUCCCESSFULLY = "Đã xử lý {0} tệp: {1} tệp ký thành công, {2} tệp lỗi";
        public static string ERR_OCCUR = "Có lỗi xảy ra: ";
        public static string ERR_SIGN_FILES = "Lỗi ký danh sách tệp";
        public static string SIGN_REASON = "Người ký: {0}";
        /// <summary>The upload field that carries the file's id.</summary>
        public static string SIGN_FILE_ID = "FileId";
        public static string HASH_ALGORITHM = "SHA-256";

        /// <summary>Passed as FindPagesWithText's page, where 0 searches every page.</summary>
        public static int DEFAULT_MAX_VALUE = 0;
        public static int MAX_LENGTH_LOOKING_KEYWORD = 0;
        public static int INTERFACE_SELECT_INDEX_SIGNATURE_DISPLAY = SignatureProfile.PROFILE_TYPE_CA_NHAN;
        public static int INTERFACE_SELECT_INDEX_STAMP = SignatureProfile.PROFILE_TYPE_TO_CHUC;
        /// <summary>Points between the signer's name and the box.</summary>
        public static int MARGIN_px = 5;
        public static int MARGIN_py = 5;
        /// <summary>The TSA client's token size estimate (bytes).</summary>
        public static int TSA_TOKEN_EXPIRED_SECOND = 8192;
        /// <summary>A profile's mode with image and text (0 text only, 2 image only).</summary>
        public const int INTERFACE_CHK_SHOW_TEXT = 1;
        /// <summary>The share of the name's height above its baseline where the box starts.</summary>
        public static float REVISE_HEIGHT = 1f;
    }
}
