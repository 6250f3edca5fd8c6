using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Crypto;
using ObsaNor.Crypto.cert;
using ObsaNor.Licensing;
using PdfSigning;
using Xunit;

namespace ObsaNor.Tests
{
    [Collection("service")]
    public class CertificateJobsTests
    {
        private static readonly byte[] Data = Encoding.UTF8.GetBytes("Hồ sơ số 42");
        private static readonly byte[] Hash = SHA256.Create().ComputeHash(Data);
        private readonly Service service;

        public CertificateJobsTests(Service service)
        {
            this.service = service;
        }

        private static string Request(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        private static bool SignedByToken(JObject reply, byte[] message)
        {
            var signature = Convert.FromBase64String((string)reply["Signature"]);
            return Service.Signer().GetRSAPublicKey().VerifyData(message, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        }

        private JObject SignInRsaForm(string path, object request)
        {
            var reply = service.SendAsync(path, Request(request));
            var form = Ui.WaitForForm<FormRSASign>();
            Ui.Press(form, Ui.Find<Button>(form, "btnPdfSign"));
            return JObject.Parse(reply.Result);
        }

        private static string DetachedCms(byte[] content, X509Certificate2 certificate = null)
        {
            var cms = new SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(content), true);
            var signer = new CmsSigner(certificate ?? Service.Signer()) { DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1") };
            signer.SignedAttributes.Add(new Pkcs9SigningTime());
            cms.ComputeSignature(signer);
            return Convert.ToBase64String(cms.Encode());
        }

        [Fact]
        public void RsaSignsTheHashWithTheChosenCertificate()
        {
            JObject reply = SignInRsaForm("/RSA", new { HashValue = Convert.ToBase64String(Hash), HashAlg = "SHA256" });

            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal(Service.Signer().RawData, Convert.FromBase64String((string)reply["CertBase64"]));
            Assert.True(SignedByToken(reply, Hash));
        }

        [Fact]
        public void SignMsgSignsThroughTheRsaFormAndRefusesAHashThatIsNotBase64()
        {
            JObject signed = SignInRsaForm("/SignMsg", new { HashValue = Convert.ToBase64String(Hash), HashAlg = "SHA256" });
            JObject refused = JObject.Parse(service.Send("/SignMsg", Request(new { HashValue = "not base64!", HashAlg = "SHA256" })));

            Assert.Equal(0, (int)signed["Status"]);
            Assert.True(SignedByToken(signed, Hash));
            Assert.Equal((int)EnumStatus.ErrorSign, (int)refused["Status"]);
            Assert.Equal(Resources.error_CreateDialogSign, (string)refused["Message"]);
        }

        [Fact]
        public void SignHashAnswersCancelWhenTheFormIsClosed()
        {
            var reply = service.SendAsync("/Services/SignHash", Request(new { HashValue = Convert.ToBase64String(Hash), HashAlg = "SHA256" }));
            var form = Ui.WaitForForm<FormRSASign>();
            var sign = Ui.Find<Button>(form, "btnPdfSign");
            Ui.WaitUntil(() => sign.Enabled, "the certificate check");
            Ui.Do(form, form.Close);

            JObject cancelled = JObject.Parse(reply.Result);
            Assert.Equal(503, (int)cancelled["Status"]);
            Assert.Equal("", (string)cancelled["Signature"]);
        }

        [Fact]
        public void LoginIamSignsAPkcs7OverTheHashThatTheFrameworkVerifies()
        {
            var reply = service.SendAsync("/Services/LoginIAM", Request(new { HashValue = Convert.ToBase64String(Hash), HashAlg = "SHA256" }));
            var form = Ui.WaitForForm<FormLoginIAM>();
            Ui.Press(form, Ui.Field<Button>(form, "btn_login"));

            JObject signed = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)signed["Status"]);
            var cms = new SignedCms(new System.Security.Cryptography.Pkcs.ContentInfo(Data), true);
            cms.Decode(Convert.FromBase64String((string)signed["Signature"]));
            cms.CheckSignature(true);
            Assert.Equal(Service.Signer().Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
        }

        [Fact]
        public void LoginIamRefusesAHashOfTheWrongLengthBeforeAnyForm()
        {
            JObject refused = JObject.Parse(service.Send("/Services/LoginIAM", Request(new { HashValue = Convert.ToBase64String(new byte[31]), HashAlg = "SHA256" })));

            Assert.Equal(19, (int)refused["Status"]);
        }

        [Fact]
        public void SignHashesSignsEveryHashWithOneCertificate()
        {
            byte[] other = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("khác"));
            var reply = service.SendAsync("/Services/SignHashes", Request(new
            {
                HashAlg = "SHA256",
                HashValues = new[] { new { HashValue = Convert.ToBase64String(Hash) }, new { HashValue = Convert.ToBase64String(other) } }
            }));
            var form = Ui.WaitForForm<FormSignHashes>();
            Ui.Press(form, Ui.Find<Button>(form, "btnSign"));

            JObject signed = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)signed["Status"]);
            Assert.True(SignedByToken((JObject)signed["HashValues"][0], Hash));
            Assert.True(SignedByToken((JObject)signed["HashValues"][1], other));
        }

        [Fact]
        public void SignHashesWithNoMatchingCertificateAnswersNotChosen()
        {
            var reply = service.SendAsync("/Services/SignHashes", Request(new
            {
                HashAlg = "SHA256",
                SignerInfo = "nobody@example.com",
                HashValues = new[] { new { HashValue = Convert.ToBase64String(Hash) } }
            }));
            var form = Ui.WaitForForm<FormSignHashes>();
            Ui.Press(form, Ui.Find<Button>(form, "btnSign"));
            Ui.Do(form, form.Close);

            JObject refused = JObject.Parse(reply.Result);
            Assert.Equal(502, (int)refused["Status"]);
            Assert.Null((string)refused["HashValues"][0]["Signature"]);
        }

        [Fact]
        public void SignJsonAnswersAJwsOfTheContentByTheChosenCertificate()
        {
            var reply = service.SendAsync("/Services/SignJson", Request(new { JsonContent = "{\"so\":42}" }));
            var form = Ui.WaitForForm<SignCertificateForm>();
            var certificates = Ui.Find<ComboBox>(form, "certificateComboBox");
            Ui.Raise(form, "CertificateComboBox_DropDown");
            Ui.Do(form, () => certificates.SelectedIndex = 0);
            Ui.Press(form, Ui.Find<Button>(form, "signButton"));

            JObject signed = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)signed["Status"]);
            Assert.Equal("{\"so\":42}", Jose.JWT.Decode((string)signed["Signature"], Service.Signer().GetRSAPublicKey()));
        }

        [Fact]
        public void VerifyMsgTellsAValidCmsFromOneOverChangedContent()
        {
            string signature = DetachedCms(Data);

            JObject valid = JObject.Parse(service.Send("/VerifyMsg", Request(new { Base64Content = Convert.ToBase64String(Data), Signature = signature })));
            JObject changed = JObject.Parse(service.Send("/VerifyMsg", Request(new { Base64Content = Convert.ToBase64String(Encoding.UTF8.GetBytes("Hồ sơ số 43")), Signature = signature })));

            Assert.Equal(0, (int)valid["ValidationStatus"]["Status"]);
            Assert.Equal(0, (int)valid["ValidationDetails"]["SignerCertStatus"]["Status"]);
            Assert.Equal("ObsaNor Test Signer", (string)valid["SigInfo"]["SignerCert"]["Subject"]);
            Assert.Equal(1, (int)changed["ValidationStatus"]["Status"]);
        }

        [Fact]
        public void VerifyPkcs7TellsAValidCmsFromOneOverChangedContent()
        {
            string signature = DetachedCms(Data);

            JObject valid = JObject.Parse(service.Send("/Services/VerifyPKCS7", Request(new { Base64Content = Convert.ToBase64String(Data), Signature = signature })));
            JObject changed = JObject.Parse(service.Send("/Services/VerifyPKCS7", Request(new { Base64Content = Convert.ToBase64String(Encoding.UTF8.GetBytes("Hồ sơ số 43")), Signature = signature })));

            Assert.Equal(1, (int)valid["ValidationDetails"]["Integrity"]["Status"]);
            Assert.Equal(3, (int)valid["ValidationDetails"]["SignerCertStatus"]["Status"]);
            Assert.Equal(JTokenType.Null, valid["ValidationDetails"]["TSACertStatus"].Type);
            Assert.Equal(2, (int)changed["ValidationStatus"]["Status"]);
        }

        [Fact]
        public void VerifyPkcs7TellsOfTheTimestampAuthoritysOwnCertificate()
        {
            string signature = Timestamped(DetachedCms(Data));

            JObject reply = JObject.Parse(service.Send("/Services/VerifyPKCS7", Request(new { Base64Content = Convert.ToBase64String(Data), Signature = signature })));

            Assert.Equal(3, (int)reply["ValidationDetails"]["SignerCertStatus"]["Status"]);
            Assert.Equal("ObsaNor Test TSA", (string)reply["SigInfo"]["TSACert"]["Subject"]);
            Assert.NotEqual(3, (int)reply["ValidationDetails"]["TSACertStatus"]["Status"]);
        }

        /// <summary>The CMS with a timestamp token over its signature, from a self-signed timestamp authority made here.</summary>
        private static string Timestamped(string signature)
        {
            var keys = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            keys.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), 2048));
            var pair = keys.GenerateKeyPair();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name("CN=ObsaNor Test TSA");
            var generator = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            generator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.One);
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            generator.SetPublicKey(pair.Public);
            generator.AddExtension(Org.BouncyCastle.Asn1.X509.X509Extensions.ExtendedKeyUsage, true, new Org.BouncyCastle.Asn1.X509.ExtendedKeyUsage(Org.BouncyCastle.Asn1.X509.KeyPurposeID.IdKPTimeStamping));
            var tsa = generator.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WithRSA", pair.Private));
            var tokens = new Org.BouncyCastle.Tsp.TimeStampTokenGenerator(pair.Private, tsa, Org.BouncyCastle.Tsp.TspAlgorithms.Sha256, "1.2.3.4");
            tokens.SetCertificates(Org.BouncyCastle.X509.Store.X509StoreFactory.Create("Certificate/Collection", new Org.BouncyCastle.X509.Store.X509CollectionStoreParameters(new[] { tsa })));

            var cms = new Org.BouncyCastle.Cms.CmsSignedData(Convert.FromBase64String(signature));
            var signer = cms.GetSignerInfos().GetSigners().Cast<Org.BouncyCastle.Cms.SignerInformation>().Single();
            var request = new Org.BouncyCastle.Tsp.TimeStampRequestGenerator();
            request.SetCertReq(true);
            var token = tokens.Generate(request.Generate(Org.BouncyCastle.Tsp.TspAlgorithms.Sha256, SHA256.Create().ComputeHash(signer.GetSignature())), Org.BouncyCastle.Math.BigInteger.One, DateTime.UtcNow);
            var attribute = new Org.BouncyCastle.Asn1.Cms.Attribute(Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers.IdAASignatureTimeStampToken,
                new Org.BouncyCastle.Asn1.DerSet(Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(token.GetEncoded())));
            signer = Org.BouncyCastle.Cms.SignerInformation.ReplaceUnsignedAttributes(signer, new Org.BouncyCastle.Asn1.Cms.AttributeTable(new Org.BouncyCastle.Asn1.Asn1EncodableVector(attribute)));
            return Convert.ToBase64String(Org.BouncyCastle.Cms.CmsSignedData.ReplaceSigners(cms, new Org.BouncyCastle.Cms.SignerInformationStore(new[] { signer })).GetEncoded());
        }

        [Fact]
        public void VerifyPkcs7DoesNotCallACmsValidWhenNoStoreTrustsItsSigner()
        {
            string signature = DetachedCms(Data, Service.Untrusted());

            JObject reply = JObject.Parse(service.Send("/Services/VerifyPKCS7", Request(new { Base64Content = Convert.ToBase64String(Data), Signature = signature })));

            Assert.Equal(1, (int)reply["ValidationDetails"]["Integrity"]["Status"]);
            Assert.NotEqual(3, (int)reply["ValidationDetails"]["SignerCertStatus"]["Status"]);
            Assert.Equal((int)reply["ValidationDetails"]["SignerCertStatus"]["Status"], (int)reply["ValidationStatus"]["Status"]);
        }
    }
}
