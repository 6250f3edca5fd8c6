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
        /// The settings screen saves its own keys (the excluded files, the default image position, ...) with
        /// CryptoConfig.SetConfigByKey, the way its Save button does; they are read back from the registry.
        /// (The screen itself can't be opened: its layout is hidden, see the README.)
        /// </summary>
        [Fact]
        public void TheSettingsScreensKeysAreSavedToTheRegistryAndReadBack()
        {
            string excluded = "a-" + Guid.NewGuid().ToString("N") + ".pdf;b.pdf;";
            CryptoConfig.SetConfigByKey(ConfigKey.BLACK_LIST, excluded);
            CryptoConfig.SetConfigByKey(ConfigKey.PdfDefaultImagePosition, "Góc dưới bên phải");

            Assert.Equal(excluded, CryptoConfig.GetConfigByKey(ConfigKey.BLACK_LIST));
            Assert.Equal("Góc dưới bên phải", CryptoConfig.GetConfigByKey(ConfigKey.PdfDefaultImagePosition));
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
