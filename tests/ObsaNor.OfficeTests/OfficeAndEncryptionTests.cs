using System;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Forms;
using ObsaNor.Models;
using Xunit;

namespace ObsaNor.Tests
{
    [Collection("service")]
    public class OfficeAndEncryptionTests
    {
        private readonly Service service;

        public OfficeAndEncryptionTests(Service service)
        {
            this.service = service;
        }

        /// <summary>As the user does: picks the token's certificate in the form's list and presses the button.</summary>
        private static void ChooseSignerAndPress(Form form, string button)
        {
            string thumbprint = Service.Signer().Thumbprint;
            form.Invoke(new Action(() =>
            {
                ComboBox certificates = (ComboBox)form.Controls.Find("cboCertificate", true)[0];
                certificates.SelectedItem = certificates.Items.Cast<X509Certificate2>().First(c => c.Thumbprint == thumbprint);
                ((Button)form.Controls.Find(button, true)[0]).PerformClick();
            }));
        }

        /// <summary>Sends /VerifyOffice for the file and reads the rows the form shows, then closes it.</summary>
        private string[][] VerifiedRows(string file)
        {
            Task<string> reply = Task.Run(() => service.Send("/VerifyOffice", JsonConvert.SerializeObject(new { SessionId = "s1", Url = file })));
            FormVerifyPolicyOffice form = Ui.WaitForForm<FormVerifyPolicyOffice>();
            string[][] rows = null;
            form.Invoke(new Action(() =>
            {
                rows = ((ListView)form.Controls.Find("lvSignatures", true)[0]).Items.Cast<ListViewItem>()
                    .Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray();
                ((Button)form.Controls.Find("btnClose", true)[0]).PerformClick();
            }));
            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
            return rows;
        }

        [Fact]
        public void ADocxSignedBySignOfficeVerifiesUntilAPartChanges()
        {
            string file = Path.Combine(Path.GetTempPath(), "obsanor-" + Guid.NewGuid().ToString("N") + ".docx");
            Uri document = new Uri("/word/document.xml", UriKind.Relative);
            using (Package package = Package.Open(file, FileMode.Create))
            {
                PackagePart part = package.CreatePart(document, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
                using (StreamWriter writer = new StreamWriter(part.GetStream()))
                    writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hợp đồng</w:t></w:r></w:p></w:body></w:document>");
                package.CreateRelationship(document, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument");
            }

            Task<string> signed = Task.Run(() => service.Send("/SignOffice", JsonConvert.SerializeObject(new { SessionId = "s1", FileName = file, Extensions = "docx" })));
            ChooseSignerAndPress(Ui.WaitForForm<FormSignOfficeCVD>(), "btnSign");
            JObject reply = JObject.Parse(signed.Result);
            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal(file, (string)reply["FileName"]);

            string[][] rows = VerifiedRows(file);
            Assert.Single(rows);
            Assert.Equal("ObsaNor Test Signer", rows[0][0]);
            Assert.Equal("Hợp lệ", rows[0][2]);

            using (Package package = Package.Open(file, FileMode.Open, FileAccess.ReadWrite))
            using (StreamWriter writer = new StreamWriter(package.GetPart(document).GetStream(FileMode.Create)))
                writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hợp đồng đã sửa</w:t></w:r></w:p></w:body></w:document>");
            rows = VerifiedRows(file);
            Assert.Single(rows);
            Assert.Equal("Không hợp lệ (InvalidSignature)", rows[0][2]);
            File.Delete(file);
        }

        [Fact]
        public void TextEncryptedForTheTokenDecryptsWithItsKey()
        {
            const string text = "Văn bản mật: số 12/2026";
            JObject encrypted = JObject.Parse(service.Send("/Encrypt", JsonConvert.SerializeObject(new
            {
                InputData = text,
                Recipients = Convert.ToBase64String(Service.Signer().RawData),
                MetaData = "m1"
            })));
            Assert.Equal(0, (int)encrypted["Status"]);
            Assert.Equal("m1", (string)encrypted["MetaData"]);
            Assert.DoesNotContain("12/2026", (string)encrypted["Content"]);

            Task<string> decrypted = Task.Run(() => service.Send("/Decrypt", JsonConvert.SerializeObject(new { InputData = (string)encrypted["Content"], MetaData = "m2" })));
            ChooseSignerAndPress(Ui.WaitForForm<FormSelectCertificate>(), "btnOK");
            JObject reply = JObject.Parse(decrypted.Result);
            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal(text, (string)reply["Content"]);
            Assert.Equal("m2", (string)reply["MetaData"]);
        }

        [Fact]
        public void ARecipientThatIsNotACertificateAnswersInvalidRecipient()
        {
            JObject reply = JObject.Parse(service.Send("/Encrypt", JsonConvert.SerializeObject(new { InputData = "x", Recipients = "not a certificate" })));

            Assert.Equal((int)OS.error_invalid_recipient, (int)reply["Status"]);
            Assert.StartsWith("Người nhận không phải là chứng thư số hợp lệ", (string)reply["Message"]);
            Assert.Equal("", (string)reply["Content"]);
        }
    }
}
