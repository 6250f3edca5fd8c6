using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Crypto;
using ObsaNor.Forms;
using CryptoConfig = VELTARA.Config.CryptoConfig;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// The PDF signing jobs through FormMain's server: each test starts the caller's file server (stubs/upload-server)
    /// on a free loopback port, sends the request, works the job's form as a user would and checks what the server got.
    /// </summary>
    [Collection("service")]
    public sealed class PdfJobsTests : IDisposable
    {
        private readonly Service service;
        private readonly UploadServer.Program server;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "obsanor-pdf-" + Guid.NewGuid().ToString("N"));

        public PdfJobsTests(Service service)
        {
            this.service = service;
            server = Pdf.Server(folder);

            // The user's saved signature profile that SignatureForm2 lists (FormConfig saves it there).
            Directory.CreateDirectory(CryptoConfig.WORKING_PATH);
            var config = new CryptoConfig();
            if (!config.PdfSignerProfiles.Any(p => p.ProfileType == 0))
            {
                config.PdfSignerProfiles.Add(new SignatureProfile { Name = "Mặc định", ProfileType = 0, Page = 1, SignatureWidth = 200, SignatureHeight = 80, DefaultPosition = 3, ShowLabel = true, ShowDate = true });
                config.SaveProfiles();
            }
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SignIncomeSignsTheFilePickedInTheDialogAndUploadsItWithTheBearerAndMetaData()
        {
            string pdf = Pdf.Make(Path.Combine(folder, "thu-nhap.pdf"), "To khai thu nhap");

            Task<string> reply = service.SendAsync("/SignIncome", JsonConvert.SerializeObject(new
            {
                FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-1",
                MetaData = new[] { new { Key = "DocId", Value = "42" } }
            }));
            PickInFileDialog(pdf);
            SignOnSignatureForm2();

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)answer["Status"]);
            JObject request = Uploaded("1-thu-nhap.pdf");
            Assert.Equal("Bearer jwt-1", (string)request["Authorization"]);
            Assert.Equal("42", (string)request["Fields"]["DocId"]);
            Assert.Equal(server.Address + "uploads/1-thu-nhap.pdf", (string)answer["FileServer"]);
            Pdf.AssertSignedByToken(Path.Combine(server.Uploads, "1-thu-nhap.pdf"));
            Assert.Single(Directory.GetFiles(server.Uploads, "*.pdf"));
            Assert.True(File.Exists(pdf), "the user's own file is kept");
        }

        [Fact]
        public void SignPdfDownloadsTheFileAtTheServersUrlSignsAndUploadsIt()
        {
            Pdf.Make(Path.Combine(folder, "cong-van.pdf"), "Cong van");

            Task<string> reply = service.SendAsync("/SignPDF", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "cong-van.pdf",
                FileUploadHandler = server.Address + "upload"
            }));
            SignOnSignatureForm2();

            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
            Pdf.AssertSignedByToken(Path.Combine(server.Uploads, "1-cong-van.pdf"));
        }

        [Fact]
        public void SignPdfCvdSignsTheNamedFileAndUploadsItWithTheSessionCookie()
        {
            string pdf = Pdf.Make(Path.Combine(folder, "quyet-dinh.pdf"), "Quyet dinh");

            Task<string> reply = service.SendAsync("/SignPDFCVD", JsonConvert.SerializeObject(new
            {
                FileName = pdf,
                FileUploadHandler = server.Address + "upload",
                SessionId = "SessionId=abc123"
            }));
            SignOnSignatureForm2();

            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
            Assert.Equal("SessionId=abc123", (string)Uploaded("1-quyet-dinh.pdf")["Cookie"]);
            Pdf.AssertSignedByToken(Path.Combine(server.Uploads, "1-quyet-dinh.pdf"));
        }

        [Fact]
        public void SignFileAnswersItsCancelStatusWhenTheFileDialogIsCancelled()
        {
            Task<string> reply = service.SendAsync("/SignFile", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload" }));
            Form dialog = Ui.WaitForForm("DialogForm");
            Ui.Do(dialog, Buttons(dialog).First(b => b.Text == "Cancel").PerformClick);

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(14, (int)answer["Status"]);
            Assert.Equal(Dictionary.Messages["01125"], (string)answer["Message"]);
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignPdfWpSignsInTheGivenRectangleAndUploads()
        {
            string pdf = Pdf.Make(Path.Combine(folder, "phieu.pdf"), "Phieu trinh");

            Task<string> reply = service.SendAsync("/SignPDFWP", JsonConvert.SerializeObject(new
            {
                FileName = pdf,
                FileUploadHandler = server.Address + "upload",
                MetaData = new[] { new { Key = "Loai", Value = "WP" } },
                PAGE = 1, LLX = 50, LLY = 600, WIDTH = 220, HEIGHT = 70
            }));
            FormSignPDFWatermarkText form = Ui.WaitForForm<FormSignPDFWatermarkText>();
            ComboBox certificates = Ui.Find<ComboBox>(form, "cboCertificate");
            Ui.Do(form, () => certificates.SelectedItem = certificates.Items.Cast<X509Certificate2>().First(c => c.Thumbprint == Service.Signer().Thumbprint));
            Ui.Press(form, Ui.Find<Button>(form, "btnSign"));

            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
            Assert.Equal("WP", (string)Uploaded("1-phieu.pdf")["Fields"]["Loai"]);
            string signed = Path.Combine(server.Uploads, "1-phieu.pdf");
            Pdf.AssertSignedByToken(signed);
            Assert.Matches(@"/Rect\s*\[\s*50(\.0+)?\s+600(\.0+)?\s+270(\.0+)?\s+670(\.0+)?\s*\]", Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(signed)));
        }

        [Fact]
        public void SignEmrWritesTheSignedFileToFileSigned()
        {
            string pdf = Pdf.Make(Path.Combine(folder, "benh-an.pdf"), "Benh an dien tu");
            string output = Path.Combine(folder, "benh-an-da-ky.pdf");

            Task<string> reply = service.SendAsync("/Services/SignEMR", JsonConvert.SerializeObject(new
            {
                FileName = pdf, FileSigned = output, SignerInfo = "Bac si A", Reason = "Xac nhan benh an",
                PAGE = 1, LLX = 300, LLY = 100, WIDTH = 200, HEIGHT = 80, PngImage = Convert.ToBase64String(Png()), FontSize = 10
            }));
            bool signsByItself = Offered(X509KeyUsageFlags.DigitalSignature) == 1 && !new CryptoConfig().PdfSignerProfiles.Any(p => p.ProfileType == 2);
            if (!signsByItself)
            {
                Form form = Ui.WaitForForm("SignerForm");
                ComboBox certificates = Ui.Field<ComboBox>(form, "certificateComboBox");
                Ui.WaitUntil(() => Ui.On(form, () => certificates.Enabled && certificates.Items.Count > 0), "the certificate check");
                Ui.Do(form, () => certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().First(c => c.Thumbprint == Service.Signer().Thumbprint));
                Ui.Press(form, Ui.Field<Button>(form, "signButton"));
            }

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(1, (int)answer["Status"]);
            Assert.Equal(output, (string)answer["FileServer"]);
            Pdf.AssertSignedByToken(output);
        }

        [Fact]
        public void SignHoSoDownloadsTheCaseFileButStopsAtPlacingTheStampForWantOfTheHiddenTimesFont()
        {
            Pdf.Make(Path.Combine(folder, "ho-so.pdf"), "Ho so so 12", "Noi nhan:", "- Phong Hanh chinh");

            Task<string> reply = service.SendAsync("/Services/SignHoSo", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "ho-so.pdf", FileUploadHandler = server.Address + "upload", JWTToken = "jwt-hs",
                FileId = "F1", HoSoId = "HS7", HashHoSo = Convert.ToBase64String(Sha256("ho so")), TrangThai = 1,
                NguoiKy = "Nguyen Van A", NoiNhan = "Noi nhan:\r\n- Phong Hanh chinh"
            }));
            Form form = Ui.WaitForForm("SigningForm7");
            ComboBox certificates = Ui.Field<ComboBox>(form, "comboThumbprint");
            Ui.WaitUntil(() => Ui.On(form, () => certificates.Items.Cast<VGCACrypto.CertInfo>().Any(c => c.Thumbprint == Service.Signer().Thumbprint)), "the certificate list");
            Ui.Do(form, () => certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().First(c => c.Thumbprint == Service.Signer().Thumbprint));
            Ui.Press(form, Ui.Field<Button>(form, "buttonSeclectPdfFile"));

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(2, (int)answer["Status"]);
            Assert.StartsWith(Global.RESOURCE.getString("uploadHoSoKyError"), (string)answer["Message"]);
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignHoSoUq68SignsTheCaseFileAndUploadsItWithTheSignatureOfTheHash()
        {
            Pdf.Make(Path.Combine(folder, "uy-quyen.pdf"), "Ho so uy quyen 68");
            byte[] content = Encoding.UTF8.GetBytes("noi dung ho so");

            Task<string> reply = service.SendAsync("/Services/SignHoSoUQ68", JsonConvert.SerializeObject(new
            {
                Type = "base64", FileName = server.Address + "uy-quyen.pdf", FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-uq", FileId = "F2", HoSoId = "HS8", YeuCauId = "YC1", SerialCTS = Service.Signer().GetSerialNumberString(), HashHoSo = Convert.ToBase64String(Sha256("noi dung ho so"))
            }));
            Form form = Ui.WaitForForm("CertificateSignForm");
            ComboBox certificates = Ui.Field<ComboBox>(form, "cbbCertificate");
            Ui.Do(form, () => certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().First(c => c.Thumbprint == Service.Signer().Thumbprint));
            Ui.Press(form, Ui.Field<Button>(form, "btnFindFile"));

            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
            JObject request = Uploaded("1-HS8.pdf");
            Assert.Equal("Bearer jwt-uq", (string)request["Authorization"]);
            Assert.Equal("F2", (string)request["Fields"]["FileId"]);
            Pdf.AssertSignedByToken(Path.Combine(server.Uploads, "1-HS8.pdf"));
            var cms = new SignedCms(new ContentInfo(content), true);
            cms.Decode(Convert.FromBase64String((string)request["Fields"]["Signature"]));
            cms.CheckSignature(true);
            Assert.Equal(Service.Signer().Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
        }

        [Fact]
        public void SignNd63AnswersTheDownloadErrorForAUrlThatDoesNotAnswer()
        {
            Task<string> reply = service.SendAsync("/SignND63", JsonConvert.SerializeObject(new
            {
                FileName = "http://127.0.0.1:1/van-ban.pdf", FileUploadHandler = server.Address + "upload", Position = "Giam doc", JWTToken = "jwt-nd"
            }));
            Form message = Ui.WaitForForm("MessageBoxForm");
            Ui.Do(message, Buttons(message).First().PerformClick);

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(ObsaNor.Support.Const.Constants.SIGN_FAIL, (int)answer["Status"]);
            Assert.Equal(ObsaNor.Support.Const.Constants.DOWNLOAD_ERROR_MSG, (string)answer["Message"]);
        }

        /// <summary>
        /// SignatureForm2 presses its own Sign button once the certificate checks out when the store offers just one (and
        /// may be closed again before a test sees it open); otherwise the user picks the token's certificate and presses it.
        /// </summary>
        private static void SignOnSignatureForm2()
        {
            if (Offered(X509KeyUsageFlags.NonRepudiation) == 1)
                return;
            Form form = Ui.WaitForForm("SignatureForm2");
            ComboBox certificates = Ui.Field<ComboBox>(form, "cboCertificates");
            Ui.WaitUntil(() => Ui.On(form, () => certificates.Enabled && certificates.Items.Count > 0), "the certificate check");
            Ui.Do(form, () => certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().First(c => c.Thumbprint == Service.Signer().Thumbprint));
            Ui.Press(form, Ui.Field<Button>(form, "btnSign"));
        }

        /// <summary>How many certificates in the user's store a form lists when it lists those with the key usage.</summary>
        private static int Offered(X509KeyUsageFlags usage)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            int offered = store.Certificates.Cast<X509Certificate2>().Count(c => (new VGCACrypto.CertInfo(c).KeyUsages & usage) != 0);
            store.Close();
            return offered;
        }

        /// <summary>Types the path into the open-file dialog's name box and presses Open.</summary>
        private static void PickInFileDialog(string path)
        {
            Form dialog = Ui.WaitForForm("DialogForm");
            Ui.Do(dialog, () =>
            {
                dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Buttons(dialog).First(b => b.Text == "Open").PerformClick();
            });
        }

        private static Button[] Buttons(Form form)
        {
            return Ui.On(form, () => form.Controls.OfType<Button>().ToArray());
        }

        private JObject Uploaded(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(server.Uploads, name + ".request.json")));
        }

        /// <summary>
        /// The PDF's one signature covers the whole file (its byte range runs from the start to the end but for the
        /// signature itself) and verifies as a detached CMS made with the token's certificate.
        /// </summary>
        private static byte[] Png()
        {
            using (var bitmap = new System.Drawing.Bitmap(20, 10))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static byte[] Sha256(string text)
        {
            using (var sha = SHA256.Create())
                return sha.ComputeHash(Encoding.UTF8.GetBytes(text));
        }
    }
}
