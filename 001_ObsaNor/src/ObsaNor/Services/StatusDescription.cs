/*
 * Pairs an integer Status with a Description string, forming the shared code-and-text unit that
 * the other result types nest.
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
    public class StatusDescription
    {
        public int Status { get; set; }
        public string Description { get; set; }
    }
}
