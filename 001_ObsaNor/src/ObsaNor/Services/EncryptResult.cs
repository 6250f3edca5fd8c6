/*
 * Bundles an integer Status with Message, MetaData and Content strings as public fields; nothing
 * ties the Status value to which strings are filled.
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
    public class EncryptResult
    {
        public int Status;
        public string Message;
        public string MetaData;
        public string Content;
    }
}
