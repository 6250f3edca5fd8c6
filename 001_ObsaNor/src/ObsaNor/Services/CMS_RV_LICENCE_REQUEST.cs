/*
 * Holds a LicenseRequest string, an Error string and an integer Status, each stored in a private
 * field behind a public property that simply reads and writes it.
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
    public class CMS_RV_LICENCE_REQUEST
    {
        /// <summary>
        /// Both string fields start as null and the getters return them as stored, so callers must
        /// handle null when nothing was set.
        /// </summary>
        private string vLicenseRequest;

        public string LicenseRequest
        {
            get { return vLicenseRequest; }
            set { vLicenseRequest = value; }
        }


        private string vError;
        public string Error
        {
            get { return vError; }
            set { vError = value; }
        }


        private int vStatus;
        public int Status
        {
            get { return vStatus; }
            set { vStatus = value; }
        }
    }
}
