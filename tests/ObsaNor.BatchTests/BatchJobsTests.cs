using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Crypto;
using ObsaNor.Utils;
using CryptoConfig = VELTARA.Config.CryptoConfig;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// The batch jobs (SignLyLich, SignAttestationes, SignFiles: FormSignLyLich) through FormMain's server: the listed
    /// files are served by the caller's file server stand-in; the form downloads each and looks for the signer's name in
    /// it, which needs the hidden Times font (README), so each file ends with its own error and nothing is uploaded.
    /// </summary>
    [Collection("service")]
    public sealed class BatchJobsTests : IDisposable
    {
        private const string SignerName = "Nguyen Van A";
        private readonly Service service;
        private readonly UploadServer.Program server;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "obsanor-batch-" + Guid.NewGuid().ToString("N"));

        public BatchJobsTests(Service service)
        {
            this.service = service;
            server = Pdf.Server(folder);

            // The user's saved profile that places the signature at the signer's name (FormConfig saves it there).
            Directory.CreateDirectory(CryptoConfig.WORKING_PATH);
            var config = new CryptoConfig();
            if (!config.PdfSignerProfiles.Any(p => p.ProfileType == Consts.INTERFACE_SELECT_INDEX_SIGNATURE_DISPLAY && p.SignerName == SignerName))
            {
                config.PdfSignerProfiles.Add(new SignatureProfile { Name = "Lý lịch", ProfileType = Consts.INTERFACE_SELECT_INDEX_SIGNATURE_DISPLAY, SignerName = SignerName, SignatureWidth = 150, SignatureHeight = 50, ShowLabel = true, FontSize = 8 });
                config.SaveProfiles();
            }
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void SignLyLichDownloadsEachFileButStopsAtFindingTheSignersNameForWantOfTheHiddenTimesFont()
        {
            Pdf.Make(Path.Combine(folder, "ly-lich-1.pdf"), "So yeu ly lich", "Nguoi khai", SignerName);
            Pdf.Make(Path.Combine(folder, "ly-lich-2.pdf"), "Ly lich trich ngang", SignerName);

            Task<string> reply = service.SendAsync("/SignLyLich", JsonConvert.SerializeObject(new
            {
                FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-ll",
                Files = new[]
                {
                    new { FileName = "ly-lich-1.pdf", URL = server.Address + "ly-lich-1.pdf", FileID = "L1" },
                    new { FileName = "ly-lich-2.pdf", URL = server.Address + "ly-lich-2.pdf", FileID = "L2" }
                }
            }));
            SignOnFormSignLyLich();

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)answer["Status"]);
            Assert.Equal(string.Format(Consts.SIGN_SUCCCESSFULLY, 2, 0, 2), (string)answer["Message"]);
            Assert.All(answer["Files"], file => Assert.Equal(new object[] { 1, new InvalidCastException().Message, "" },
                new object[] { (int)file["Status"], (string)file["Message"], (string)file["FileSignedURL"] }));
            Assert.Empty(Directory.GetFiles(server.Uploads));
        }

        [Fact]
        public void SignAttestationesAnswersEachListedFilesStatus()
        {
            Pdf.Make(Path.Combine(folder, "chung-thuc-1.pdf"), "Ban sao chung thuc", SignerName);
            Pdf.Make(Path.Combine(folder, "chung-thuc-2.pdf"), "Ban sao chung thuc so 2", SignerName);

            Task<string> reply = service.SendAsync("/SignAttestationes", JsonConvert.SerializeObject(new
            {
                FileUploadHandler = server.Address + "upload",
                Files = new[]
                {
                    new { FileName = "chung-thuc-1.pdf", URL = server.Address + "chung-thuc-1.pdf", FileID = "C1" },
                    new { FileName = "chung-thuc-2.pdf", URL = server.Address + "chung-thuc-2.pdf", FileID = "C2" }
                }
            }));
            SignOnFormSignLyLich();

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(new[] { "C1", "C2" }, answer["Files"].Select(f => (string)f["FileID"]));
            Assert.Equal(new[] { 1, 1 }, answer["Files"].Select(f => (int)f["Status"]));
        }

        [Fact]
        public void SignFilesAnswersTheDownloadErrorForTheFileWhoseUrlDoesNotAnswer()
        {
            Pdf.Make(Path.Combine(folder, "van-ban.pdf"), "Van ban", SignerName);

            Task<string> reply = service.SendAsync("/SignFiles", JsonConvert.SerializeObject(new
            {
                FileUploadHandler = server.Address + "upload",
                Files = new[]
                {
                    new { FileName = "mat.pdf", URL = "http://127.0.0.1:1/mat.pdf", FileID = "F0" },
                    new { FileName = "van-ban.pdf", URL = server.Address + "van-ban.pdf", FileID = "F1" }
                }
            }));
            SignOnFormSignLyLich();

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(1, (int)answer["Files"][0]["Status"]);
            Assert.Contains("ConnectFailure", (string)answer["Files"][0]["Message"]);
            Assert.Equal(new InvalidCastException().Message, (string)answer["Files"][1]["Message"]);
        }

        [Fact]
        public void SignLyLichAnswersItsErrorForARequestWithoutAFileList()
        {
            JObject answer = JObject.Parse(service.Send("/SignLyLich", JsonConvert.SerializeObject(new { FileUploadHandler = server.Address + "upload" })));

            Assert.Equal((int)EnumStatus.ErrorSign, (int)answer["Status"]);
            Assert.Equal(string.Format(ObsaNor.Licensing.Resources.error_message_standard, ObsaNor.Licensing.Resources.error_fileSignJSONListInvalid), (string)answer["Message"]);
        }

        /// <summary>Picks the token's certificate and the signer-name profile, presses Sign, then Close once the files are done.</summary>
        private static void SignOnFormSignLyLich()
        {
            FormSignLyLich form = Ui.WaitForForm<FormSignLyLich>();
            ComboBox certificates = Ui.Field<ComboBox>(form, "x_cb_ListCert");
            ComboBox profiles = Ui.Field<ComboBox>(form, "x_cb_SignatureProfile");
            Button sign = Ui.Field<Button>(form, "x_btnSign");
            Ui.WaitUntil(() => Ui.On(form, () => certificates.Enabled && certificates.Items.Count > 0 && profiles.Items.Count > 0), "the certificate check");
            Ui.Do(form, () =>
            {
                certificates.SelectedItem = certificates.Items.Cast<VELTARACrypto.CertInfo>().First(c => c.Thumbprint == Service.Signer().Thumbprint);
                profiles.SelectedItem = profiles.Items.Cast<SignatureProfile>().First(p => p.SignerName == SignerName);
            });
            Ui.Press(form, sign);
            Ui.WaitUntil(() => Ui.On(form, () => sign.Text == Consts.INTERFACE_LABEL_CLOSE), "the files to be done");
            Ui.Press(form, sign);
        }
    }
}
