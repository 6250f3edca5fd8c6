/*
 * Groups a SigningTime string, the signer and TSA certificates as JsonCertInfo, and a TspValue
 * string; SignatureStatus and CMS_VERIRY_RV reuse it as their SigInfo part.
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
    public class SignatureInfo
    {
        public string SigningTime { get; set; }
        public JsonCertInfo SignerCert { get; set; }
        public JsonCertInfo TSACert { get; set; }
        public string TspValue { get; set; }
    }
}
