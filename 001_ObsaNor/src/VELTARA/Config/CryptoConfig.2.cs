/*
 * Reads and writes the application's signing configuration, which lives in two places. PDF
 * signature profiles are kept as a JSON file in the user's application-data folder: the
 * constructor loads that file into a list once, and SaveProfiles writes the list back. All other
 * settings are registry values, reached through the static GetConfigByKey and SetConfigByKey
 * switches. Most typed properties call GetConfigByKey, parse the raw object and fall back to a
 * fixed value when it is missing or malformed. PdfSignerDefault joins the two stores by indexing
 * the profile list with the id read from the registry. Static helpers convert Bitmap images to and
 * from Base64 text and to iText image data.
 */
using Newtonsoft.Json;
using PdfSigning;
using System;
using System.Drawing;
using System.IO;
using ObsaNor;
using ObsaNor.Crypto;

namespace VELTARA.Config
{
    /// <summary>
    /// Instance state is only the profile list and currentProfileId. Registry access is static, so
    /// every instance and every direct caller of GetConfigByKey or SetConfigByKey works against the
    /// same stored values.
    /// </summary>
    public class CryptoConfig
    {
        #region Khai báo key luu Configuration trên registry
        /// <summary>
        /// Subkey paths handed to XRegistry. The switches below pick one per ConfigKey: proxy
        /// settings go under the Connection path, TSA, CAdES and PSS flags under Sign, revocation
        /// settings under CertChecker, the endpoint under AppService, and profile and sign-option
        /// values under vSign.
        /// </summary>
        private const string VELTARA_BASE_KEY = @"SOFTWARE\VELTARA";
        private const string VELTARA_CONNECT_KEY = @"SOFTWARE\VELTARA\Connection";
        private const string VELTARA_VSIGN = @"SOFTWARE\VELTARA\vSign";
        private const string VELTARA_SIGN = @"SOFTWARE\VELTARA\Sign";
        private const string VELTARA_CERTCHECK = @"SOFTWARE\VELTARA\CertChecker";
        private const string VELTARA_PDF = @"SOFTWARE\VELTARA\Pdf";
        private const string VELTARA_CERT = @"SOFTWARE\VELTARA\Certificates";

        private const string VELTARA_APPSERVICE = @"SOFTWARE\VELTARA\AppService";
        private const string VELTARA_STANDARD = @"SOFTWARE\VELTARA\Standard";
        #endregion

        /// <summary>
        /// Day first, then month, then four-digit year, then a 24-hour clock with seconds; strings
        /// parsed with this format must follow the same order.
        /// </summary>
        public static readonly String DATE_TIME_FORMAT = "dd/MM/yyyy HH:mm:ss";
        /// <summary>
        /// Per-user roaming application-data folder joined with the application's folder name; the
        /// profile JSON file sits directly inside it.
        /// </summary>
        public static readonly string WORKING_PATH = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VELTARA Co.,Ltd");
        /// <summary>
        /// The constructor and SaveProfiles use this one path, so every instance for the current
        /// user shares one profile file, and each SaveProfiles call overwrites whatever the file
        /// held before.
        /// </summary>
        public static readonly string SIGNATURE_PROFILE_PATH = Path.Combine(WORKING_PATH, "PdfSignProfiles.json");
        /// <summary>
        /// Fallback index that PdfSignerDefault uses when the registry holds no default profile id.
        /// </summary>
        private int currentProfileId;

        /// <summary>
        /// When the load fails (unreadable file or bad JSON), the exception is logged and swallowed
        /// and profiles stays null. PdfSignerProfiles then returns null and SaveProfiles writes
        /// nothing, so a damaged file is left as it is.
        /// </summary>
        public CryptoConfig()
        {
            try
            {
                // Check xem file profile của người dùng đã tồn tại hay chưa, nếu đã tồn tại thì lấy giá trị
                if (!File.Exists(CryptoConfig.SIGNATURE_PROFILE_PATH))
                {
                    // The list is assigned before the file is written, so if creating the file
                    // fails the instance still holds an empty list rather than null.
                    this.profiles = new System.Collections.Generic.List<SignatureProfile>();
                    // Nếu file chưa tồn tại thì tạo file mới để lưu Profile trong tương lai
                    File.WriteAllText(CryptoConfig.SIGNATURE_PROFILE_PATH, JsonConvert.SerializeObject(this.profiles));
                }
                else
                {
                    // A file containing just the JSON literal null deserializes to null, which
                    // leaves the instance in the same state as a failed load.
                    this.profiles = JsonConvert.DeserializeObject<System.Collections.Generic.List<SignatureProfile>>(File.ReadAllText(CryptoConfig.SIGNATURE_PROFILE_PATH));
                }
            }
            catch(Exception ex)
            {
                // Construction does not throw from here; a caller can only tell a failed load
                // apart from an empty "[]" file because profiles is null instead of empty.
                ServiceHelper.LogException(ex, true);
            }
        }

        /// <summary>
        /// Danh sách tất cả các Signature Profile
        /// </summary>
        private System.Collections.Generic.List<SignatureProfile> profiles;
        /// <summary>
        /// Returns the live list, not a copy, so profiles added, removed or edited through it are
        /// exactly what the next SaveProfiles call writes.
        /// </summary>
        public System.Collections.Generic.List<SignatureProfile> PdfSignerProfiles
        {
            get
            {
                return this.profiles;
            }
        }

        /// <summary>
        /// The stored id is used as a position in the list, not matched against a field of the
        /// profile. With three profiles, a stored id of 1 gives the second profile, while a stored
        /// id of 5 goes out of range and the catch returns null.
        /// </summary>
        public SignatureProfile PdfSignerDefault
        {
            get
            {
                try
                {
                    // Returns the profile named by DefaultProfileId; when no default is stored,
                    // currentProfileId (0) picks the first profile. An empty list, or a null list
                    // after a failed load, throws here and the catch turns that into null.
                    int defaultId = this.DefaultProfileId;
                    return this.profiles[defaultId >= 0 ? defaultId : this.currentProfileId];
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// -1 means no default. It is returned when the value is absent, and also when reading
        /// throws or the stored object is not a boxed int, since the cast at the return then
        /// throws.
        /// </summary>
        public int DefaultProfileId
        {
            get
            {
                try
                {
                    if (GetConfigByKey(ConfigKey.DefaultProfileId) == null) return -1;
                    return (int)GetConfigByKey(ConfigKey.DefaultProfileId);
                }
                catch(Exception)
                {
                    return -1;
                }
            }
            // The value is written as given. Writing -1 reads back as no default, the same as an
            // absent value.
            set
            {
                SetConfigByKey(ConfigKey.DefaultProfileId, value);
            }
        }

        /// <summary>
        /// Stored in the registry as a JSON array string, and accepted only with exactly five
        /// elements. A stored "[false,true,true,false,false]" comes back as that array. A missing
        /// value, bad JSON or "[true,true]" all give the fallback array below.
        /// </summary>
        public bool[] SignOptions
        {
            get
            {
                try
                {
                    bool[] signOptions = JsonConvert.DeserializeObject<bool[]>((String)GetConfigByKey(ConfigKey.SignOptions));
                    // This throw only jumps to the catch, so an array of the wrong length is
                    // replaced by the fallback rather than reported.
                    if (signOptions.Length != 5) throw new Exception();
                    return signOptions;
                }
                catch
                {
                    return new bool[] { true, true, false, false, true };
                }
            }
            // Any array is serialized and stored, but one without exactly five elements reads back
            // as the fallback.
            set
            {
                SetConfigByKey(ConfigKey.SignOptions, JsonConvert.SerializeObject(value));
            }
        }

        /// <summary>
        /// The value is parsed as text. Boolean.TryParse accepts "True" or "False" in any case,
        /// with surrounding whitespace allowed. An absent value gives null, TryParse fails, and the
        /// result is false.
        /// </summary>
        public bool UsedTsa
        {
            get
            {
                object o = GetConfigByKey(ConfigKey.UseTsa);
                Boolean b = false;
                if (Boolean.TryParse((string)o, out b))
                {
                    return b;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Same text parsing as UsedTsa, applied to the CAdES flag under the Sign subkey; absent or
        /// unparsable text gives false.
        /// </summary>
        public bool UsedCAdES
        {
            get
            {
                object o = GetConfigByKey(ConfigKey.UseCades);
                Boolean b = false;
                if (Boolean.TryParse((string)o, out b))
                {
                    return b;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Reads the same registry value as IsPSS with the same parsing, so the two properties
        /// always return the same result.
        /// </summary>
        public bool IsPss
        {
            get
            {
                object o = GetConfigByKey(ConfigKey.IsPSS);
                Boolean b = false;
                if (Boolean.TryParse((string)o, out b))
                {
                    return b;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns true without reading the registry. The AllowedOnlineCheckingCert value that
        /// GetConfigByKey and SetConfigByKey handle has no effect on this property.
        /// </summary>
        public bool AllowedOnlineCheckingCert
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Unlike the other flags, an absent or unparsable value gives true, so this check stays
        /// enabled unless text that parses as false is stored.
        /// </summary>
        public bool AllowedOCSPForCheckingSigningCert
        {
            get
            {
                object o = GetConfigByKey(ConfigKey.AllowedOCSPForCheckingSigningCert);
                Boolean b = false;
                if (Boolean.TryParse((string)o, out b))
                {
                    return b;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Stored as one string with entries separated by '|', and empty pieces are dropped. For
        /// example, "a||b|" gives ["a","b"]. A null or empty value gives null rather than an empty
        /// array, but "|" alone gives an empty array, so callers must handle both.
        /// </summary>
        public string[] AdditionalCrls
        {
            get
            {
                try
                {
                    string d = (String)GetConfigByKey(ConfigKey.AdditionalCrls);
                    if (!String.IsNullOrEmpty(d))
                    {
                        return d.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Integer text parsed with Int32.TryParse. For example, "2" gives 2, while "x", an empty
        /// string or an absent value gives 0.
        /// </summary>
        public int RevocationMode
        {
            get
            {
                string d = (String)GetConfigByKey(ConfigKey.RevocationMode);
                int i = 0;
                if (Int32.TryParse(d, out i))
                {
                    return i;
                }
                return 0;
            }
        }

        /// <summary>
        /// Get the value specified by ConfigKey
        /// </summary>
        public string TsaAddress
        {
            // No fallback: the result is null when no address is stored.
            get
            {
                return (string)GetConfigByKey(ConfigKey.TsaAddress);
            }
        }

        /// <summary>
        /// Same key and parsing as IsPss; either property can be used.
        /// </summary>
        public bool IsPSS
        {
            get
            {
                object o = GetConfigByKey(ConfigKey.IsPSS);
                Boolean b = false;
                if (Boolean.TryParse((string)o, out b))
                {
                    return b;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Get the value specified by ConfigKey
        /// </summary>
        public string EndpointAddress
        {
            // No fallback: the result is null when no endpoint is stored.
            get
            {
                return (string)GetConfigByKey(ConfigKey.EndpointAddress);
            }
        }

        /// <summary>
        /// Lưu lại Profile được tạo hoặc chỉnh sửa vào file 
        /// </summary>
        public void SaveProfiles()
        {
            // Write failures are logged rather than thrown, so callers are not told whether the
            // profiles reached disk.
            try
            {
                // With profiles null after a failed load, nothing is written, which keeps the
                // existing file from being replaced by the text null.
                if (this.profiles != null)
                {
                    File.WriteAllText(CryptoConfig.SIGNATURE_PROFILE_PATH, JsonConvert.SerializeObject(this.profiles));
                }
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(ex, true);
            }
        }

        /// <summary>
        /// Get the value specified by ConfigKey
        /// </summary>
        /// <param name="key"> ConfigKey </param>
        /// <returns> Value </returns>
        public static object GetConfigByKey(ConfigKey key)
        {
            // For the matching case, an XRegistry is opened on that key's subkey and one value
            // name is read. The finally disposes it even when Read throws, but there is no catch,
            // so read errors still reach the caller. The returned object is whatever Read
            // produced, and each property decides how to convert it.
            XRegistry reg = null;
            object rs = null;
            try
            {
                switch (key)
                {
                    case ConfigKey.UseProxy:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_USEPROXY);
                        break;
                    case ConfigKey.AutoDetectProxy:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_AUTODETECT_PX);
                        break;
                    case ConfigKey.UsePxAuth:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_USE_PXAUTH);
                        break;
                    case ConfigKey.BypassPxForLocal:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_BYTPASSPX_FORLOCAL);
                        break;
                    case ConfigKey.PxAddress:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXADDRESS);
                        break;
                    case ConfigKey.PxPort:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXPORT);
                        break;
                    case ConfigKey.PxUsername:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXUSER);
                        break;
                    case ConfigKey.PxPassword:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXPASS);
                        break;
                    case ConfigKey.UseTsa:
                        reg = new XRegistry(VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_USETSA);
                        break;
                    case ConfigKey.TsaAddress:
                        reg = new XRegistry(VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_TSAADD);
                        break;
                    case ConfigKey.AllowedOnlineCheckingCert:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_ALLOW_ONLINECHECK);
                        break;
                    case ConfigKey.AllowedOCSPForCheckingSigningCert:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_ALLOWED_OCSPFORCHECKSIGN);
                        break;
                    case ConfigKey.RevocationMode:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_REVOCATIONMODE);
                        break;
                    case ConfigKey.AdditionalCrls:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_ADDITIONALCRLS);
                        break;
                    case ConfigKey.EndpointAddress:
                        reg = new XRegistry(VELTARA_APPSERVICE);
                        rs = reg.Read(XRegistry.C_ENDPOINTADD);
                        break;
                    case ConfigKey.CACertInstalled:
                        reg = new XRegistry(VELTARA_VSIGN);
                        rs = reg.Read(XRegistry.C_CACERT_INSTALLED);
                        break;
                    case ConfigKey.DefaultProfileId:
                        reg = new XRegistry(VELTARA_VSIGN);
                        rs = reg.Read(XRegistry.C_DEFAULT_PROFILEID);
                        break;
                    case ConfigKey.SignOptions:
                        reg = new XRegistry(VELTARA_VSIGN);
                        rs = reg.Read(XRegistry.C_SIGN_OPTIONS);
                        break;
                    case ConfigKey.UseCades:
                        reg = new XRegistry(VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_USECAdES);
                        break;
                    case ConfigKey.IsPSS:
                        reg = new XRegistry(VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_ISPSS);
                        break;
                    // A ConfigKey with no case here opens nothing and returns null, which callers
                    // cannot tell apart from an absent value.
                    default:
                        break;
                }
            }
            finally
            {
                // reg stays null for unmatched keys, so the check keeps Dispose from running on
                // nothing.
                if (reg != null) reg.Dispose();
            }
            return rs;
        }

        /// <summary>
        /// Get the value specified by ConfigKey
        /// </summary>
        /// <param name="baseKey"> Appliaction registry base key </param>
        /// <param name="key"> ConfigKey </param>
        /// <returns> Value </returns>
        public static object GetConfigByKey(Microsoft.Win32.RegistryKey baseKey, ConfigKey key)
        {
            // Uses the same key-to-subkey routing as the other overload, but opens each subkey
            // under the caller's baseKey. A new ConfigKey needs a matching case in both
            // GetConfigByKey overloads and in SetConfigByKey, or its reads and writes would land
            // in different places.
            XRegistry reg = null;
            object rs = null;
            try
            {
                switch (key)
                {
                    case ConfigKey.UseProxy:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_USEPROXY);
                        break;
                    case ConfigKey.AutoDetectProxy:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_AUTODETECT_PX);
                        break;
                    case ConfigKey.UsePxAuth:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_USE_PXAUTH);
                        break;
                    case ConfigKey.BypassPxForLocal:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_BYTPASSPX_FORLOCAL);
                        break;
                    case ConfigKey.PxAddress:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXADDRESS);
                        break;
                    case ConfigKey.PxPort:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXPORT);
                        break;
                    case ConfigKey.PxUsername:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXUSER);
                        break;
                    case ConfigKey.PxPassword:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CONNECT_KEY);
                        rs = reg.Read(XRegistry.C_PXPASS);
                        break;
                    case ConfigKey.UseTsa:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_USETSA);
                        break;
                    case ConfigKey.TsaAddress:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_TSAADD);
                        break;
                    case ConfigKey.AllowedOnlineCheckingCert:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_ALLOW_ONLINECHECK);
                        break;
                    case ConfigKey.AllowedOCSPForCheckingSigningCert:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_ALLOWED_OCSPFORCHECKSIGN);
                        break;
                    case ConfigKey.RevocationMode:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_REVOCATIONMODE);
                        break;
                    case ConfigKey.AdditionalCrls:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_CERTCHECK);
                        rs = reg.Read(XRegistry.C_ADDITIONALCRLS);
                        break;
                    case ConfigKey.EndpointAddress:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_APPSERVICE);
                        rs = reg.Read(XRegistry.C_ENDPOINTADD);
                        break;
                    case ConfigKey.CACertInstalled:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_VSIGN);
                        rs = reg.Read(XRegistry.C_CACERT_INSTALLED);
                        break;
                    case ConfigKey.DefaultProfileId:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_VSIGN);
                        rs = reg.Read(XRegistry.C_DEFAULT_PROFILEID);
                        break;
                    case ConfigKey.SignOptions:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_VSIGN);
                        rs = reg.Read(XRegistry.C_SIGN_OPTIONS);
                        break;
                    case ConfigKey.UseCades:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_USECAdES);
                        break;
                    case ConfigKey.IsPSS:
                        reg = new XRegistry(baseKey, CryptoConfig.VELTARA_SIGN);
                        rs = reg.Read(XRegistry.C_ISPSS);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                if (reg != null) reg.Dispose();
            }
            return rs;
        }

        /// <summary>
        /// Set the value specified by ConfigKey
        /// </summary>
        /// <param name="key"> ConfigKey </param>
        /// <param name="value"> Value </param>
        public static void SetConfigByKey(ConfigKey key, object value)
        {
            // Mirrors the routing of the one-argument GetConfigByKey, so a value written here is
            // read back there. value is passed to Write unchanged. The DefaultProfileId setter
            // passes an int and SignOptions passes a JSON string, while the boolean getters parse
            // text, so flags written as "True" or "False" read back correctly.
            XRegistry reg = null;
            try
            {
                switch (key)
                {
                    case ConfigKey.UseProxy:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_USEPROXY, value);
                        break;
                    case ConfigKey.AutoDetectProxy:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_AUTODETECT_PX, value);
                        break;
                    case ConfigKey.UsePxAuth:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_USE_PXAUTH, value);
                        break;
                    case ConfigKey.BypassPxForLocal:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_BYTPASSPX_FORLOCAL, value);
                        break;
                    case ConfigKey.PxAddress:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_PXADDRESS, value);
                        break;
                    case ConfigKey.PxPort:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_PXPORT, value);
                        break;
                    case ConfigKey.PxUsername:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_PXUSER, value);
                        break;
                    case ConfigKey.PxPassword:
                        reg = new XRegistry(VELTARA_CONNECT_KEY);
                        reg.Write(XRegistry.C_PXPASS, value);
                        break;
                    case ConfigKey.UseTsa:
                        reg = new XRegistry(VELTARA_SIGN);
                        reg.Write(XRegistry.C_USETSA, value);
                        break;
                    case ConfigKey.TsaAddress:
                        reg = new XRegistry(VELTARA_SIGN);
                        reg.Write(XRegistry.C_TSAADD, value);
                        break;
                    case ConfigKey.AllowedOnlineCheckingCert:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        reg.Write(XRegistry.C_ALLOW_ONLINECHECK, value);
                        break;
                    case ConfigKey.AllowedOCSPForCheckingSigningCert:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        reg.Write(XRegistry.C_ALLOWED_OCSPFORCHECKSIGN, value);
                        break;
                    case ConfigKey.RevocationMode:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        reg.Write(XRegistry.C_REVOCATIONMODE, value);
                        break;
                    case ConfigKey.AdditionalCrls:
                        reg = new XRegistry(VELTARA_CERTCHECK);
                        reg.Write(XRegistry.C_ADDITIONALCRLS, value);
                        break;
                    case ConfigKey.EndpointAddress:
                        reg = new XRegistry(VELTARA_APPSERVICE);
                        reg.Write(XRegistry.C_ENDPOINTADD, value);
                        break;
                    case ConfigKey.CACertInstalled:
                        reg = new XRegistry(VELTARA_VSIGN);
                        reg.Write(XRegistry.C_CACERT_INSTALLED, value);
                        break;
                    case ConfigKey.DefaultProfileId:
                        reg = new XRegistry(VELTARA_VSIGN);
                        reg.Write(XRegistry.C_DEFAULT_PROFILEID, value);
                        break;
                    case ConfigKey.SignOptions:
                        reg = new XRegistry(VELTARA_VSIGN);
                        reg.Write(XRegistry.C_SIGN_OPTIONS, value);
                        break;
                    case ConfigKey.UseCades:
                        reg = new XRegistry(VELTARA_SIGN);
                        reg.Write(XRegistry.C_USECAdES, value);
                        break;
                    case ConfigKey.IsPSS:
                        reg = new XRegistry(VELTARA_SIGN);
                        reg.Write(XRegistry.C_ISPSS, value);
                        break;
                    // An unmatched key writes nothing and raises no error.
                    default:
                        break;
                }
            }
            finally
            {
                // Disposal runs even when Write throws; the exception still propagates to the
                // caller.
                if (reg != null) reg.Dispose();
            }
        }



        /// <summary>
        /// Chuyển đổi Bitmap sang Base64
        /// </summary>
        public static String BitmapToBase64(Bitmap img)
        {
            // The Base64 text holds the encoded image file bytes, so Base64ToBitmap can decode it
            // back through Image.FromStream.
            using (MemoryStream stream = new MemoryStream())
            {
                // Saving with RawFormat keeps the format the image was loaded from, so a JPEG
                // stays JPEG in the Base64 text; a Bitmap created in memory rather than loaded
                // from data has no such format and is saved as PNG.
                img.Save(stream, img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.MemoryBmp) ? System.Drawing.Imaging.ImageFormat.Png : img.RawFormat);
                // ToArray copies the buffer, so the byte array stays valid after the using block
                // disposes the stream.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Chuyển đổi Base64 sang Bitmap
        /// </summary>
        public static Bitmap Base64ToBitmap(string imgBase64)
        {
            // Null input, malformed Base64 and bytes that are not an image all end up as one
            // Exception with a Vietnamese message and the original error as InnerException.
            try
            {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(imgBase64)))
                {
                    // A GDI+ image loaded from a stream needs that stream kept open while the
                    // image lives. Copying it into a new Bitmap gives a result that does not
                    // depend on the MemoryStream, which is disposed when the using block ends.
                    return new Bitmap(System.Drawing.Image.FromStream(ms));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Hình ảnh không hợp lệ: ", ex);
            }
        }

        /// <summary>
        /// Always encodes as PNG, whatever the bitmap's RawFormat, unlike BitmapToBase64. iText's
        /// ImageDataFactory.Create then detects the format from the byte header.
        /// </summary>
        public static iText.IO.Image.ImageData BitmapToImage(Bitmap img)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                img.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return iText.IO.Image.ImageDataFactory.Create(stream.ToArray());
            }
        }
    }
}
