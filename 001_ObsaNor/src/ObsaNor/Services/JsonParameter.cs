/*
 * Holds the inputs DetachPayload, IsPss and JsonContent; DetachPayload is a public field, while
 * the other two sit behind properties over private fields.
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
    public class JsonParameter
    {
        /// <summary>
        /// As bools, this field and IsPss both default to false, so both options stay off unless a
        /// caller sets them.
        /// </summary>
        public bool DetachPayload;
        private bool vIsPss;
        private string vJsonContent;

        public JsonParameter()
        {
        }
        public bool IsPss
        {
            get { return vIsPss; }
            set { vIsPss = value; }
        }


        public string JsonContent
        {
            get { return vJsonContent; }
            set { vJsonContent = value; }
        }

    }
}
