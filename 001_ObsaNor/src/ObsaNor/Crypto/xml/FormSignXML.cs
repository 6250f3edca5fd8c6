using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using IM.Xades;
using PdfSigning;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Services;

namespace ObsaNor.Crypto.xml
{
    /// <summary>
    /// Modal dialog that signs a base64 XML document with the certificate the user chooses: XAdES, or a plain enveloped
    /// XML-DSig signature when xmlDsigForm is set. After it closes, SignResult holds the base64 signed document (only the
    /// Signature element when returnSignatureOnly) with Status 0, or Status 501 when signing failed, 503 when cancelled.
    /// </summary>
    public class FormSignXML : Form
    {
        private readonly string base64Content;
        private readonly bool returnSignatureOnly;
        private readonly string hashAlg;
        private readonly bool xmlDsigForm;
        private readonly ComboBox cboSignCert = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 360 };
        private readonly Label lblStatus = new Label { Location = new Point(12, 44), Size = new Size(360, 40) };
        private readonly Button btnSign = new Button { Text = "Ký số", Location = new Point(216, 92) };
        private readonly Button btnCancel = new Button { Text = "Hủy", Location = new Point(297, 92) };

        public FormSignXML(string base64Content, bool returnSignatureOnly, string hashAlg, bool xmlDsigForm)
        {
            this.base64Content = base64Content;
            this.returnSignatureOnly = returnSignatureOnly;
            this.hashAlg = string.IsNullOrEmpty(hashAlg) ? "SHA256" : hashAlg;
            this.xmlDsigForm = xmlDsigForm;
            SignResult = new JsonResult { Status = (int)EnumStatus.CancelSelectFiles, Message = "Người dùng hủy ký số" };
            Text = "Ký số tài liệu XML";
            ClientSize = new Size(384, 127);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.AddRange(new Control[] { cboSignCert, lblStatus, btnSign, btnCancel });
            btnSign.Click += btnSign_Click;
            btnCancel.Click += (s, e) => Close();
            Shown += (s, e) => LoadCertificate();
        }

        public JsonResult SignResult { get; private set; }

        private void LoadCertificate()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            foreach (var cert in store.Certificates)
            {
                var info = new CertInfo(cert);
                if ((info.KeyUsages & X509KeyUsageFlags.NonRepudiation) != 0 && cert.HasPrivateKey)
                    cboSignCert.Items.Add(info);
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
            if (info == null)
            {
                lblStatus.Text = "Bạn chưa chọn chứng thư số";
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                doc.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(base64Content)));
                CryptoConfig config = new CryptoConfig();
                XmlElement signature = new XadES(doc, info.X509, xmlDsigForm ? XadesForm.ENVELOPED : XadesForm.XadesA)
                    .Sign(config.UsedTsa ? config.TsaAddress : "", hashAlg);
                if (!returnSignatureOnly)
                {
                    // XadES signs the document without its old signatures, so the new one takes their place.
                    foreach (XmlNode old in doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).Cast<XmlNode>().ToList())
                        old.ParentNode.RemoveChild(old);
                    doc.DocumentElement.AppendChild(doc.ImportNode(signature, true));
                }
                string xml = returnSignatureOnly ? signature.OuterXml : doc.OuterXml;
                SignResult = new JsonResult { Status = 0, Message = "", Signature = Convert.ToBase64String(Encoding.UTF8.GetBytes(xml)) };
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(ex, false);
                SignResult = new JsonResult { Status = (int)EnumStatus.ErrorSign, Message = ex.Message };
                lblStatus.Text = ex.Message;
            }
        }
    }
}
