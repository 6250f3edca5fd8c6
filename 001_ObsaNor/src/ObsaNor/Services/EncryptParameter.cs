/*
 * Carries four string inputs, InputData, Recipients, MetaData and SessionInfo, each stored in a
 * private field behind a plain get/set property.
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
using System.Net.NetworkInformation;

namespace ObsaNor.Services
{
    public class EncryptParameter
    {
        private string vInputData;
        /// <summary>
        /// The empty constructor leaves every field null, so callers fill the properties
        /// afterwards, for example through object-initializer syntax.
        /// </summary>
        public EncryptParameter()
        {
        }

        public string InputData
        {
            get { return vInputData; }
            set { vInputData = value; }
        }


        /// <summary>
        /// Recipients is one string rather than a collection, so several recipients must be packed
        /// into it in a form the reading code expects.
        /// </summary>
        private string vRecipients;
        public string Recipients
        {
            get { return vRecipients; }
            set { vRecipients = value; }
        }


        private string vMetaData;
        public string MetaData
        {
            get { return vMetaData; }
            set { vMetaData = value; }
        }


        private string vSessionInfo;
        public string SessionInfo
        {
            get { return vSessionInfo; }
            set { vSessionInfo = value; }
        }

    }
}
