// Stand-in for the VGCA libraries FormSignMsg imports: the VGCA licence check and the signer cache. The licence check
// stays in force: no licence file is made here, and ValidateLicense refuses every licence it is given. The cache keeps
// nothing (nothing reads it back). The smart-card logging and eSign service namespaces are only imported.
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace VGCA.VGCASignHandler
{
    public class VGCALicense
    {
        private VGCALicense(byte[] content)
        {
            Content = content;
        }

        public byte[] Content { get; }

        /// <summary>The licence file at path; throws when there is none.</summary>
        public static VGCALicense Load(string path)
        {
            return new VGCALicense(File.ReadAllBytes(path));
        }
    }

    public static class VGCALicenseAuthorization
    {
        public static readonly string LICENSE_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VGCA", "vgca.lic");

        /// <summary>Refuses every licence: the licence check can't be passed here.</summary>
        public static void ValidateLicense(VGCALicense license)
        {
            throw new UnauthorizedAccessException("Giấy phép VGCA không hợp lệ.");
        }
    }
}

namespace VGCA.LibCoreCA.smartcard
{
    public static class SignerCache
    {
        public static void Save(X509Certificate2 signer)
        {
        }
    }
}

namespace VGCA.LibCoreCA.Logging { internal static class Namespace { } }
namespace VGCA.WSProxyV2.eSign.SignService { internal static class Namespace { } }
