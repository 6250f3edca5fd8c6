using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Newtonsoft.Json;
using ObsaNor.Services;
using PdfSigning;

namespace ObsaNor.Forms
{
    /// <summary>
    /// Signs a PDF (a path, or a URL downloaded with the session cookie) with the certificate the user picks, the signer's
    /// name, e-mail, organisation and date written in a visible box at the given page and rectangle, and uploads the
    /// signed file with the metadata fields. Result: 0 with the server's FileServer, 19 when a step failed, 14 when the
    /// user closed the window.
    /// </summary>
    public class FormSignPDFWatermarkText : Form
    {
        private readonly string fileName;
        private readonly string uploadHandler;
        private readonly string sessionId;
        private readonly List<KeyValue> metaData;
        private readonly int page, llx, lly, width, height, fontSize;
        private readonly ComboBox cboCertificate = new ComboBox { Name = "cboCertificate", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Location = new Point(12, 56), Width = 456 };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Location = new Point(12, 84), Size = new Size(456, 36), AutoEllipsis = true };

        /// <param name="fontSize">The text's size in points; 0 fits it to the box.</param>
        public FormSignPDFWatermarkText(string fileName, string uploadHandler, string sessionId, List<KeyValue> metaData,
            int page, int llx, int lly, int width, int height, int fontSize)
        {
            this.fileName = fileName;
            this.uploadHandler = uploadHandler;
            this.sessionId = sessionId;
            this.metaData = metaData;
            this.page = page;
            this.llx = llx;
            this.lly = lly;
            this.width = width;
            this.height = height;
            this.fontSize = fontSize;
            Result = new FileSignResult { Status = 14, Message = "Người dùng đóng cửa sổ", FileName = fileName, FileServer = "" };

            Text = "Ký số văn bản PDF";
            ClientSize = new Size(480, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = fileName, Location = new Point(12, 12), Size = new Size(456, 20), AutoEllipsis = true });
            Controls.Add(new Label { Text = "Chứng thư số:", Location = new Point(12, 36), AutoSize = true });
            cboCertificate.Format += (s, e) => e.Value = ((X509Certificate2)e.ListItem).GetNameInfo(X509NameType.SimpleName, false)
                + " (" + ((X509Certificate2)e.ListItem).NotAfter.ToShortDateString() + ")";
            Controls.Add(cboCertificate);
            Controls.Add(lblStatus);
            Button btnSign = new Button { Name = "btnSign", Text = "Ký số", Location = new Point(312, 124) };
            Button btnClose = new Button { Name = "btnClose", Text = "Đóng", DialogResult = DialogResult.Cancel, Location = new Point(393, 124) };
            btnSign.Click += (s, e) => Sign();
            Controls.Add(btnSign);
            Controls.Add(btnClose);
            AcceptButton = btnSign;
            CancelButton = btnClose;

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            cboCertificate.Items.AddRange(store.Certificates.Cast<X509Certificate2>()
                .Where(c => c.HasPrivateKey && (new VGCACrypto.CertInfo(c).KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0).ToArray());
            store.Close();
            if (cboCertificate.Items.Count > 0)
                cboCertificate.SelectedIndex = 0;
        }

        public FileSignResult Result { get; private set; }

        private void Sign()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                X509Certificate2 certificate = (X509Certificate2)cboCertificate.SelectedItem;
                if (certificate == null)
                    throw new Exception("Chưa chọn chứng thư số");
                int check = new VGCACrypto.CertChecker(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.RawData), DateTime.Now, false, false).Verify();
                if (check != (int)VGCACrypto.CertChecker.Outcome.Valid)
                    throw new Exception("Chứng thư số không hợp lệ (" + (VGCACrypto.CertChecker.Outcome)check + ")");

                string source = fileName;
                if (!new Uri(fileName).IsFile)
                {
                    lblStatus.Text = "Đang tải tệp xuống...";
                    CookieCollection cookies = new CookieCollection();
                    if (!string.IsNullOrEmpty(sessionId))
                        CookieParser.TryParseCookieHeader(sessionId, out cookies);
                    source = new UploadClient().DownloadFile(fileName, folder, cookies, "");
                }
                if (!VGCACrypto.PdfSigner.IsPDF(source))
                    throw new Exception("Tệp cần ký không phải tệp PDF");

                lblStatus.Text = "Đang ký số...";
                string signed = Path.Combine(folder, "signed.pdf");
                var signer = new VGCACrypto.PdfSigner(source, signed, certificate)
                {
                    Reason = "Đã ký bởi " + certificate.GetNameInfo(X509NameType.SimpleName, false),
                    Location = new VGCACrypto.CertInfo(certificate).Location,
                    SignatureDescription = VGCACrypto.PdfSigner.GetDefaultDescription(certificate, true, true, true, true),
                    DescriptionFontSize = fontSize,
                    RenderingMode = iText.Signatures.PdfSignatureAppearance.RenderingMode.DESCRIPTION
                };
                signer.Sign(page, llx, lly, width, height, null, null);

                lblStatus.Text = "Đang tải tệp đã ký lên...";
                NameValueCollection fields = new NameValueCollection();
                foreach (KeyValue field in metaData ?? new List<KeyValue>())
                    fields.Add(field.Key, field.Value);
                string name = Path.GetFileName(source);
                UploadResult uploaded = JsonConvert.DeserializeObject<UploadResult>(
                    UploadClient.PostMultipartFile(uploadHandler, signed, name, "file", "application/pdf", fields, sessionId));
                if (!uploaded.Status)
                    throw new Exception(uploaded.Message);
                Result = new FileSignResult { Status = 0, Message = "", FileName = name, FileServer = uploaded.FileServer };
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(ex, true);
                Result = new FileSignResult { Status = 19, Message = string.Format(Dictionary.Messages["01125"], ex.Message), FileName = fileName, FileServer = "" };
            }
            finally
            {
                Directory.Delete(folder, true);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
