/*
 * Holds four inputs, a Base64Content string, a HashAlg string and two flags, ReturnSignatureOnly
 * and XmlDsigForm, each in a private field behind a plain property.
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
    public class XMLParameter
    {
        /// <summary>
        /// The empty constructor leaves both strings null and both flags false; nothing here checks
        /// that Base64Content is valid base64 or that HashAlg names a known algorithm.
        /// </summary>
        public XMLParameter()
        {
        }

        string vBase64Content;
        public string Base64Content
        {
            get { return vBase64Content; }
            set { vBase64Content = value; }
        }

        bool vReturnSignatureOnly;
        public bool ReturnSignatureOnly
        {
            get { return vReturnSignatureOnly; }
            set { vReturnSignatureOnly = value; }
        }

        string vHashAlg;
        public string HashAlg
        {
            get { return vHashAlg; }
            set { vHashAlg = value; }
        }


        bool vXmlDsigForm;
        public bool XmlDsigForm
        {
            get { return vXmlDsigForm; }
            set { vXmlDsigForm = value; }
        }
    }

}
