using System;
using System.IO;
using AppSoftware.LicenceEngine.KeyVerification;
using ObsaNor.Crypto;

namespace ObsaNor.License
{
    /// <summary>
    /// Decides whether a licence may be used here: it must be for this machine, in its period, and for a product key
    /// that passes the key check.
    /// </summary>
    public static class VELTARALicenseAuthorization
    {
        public static readonly string LICENSE_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELTARA", "license.lic");

        /// <summary>The number of key bytes a product key carries (the registration checks five).</summary>
        private const int KEY_BYTES = 5;

        public static void ValidateLicense(VELTARALicense license)
        {
            if (license == null)
                throw new Exception("Giấy phép không có nội dung");
            if (license.ProductID != FingerPrint.Value())
                throw new Exception("Giấy phép không được cấp cho máy này");
            if (DateTime.Now < license.StartDate || DateTime.Now > license.EndDate)
                throw new Exception("Giấy phép đã hết hạn hoặc chưa có hiệu lực");
            if (string.IsNullOrEmpty(license.ProductKey) || !new PkvKeyCheck().CheckKeyChecksum(license.ProductKey, KEY_BYTES))
                throw new Exception("Mã kích hoạt bản quyền của giấy phép không hợp lệ");
        }
    }
}
