/*
 * Holds three settable values, a Signature string, an Error string and an integer Status, each
 * kept in a private backing field behind a public property with no checks.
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
    public class CMS_RV
    {
        private string vSignature;

        public string Signature
        {
            get { return vSignature; }
            set { vSignature = value; }
        }


        private string vError;
        public string Error
        {
            get { return vError; }
            set { vError = value; }
        }


        /// <summary>
        /// Status defaults to 0 until set, and nothing here limits its range or ties it to whether
        /// Error or Signature is filled.
        /// </summary>
        private int vStatus;
        public int Status
        {
            get { return vStatus; }
            set { vStatus = value; }
        }
    }
}
