/*
 * Describes one signature for the list in XmlVerificationResult: its name and SignForm, an overall
 * StatusDescription, a SignatureInfo and per-check SignatureStatusDetails, all auto-properties
 * left null until set.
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
    public class SignatureStatus
    {
        public string SignatureName { get; set; }
        public string SignForm { get; set; }
        public StatusDescription ValidationStatus { get; set; }
        public SignatureInfo SigInfo { get; set; }
        public SignatureStatusDetails ValidationDetails { get; set; }
    }
}
