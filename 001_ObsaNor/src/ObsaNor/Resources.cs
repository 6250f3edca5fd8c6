namespace ObsaNor
{
    /// <summary>
    /// The handlers' message table (the names are the ones the handlers read; the text follows the names).
    /// </summary>
    internal static class Resources
    {
        public static string error_file_not_exsits = "Dữ liệu cần xử lý không tồn tại";
        public static string verify_signature_OK = "Xác thực chữ ký thành công";
        public static string error_message_standard = "Có lỗi xảy ra: {0}";
    }
}

// Imported by the handlers that read the table above; it holds no type of its own.
namespace ObsaNor.Licensing
{
}
