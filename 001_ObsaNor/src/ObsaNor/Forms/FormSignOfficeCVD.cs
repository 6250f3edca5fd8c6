using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ObsaNor.Services;
using PackageSignatures;

namespace ObsaNor.Forms
{
    /// <summary>
    /// Signs an Office Open XML file (docx, xlsx, pptx) in place with a certificate the user picks, as a package
    /// digital signature. Result: 0 signed, EnumStatus.ErrorSign when signing failed, EnumStatus.CancelSelectFiles
    /// when the user gave up.
    /// </summary>
    public class FormSignOfficeCVD : Form
    {
        private readonly string extensions;
        private string fileName;
        private readonly Label lblFile = new Label { Location = new Point(12, 12), Size = new Size(456, 20), AutoEllipsis = true };
        private readonly ComboBox cboCertificate = new ComboBox { Name = "cboCertificate", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Location = new Point(12, 56), Width = 456 };

        /// <param name="sessionId">Not used: the file is signed in place and nothing is uploaded.</param>
        /// <param name="fileName">The file to sign (full path); when empty the user picks one.</param>
        /// <param name="extensions">The extensions offered when the user picks the file ("docx,xlsx", ...).</param>
        public FormSignOfficeCVD(string sessionId, string fileName, string extensions)
        {
            this.fileName = fileName;
            this.extensions = extensions;
            Result = new FileSignResult { Status = (int)EnumStatus.CancelSelectFiles, Message = "Người dùng đã hủy ký số", FileName = fileName };

            Text = "Ký số tệp Office";
            ClientSize = new Size(480, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(lblFile);
            Controls.Add(new Label { Text = "Chứng thư số:", Location = new Point(12, 36), AutoSize = true });
            cboCertificate.Format += (s, e) => e.Value = ((X509Certificate2)e.ListItem).GetNameInfo(X509NameType.SimpleName, false)
                + " (" + ((X509Certificate2)e.ListItem).NotAfter.ToShortDateString() + ")";
            Controls.Add(cboCertificate);
            Button btnSign = new Button { Name = "btnSign", Text = "Ký số", Location = new Point(312, 92) };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Hủy", DialogResult = DialogResult.Cancel, Location = new Point(393, 92) };
            btnSign.Click += (s, e) => Sign();
            Controls.Add(btnSign);
            Controls.Add(btnCancel);
            AcceptButton = btnSign;
            CancelButton = btnCancel;

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            cboCertificate.Items.AddRange(store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey).ToArray());
            store.Close();
            if (cboCertificate.Items.Count > 0)
                cboCertificate.SelectedIndex = 0;
        }

        public FileSignResult Result { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (string.IsNullOrEmpty(fileName))
            {
                string patterns = string.Join(";", (string.IsNullOrEmpty(extensions) ? "docx,xlsx,pptx" : extensions)
                    .Split(new[] { ',', ';', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(x => "*." + x.TrimStart('*', '.')));
                using (OpenFileDialog ofd = new OpenFileDialog { Filter = "Tệp Office (" + patterns + ")|" + patterns })
                {
                    if (ofd.ShowDialog(this) != DialogResult.OK)
                    {
                        Close();
                        return;
                    }
                    fileName = ofd.FileName;
                    Result.FileName = fileName;
                }
            }
            lblFile.Text = fileName;
        }

        private void Sign()
        {
            try
            {
                X509Certificate2 certificate = (X509Certificate2)cboCertificate.SelectedItem;
                if (certificate == null)
                    throw new Exception("Chưa chọn chứng thư số");
                using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(fileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    // Every part but those of the signatures (the origin, the signatures and the origin's relationships).
                    new PackageDigitalSignatureManager(package).Sign(package.GetParts().Select(p => p.Uri)
                        .Where(u => !u.OriginalString.StartsWith("/_xmlsignatures/", StringComparison.OrdinalIgnoreCase)).ToList(), certificate);
                }
                Result = new FileSignResult { Status = 0, Message = "Ký số thành công", FileName = fileName };
            }
            catch (Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);
                Result = new FileSignResult { Status = (int)EnumStatus.ErrorSign, Message = string.Format(Dictionary.Messages["01125"], ex.Message), FileName = fileName };
            }
            DialogResult = DialogResult.OK;
        }
    }
}
