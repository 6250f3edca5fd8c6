namespace ObsaNor.Crypto
{
    /// <summary>The comment form's log messages (the text follows the names).</summary>
    public static class CryptoContain
    {
        public static string MESSAGE_ERROR = "Có lỗi xảy ra";
        public static string LOG_EVENT_CLEAR_TEMP_FAIL = "Không xóa được tệp tạm khi đóng cửa sổ";
    }
}
