using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Crypto.xml;
using ObsaNor.Licensing;
using Xunit;

namespace ObsaNor.Tests
{
    [Collection("service")]
    public class XmlJobsTests
    {
        private const string Invoice = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<HoaDon xmlns=\"urn:example:invoice\">\n"
            + "  <SoHoaDon>0001</SoHoaDon>\n  <TongTien>1500000</TongTien>\n</HoaDon>\n";

        private readonly Service service;

        public XmlJobsTests(Service service)
        {
            this.service = service;
        }

        private static string Base64(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        private static string FromBase64(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        private JArray Verify(string xml)
        {
            return JArray.Parse(service.Send("/VerifyXML", JsonConvert.SerializeObject(new { Format = "XML", Data = xml })));
        }

        /// <summary>The outside check: every signature of the document verifies with the framework's SignedXml.</summary>
        private static void AssertSignedXmlValid(string xml)
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(xml);
            XmlNodeList signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            Assert.Equal(1, signatures.Count);
            var signed = new SignedXml(doc);
            signed.LoadXml((XmlElement)signatures[0]);
            Assert.True(signed.CheckSignature(Service.Signer(), true));
        }

        private void AssertVerifiesAndFailsChanged(string xml)
        {
            JArray valid = Verify(xml);
            Assert.Single(valid);
            Assert.Equal(0, (int)valid[0]["ValidationDetails"]["Integrity"]["Status"]);
            Assert.Equal(0, (int)valid[0]["ValidationDetails"]["SignerCertStatus"]["Status"]);
            Assert.Equal("ObsaNor Test Signer", (string)valid[0]["SigInfo"]["SignerCert"]["Subject"]);

            JArray changed = Verify(xml.Replace("<TongTien>1500000</TongTien>", "<TongTien>9500000</TongTien>"));
            Assert.Single(changed);
            Assert.Equal(2, (int)changed[0]["ValidationStatus"]["Status"]);
            Assert.Equal(JTokenType.Null, changed[0]["SigInfo"].Type);
        }

        /// <summary>Waits for the form the handler opens (by its type's name), then does on its thread what the user does.</summary>
        private static void OnForm(string typeName, Func<Form, bool> act)
        {
            Form form = Ui.WaitForForm(typeName);
            Ui.WaitUntil(() => Ui.On(form, () => act(form)), typeName + " to be ready");
        }

        private static void SelectSigner(ComboBox certificates)
        {
            string thumbprint = Service.Signer().Thumbprint;
            certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().Single(c => c.Thumbprint == thumbprint);
        }

        [Fact]
        public void VerifyXmlAnswersValidForAnOutsideSignatureAndInvalidOnceChanged()
        {
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(Invoice);
            var signed = new SignedXml(doc) { SigningKey = Service.Signer().GetRSAPrivateKey() };
            signed.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            var reference = new Reference("") { DigestMethod = SignedXml.XmlDsigSHA256Url };
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signed.AddReference(reference);
            signed.KeyInfo.AddClause(new KeyInfoX509Data(Service.Signer()));
            signed.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));

            AssertVerifiesAndFailsChanged(doc.OuterXml);
            Assert.Equal("CMS", (string)Verify(doc.OuterXml)[0]["SignForm"]);
        }

        [Fact]
        public void AMalformedDocumentAnswersAnErrorAndTheServiceKeepsRunning()
        {
            JArray reply = Verify("<HoaDon><SoHoaDon></HoaDon>");

            Assert.Single(reply);
            Assert.Equal(2, (int)reply[0]["ValidationStatus"]["Status"]);
            Assert.Equal(string.Format(Resources.error_message_standard, Resources.cannot_convert_data_to_xml),
                (string)reply[0]["ValidationStatus"]["Description"]);
            Assert.Empty(Verify(Invoice));
        }

        [Fact]
        public void SignXmlP12AnswersAXadesSignedDocument()
        {
            string pfx = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obsanor-token", "signer.pfx");

            JObject reply = JObject.Parse(service.Send("/SignXMLP12",
                JsonConvert.SerializeObject(new { Format = "BASE64", Data = Base64(Invoice), P12 = pfx, P12Password = "1234" })));
            JObject wrongPassword = JObject.Parse(service.Send("/SignXMLP12",
                JsonConvert.SerializeObject(new { Format = "PLAIN", Data = Invoice, P12 = pfx, P12Password = "4321" })));

            Assert.Equal(0, (int)reply["Status"]);
            string xml = FromBase64((string)reply["Signature"]);
            Assert.Contains("<xades:SignedProperties", xml);
            AssertSignedXmlValid(xml);
            AssertVerifiesAndFailsChanged(xml);
            Assert.Equal(19, (int)wrongPassword["Status"]);
            Assert.StartsWith(string.Format(Dictionary.Messages["10101"], ""), (string)wrongPassword["Error"]);
        }

        [Fact]
        public void SigningASignedDocumentAgainAnswersItWithOnlyTheNewValidSignature()
        {
            string pfx = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obsanor-token", "signer.pfx");
            Func<string, string> sign = xml => FromBase64((string)JObject.Parse(service.Send("/SignXMLP12",
                JsonConvert.SerializeObject(new { Format = "PLAIN", Data = xml, P12 = pfx, P12Password = "1234" })))["Signature"]);

            string twice = sign(sign(Invoice));

            AssertSignedXmlValid(twice);
            Assert.Equal(0, (int)Verify(twice).Single()["ValidationDetails"]["Integrity"]["Status"]);
        }

        [Fact]
        public void ServicesSignXmlSignsWithTheCertificateChosenInItsForm()
        {
            Task<string> send = Task.Run(() => service.Send("/Services/SignXML",
                JsonConvert.SerializeObject(new { Base64Content = Base64(Invoice), ReturnSignatureOnly = false, HashAlg = "SHA256", XmlDsigForm = false })));

            OnForm(nameof(FormSignXML), form =>
            {
                ComboBox certificates = form.Controls.OfType<ComboBox>().Single();
                if (certificates.Items.Count == 0)
                    return false;
                SelectSigner(certificates);
                form.Controls.OfType<Button>().Single(b => b.Text == "Ký số").PerformClick();
                return true;
            });
            JObject reply = JObject.Parse(send.Result);

            Assert.Equal(0, (int)reply["Status"]);
            string xml = FromBase64((string)reply["Signature"]);
            AssertSignedXmlValid(xml);
            AssertVerifiesAndFailsChanged(xml);
        }

        [Fact]
        public void SignXmlAnswersFormSignMsgsCmsOfTheDocumentAfterItsLicenceWarning()
        {
            Task<string> send = Task.Run(() => service.Send("/SignXML", Base64(Invoice)));

            string warning = null;
            OnForm("MessageBoxForm", box =>
            {
                warning = box.Text;
                box.Close();
                return true;
            });
            // With one certificate in the store the form signs with it by itself; else the user picks the token's and signs.
            string thumbprint = Service.Signer().Thumbprint;
            for (int i = 0; i < 600 && !send.Wait(100); i++)
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FormSignMsg");
                try
                {
                    form?.Invoke(new Action(() =>
                    {
                        var certificates = (ComboBox)form.Controls.Find("mCbbCertificates", true).Single();
                        var sign = (Button)form.Controls.Find("mBtnSign", true).Single();
                        bool chosen = (certificates.SelectedItem as VGCACrypto.CertInfo)?.Thumbprint == thumbprint;
                        if (certificates.Enabled && !chosen && certificates.Items.Count > 0)
                            SelectSigner(certificates);
                        else if (certificates.Enabled && chosen && sign.Enabled)
                            sign.PerformClick();
                    }));
                }
                catch (ObjectDisposedException)
                {
                }
            }
            JObject reply = JObject.Parse(send.Result);

            Assert.Equal("Lỗi khởi tạo dữ liệu!", warning);
            Assert.Equal(0, (int)reply["Status"]);
            var cms = new System.Security.Cryptography.Pkcs.SignedCms(
                new System.Security.Cryptography.Pkcs.ContentInfo(Encoding.UTF8.GetBytes(Invoice)), true);
            cms.Decode(Convert.FromBase64String((string)reply["Signature"]));
            cms.CheckSignature(true);
            Assert.Equal(thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            Assert.Equal("2.16.840.1.101.3.4.2.1", cms.SignerInfos[0].DigestAlgorithm.Value); // SHA-256
        }
    }
}
