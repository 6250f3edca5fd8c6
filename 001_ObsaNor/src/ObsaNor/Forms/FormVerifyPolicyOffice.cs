using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using PackageSignatures;

namespace ObsaNor.Forms
{
    /// <summary>
    /// Opens an Office Open XML file (a local path, or an http(s) address it downloads) and lists each package
    /// signature's signer, signing time and validity.
    /// </summary>
    public class FormVerifyPolicyOffice : Form
    {
        private readonly string url;
        private readonly ListView lvSignatures = new ListView { Name = "lvSignatures", View = View.Details, FullRowSelect = true, Location = new Point(12, 36), Size = new Size(556, 180) };
        private readonly Label lblStatus = new Label { Name = "lblStatus", Location = new Point(12, 12), Size = new Size(556, 20), AutoEllipsis = true };

        /// <param name="policy">Not used by this form.</param>
        public FormVerifyPolicyOffice(string sessionId, string url, string policy)
        {
            this.url = url;
            Text = "Kiểm tra chữ ký số tệp Office";
            ClientSize = new Size(580, 262);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            lvSignatures.Columns.Add("Người ký", 220);
            lvSignatures.Columns.Add("Thời điểm ký", 140);
            lvSignatures.Columns.Add("Trạng thái", 190);
            Controls.Add(lblStatus);
            Controls.Add(lvSignatures);
            Button btnClose = new Button { Name = "btnClose", Text = "Đóng", DialogResult = DialogResult.OK, Location = new Point(493, 226) };
            Controls.Add(btnClose);
            AcceptButton = CancelButton = btnClose;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string file = url;
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    file = Path.GetTempFileName();
                    PdfSigning.ServiceHelper.DownloadFile(url, file);
                }
                using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(file, FileMode.Open, FileAccess.Read))
                {
                    var signatures = new PackageDigitalSignatureManager(package).Signatures;
                    foreach (var signature in signatures)
                    {
                        System.IO.Packaging.VerifyResult result = signature.Verify();
                        lvSignatures.Items.Add(new ListViewItem(new[]
                        {
                            signature.Signer == null ? "" : new X509Certificate2(signature.Signer).GetNameInfo(X509NameType.SimpleName, false),
                            signature.SigningTime.ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss"),
                            result == System.IO.Packaging.VerifyResult.Success ? "Hợp lệ" : "Không hợp lệ (" + result + ")"
                        }));
                    }
                    lblStatus.Text = signatures.Count == 0 ? "Tệp chưa được ký số" : "Tệp có " + signatures.Count + " chữ ký số";
                }
            }
            catch (Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);
                lblStatus.Text = "Không mở được tệp: " + ex.Message;
            }
            finally
            {
                if (file != url)
                    File.Delete(file);
            }
        }
    }
}
