/*
 * Collects an integer Status, a Message, a JsonCertInfo for the signing certificate, and
 * JsonContent and Headers strings; each sits in a private field exposed by a pass-through property
 * with no checks.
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
    public class JsonVerifyResulf
    {
        private int vStatus;

        public int Status
        {
            get { return vStatus; }
            set { vStatus = value; }
        }


        private string vMessage;
        public string Message
        {
            get { return vMessage; }
            set { vMessage = value; }
        }


        /// <summary>
        /// SigningCertInfo stays null until assigned, so readers must check it before using its
        /// members.
        /// </summary>
        private JsonCertInfo vSigningCertInfo;
        public JsonCertInfo SigningCertInfo
        {
            get { return vSigningCertInfo; }
            set { vSigningCertInfo = value; }
        }


        private string vJsonContent;
        public string JsonContent
        {
            get { return vJsonContent; }
            set { vJsonContent = value; }
        }


        /// <summary>
        /// Headers is kept as one string rather than a parsed collection, so any structure inside
        /// it is left to the code that reads it.
        /// </summary>
        private string vHeaders;
        public string Headers
        {
            get { return vHeaders; }
            set { vHeaders = value; }
        }
    }
}
