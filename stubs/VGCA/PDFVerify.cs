// Stand-in for VGCA.PDFVerify: reads each signature of a PDF and verifies it, handing on to iTextSharp.LGPLv2.Core
// (AcroFields.VerifySignature: the CMS's digest of the signed byte ranges and its signature; SignatureCoversWholeDocument)
// and checking the signer's certificate at the signing time with the VGCACrypto stand-in's CertChecker. LGPLv2.Core and
// its BouncyCastle 2.x are referenced under the aliases lgpl and bc2, away from BouncyCastle 1.8.1.
extern alias lgpl;

using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using lgpl::iTextSharp.text.pdf;

namespace VGCA.PDFVerify
{
    /// <summary>What was found for one signature of the file.</summary>
    public class SignatureVerification
    {
        public string FieldName { get; internal set; }
        public X509Certificate2 Certificate { get; internal set; }
        public string SignerName { get; internal set; }
        public DateTime SigningTime { get; internal set; }
        /// <summary>The signed byte ranges span the whole file: nothing was added after this signature.</summary>
        public bool CoversWholeDocument { get; internal set; }
        /// <summary>The signed bytes are the ones the signature was made over, and the signature matches the certificate.</summary>
        public bool IntegrityValid { get; internal set; }
        /// <summary>VGCACrypto.CertChecker's result for the certificate at the signing time (0 valid).</summary>
        public int CertificateStatus { get; internal set; }
    }

    public static class PdfVerifier
    {
        /// <summary>Each signature of the PDF, in the order they were made.</summary>
        public static List<SignatureVerification> Verify(string path, bool allowCheckingOnline, string[] crls)
        {
            var result = new List<SignatureVerification>();
            var reader = new PdfReader(path);
            try
            {
                AcroFields fields = reader.AcroFields;
                foreach (string name in fields.GetSignatureNames())
                {
                    PdfPkcs7 pkcs7 = fields.VerifySignature(name);
                    var certificate = new X509Certificate2(pkcs7.SigningCertificate.GetEncoded());
                    DateTime signingTime = pkcs7.SignDate;
                    result.Add(new SignatureVerification
                    {
                        FieldName = name,
                        Certificate = certificate,
                        SignerName = certificate.GetNameInfo(X509NameType.SimpleName, false),
                        SigningTime = signingTime,
                        CoversWholeDocument = fields.SignatureCoversWholeDocument(name),
                        IntegrityValid = pkcs7.Verify(),
                        CertificateStatus = new VGCACrypto.CertChecker(certificate, signingTime, allowCheckingOnline, false, crls).Verify()
                    });
                }
            }
            finally
            {
                reader.Close();
            }
            return result;
        }
    }
}
