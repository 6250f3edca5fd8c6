// Stand-in for VGCACrypto.PdfSigner: signs a PDF with a visible stamp, handing on to iTextSharp.LGPLv2.Core
// (PdfStamper.CreateSignature, PdfSignatureAppearance, MakeSignature). That library brings BouncyCastle.Cryptography
// 2.x, whose Org.BouncyCastle types clash with BouncyCastle 1.8.1, so both are referenced under the aliases lgpl and
// bc2 and reach the projects that use this one only at run time. The stamp's text is drawn in a Unicode TrueType font
// of the system (Times New Roman on Windows, DejaVu Serif or Liberation Serif on Linux).
extern alias bc2;
extern alias lgpl;

using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using bc2::Org.BouncyCastle.Asn1;
using bc2::Org.BouncyCastle.Asn1.Ess;
using bc2::Org.BouncyCastle.Asn1.Pkcs;
using bc2::Org.BouncyCastle.Cms;
using bc2::Org.BouncyCastle.Crypto.Operators;
using bc2::Org.BouncyCastle.Security;
using bc2::Org.BouncyCastle.Utilities.Collections;
using iText.IO.Image;
using iText.Kernel.Colors;
using lgpl::iTextSharp.text.pdf;
using lgpl::iTextSharp.text.pdf.security;
using Attribute = bc2::Org.BouncyCastle.Asn1.Cms.Attribute;
using AttributeTable = bc2::Org.BouncyCastle.Asn1.Cms.AttributeTable;
using BcCertificate = bc2::Org.BouncyCastle.X509.X509Certificate;
using CryptoStandard = iText.Signatures.PdfSigner.CryptoStandard;
using IOcspClient = iText.Signatures.IOcspClient;
using ITSAClient = iText.Signatures.ITSAClient;
using RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode;
using Rectangle = iText.Kernel.Geom.Rectangle;

namespace VGCACrypto
{
    public class PdfSigner
    {
        private readonly string srcPdf;
        private readonly string destPdf;
        private readonly X509Certificate2 certificate;

        public PdfSigner(string srcPdf, string destPdf, X509Certificate2 cert)
        {
            this.srcPdf = srcPdf;
            this.destPdf = destPdf;
            certificate = cert;
        }

        public string Reason { get; set; }

        public string Location { get; set; }

        public string Contact { get; set; }

        public string SignatureDescription { get; set; }

        /// <summary>RSASSA-PSS instead of PKCS#1 v1.5.</summary>
        public bool RSAPSSMode { get; set; }

        /// <summary>0 fits the text to the box.</summary>
        public int DescriptionFontSize { get; set; }

        public bool DescriptionStyleItalic { get; set; }

        public RenderingMode RenderingMode { get; set; }

        public CryptoStandard Standard { get; set; }

        public ImageData SignatureImage { get; set; }

        public Color TextColor { get; set; }

        public Rectangle GetPageSize(int page)
        {
            var document = new iText.Kernel.Pdf.PdfDocument(new iText.Kernel.Pdf.PdfReader(srcPdf));
            try
            {
                return document.GetPage(page).GetPageSize();
            }
            finally
            {
                document.Close();
            }
        }

        /// <summary>
        /// Signs with SHA-256 and a stamp whose lower left corner is (llx, lly) in points on the 1-based page. Earlier
        /// signatures stay valid: the signature is appended. No OCSP responder can be had, so ocsp is not asked.
        /// </summary>
        public void Sign(int page, int llx, int lly, int width, int height, ITSAClient tsa, IOcspClient ocsp)
        {
            var reader = new PdfReader(srcPdf);
            try
            {
                using (var output = new FileStream(destPdf, FileMode.Create))
                {
                    PdfStamper stamper = PdfStamper.CreateSignature(reader, output, '\0', null, true);
                    PdfSignatureAppearance appearance = stamper.SignatureAppearance;
                    appearance.Reason = Reason;
                    appearance.Location = Location;
                    appearance.Contact = Contact;
                    appearance.Acro6Layers = true;
                    appearance.SetVisibleSignature(new lgpl::iTextSharp.text.Rectangle(llx, lly, llx + width, lly + height), page, null);
                    appearance.Layer2Text = SignatureDescription ?? string.Empty;
                    appearance.Layer2Font = DescriptionFont(DescriptionFontSize);
                    switch (RenderingMode)
                    {
                        case RenderingMode.NAME_AND_DESCRIPTION:
                            appearance.Render = PdfSignatureAppearance.SignatureRender.NameAndDescription;
                            // Given a size, LGPLv2.Core draws the description in the size it fits the name to (it
                            // overflows the box), so here both are fitted.
                            appearance.Layer2Font = DescriptionFont(0);
                            break;
                        case RenderingMode.GRAPHIC_AND_DESCRIPTION:
                            appearance.Render = PdfSignatureAppearance.SignatureRender.GraphicAndDescription;
                            appearance.SignatureGraphic = lgpl::iTextSharp.text.Image.GetInstance(SignatureImage.GetData());
                            break;
                        case RenderingMode.GRAPHIC:
                            // The image fills the box, with no text over it.
                            appearance.Render = PdfSignatureAppearance.SignatureRender.Description;
                            appearance.Layer2Text = " ";
                            appearance.Image = lgpl::iTextSharp.text.Image.GetInstance(SignatureImage.GetData());
                            break;
                        default:
                            appearance.Render = PdfSignatureAppearance.SignatureRender.Description;
                            break;
                    }
                    var cryptoStandard = Standard == CryptoStandard.CADES ? lgpl::iTextSharp.text.pdf.security.CryptoStandard.Cades : lgpl::iTextSharp.text.pdf.security.CryptoStandard.Cms;
                    BcCertificate[] chain = Chain();
                    if (RSAPSSMode)
                    {
                        // The stamp's signer name is read from the chain, which only SignDetached would set.
                        appearance.SetCrypto(null, chain, null, null);
                        var container = new PssContainer(certificate, chain, Standard == CryptoStandard.CADES, tsa);
                        MakeSignature.SignExternalContainer(appearance, container, 8192 + (tsa == null ? 0 : tsa.GetTokenSizeEstimate()));
                    }
                    else
                    {
                        MakeSignature.SignDetached(appearance, new X509Certificate2Signature(certificate, "SHA-256"), chain, null, null,
                            tsa == null ? null : new TsaClient(tsa), 0, cryptoStandard);
                    }
                }
            }
            catch
            {
                // No half-written file is left behind, e.g. when no timestamp was given.
                File.Delete(destPdf);
                throw;
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>True when the file starts with a PDF header ("%PDF-" within its first 1024 bytes).</summary>
        public static bool IsPDF(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            using (var stream = File.OpenRead(path))
            {
                var head = new byte[1024];
                int read = stream.Read(head, 0, head.Length);
                return Encoding.ASCII.GetString(head, 0, read).Contains("%PDF-");
            }
        }

        /// <summary>The stamp's text: the signer's name, then, as asked, e-mail, organisation and signing date, one a line.</summary>
        public static string GetDefaultDescription(X509Certificate2 cert, bool showLabel, bool showEmail, bool showOrg, bool showDate)
        {
            var info = new CertInfo(cert);
            var text = new StringBuilder((showLabel ? "Ký bởi: " : string.Empty) + info.CommonName);
            if (showEmail && !string.IsNullOrEmpty(info.Email))
            {
                text.Append("\n" + (showLabel ? "Email: " : string.Empty) + info.Email);
            }
            if (showOrg && !string.IsNullOrEmpty(info.O))
            {
                text.Append("\n" + (showLabel ? "Cơ quan: " : string.Empty) + info.O);
            }
            if (showDate)
            {
                text.Append("\n" + (showLabel ? "Ngày ký: " : string.Empty) + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            }
            return text.ToString();
        }

        private lgpl::iTextSharp.text.Font DescriptionFont(float size)
        {
            string[] candidates =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Fonts", "times.ttf"),
                "/usr/share/fonts/truetype/dejavu/DejaVuSerif.ttf",
                "/usr/share/fonts/truetype/liberation/LiberationSerif-Regular.ttf",
            };
            string file = candidates.FirstOrDefault(File.Exists);
            BaseFont baseFont = file != null
                ? BaseFont.CreateFont(file, BaseFont.IDENTITY_H, BaseFont.EMBEDDED)
                : BaseFont.CreateFont(BaseFont.TIMES_ROMAN, BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
            var font = new lgpl::iTextSharp.text.Font(baseFont, size,
                DescriptionStyleItalic ? lgpl::iTextSharp.text.Font.ITALIC : lgpl::iTextSharp.text.Font.NORMAL);
            if (TextColor != null)
            {
                float[] rgb = TextColor.GetColorValue();
                font.Color = new lgpl::iTextSharp.text.BaseColor(rgb[0], rgb[1], rgb[2]);
            }
            return font;
        }

        /// <summary>The signer's certificate and the issuers the system's stores know.</summary>
        private BcCertificate[] Chain()
        {
            var x509Chain = new X509Chain();
            x509Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            x509Chain.Build(certificate);
            var certificates = x509Chain.ChainElements.Cast<X509ChainElement>().Select(e => e.Certificate).DefaultIfEmpty(certificate);
            return certificates.Select(DotNetUtilities.FromX509Certificate).ToArray();
        }

        /// <summary>Hands LGPLv2.Core's request for a timestamp on to the caller's TSA client.</summary>
        private sealed class TsaClient : ITsaClient
        {
            private readonly ITSAClient tsa;

            internal TsaClient(ITSAClient tsa)
            {
                this.tsa = tsa;
            }

            public int GetTokenSizeEstimate()
            {
                return tsa.GetTokenSizeEstimate();
            }

            public byte[] GetTimeStampToken(PdfPkcs7 caller, byte[] imprint)
            {
                return tsa.GetTimeStampToken(imprint);
            }
        }

        /// <summary>
        /// LGPLv2.Core's own CMS knows no RSASSA-PSS, so in that mode BouncyCastle builds the CMS, signing with the
        /// certificate's private key.
        /// </summary>
        private sealed class PssContainer : IExternalSignatureContainer
        {
            private readonly X509Certificate2 certificate;
            private readonly BcCertificate[] chain;
            private readonly bool cades;
            private readonly ITSAClient tsa;

            internal PssContainer(X509Certificate2 certificate, BcCertificate[] chain, bool cades, ITSAClient tsa)
            {
                this.certificate = certificate;
                this.chain = chain;
                this.cades = cades;
                this.tsa = tsa;
            }

            public void ModifySigningDictionary(PdfDictionary signDic)
            {
                signDic.Put(PdfName.Filter, PdfName.AdobePpklite);
                signDic.Put(PdfName.Subfilter, cades ? new PdfName("ETSI.CAdES.detached") : PdfName.AdbePkcs7Detached);
            }

            public byte[] Sign(Stream data)
            {
                var builder = new SignerInfoGeneratorBuilder();
                if (cades)
                {
                    // CAdES names the signing certificate by its hash among the signed attributes.
                    var certId = new EssCertIDv2(DigestUtilities.CalculateDigest("SHA-256", certificate.RawData));
                    var signingCertificate = new Attribute(PkcsObjectIdentifiers.IdAASigningCertificateV2, new DerSet(new SigningCertificateV2(new[] { certId })));
                    builder.WithSignedAttributeGenerator(new DefaultSignedAttributeTableGenerator(new AttributeTable(new Asn1EncodableVector(signingCertificate))));
                }
                var key = DotNetUtilities.GetRsaKeyPair(certificate.GetRSAPrivateKey()).Private;
                var generator = new CmsSignedDataGenerator();
                generator.AddSignerInfoGenerator(builder.Build(new Asn1SignatureFactory("SHA256WITHRSAANDMGF1", key), chain[0]));
                generator.AddCertificates(CollectionUtilities.CreateStore(chain));
                // The byte ranges' stream ends its reads with -1, not 0.
                var content = new MemoryStream();
                var buffer = new byte[8192];
                int read;
                while ((read = data.Read(buffer, 0, buffer.Length)) > 0)
                {
                    content.Write(buffer, 0, read);
                }
                CmsSignedData signedData = generator.Generate(new CmsProcessableByteArray(content.ToArray()), false);
                if (tsa != null)
                {
                    SignerInformation signer = signedData.GetSignerInfos().GetSigners().First();
                    byte[] token = tsa.GetTimeStampToken(tsa.GetMessageDigest().ComputeHash(signer.GetSignature()));
                    var timeStamp = new Attribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken, new DerSet(Asn1Object.FromByteArray(token)));
                    signer = SignerInformation.ReplaceUnsignedAttributes(signer, new AttributeTable(new Asn1EncodableVector(timeStamp)));
                    signedData = CmsSignedData.ReplaceSigners(signedData, new SignerInformationStore(signer));
                }
                return signedData.GetEncoded();
            }
        }
    }
}
