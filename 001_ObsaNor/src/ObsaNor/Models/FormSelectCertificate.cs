using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace ObsaNor.Models
{
    /// <summary>
    /// Lists the user's certificates that have a private key and gives the one chosen (DialogResult.OK).
    /// </summary>
    public class FormSelectCertificate : Form
    {
        private readonly ComboBox cboCertificate = new ComboBox { Name = "cboCertificate", DropDownStyle = ComboBoxStyle.DropDownList, FormattingEnabled = true, Location = new Point(12, 36), Width = 456 };

        public FormSelectCertificate()
        {
            Text = "Chọn chứng thư số để giải mã";
            ClientSize = new Size(480, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = "Chứng thư số:", Location = new Point(12, 12), AutoSize = true });
            cboCertificate.Format += (s, e) => e.Value = ((X509Certificate2)e.ListItem).GetNameInfo(X509NameType.SimpleName, false)
                + " (" + ((X509Certificate2)e.ListItem).NotAfter.ToShortDateString() + ")";
            Controls.Add(cboCertificate);
            Button btnOK = new Button { Name = "btnOK", Text = "Giải mã", DialogResult = DialogResult.OK, Location = new Point(312, 72) };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Hủy", DialogResult = DialogResult.Cancel, Location = new Point(393, 72) };
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            cboCertificate.Items.AddRange(store.Certificates.Cast<X509Certificate2>().Where(c => c.HasPrivateKey).ToArray());
            store.Close();
            if (cboCertificate.Items.Count > 0)
                cboCertificate.SelectedIndex = 0;
        }

        public X509Certificate2 Certificate
        {
            get { return (X509Certificate2)cboCertificate.SelectedItem; }
        }
    }
}
