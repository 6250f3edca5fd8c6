/*
 * Splits a validation result into three StatusDescription parts, Integrity, SignerCertStatus and
 * TSACertStatus, so each check carries its own code and text; SignatureStatus and CMS_VERIRY_RV
 * use it as ValidationDetails.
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
    public class SignatureStatusDetails
    {
        public StatusDescription Integrity { get; set; }
        public StatusDescription SignerCertStatus { get; set; }
        public StatusDescription TSACertStatus { get; set; }
    }
}
