using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PdfSigning;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// The PDF jobs whose forms place stamps (SignAppendix, SignCopy, SignInComeND63, SignAttestation, SignIssued)
    /// through FormMain's server, with the caller's file server (stubs/upload-server) on a free loopback port.
    /// </summary>
    [Collection("service")]
    public sealed class PlacementJobsTests : IDisposable
    {
        private readonly Service service;
        private readonly UploadServer.Program server;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "obsanor-placement-" + Guid.NewGuid().ToString("N"));

        public PlacementJobsTests(Service service)
        {
            this.service = service;
            server = Pdf.Server(folder);

            // FormMain out of sight: these jobs' dialogs are modal (file dialogs, message boxes), and for each modal loop
            // Mono disables and enables every other form; FormMain's thread then repaints while the dialog's thread
            // destroys the caret Mono keeps for all threads, and about half the runs died so (SIGSEGV in XDrawLine from
            // ShowCaret in PaintEventEnd). A hidden FormMain does not paint; its server serves the same.
            foreach (FormMain main in Application.OpenForms.OfType<FormMain>().ToList())
                Ui.Do(main, main.Hide);

            // The user's saved signature profile that the signature dialogs list (FormConfig saves it there).
            Directory.CreateDirectory(VELTARA.Config.CryptoConfig.WORKING_PATH);
            var config = new VELTARA.Config.CryptoConfig();
            if (!config.PdfSignerProfiles.Any(p => p.ProfileType == 0))
            {
                config.PdfSignerProfiles.Add(new ObsaNor.Crypto.SignatureProfile { Name = "Mặc định", ProfileType = 0, Page = 1, SignatureWidth = 200, SignatureHeight = 80, DefaultPosition = 3, ShowLabel = true, ShowDate = true });
                config.SaveProfiles();
            }
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SignAppendixAnswersItsExceptionStatusWithoutADocNumber()
        {
            string answer = service.Send("/SignAppendix", JsonConvert.SerializeObject(new { FileName = MakePdf("phu-luc.pdf", "Phu luc"), FileUploadHandler = server.Address + "upload" }));

            Assert.Equal(501, (int)JObject.Parse(answer)["Status"]);
        }

        [Fact]
        public void SignAppendixAnswersTheInvalidPdfStatusForADownloadedNonPdf()
        {
            File.WriteAllText(Path.Combine(folder, "phu-luc.txt"), "not a pdf");

            Task<string> reply = service.SendAsync("/SignAppendix", JsonConvert.SerializeObject(new { FileName = server.Address + "phu-luc.txt", FileUploadHandler = server.Address + "upload", DocNumber = "12/QD" }));
            Dismiss(Ui.WaitForForm("MessageBoxForm"));

            Assert.Equal(27, (int)JObject.Parse(reply.Result)["Status"]);
        }

        [Fact]
        public void SignAppendixAnswersItsCancelStatusWhenTheFileDialogIsCancelled()
        {
            Task<string> reply = service.SendAsync("/SignAppendix", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload", DocNumber = "12/QD" }));
            CancelFileDialog();

            Assert.Equal(503, (int)JObject.Parse(reply.Result)["Status"]);
        }

        [Fact]
        public void SignAppendixDownloadsTheFileButStopsAtSizingTheStampForWantOfTheHiddenTimesFont()
        {
            MakePdf("phu-luc.pdf", "Phu luc kem theo");

            Task<string> reply = service.SendAsync("/SignAppendix", JsonConvert.SerializeObject(new { FileName = server.Address + "phu-luc.pdf", FileUploadHandler = server.Address + "upload", DocNumber = "12/QD", JWTToken = "jwt-pl" }));
            SignForm form = Ui.WaitForForm<SignForm>();
            SignOn(form, "certificateComboBox", "signButton", true);
            Ui.Press(form, Ui.Field<Button>(form, "cancelButton"));

            Assert.Equal(14, (int)JObject.Parse(reply.Result)["Status"]);
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignCopyDownloadsTheFileButStopsAtSizingTheStampForWantOfTheHiddenTimesFont()
        {
            MakePdf("ban-sao.pdf", "Ban sao y ban chinh");

            Task<string> reply = service.SendAsync("/SignCopy", JsonConvert.SerializeObject(new { FileName = server.Address + "ban-sao.pdf", FileUploadHandler = server.Address + "upload", Form = 1, JWTToken = "jwt-bs" }));
            SignPdfForm form = Ui.WaitForForm<SignPdfForm>();
            SignOn(form, "CboCertificate", "btnOk");
            Ui.Press(form, Ui.Field<Button>(form, "btnCancel"));

            Assert.Equal(14, (int)JObject.Parse(reply.Result)["Status"]);
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignCopyAnswersTheInvalidPdfStatusForADownloadedNonPdf()
        {
            File.WriteAllText(Path.Combine(folder, "ban-sao.txt"), "not a pdf");

            Task<string> reply = service.SendAsync("/SignCopy", JsonConvert.SerializeObject(new { FileName = server.Address + "ban-sao.txt", FileUploadHandler = server.Address + "upload", Form = 0 }));
            Dismiss(Ui.WaitForForm("MessageBoxForm"));

            Assert.Equal(27, (int)JObject.Parse(reply.Result)["Status"]);
        }

        [Fact]
        public void SignCopyAnswersItsCancelStatusWhenTheFileDialogIsCancelled()
        {
            Task<string> reply = service.SendAsync("/SignCopy", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload", Form = 2 }));
            CancelFileDialog();

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(503, (int)answer["Status"]);
            Assert.Equal(ObsaNor.Licensing.Resources.warningCancelSelectFile, (string)answer["Message"]);
        }

        [Fact]
        public void SignInComeNd63AnswersSigningForm3sLayoutErrorForWantOfTheHiddenNumbers()
        {
            MakePdf("cong-van-den.pdf", "Cong van den");

            string answer = service.Send("/SignInComeND63", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "cong-van-den.pdf", FileUploadHandler = server.Address + "upload", JWTToken = "jwt-den",
                Organization = "So Noi vu", Number = "125", Date = "15/12/2026"
            }));

            Assert.Equal(1, (int)JObject.Parse(answer)["Status"]);
            Assert.Contains("ContentAlignment", (string)JObject.Parse(answer)["Message"]);
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignInComeNd63AnswersItsErrorWhenTheFileDialogIsCancelled()
        {
            Task<string> reply = service.SendAsync("/SignInComeND63", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload" }));
            CancelFileDialog();

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(1, (int)answer["Status"]);
            Assert.Equal("Không chọn file ký đầu vào", (string)answer["Message"]);
        }

        [Fact]
        public void SignAttestationDownloadsTheFileButStopsAtSizingTheSignatureForWantOfTheHiddenTimesFont()
        {
            MakePdf("xac-nhan.pdf", "Van ban xac nhan");

            Task<string> reply = service.SendAsync("/SignAttestation", JsonConvert.SerializeObject(new { FileName = server.Address + "xac-nhan.pdf", FileUploadHandler = server.Address + "upload", JWTToken = "jwt-xn" }));
            ObsaNor.Crypto.FormAttestation form = Ui.WaitForForm<ObsaNor.Crypto.FormAttestation>();
            Ui.WaitUntil(() => Ui.On(form, () => form.Text).EndsWith("xac-nhan.pdf"), "the file to open");
            Button complete = Ui.Find<Button>(form, "BTN_COMPLETE");
            form.BeginInvoke((Action)complete.PerformClick);
            CertificateSignForm2 dialog = Ui.WaitForForm<CertificateSignForm2>();
            SignOn(dialog, "certCbx", "signBtn", true);
            var status = (ToolStripStatusLabel)dialog.GetType().GetField("toolStripStatusLabel1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
            Ui.WaitUntil(() => Ui.On(dialog, () => status.Text).StartsWith("ERROR: Could not sign", StringComparison.Ordinal), "the signing to fail");
            Ui.Press(dialog, Ui.Field<Button>(dialog, "btnClose"));
            Ui.WaitUntil(() => Ui.On(form, () => dialog.IsDisposed), "the dialog to close");
            Ui.Press(form, Ui.Find<Button>(form, "BTN_EXIT"));

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(400, (int)answer["Status"]);
            Assert.StartsWith("ERROR: Could not sign", (string)answer["Message"], StringComparison.Ordinal);
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignAttestationAnswersItsErrorForADownloadedNonPdf()
        {
            File.WriteAllText(Path.Combine(folder, "xac-nhan.txt"), "not a pdf");

            Task<string> reply = service.SendAsync("/SignAttestation", JsonConvert.SerializeObject(new { FileName = server.Address + "xac-nhan.txt", FileUploadHandler = server.Address + "upload" }));
            Dismiss(Ui.WaitForForm("MessageBoxForm"));

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(400, (int)answer["Status"]);
            Assert.Equal("File tải về không hợp lệ", (string)answer["Message"]);
        }

        [Fact]
        public void SignAttestationAnswersItsCancelStatusWhenTheFileDialogIsCancelled()
        {
            Task<string> reply = service.SendAsync("/SignAttestation", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload" }));
            CancelFileDialog();

            Assert.Equal(503, (int)JObject.Parse(reply.Result)["Status"]);
        }

        [Fact]
        public void SignIssuedAnswersTheNeedPdfStatusForADownloadedNonPdf()
        {
            File.WriteAllText(Path.Combine(folder, "ban-hanh.txt"), "not a pdf");

            Task<string> reply = service.SendAsync("/SignIssued", JsonConvert.SerializeObject(new { FileName = server.Address + "ban-hanh.txt", FileUploadHandler = server.Address + "upload", DocNumber = "15/QD" }));
            Dismiss(Ui.WaitForForm("MessageBoxForm"));

            Assert.Equal(8, (int)JObject.Parse(reply.Result)["Status"]);
        }

        [Fact]
        public void SignIssuedAnswersItsCancelStatusWhenTheFileDialogIsCancelled()
        {
            Task<string> reply = service.SendAsync("/SignIssued", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload", DocNumber = "15/QD" }));
            CancelFileDialog();

            Assert.Equal(503, (int)JObject.Parse(reply.Result)["Status"]);
        }

        /// <summary>
        /// Picks the token's certificate in the form's list (once its check has run) and presses the button; a form that
        /// signs alone when the store offers one certificate has done so by then.
        /// </summary>
        private static void SignOn(Form form, string list, string button, bool signsAlone = false)
        {
            ComboBox certificates = Ui.Field<ComboBox>(form, list);
            Ui.WaitUntil(() => Ui.On(form, () => certificates.Enabled && certificates.Items.Count > 0), "the certificate list");
            if (signsAlone && Ui.On(form, () => certificates.Items.Count) == 1)
                return;
            Ui.Do(form, () => certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().First(c => c.Thumbprint == Service.Signer().Thumbprint));
            Ui.Press(form, Ui.Field<Button>(form, button));
        }

        private static void CancelFileDialog()
        {
            Form dialog = Ui.WaitForForm("DialogForm");
            Ui.Do(dialog, Ui.On(dialog, () => dialog.Controls.OfType<Button>().First(b => b.Text == "Cancel")).PerformClick);
        }

        private static void Dismiss(Form message)
        {
            Ui.Do(message, Ui.On(message, () => message.Controls.OfType<Button>().First()).PerformClick);
        }

        /// <summary>A one-page A4 PDF in the folder with the lines in Helvetica.</summary>
        private string MakePdf(string name, params string[] lines)
        {
            return Pdf.Make(Path.Combine(folder, name), lines);
        }
    }
}
