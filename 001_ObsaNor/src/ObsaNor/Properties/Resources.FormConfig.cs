namespace ObsaNor.Properties
{
    // The settings screen's messages (the names are the ones FormConfig reads; the text follows the names).
    internal partial class Resources
    {
        internal static string _xin_chao = "Xin chào";
        internal static string saveconfig_select_image_info = "Tệp ảnh (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp";
        internal static string saveconfig_select_image_5mb_info = "Ảnh chữ ký không được lớn hơn 5MB";
        internal static string saveconfig_select_image_size_info = "Ảnh chữ ký không được lớn hơn 500 x 100 điểm ảnh";
        internal static string saveconfig_select_image_load_error_info = "Không tải được ảnh chữ ký";
    }
}
