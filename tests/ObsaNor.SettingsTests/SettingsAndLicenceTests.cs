using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObsaNor.Crypto;
using ObsaNor.License;
using PdfSigning;
using VELTARA.Config;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// FormMain's two entries: the settings screen and the licence registration.
    /// </summary>
    [Collection("service")]
    public class SettingsAndLicenceTests
    {
        public SettingsAndLicenceTests(Service service)
        {
        }

        /// <summary>Picks one of FormMain's menu entries; the screen opens modal, so the click is not waited on.</summary>
        private static T Open<T>(string entry) where T : Form
        {
            FormMain main = Ui.WaitForForm<FormMain>();
            main.BeginInvoke(new Action(() => ((ToolStripMenuItem)main.MainMenuStrip.Items[entry]).PerformClick()));
            return Ui.WaitForForm<T>();
        }

        /// <summary>Clicks the button once it is enabled, without waiting on its handler (which may show a message box).</summary>
        private static void Click(Form form, Button button)
        {
            Ui.WaitUntil(() => Ui.On(form, () => button.Enabled), button.Name + " to be enabled");
            form.BeginInvoke(new Action(button.PerformClick));
        }

        /// <summary>Waits for the message box with this caption, closes it and gives its text (Mono's MessageBox is a form).</summary>
        private static string CloseMessage(string caption)
        {
            Form box = null;
            Ui.WaitUntil(() => (box = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.Text == caption && f.Visible)) != null, "the message " + caption);
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            Ui.Do(box, box.Close);
            return text;
        }

        /// <summary>
        /// A change made on the settings screen (its options and the certificate choice) is saved by its Save button
        /// and shown again when the screen is opened anew from FormMain's entry.
        /// </summary>
        [Fact]
        public void ASettingSavedOnTheSettingsScreenIsReadBackWhenItOpensAgain()
        {
            FormConfig config = Open<FormConfig>("mnuConfig");
            var options = Ui.Field<CheckBox>(config, "enableOptionsCheck");
            var remember = Ui.Field<CheckBox>(config, "rememberCheckBox");
            bool enabled = !Ui.On(config, () => options.Checked);
            bool remembered = !Ui.On(config, () => remember.Checked);
            Ui.Do(config, () => options.Checked = enabled);
            Ui.Do(config, () => remember.Checked = remembered);
            Ui.Press(config, Ui.Field<Button>(config, "saveButton"));
            Ui.Press(config, Ui.Field<Button>(config, "saveButton2"));
            Ui.WaitUntil(() => !Application.OpenForms.OfType<FormConfig>().Any(), "the settings screen to close");

            FormConfig again = Open<FormConfig>("mnuConfig");

            Assert.Equal(enabled, Ui.On(again, () => Ui.Field<CheckBox>(again, "enableOptionsCheck").Checked));
            Assert.Equal(remembered, Ui.On(again, () => Ui.Field<CheckBox>(again, "rememberCheckBox").Checked));
            Assert.False(Ui.On(again, () => Ui.Field<Button>(again, "saveButton").Enabled));
            Ui.Do(again, again.Close);
        }

        [Fact]
        public void ARegistrationWithAnyKeyIsRefused()
        {
            FormRegistrator registrator = Open<FormRegistrator>("mnuRegistrator");
            var certificates = Ui.Field<ComboBox>(registrator, "_cbCertificateCollection");
            string signer = Service.Signer().Thumbprint;
            Ui.WaitUntil(() => Ui.On(registrator, () => certificates.Items.Count > 0 && certificates.Enabled), "the first certificate's check");
            Ui.Do(registrator, () => certificates.SelectedItem = certificates.Items.Cast<VGCACrypto.CertInfo>().First(c => c.Thumbprint == signer));
            Ui.Do(registrator, () => Ui.Field<TextBox>(registrator, "txtProductID").Text = "ABCD-EFGH-IJKL-MNOP-QRST");
            Click(registrator, Ui.Field<Button>(registrator, "_btnOk"));

            Assert.Equal("Mã kích hoạt bản quyền không hợp lệ", CloseMessage("Vui lòng nhập lại"));
            Assert.NotEqual("Đăng ký bản quyền thành công", Ui.On(registrator, () => Ui.Field<StatusStrip>(registrator, "_statusStrip").Items[0].Text));
            Assert.False(File.Exists(VELTARALicenseAuthorization.LICENSE_PATH));
            Ui.Do(registrator, registrator.Close);
        }
    }
}
