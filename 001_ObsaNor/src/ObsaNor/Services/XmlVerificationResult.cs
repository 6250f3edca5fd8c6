/*
 * Reports on one file: its Filename, a DocumentStatus, a DateTime CheckingTime, a Size as long, a
 * Hash string and a list of SignatureStatus entries.
 */
using VGCA.CMSVerify;
using VGCA.CMSSign;
using VGCA.PDFSign;
using VGCA.PDFVerify;
using VGCA.XMLSign;
using VGCA.XMLVerify;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VGCA.LibXades;
namespace ObsaNor.Services
{
    public class XmlVerificationResult
    {
        public string Filename { get; set; }
        public StatusDescription DocumentStatus { get; set; }
        public DateTime CheckingTime { get; set; }
        public long Size { get; set; }
        public string Hash { get; set; }
        /// <summary>
        /// SignatureDetails is null, not an empty list, until a list is assigned.
        /// </summary>
        public List<SignatureStatus> SignatureDetails { get; set; }
    }
}
