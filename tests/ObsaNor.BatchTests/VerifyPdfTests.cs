using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Forms;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>VerifyPDF through FormMain's server: FormVerifyPolicyPDF lists the file's signatures.</summary>
    [Collection("service")]
    public sealed class VerifyPdfTests : IDisposable
    {
        private readonly Service service;
        private readonly UploadServer.Program server;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "obsanor-verify-" + Guid.NewGuid().ToString("N"));

        public VerifyPdfTests(Service service)
        {
            this.service = service;
            server = Pdf.Server(folder);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void VerifyPdfShowsTheSignatureOfAFileAtTheServersUrlAsValid()
        {
            Sign(Pdf.Make(Path.Combine(folder, "ban-goc.pdf"), "Cong van"), Path.Combine(folder, "da-ky.pdf"));

            Task<string> reply = service.SendAsync("/VerifyPDF", JsonConvert.SerializeObject(new { FileName = server.Address + "da-ky.pdf" }));
            string[][] rows = Signatures(out string summary);

            Assert.Equal("Tệp có 1 chữ ký số, 1 chữ ký hợp lệ", summary);
            string[] row = rows.Single();
            Assert.Equal("ObsaNor Test Signer", row[0]);
            Assert.Equal("Toàn bộ tài liệu", row[2]);
            Assert.Equal("Hợp lệ", row[4]);
            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)answer["Status"]);
            Assert.Equal(server.Address + "da-ky.pdf", (string)answer["FileName"]);
        }

        [Fact]
        public void VerifyPdfShowsTheSignatureOfAFileChangedAfterSigningAsInvalid()
        {
            string signed = Path.Combine(folder, "da-ky.pdf");
            Sign(Pdf.Make(Path.Combine(folder, "ban-goc.pdf"), "Cong van"), signed);
            byte[] pdf = File.ReadAllBytes(signed);
            int at = Encoding.GetEncoding(28591).GetString(pdf).IndexOf("(Cong van)", StringComparison.Ordinal);
            pdf[at + 8] = (byte)'m';
            File.WriteAllBytes(signed, pdf);

            Task<string> reply = service.SendAsync("/VerifyPDF", JsonConvert.SerializeObject(new { FileName = signed }));
            string[][] rows = Signatures(out string summary);

            Assert.Equal("Tệp có 1 chữ ký số, 0 chữ ký hợp lệ", summary);
            string[] row = rows.Single();
            Assert.Equal("Không hợp lệ: nội dung đã bị thay đổi", row[4]);
            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
        }

        /// <summary>Signs as the PDF jobs do (VGCACrypto.PdfSigner, the token's certificate, a visible box).</summary>
        private static void Sign(string source, string signed)
        {
            new VGCACrypto.PdfSigner(source, signed, Service.Signer()) { SignatureDescription = "Ký bởi ObsaNor Test Signer" }
                .Sign(1, 300, 100, 200, 60, null, null);
        }

        /// <summary>The rows the form shows, and its summary line; then closes it.</summary>
        private static string[][] Signatures(out string summary)
        {
            FormVerifyPolicyPDF form = Ui.WaitForForm<FormVerifyPolicyPDF>();
            ListView list = Ui.Find<ListView>(form, "lvSignatures");
            Label status = Ui.Find<Label>(form, "lblStatus");
            Ui.WaitUntil(() => Ui.On(form, () => status.Text != ""), "the file to be verified");
            string[][] rows = Ui.On(form, () => list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
            summary = Ui.On(form, () => status.Text);
            Ui.Press(form, Ui.Find<Button>(form, "btnClose"));
            return rows;
        }
    }
}
