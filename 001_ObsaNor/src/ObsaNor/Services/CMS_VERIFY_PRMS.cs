/*
 * Groups four public string fields, Encode, SignerCert, Base64Content and Signature, as one
 * bundle; being plain fields rather than properties, they start null and get no validation.
 */
using VGCA.CMSVerify;
using VGCA.CMSSign;
using VGCA.PDFSign;
using VGCA.PDFVerify;
using VGCA.XMLSign;
using VGCA.XMLVerify;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VGCA.LibXades;
namespace ObsaNor.Services
{
    public class CMS_VERIFY_PRMS
    {
        public string Encode;
        public string SignerCert;
        public string Base64Content;
        public string Signature;
    }
}
