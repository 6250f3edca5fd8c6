using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Org.BouncyCastle.X509;
using PdfSigning;
using VGCACrypto;
using ObsaNor.Services;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// Modal dialog that signs every hash of a batch with one certificate the user chooses. After it
    /// closes, SignParameter carries each hash's Signature (Status 0 signed, 501 failed) and the
    /// batch Status: 0 signed, 502 no valid certificate chosen, 503 cancelled.
    /// </summary>
    public class FormSignHashes : Form
    {
        private readonly SignHashesPrms prms;
        private readonly ComboBox cboSignCert = new ComboBox { Name = "cboSignCert", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 360 };
        private readonly Label lblStatus = new Label { Location = new Point(12, 44), Size = new Size(360, 40) };
        private readonly Button btnSign = new Button { Name = "btnSign", Text = "Ký số", Location = new Point(216, 92) };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "Hủy", Location = new Point(297, 92) };

        public FormSignHashes(SignHashesPrms prms)
        {
            this.prms = prms;
            Text = "Ký số danh sách giá trị băm";
            ClientSize = new Size(384, 127);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.AddRange(new Control[] { cboSignCert, lblStatus, btnSign, btnCancel });
            btnSign.Click += btnSign_Click;
            btnCancel.Click += (s, e) => Close();
            Shown += (s, e) => LoadCertificate();
            FormClosing += (s, e) =>
            {
                if (prms.CertBase64 == null && prms.Status == 0)
                {
                    prms.Status = 503;
                    prms.Message = "Người dùng hủy ký số";
                }
            };
        }

        public SignHashesPrms SignParameter => prms;

        private void LoadCertificate()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            foreach (var cert in store.Certificates)
            {
                var info = new CertInfo(cert);
                if ((info.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0 && cert.HasPrivateKey
                    && (string.IsNullOrEmpty(prms.SignerInfo)
                        || prms.SignerInfo.Equals(cert.SerialNumber, StringComparison.InvariantCultureIgnoreCase)
                        || prms.SignerInfo.Equals(info.Email, StringComparison.InvariantCultureIgnoreCase)))
                {
                    cboSignCert.Items.Add(info);
                }
            }
            store.Close();
            if (cboSignCert.Items.Count > 0)
                cboSignCert.SelectedIndex = 0;
            else
                lblStatus.Text = "Không tìm thấy chứng thư số";
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            var info = cboSignCert.SelectedItem as CertInfo;
            int check = info == null ? -1 : (int)new CertChecker(new X509CertificateParser().ReadCertificate(info.X509.RawData), DateTime.Now, true, true).Verify();
            if (check != (int)CertChecker.Outcome.Valid)
            {
                prms.Status = 502;
                prms.Message = info == null ? "Bạn chưa chọn chứng thư số" : "Chứng thư số không hợp lệ";
                lblStatus.Text = prms.Message;
                return;
            }
            foreach (HashValuePrms hash in prms.HashValues)
            {
                try
                {
                    VGCACrypto.pdf.ISignatureHash signer = info.X509.PublicKey.Oid.Value == "1.2.840.10045.2.1"
                        ? (VGCACrypto.pdf.ISignatureHash)new ECDSASignature(info.X509, prms.HashAlg)
                        : new RSASignature(info.X509, prms.HashAlg);
                    hash.Signature = Convert.ToBase64String(signer.Sign(Convert.FromBase64String(hash.HashValue)));
                    hash.Status = 0;
                }
                catch (Exception ex)
                {
                    hash.Status = 501;
                    hash.Message = ex.Message;
                    hash.Signature = string.Empty;
                }
            }
            prms.Status = 0;
            prms.Message = string.Empty;
            prms.CertBase64 = Convert.ToBase64String(info.X509.RawData);
            DialogResult = DialogResult.OK;
        }
    }
}
