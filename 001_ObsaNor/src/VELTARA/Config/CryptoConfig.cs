/*
 * Stores application settings in the Windows registry, keeps a list of PDF signature profiles in a
 * JSON file, and draws a bordered stamp image. The typed properties call GetConfigByKey, which
 * maps each ConfigKey to one subkey and value name, opens an XRegistry for a single read and
 * disposes it. The properties then parse the raw value and fall back to a default. SetConfigByKey
 * writes through the same mapping. The constructor loads the profile list from
 * SIGNATURE_PROFILE_PATH, and SaveProfiles writes it back. The image helpers convert between
 * Bitmap, base64 and iText ImageData, and GenerateImage sizes its bitmap from text measured at 120
 * DPI before drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using ObsaNor.Crypto;
using System.IO;
using iText.IO.Image;
using System.Drawing.Imaging;
using PdfSigning;

namespace VELTARA.Config
{
    public class CryptoConfig
    {

        #region MyRegion

        /// <summary>
        /// Every path below is a relative subkey path handed to XRegistry;
        /// GetConfigByKey(RegistryKey, ConfigKey) opens the same paths under a base key the caller
        /// passes. A ConfigKey with no case of its own in the switches is stored directly under
        /// CONFIG_ROOT.
        /// </summary>
        private const string CONFIG_ROOT = @"SOFTWARE\VELTARA";

        /// <summary>
        /// Holds the proxy values read by UsedProxy, AutoDetectProxy and Proxy: the flags, address,
        /// port, user name and password.
        /// </summary>
        private const string CONFIG_CONNECTION_ROOT = @"SOFTWARE\VELTARA\Connection";

        private const string CONFIG_VSIGN_ROOT = @"SOFTWARE\VELTARA\vSign";

        /// <summary>
        /// Holds the TSA flag and address plus the CAdES and PSS flags.
        /// </summary>
        private const string CONFIG_SIGN_ROOT = @"SOFTWARE\VELTARA\Sign";

        /// <summary>
        /// Holds the certificate-check values: the online-check and OCSP flags, the revocation mode
        /// and the extra CRL list.
        /// </summary>
        private const string CONFIG_CERT_CHECKER_ROOT = @"SOFTWARE\VELTARA\CertChecker";

        /// <summary>
        /// Holds the default profile id and the serialized sign options array.
        /// </summary>
        private const string CONFIG_PDF_ROOT = @"SOFTWARE\VELTARA\Pdf";

        private const string CONFIG_CERT_ROOT = @"SOFTWARE\VELTARA\Certificates";

        private const string CONFIG_APPSERVICE_ROOT = @"SOFTWARE\VELTARA\AppService";

        private const string CONFIG_STANDARD_ROOT = @"SOFTWARE\VELTARA\Standard";
        /// <summary>
        /// Two-digit day, two-digit month and four-digit year, separated by dashes.
        /// </summary>
        public static readonly string DATE_TIME_FORMAT = "dd-MM-yyyy";

        #endregion
        /// <summary>
        /// Đường dẫn lưu trữ profile ký số
        /// </summary>
        public static readonly string WORKING_PATH = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Ban kiểm tra chứng thư số");

        /// <summary>
        /// Đường dẫn file lưu trữ profile ký số
        /// </summary>
        public static readonly string SIGNATURE_PROFILE_PATH = Path.Combine(WORKING_PATH, "VELTARAPdfSignatureProfiles.json");

        /// <summary>
        /// Danh sách profile ký số
        /// </summary>
        private List<SignatureProfile> mypdfProfiles;

        /// <summary>
        /// Hồ sơ ký số đang sử dụng
        /// </summary>
        private int mypdfDefault = 0;

        /// <summary>
        /// Danh sách profile ký số
        /// </summary>
        public List<SignatureProfile> PdfSignerProfiles => mypdfProfiles;
        /// <summary>
        /// Lấy hồ sơ ký số đang được đặt mặc định
        /// </summary>
        public SignatureProfile PdfSignerDefault
        {
            // Any failure of the lookup becomes null. A null list, left when the JSON file could
            // not be read, throws NullReferenceException. An index past the end throws
            // ArgumentOutOfRangeException. Both are caught here, so an empty list with
            // mypdfDefault at 0 also gives null.
            get
            {
                try
                {
                    return mypdfProfiles[mypdfDefault];
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The profile list is loaded here, once. Later edits to the list stay in memory until
        /// SaveProfiles writes them back. Errors are logged and not rethrown, so construction
        /// itself does not fail.
        /// </summary>
        public CryptoConfig()
        {
            try
            {
                // On first run the file is created holding "[]", the JSON of an empty list, so the
                // next start takes the read branch. WORKING_PATH is not created here. If that
                // folder is missing, the write throws and the exception is logged, while the empty
                // list assigned just before stays in memory.
                if (!File.Exists(SIGNATURE_PROFILE_PATH))
                {
                    mypdfProfiles = new List<SignatureProfile>();
                    File.WriteAllText(SIGNATURE_PROFILE_PATH, JsonConvert.SerializeObject(mypdfProfiles));
                }else
                {
                    // Invalid JSON is logged and leaves mypdfProfiles null; a file holding the
                    // literal null also yields null. PdfSignerProfiles then returns null and
                    // SaveProfiles writes nothing.
                    mypdfProfiles = JsonConvert.DeserializeObject<List<SignatureProfile>>(File.ReadAllText(SIGNATURE_PROFILE_PATH));
                }
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
            }
        }

        /// <summary>
        /// The stored value is read twice, once for the null test and once for the cast. The
        /// unboxing cast to int works only when the value comes back as a boxed int. Any other
        /// type, such as the string "2", makes the cast throw, and like a missing value it yields
        /// -1.
        /// </summary>
        public int DefaultProfileId
        {
            get
            {
                try
                {
                    return (GetConfigByKey(ConfigKey.DefaultProfileId)) == null ? -1 : (int)GetConfigByKey(ConfigKey.DefaultProfileId);
                }
                catch (Exception)
                {
                    return -1;
                }
            }
            set
            {
                SetConfigByKey(ConfigKey.DefaultProfileId, value);
            }
        }

        /// <summary>
        /// The options are kept as a JSON array of exactly ten booleans, e.g.
        /// "[true,false,false,false,false,false,false,false,false,false]". A null value, text that
        /// fails to deserialize or an array of another length falls back to ten false entries with
        /// index 0 set.
        /// </summary>
        public bool[] SignOptions
        {
            get
            {
                try
                {
                    bool[] data = JsonConvert.DeserializeObject<bool[]>((String)GetConfigByKey(ConfigKey.SignOptions));
                    if (data.Length != 10)
                        throw new Exception();
                    return data;
                }
                catch
                {
                    // The fallback is built fresh on each read and is not written back, so the
                    // registry keeps its old content until the setter runs.
                    bool[] data = new bool[10];
                    //Ký thường
                    data[0] = true;
                    return data;
                }
            }
            set
            {
                // The setter serializes whatever array it gets, with no length check; an array
                // that is not ten long is stored but rejected by the getter on the next read.
                SetConfigByKey(ConfigKey.SignOptions, JsonConvert.SerializeObject(value));
            }
        }

        /// <summary>
        /// Boolean.TryParse accepts "True" or "false" in any letter case, with surrounding
        /// whitespace. Null, empty or any other text gives false. The (String) cast comes before
        /// parsing, so the stored value has to be text or null.
        /// </summary>
        public bool UsedTsa
        {
            get
            {
                Object value = GetConfigByKey(ConfigKey.UseTsa);
                bool useTsa = false;
                if (Boolean.TryParse((String)value, out useTsa))
                    return useTsa;
                return false;
            }
        }

        public bool UsedCAdES
        {
            get
            {
                Object value = GetConfigByKey(ConfigKey.UseCades);
                bool useCAdES = false;
                if (Boolean.TryParse((String)value, out useCAdES))
                    return useCAdES;
                return false;
            }
        }

        /// <summary>
        /// Reads the same s_is_pss value as IsPSS below and parses it the same way, so both give
        /// the same result for the same stored value.
        /// </summary>
        public bool IsPss
        {
            get
            {
                Object value = GetConfigByKey(ConfigKey.IsPSS);
                bool useCAdES = false;
                if (Boolean.TryParse((String)value, out useCAdES))
                    return useCAdES;
                return false;
            }
        }

        /// <summary>
        /// Does not read the AllowedOnlineCheckingCert value from the registry; it returns false
        /// whatever is stored.
        /// </summary>
        public bool AllowedOnlineCheckingCert
        {
            get
            {
                return false;
            }
        }

        public bool AllowedOCSPForCheckingSigningCert
        {
            get
            {
                Object value = GetConfigByKey(ConfigKey.AllowedOCSPForCheckingSigningCert);
                bool useCAdES = false;
                if (Boolean.TryParse((String)value, out useCAdES))
                    return useCAdES;
                return false;
            }
        }

        /// <summary>
        /// The stored text is a semicolon-separated list, and empty entries are dropped, so
        /// "a.crl;;b.crl;" yields two entries. Entries are not trimmed. A null or empty value, or
        /// any exception while reading, gives null rather than an empty array, so callers need a
        /// null check.
        /// </summary>
        public string[] AdditionalCrls
        {
            get
            {
                try
                {
                    String value = (String)GetConfigByKey(ConfigKey.AdditionalCrls);
                    if (!String.IsNullOrEmpty(value))
                        return value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Only text that parses as a 32-bit integer is used. Null, empty or non-numeric text and
        /// values outside the Int32 range give 0. The number is returned without any range check.
        /// </summary>
        public int RevocationMode
        {
            get
            {
                String value = (String)GetConfigByKey(ConfigKey.RevocationMode);
                int revocationMode = 0;
                if (Int32.TryParse(value, out revocationMode))
                    return revocationMode;
                return 0;
            }
        }

        /// <summary>
        /// Returned as stored and possibly null; nothing here ties it to UsedTsa.
        /// </summary>
        public string TsaAddress
        {
            get
            {
                return (String)GetConfigByKey(ConfigKey.TsaAddress);
            }
        }

        public bool IsPSS
        {
            get
            {
                Object value = GetConfigByKey(ConfigKey.IsPSS);
                bool isPSS = false;
                if (Boolean.TryParse((String)value, out isPSS))
                    return isPSS;
                return false;
            }
        }

        /// <summary>
        /// Returned as stored and possibly null, with no format check.
        /// </summary>
        public string EndpointAddress
        {
            get
            {
                return (String)GetConfigByKey(ConfigKey.EndpointAddress);
            }
        }

        public bool UsedProxy
        {
            get
            {
                bool useProxy = false;
                if (Boolean.TryParse((String)GetConfigByKey(ConfigKey.UseProxy), out useProxy))
                    return useProxy;
                return false;
            }
        }

        public bool AutoDetectProxy
        {
            get
            {
                bool autoDetect = false;
                if (Boolean.TryParse((String)GetConfigByKey(ConfigKey.AutoDetectProxy), out autoDetect))
                    return autoDetect;
                return false;
            }
        }

        /// <summary>
        /// Builds a WebProxy from the stored address only. It does not read UseProxy or
        /// AutoDetectProxy, so it returns a proxy whenever an address exists. It returns null only
        /// when the address is null or empty.
        /// </summary>
        public System.Net.IWebProxy Proxy
        {
            get
            {
                String address = (String)GetConfigByKey(ConfigKey.PxAddress);
                if (String.IsNullOrEmpty(address))
                    return null;
                int port = 0;
                bool flag = false;
                // With port text "8080" the WebProxy(host, port) constructor joins host and port
                // into one URI. With missing or non-numeric port text the address alone is passed,
                // so that text must carry any port itself.
                System.Net.WebProxy proxy = Int32.TryParse((String)GetConfigByKey(ConfigKey.PxPort), out port)
                    ? new System.Net.WebProxy(address, port) : new System.Net.WebProxy(address);
                // Each flag counts as set only when its text parses and is true; missing values
                // leave BypassProxyOnLocal false and no credentials attached.
                proxy.BypassProxyOnLocal = Boolean.TryParse((String)GetConfigByKey(ConfigKey.BypassPxForLocal), out flag) && flag;
                // Credentials are built from the stored user name and password text as they are;
                // either may be null.
                if (Boolean.TryParse((String)GetConfigByKey(ConfigKey.UsePxAuth), out flag) && flag)
                    proxy.Credentials = new System.Net.NetworkCredential((String)GetConfigByKey(ConfigKey.PxUsername), (String)GetConfigByKey(ConfigKey.PxPassword));
                return proxy;
            }
        }

        /// <summary>
        /// Overwrites the whole JSON file with the current list; nothing is merged with what the
        /// file held. A null list, left by a failed load, skips the write and keeps the file on
        /// disk. Write errors are logged and not rethrown, so the caller cannot tell whether the
        /// save worked.
        /// </summary>
        public void SaveProfiles()
        {
            try
            {
                if (mypdfProfiles != null)
                    File.WriteAllText(SIGNATURE_PROFILE_PATH, JsonConvert.SerializeObject(mypdfProfiles));
            }
            catch (Exception ex)
            {
                SupportHelpers.LogException(ex, false);
            }
        }

        /// <summary>
        /// Each ConfigKey maps to one value name under one subkey. This overload, the base-key
        /// overload and SetConfigByKey must keep the same mapping.
        /// </summary>
        public static object GetConfigByKey(ConfigKey key)
        {
            // regITEM starts null so the finally block can tell whether an XRegistry was opened.
            // Each case opens its own XRegistry for one read, and the finally disposes it even
            // when Read throws. There is no catch, so that exception still reaches the caller. The
            // typed properties cast the returned object to string or int.
            XRegistry regITEM = null;
            Object result = null;
            try
            {
                switch (key)
                {
                    case ConfigKey.UseProxy: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("use_proxy");
                        break;
                    case ConfigKey.AutoDetectProxy:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("auto_detect_proxy");
                        break;
                    case ConfigKey.UsePxAuth: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("use_proxy_auth");
                        break;
                    case ConfigKey.BypassPxForLocal: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("bypass_proxy_for_local");
                        break;
                    case ConfigKey.PxAddress: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_address");
                        break;
                    case ConfigKey.PxPort: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_port");
                        break;
                    case ConfigKey.PxUsername: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_username");
                        break;
                    case ConfigKey.PxPassword: 
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_password");
                        break;
                    case ConfigKey.UseTsa: 
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        result = regITEM.Read("use_tsa");
                        break;
                    case ConfigKey.TsaAddress: 
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        result = regITEM.Read("tsa_address");
                        break;
                    case ConfigKey.AllowedOnlineCheckingCert: 
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("allow_online_verifycert");
                        break;
                    case ConfigKey.AllowedOCSPForCheckingSigningCert: 
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("allow_use_OCSP_verify_signing_cert");
                        break;
                    case ConfigKey.RevocationMode: 
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("revocation_mode");
                        break;
                    case ConfigKey.AdditionalCrls: 
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("further_CRL");
                        break;
                    case ConfigKey.EndpointAddress: 
                        regITEM = new XRegistry(CONFIG_APPSERVICE_ROOT);
                        result = regITEM.Read("webservice_address");
                        break;
                    case ConfigKey.CACertInstalled: 
                        regITEM = new XRegistry(CONFIG_CERT_ROOT);
                        result = regITEM.Read("ca_cert_installed");
                        break;
                    case ConfigKey.DefaultProfileId:
                        regITEM = new XRegistry(CONFIG_PDF_ROOT);
                        result = regITEM.Read("pdf_signer_defalut");
                        break;
                    case ConfigKey.SignOptions:
                        regITEM = new XRegistry(CONFIG_PDF_ROOT);
                        result = regITEM.Read("pdf_sign_options");
                        break;
                    case ConfigKey.UseCades:
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        result = regITEM.Read("s_use_cades");
                        break;
                    case ConfigKey.IsPSS:
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        result = regITEM.Read("s_is_pss");
                        break;
                    default:
                        // The settings screen's keys have no value name of their own: kept under the root, by the key's name.
                        regITEM = new XRegistry(CONFIG_ROOT);
                        // Because the value name is key.ToString(), renaming a ConfigKey member
                        // that falls into this branch changes where its value is stored. Values
                        // saved under the old name are then no longer found.
                        result = regITEM.Read(key.ToString());
                        break;
                }
            }
            finally
            {
                if (regITEM != null)
                    regITEM.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Uses the same key-to-location mapping, but each XRegistry is opened with baseKey and the
        /// subkey path, so values can be read from a registry key the caller chooses. No writer in
        /// this class takes a base key; writes go through SetConfigByKey only.
        /// </summary>
        public static object GetConfigByKey(RegistryKey baseKey, ConfigKey key)
        {
            XRegistry regITEM = null;
            Object result = null;
            try
            {
                switch (key)
                {
                    case ConfigKey.UseProxy:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("use_proxy");
                        break;
                    case ConfigKey.AutoDetectProxy:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("auto_detect_proxy");
                        break;
                    case ConfigKey.UsePxAuth:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("use_proxy_auth");
                        break;
                    case ConfigKey.BypassPxForLocal:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("bypass_proxy_for_local");
                        break;
                    case ConfigKey.PxAddress:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_address");
                        break;
                    case ConfigKey.PxPort:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_port");
                        break;
                    case ConfigKey.PxUsername:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_username");
                        break;
                    case ConfigKey.PxPassword:
                        regITEM = new XRegistry(baseKey, CONFIG_CONNECTION_ROOT);
                        result = regITEM.Read("proxy_password");
                        break;
                    case ConfigKey.UseTsa:
                        regITEM = new XRegistry(baseKey, CONFIG_SIGN_ROOT);
                        result = regITEM.Read("use_tsa");
                        break;
                    case ConfigKey.TsaAddress:
                        regITEM = new XRegistry(baseKey, CONFIG_SIGN_ROOT);
                        result = regITEM.Read("tsa_address");
                        break;
                    case ConfigKey.AllowedOnlineCheckingCert:
                        regITEM = new XRegistry(baseKey, CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("allow_online_verifycert");
                        break;
                    case ConfigKey.AllowedOCSPForCheckingSigningCert:
                        regITEM = new XRegistry(baseKey, CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("allow_use_OCSP_verify_signing_cert");
                        break;
                    case ConfigKey.RevocationMode:
                        regITEM = new XRegistry(baseKey, CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("revocation_mode");
                        break;
                    case ConfigKey.AdditionalCrls:
                        regITEM = new XRegistry(baseKey, CONFIG_CERT_CHECKER_ROOT);
                        result = regITEM.Read("further_CRL");
                        break;
                    case ConfigKey.EndpointAddress:
                        regITEM = new XRegistry(baseKey, CONFIG_APPSERVICE_ROOT);
                        result = regITEM.Read("webservice_address");
                        break;
                    case ConfigKey.CACertInstalled:
                        regITEM = new XRegistry(baseKey, CONFIG_CERT_ROOT);
                        result = regITEM.Read("ca_cert_installed");
                        break;
                    case ConfigKey.DefaultProfileId:
                        regITEM = new XRegistry(baseKey, CONFIG_PDF_ROOT);
                        result = regITEM.Read("pdf_signer_defalut");
                        break;
                    case ConfigKey.SignOptions:
                        regITEM = new XRegistry(baseKey, CONFIG_PDF_ROOT);
                        result = regITEM.Read("pdf_sign_options");
                        break;
                    case ConfigKey.UseCades:
                        regITEM = new XRegistry(baseKey, CONFIG_SIGN_ROOT);
                        result = regITEM.Read("s_use_cades");
                        break;
                    case ConfigKey.IsPSS:
                        regITEM = new XRegistry(baseKey, CONFIG_SIGN_ROOT);
                        result = regITEM.Read("s_is_pss");
                        break;
                    default:
                        // The settings screen's keys have no value name of their own: kept under the root, by the key's name.
                        regITEM = new XRegistry(baseKey, CONFIG_ROOT);
                        result = regITEM.Read(key.ToString());
                        break;
                }
            }
            finally
            {
                if (regITEM != null)
                    regITEM.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Writes value under the same subkey and name that GetConfigByKey reads.
        /// </summary>
        public static void SetConfigByKey(ConfigKey key, object value)
        {
            // There is no catch: an exception from XRegistry propagates to the caller after the
            // finally has disposed it.
            XRegistry regITEM = null;
            try
            {
                switch (key)
                {
                    case ConfigKey.UseProxy:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        // ret is declared in this first case, but it is in scope for the whole
                        // switch block and the later cases assign it too. Removing or moving this
                        // case means keeping the declaration somewhere. Its value is never
                        // returned, so a false from Write is not reported.
                        bool ret = regITEM.Write("use_proxy", value);
                        break;
                    case ConfigKey.AutoDetectProxy:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("auto_detect_proxy", value);
                        break;
                    case ConfigKey.UsePxAuth:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("use_proxy_auth", value);
                        break;
                    case ConfigKey.BypassPxForLocal:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("bypass_proxy_for_local", value);
                        break;
                    case ConfigKey.PxAddress:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("proxy_address", value);
                        break;
                    case ConfigKey.PxPort:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("proxy_port", value);
                        break;
                    case ConfigKey.PxUsername:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("proxy_username", value);
                        break;
                    case ConfigKey.PxPassword:
                        regITEM = new XRegistry(CONFIG_CONNECTION_ROOT);
                        ret = regITEM.Write("proxy_password", value);
                        break;
                    case ConfigKey.UseTsa:
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        ret = regITEM.Write("use_tsa", value);
                        break;
                    case ConfigKey.TsaAddress:
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        ret = regITEM.Write("tsa_address", value);
                        break;
                    case ConfigKey.AllowedOnlineCheckingCert:
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        regITEM.Write("allow_online_verifycert", value);
                        break;
                    case ConfigKey.AllowedOCSPForCheckingSigningCert:
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        regITEM.Write("allow_use_OCSP_verify_signing_cert", value);
                        break;
                    case ConfigKey.RevocationMode:
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        ret = regITEM.Write("revocation_mode", value);
                        break;
                    case ConfigKey.AdditionalCrls:
                        regITEM = new XRegistry(CONFIG_CERT_CHECKER_ROOT);
                        ret = regITEM.Write("further_CRL", value);
                        break;
                    case ConfigKey.EndpointAddress:
                        regITEM = new XRegistry(CONFIG_APPSERVICE_ROOT);
                        ret = regITEM.Write("webservice_address", value);
                        break;
                    case ConfigKey.CACertInstalled:
                        regITEM = new XRegistry(CONFIG_CERT_ROOT);
                        ret = regITEM.Write("ca_cert_installed", value);
                        break;
                    case ConfigKey.DefaultProfileId:
                        regITEM = new XRegistry(CONFIG_PDF_ROOT);
                        // value is written unchanged; the DefaultProfileId getter unboxes it with
                        // (int), so it needs to be written as an int.
                        regITEM.Write("pdf_signer_defalut", value);
                        break;
                    case ConfigKey.SignOptions:
                        regITEM = new XRegistry(CONFIG_PDF_ROOT);
                        // Receives the JSON text produced by the SignOptions setter, which the
                        // getter deserializes back into ten booleans.
                        ret = regITEM.Write("pdf_sign_options", value);
                        break;
                    case ConfigKey.UseCades:
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        ret = regITEM.Write("s_use_cades", value);
                        break;
                    case ConfigKey.IsPSS:
                        regITEM = new XRegistry(CONFIG_SIGN_ROOT);
                        ret = regITEM.Write("s_is_pss", value);
                        break;
                    default:
                        // The settings screen's keys have no value name of their own: kept under the root, by the key's name.
                        regITEM = new XRegistry(CONFIG_ROOT);
                        // Uses the same naming rule as the getters' default branches, so a key
                        // read from the root must also be written from this branch.
                        ret = regITEM.Write(key.ToString(), value);
                        break;
                }
            }
            finally
            {
                if (regITEM != null)
                    regITEM.Dispose();
            }
        }

        /// <summary>
        /// Chuyển điểm ảnh thành base64
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static string BitmapToBase64(Bitmap img)
        {
            // The base64 text carries encoded image file bytes, not raw pixels, so Base64ToBitmap
            // can decode it again with Image.FromStream. ToArray copies the bytes out before the
            // stream is disposed.
            using (MemoryStream stream = new MemoryStream())
            {
                // The image is saved in the format it was loaded with, not re-encoded to a fixed
                // format. A bitmap created in memory has no such format and is saved as PNG.
                img.Save(stream, img.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : img.RawFormat);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Chuyển base64 thành điểm ảnh
        /// </summary>
        /// <param name="imgBase64"></param>
        /// <returns></returns>
        public static Bitmap Base64ToBitmap(string imgBase64)
        {
            try
            {
                // GDI+ needs the source stream to stay open for the life of an image loaded from
                // it, so the decoded image is copied into a new Bitmap and the stream can be
                // disposed here. Invalid base64 or image data, or a non-bitmap image that fails
                // the cast, is rethrown wrapped with a fixed message and the original as
                // InnerException.
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(imgBase64)))
                    return new Bitmap((Bitmap)Image.FromStream(stream));
            }
            catch (Exception ex)
            {
                throw new Exception("Lỗi chuyển base64 sang ảnh", ex);
            }
        }

        /// <summary>
        /// Always re-encodes as PNG whatever the source format, then hands the bytes to iText's
        /// ImageDataFactory to get ImageData for a PDF.
        /// </summary>
        public static ImageData BitmapToImage(Bitmap img)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                img.Save(stream, ImageFormat.Png);
                return ImageDataFactory.Create(stream.ToArray());
            }
        }

        public static Bitmap GenerateImage(string tenCoQuan, string so, string ngay)
        {
            // Null inputs become empty strings and all three are trimmed. Only tenCoQuan is
            // upper-cased, using the invariant culture so the result does not depend on the
            // machine's locale.
            tenCoQuan = (tenCoQuan ?? string.Empty).Trim().ToUpperInvariant();
            so = (so ?? string.Empty).Trim();
            ngay = (ngay ?? string.Empty).Trim();

            // ===== SCALE THEO DPI =====
            RenderSettings settings = default(RenderSettings);
            // All sizes come from points at this DPI: at 120, Pt(20) is 20 × 120 / 72 ≈ 33.3 px,
            // Pt(15) is 25 px and Pt(13) ≈ 21.7 px. Format is still null here. The Pt calls use
            // only Dpi, but Format must be set before the first Measure call.
            settings.Dpi = 120;
            float size20 = Pt(20f, ref settings);
            float size15 = Pt(15f, ref settings);
            float size13 = Pt(13f, ref settings);
            settings.Format = StringFormat.GenericTypographic;

            // The fonts use GraphicsUnit.Pixel so the pixel values from Pt serve directly as em
            // sizes.
            Font fontTop = new Font("Time New Roman", size20, FontStyle.Bold, GraphicsUnit.Pixel);
            Font fontLeft = new Font("Time New Roman", size15, FontStyle.Italic, GraphicsUnit.Pixel);
            Font fontRight = new Font("Time New Roman", size13, FontStyle.Regular, GraphicsUnit.Pixel);

            // At 120 DPI paddingX ≈ 16.7 px, paddingY and lineGap ≈ 6.7 px, and stroke ≈ 1.67 px.
            // Math.Max keeps the border at least one pixel wide if Dpi drops below 72.
            float paddingX = PtStroke(10f, ref settings);
            float paddingY = PtStroke(4f, ref settings);
            float lineGap = PtStroke(4f, ref settings);
            float stroke = Math.Max(1f, PtStroke(1f, ref settings));

            // An empty tenCoQuan is measured as the placeholder text so the top row keeps its
            // size, although DrawString later draws the empty tenCoQuan there.
            SizeF tenCQ = Measure(tenCoQuan.Length == 0 ? "TỔ CHỨC, DOANH NGHIỆP" : tenCoQuan, fontTop, ref settings);
            SizeF left = Measure("VANBAN", fontLeft, ref settings);
            // so2 and ngay2 measure the fixed text "VAN BAN", not so or ngay, so the right cell's
            // size does not depend on those values; DrawAutoGap fills that width with dots
            // instead.
            SizeF so2 = Measure("VAN BAN", fontRight, ref settings);
            SizeF ngay2 = Measure("VAN BAN", fontRight, ref settings);

            // The image is a top row of height topLeftH over a bottom row of height rightH. The
            // bottom row is split at rightW into a left cell for "VANBAN" and a right cell of
            // width rightW2. totalW takes whichever row is wider.
            float topLeftH = tenCQ.Height + 2f * paddingY;
            float rightH = so2.Height + ngay2.Height + lineGap + 2f * paddingY;
            float rightW = left.Width + 2f * paddingX;
            float rightW2 = Math.Max(so2.Width, ngay2.Width) + PtStroke(10f, ref settings);
            float totalW = Math.Max(tenCQ.Width + 2f * paddingX, rightW + rightW2);
            float totalH = topLeftH + rightH;

            // Rounding up and adding one stroke width leaves room for the border centred on the
            // outer edge: totalW 300.2 with stroke 1.67 gives width 302.
            int width = (int)Math.Ceiling(totalW + stroke);
            int height = (int)Math.Ceiling(totalH + stroke);

            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            // Records 120 DPI in the bitmap, so a consumer that honours it shows the text
            // converted by Pt at its intended point size.
            bmp.SetResolution(settings.Dpi, settings.Dpi);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // Fills with white first; a new 32bpp ARGB bitmap starts fully transparent.
                g.Clear(Color.White);

                Pen borderPen = new Pen(Color.Black, stroke);
                Brush textBrush = Brushes.Black;

                // The pen is centred on its path, so the border is inset by half the stroke to
                // stay inside the bitmap. With stroke 1.67, x1 is about 0.83 and x2 is width minus
                // 0.83.
                float x1 = stroke / 2f;
                float y1 = stroke / 2f;
                float x2 = width - stroke / 2f;
                float y2 = height - stroke / 2f;

                g.DrawRectangle(borderPen, x1, y1, x2 - x1, y2 - y1);

                // The horizontal line closes the top row. The vertical line runs from it to the
                // bottom edge only, splitting the bottom row at rightW.
                g.DrawLine(borderPen, x1, y1 + topLeftH, x2, y1 + topLeftH);
                g.DrawLine(borderPen, x1 + rightW, y1 + topLeftH, x1 + rightW, y2);

                // ===== TEXT =====
                StringFormat sf = new StringFormat(settings.Format)
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };

                // Disposes the copied, centre-aligned StringFormat after the two centred texts;
                // settings.Format itself is passed on to DrawAutoGap.
                using (sf)
                {
                    g.DrawString(tenCoQuan, fontTop, textBrush,
                        new RectangleF(x1, y1, x2 - x1, topLeftH), sf);

                    // Centred in the lower-left cell, whose width rightW was sized from this same
                    // text.
                    g.DrawString("VANBAN", fontLeft, textBrush,
                        new RectangleF(x1, y1 + topLeftH, rightW, rightH), sf);
                }

                // ===== RIGHT BLOCK =====
                float rx1 = x1 + rightW + paddingX;
                // The right-hand text starts paddingX past the divider, and its dots stop paddingX
                // before the right border.
                float rx2 = x2 - paddingX;

                float blockHeight = so2.Height + ngay2.Height + lineGap;
                // rightH is blockHeight plus 2 × paddingY, so this centring puts the first line
                // exactly paddingY, about 6.7 px at 120 DPI, below the divider.
                float startY = y1 + topLeftH + (rightH - blockHeight) / 2;

                DrawAutoGap(g, fontRight, textBrush, settings.Format,
                    "VAN BAN", so, rx1, startY, rx2);

                // The second line sits one measured line height plus lineGap below the first.
                DrawAutoGap(g, fontRight, textBrush, settings.Format,
                    "VAN BAN", ngay, rx1, startY + so2.Height + lineGap, rx2);
            }

            return bmp;
        }

        /// <summary>
        /// Writes left and right on one line and fills the space up to maxX with dots, so the line
        /// looks filled to the cell edge whatever the length of right.
        /// </summary>
        private static void DrawAutoGap(
            Graphics g,
            Font font,
            Brush brush,
            StringFormat sf,
            string left,
            string right,
            float x,
            float y,
            float maxX)
        {
            // Join left & right
            string full = string.IsNullOrEmpty(right) ? left : left + "   " + right + "   ";

            // Measured with the same Graphics and StringFormat that draw the text, so the dot
            // count matches what is rendered.
            float fullWidth = g.MeasureString(full, font, int.MaxValue, sf).Width;
            float dotWidth = g.MeasureString(".", font, int.MaxValue, sf).Width;
            // Keeps the division below away from a zero divisor.
            if (dotWidth <= 0) dotWidth = 1;

            // Example: x 100, maxX 300 and fullWidth 120 leave 80 px, and with dotWidth 5 that
            // gives 16 dots. When full is wider than the space, the result is zero or negative.
            int dotCount = (int)Math.Floor((maxX - x - fullWidth) / dotWidth);

            // At least one dot is drawn, so an over-long text still ends with a dot and runs past
            // maxX; nothing is clipped.
            if (dotCount < 1)
                dotCount = 1;

            string text = full + new string('.', dotCount);

            g.DrawString(
                text,
                font,
                brush,
                x,
                y,
                sf);
        }


        /// <summary>
        /// Point → pixel theo DPI
        /// </summary>
        private static float Pt(float point, ref RenderSettings c)
        {
            // A point is 1/72 inch, so point × dpi / 72 gives pixels: 13 pt at 120 DPI is 21.67
            // px.
            return point * c.Dpi / 72f;
        }

        /// <summary>
        /// Khoảng cách, độ dày viền theo point → pixel
        /// </summary>
        private static float PtStroke(float pt, ref RenderSettings c)
        {
            // Same formula as Pt; GenerateImage uses it for padding, gaps and line width rather
            // than font sizes.
            return pt * c.Dpi / 72f;
        }

        /// <summary>
        /// Đo chiều rộng thực tế của text theo pixel
        /// </summary>
        private static SizeF Measure(string text, Font font, ref RenderSettings c)
        {
            // A throwaway 1×1 bitmap supplies a Graphics for measuring. It uses the same
            // ClearTypeGridFit hint GenerateImage draws with, so measured sizes match the
            // rendering.
            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                // Null or empty text is measured as three spaces, so the result keeps one line of
                // the font's height instead of collapsing.
                return g.MeasureString(
                    string.IsNullOrEmpty(text) ? "   " : text,
                    font,
                    int.MaxValue,
                    c.Format
                );
            }
        }

        /// <summary>
        /// Carries Dpi and the StringFormat into the helpers. default() leaves Dpi 0 and Format
        /// null, so both must be set before they are read.
        /// </summary>
        private struct RenderSettings
        {
            public int Dpi;
            public StringFormat Format;
        }
    }
}
