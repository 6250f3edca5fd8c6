/*
 * Gathers string and integer settings in one object: a file name and a signed-file string, signer
 * details, an organisation name, a reason, a page number, four integer placement values, an email,
 * an image string and a font size.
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
    public class FileSignEMRParameter
    {
        /// <summary>
        /// The empty constructor leaves every string null and every int at 0, so PAGE, LLX, LLY,
        /// WIDTH, HEIGHT and FontSize read 0 until set, and no check rejects zero or negative
        /// values.
        /// </summary>
        public FileSignEMRParameter()
        {
        }

        string vFileName;
        public string FileName { get { return vFileName; } set { vFileName =value; } }

        string vFileSigned;
        public string FileSigned { get { return vFileSigned; } set { vFileSigned = value; } }

        string vSignerInfo;
        public string SignerInfo { get { return vSignerInfo; } set { vSignerInfo =value; } }

        string vCustomOrgName;
        public string CustomOrgName { get { return vCustomOrgName; } set { vCustomOrgName = value; } }

        string vReason;
        public string Reason { get { return vReason; } set { vReason = value; } }

        /// <summary>
        /// PAGE, LLX, LLY, WIDTH and HEIGHT are independent ints; the class does not check that
        /// they form a non-empty area or name a page that exists.
        /// </summary>
        int vPAGE;
        public int PAGE { get { return vPAGE; } set { vPAGE =value; } }

        int vLLX;
        public int LLX { get { return vLLX; } set { vLLX =value; } }

        int vLLY;
        public int LLY { get { return vLLY; } set { vLLY = value; } }

        int vWIDTH;
        public int WIDTH { get { return vWIDTH; } set { vWIDTH = value; } }

        int vHEIGHT;
        public int HEIGHT { get { return vHEIGHT; } set { vHEIGHT = value; } }

        string vEmailSigner;
        public string EmailSigner { get { return vEmailSigner; } set { vEmailSigner = value; } }

        string vPngImage;
        public string PngImage { get { return vPngImage; } set { vPngImage = value; } }

        int vFontSize;
        public int FontSize { get { return vFontSize; } set { vFontSize = value; } }
    }


}
