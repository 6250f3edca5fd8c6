using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObsaNor.Crypto;
using PdfSigning;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// The comment jobs (Comment, Services/SignCmt: FormComment; SignApproved: FormSignComment) through FormMain's
    /// server: the form shows the PDF, the user clicks on the page to place a comment signed in CertificateSignForm3,
    /// then signs off and the form uploads the last version.
    /// </summary>
    [Collection("service")]
    public sealed class CommentJobsTests : IDisposable
    {
        private readonly Service service;
        private readonly UploadServer.Program server;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "obsanor-comment-" + Guid.NewGuid().ToString("N"));

        public CommentJobsTests(Service service)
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
        public void CommentStacksTwoSignedCommentsAndUploadsTheLastVersion()
        {
            Pdf.Make(Path.Combine(folder, "to-trinh.pdf"), "To trinh so 5");

            Task<string> reply = service.SendAsync("/Comment", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "to-trinh.pdf",
                FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-cm",
                MetaData = new[] { new { Key = "DocId", Value = "5" } }
            }));
            FormComment form = Ui.WaitForForm<FormComment>();
            Comment(form, "pdfViewer", "m_ListHandled", "to-trinh.pdf", "Đồng ý");
            Comment(form, "pdfViewer", "m_ListHandled", "to-trinh.pdf", "Trình lãnh đạo");
            Ui.Press(form, Ui.Field<Button>(form, "btnSign"));

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)answer["Status"]);
            Assert.Equal(server.Address + "uploads/1-to-trinh.pdf", (string)answer["FileServer"]);
            JObject request = JObject.Parse(File.ReadAllText(Path.Combine(server.Uploads, "1-to-trinh.pdf.request.json")));
            Assert.Equal("Bearer jwt-cm", (string)request["Authorization"]);
            Assert.Equal("5", (string)request["Fields"]["DocId"]);
            string signed = Path.Combine(server.Uploads, "1-to-trinh.pdf");
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(signed, System.Text.Encoding.GetEncoding(28591)), @"/ByteRange").Count);
            Pdf.AssertSignedByToken(signed);
        }

        [Fact]
        public void CommentClosedAfterSigningWithoutUploadIsNotASuccess()
        {
            Pdf.Make(Path.Combine(folder, "nhap.pdf"), "Ban nhap");

            Task<string> reply = service.SendAsync("/Comment", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "nhap.pdf",
                FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-cm"
            }));
            FormComment form = Ui.WaitForForm<FormComment>();
            Comment(form, "pdfViewer", "m_ListHandled", "nhap.pdf", "Đồng ý");
            Ui.Do(form, form.Close);

            Assert.Equal(5, (int)JObject.Parse(reply.Result)["Status"]);
            Assert.False(File.Exists(Path.Combine(server.Uploads, "1-nhap.pdf")));
        }

        [Fact]
        public void SignCmtSignsACommentAndUploadsIt()
        {
            Pdf.Make(Path.Combine(folder, "y-kien.pdf"), "Phieu xin y kien");

            Task<string> reply = service.SendAsync("/Services/SignCmt", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "y-kien.pdf",
                FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-cmt"
            }));
            FormComment form = Ui.WaitForForm<FormComment>();
            Comment(form, "pdfViewer", "m_ListHandled", "y-kien.pdf", "Nhất trí");
            Ui.Press(form, Ui.Field<Button>(form, "btnSign"));

            Assert.Equal(0, (int)JObject.Parse(reply.Result)["Status"]);
            Assert.Equal("Bearer jwt-cmt", (string)JObject.Parse(File.ReadAllText(Path.Combine(server.Uploads, "1-y-kien.pdf.request.json")))["Authorization"]);
            Pdf.AssertSignedByToken(Path.Combine(server.Uploads, "1-y-kien.pdf"));
        }

        [Fact]
        public void SignApprovedSignsAnApprovalAndUploadsIt()
        {
            Pdf.Make(Path.Combine(folder, "phe-duyet.pdf"), "De nghi phe duyet");

            Task<string> reply = service.SendAsync("/SignApproved", JsonConvert.SerializeObject(new
            {
                FileName = server.Address + "phe-duyet.pdf",
                FileUploadHandler = server.Address + "upload",
                JWTToken = "jwt-pd"
            }));
            FormSignComment form = Ui.WaitForForm<FormSignComment>();
            Comment(form, "pdfVieweCmnt", "filenames", "phe-duyet.pdf", "Phê duyệt");
            Ui.Press(form, Ui.Field<Button>(form, "btnSigned"));

            JObject answer = JObject.Parse(reply.Result);
            Assert.Equal(0, (int)answer["Status"]);
            Assert.Equal(server.Address + "uploads/1-phe-duyet.pdf", (string)answer["FileServer"]);
            Pdf.AssertSignedByToken(Path.Combine(server.Uploads, "1-phe-duyet.pdf"));
        }

        /// <summary>
        /// Once the form shows the file, clicks on the page, then in CertificateSignForm3 (it lists the token's certificate)
        /// writes the comment and presses Sign; waits for the form to add the signed version to its list of versions
        /// (the dialog's loop still runs a moment after it has closed, and a click then would find the list as it was).
        /// </summary>
        private static void Comment(Form form, string viewerField, string versionsField, string file, string text)
        {
            var viewer = Ui.Field<VGCA.PdfViewer.PdfViewer4Cmnt>(form, viewerField);
            var versions = (List<string>)form.GetType().GetField(versionsField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Ui.WaitUntil(() => Ui.On(form, () => form.Text.EndsWith(file)), "the file to be shown");
            int count = Ui.On(form, () => versions.Count);
            MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke(new Action(() => click.Invoke(viewer, new object[]
            {
                new MouseEventArgs(MouseButtons.Left, 1, viewer.PageMargin.Left + 30, viewer.PageMargin.Top + 120, 0)
            })));

            CertificateSignForm3 dialog = Ui.WaitForForm<CertificateSignForm3>();
            ComboBox certificates = Ui.Field<ComboBox>(dialog, "certComboBox");
            Button sign = Ui.Field<Button>(dialog, "signButton");
            Ui.Do(dialog, () => Ui.Field<TextBox>(dialog, "descTextBox").Text = text);
            // With one certificate listed the dialog signs by itself when its check ends after the text is set (the
            // form's and the dialog's handlers let a waiting call run in between): press only while it has not. Its
            // Sign button is enabled again a moment before it closes, and a press then would sign once more into a new
            // temporary file, the path that the form then opens (empty yet, so the viewer refuses it).
            Func<bool> signed = () => Ui.On(form, () => versions.Count == count + 1);
            Ui.WaitUntil(() => signed() || Ui.On(form, () => dialog.Visible && certificates.Enabled && sign.Enabled), "the certificate check");
            Ui.Do(form, () =>
            {
                if (dialog.Visible && sign.Enabled && string.IsNullOrEmpty(dialog.TempOutputPath))
                    sign.PerformClick();
            });
            Ui.WaitUntil(signed, "the comment to be signed");
        }
    }
}
