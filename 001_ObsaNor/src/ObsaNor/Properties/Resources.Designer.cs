namespace ObsaNor.Properties {
    using System;
    
    
    /// <summary>
    ///   Lớp resource strongly-typed dùng để tìm kiếm các chuỗi bản địa hóa, v.v.
    /// </summary>
    // Lớp này được System.Resources.Tools.StronglyTypedResourceBuilder tự động tạo
    // bằng một công cụ như ResGen hoặc Visual Studio.
    // Để thêm hoặc bớt thành viên, hãy chỉnh sửa tệp .ResX và chạy lại ResGen
    // với tùy chọn /str, hoặc xây dựng lại dự án VS của bạn.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Trả về đối tượng ResourceManager được cache bởi lớp này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(global::PdfSigning.StringResources.DecodeString(11142), typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Ghi đè thuộc tính CurrentUICulture của luồng hiện hành cho tất cả
        ///   các tra cứu tài nguyên bằng cách sử dụng lớp tài nguyên strongly-typed này.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] _3077617_localhost_certificate {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11215), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap about {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11276), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap alert2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11287), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap banner {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11300), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11313), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BCY_CP_G2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11328), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BCY_DCS_G2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11347), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BCY_ROOT_G2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11368), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BCY_SS_G2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11391), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BKAVCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11410), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BNG_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11431), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] BTC_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11446), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] CA2_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11461), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap chungthuc {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11476), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] CP_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11495), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] DCS_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11508), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một chuỗi bản địa hóa.
        /// </summary>
        internal static string defaultProfiles {
            get {
                return ResourceManager.GetString(global::PdfSigning.StringResources.DecodeString(11523), resourceCulture);
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] EFYCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11554), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] FPTCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11573), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ic_cancel_2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11592), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ic_config {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11615), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ic_convert {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11634), resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ic_finished {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11655), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ic_info {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11678), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ic_temp {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11693), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ic_undo {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11708), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap loading2 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11723), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] MIC_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11740), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] MyriadPro {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11755), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] NCA_ROOT_G2_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11774), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] new_localhost {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11805), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] NEWTELCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11832), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap ok16 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11857), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap quoc_huy_vietnam {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11866), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] SafeCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11899), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap sigbg {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11920), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] SMARTSIGN_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11931), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] times {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11958), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] TRUSTCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11969), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap vgca {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(11992), resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] VGCA_ROOTCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(12001), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] vgca_signservice_web {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(12032), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] vgca_signservice_web_18_03_2020 {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(12073), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] VGCALicenseKeyGenerator {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(12136), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] VIETTELCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(12183), resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Tra cứu một tham số kiểu Byte[].
        /// </summary>
        internal static byte[] VNPTCA_BIN {
            get {
                object obj = ResourceManager.GetObject(global::PdfSigning.StringResources.DecodeString(12210), resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
