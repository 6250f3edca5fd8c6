/*
 * Flattens a result into seven auto-properties: integer Status and SignatureValidation, a Message,
 * signing and TSA certificate info as JsonCertInfo, and SigningTime and TimestampValue as strings.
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
    public class JsonXmlVerificationResult
    {
        public int Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// SignatureValidation is an int separate from Status, so the two codes can be set
        /// independently.
        /// </summary>
        public int SignatureValidation { get; set; }
        public JsonCertInfo SigningCertInfo { get; set; }
        public string SigningTime { get; set; }
        public JsonCertInfo TSACertInfo { get; set; }
        public string TimestampValue { get; set; }
    }
}
