using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using PdfSigning;
using VGCA.PDFVerify;
using VELTARA.Config;

namespace ObsaNor.Forms
{
    /// <summary>
    /// Opens a PDF (a local path, or a URL downloaded with the session cookie) and lists each signature: the signer,
    /// the signing time, whether it covers the whole file, the certificate check and whether it is valid.
    /// </summary>
    public class FormVerifyPolicyPDF : Form
    {
        private readonly string fileName;
        private readonly string sessionId;
        private readonly ListView lvSignatures = new ListView { Name = "lvSignatures", View = View.Details, FullRowSelect = true, Location = new Point(12, 36), Size = new Size(836, 180) };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Location = new Point(12, 12), Size = new Size(836, 20), AutoEllipsis = true };

        public FormVerifyPolicyPDF(string fileName, string sessionId)
        {
            this.fileName = fileName;
            this.sessionId = sessionId;
            Text = "Kiểm tra chữ ký số tệp PDF";
            ClientSize = new Size(860, 262);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            lvSignatures.Columns.Add("Người ký", 160);
            lvSignatures.Columns.Add("Thời điểm ký", 130);
            lvSignatures.Columns.Add("Phạm vi ký", 200);
            lvSignatures.Columns.Add("Chứng thư số", 100);
            lvSignatures.Columns.Add("Trạng thái", 240);
            Controls.Add(lblStatus);
            Controls.Add(lvSignatures);
            Button btnClose = new Button { Name = "btnClose", Text = "Đóng", DialogResult = DialogResult.OK, Location = new Point(773, 226) };
            Controls.Add(btnClose);
            AcceptButton = CancelButton = btnClose;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = fileName;
                if (!new Uri(fileName).IsFile)
                {
                    CookieCollection cookies = new CookieCollection();
                    if (!string.IsNullOrEmpty(sessionId))
                        CookieParser.TryParseCookieHeader(sessionId, out cookies);
                    file = new UploadClient().DownloadFile(fileName, folder, cookies, "");
                }
                if (!VGCACrypto.PdfSigner.IsPDF(file))
                    throw new Exception("Tệp không phải tệp PDF");
                CryptoConfig config = new CryptoConfig();
                var signatures = PdfVerifier.Verify(file, config.AllowedOnlineCheckingCert, config.AdditionalCrls);
                int valid = 0;
                foreach (SignatureVerification signature in signatures)
                {
                    bool certificateValid = signature.CertificateStatus == (int)VGCACrypto.CertChecker.Outcome.Valid;
                    string status = !signature.IntegrityValid ? "Không hợp lệ: nội dung đã bị thay đổi"
                        : !certificateValid ? "Không hợp lệ: chứng thư số không hợp lệ"
                        : "Hợp lệ";
                    if (signature.IntegrityValid && certificateValid)
                        valid++;
                    lvSignatures.Items.Add(new ListViewItem(new[]
                    {
                        signature.SignerName,
                        signature.SigningTime.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss"),
                        signature.CoversWholeDocument ? "Toàn bộ tài liệu" : "Một phần (có thay đổi sau khi ký)",
                        certificateValid ? "Hợp lệ" : ((VGCACrypto.CertChecker.Outcome)signature.CertificateStatus).ToString(),
                        status
                    }));
                }
                lblStatus.Text = signatures.Count == 0 ? "Tệp chưa được ký số"
                    : "Tệp có " + signatures.Count + " chữ ký số, " + valid + " chữ ký hợp lệ";
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(ex, false);
                lblStatus.Text = "Không mở được tệp: " + ex.Message;
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
