/*
 * Combines a StatusDescription for overall validation, a CheckingTime kept as text, a
 * SignatureInfo and a SignatureStatusDetails into one object, all auto-properties that stay null
 * until assigned.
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
    public class CMS_VERIRY_RV
    {
        public StatusDescription ValidationStatus { get; set; }
        public string CheckingTime { get; set; }
        public SignatureInfo SigInfo { get; set; }
        public SignatureStatusDetails ValidationDetails { get; set; }
    }
}
