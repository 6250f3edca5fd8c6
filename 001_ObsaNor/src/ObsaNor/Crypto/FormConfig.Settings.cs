using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VELTARA.Config;

namespace ObsaNor.Crypto
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Fills the screen from the saved settings and lists the profiles, none chosen (the user picks one);
        /// nothing is left to save afterwards.
        /// </summary>
        private void LoadSettings()
        {
            configValues = new Dictionary<ConfigKey, object>();
            LoadProfiles();
            enableOptionsCheck.Checked = IsSet(ConfigKey.ENABLE_OPTIONS);
            optionsGroup.Enabled = enableOptionsCheck.Checked;
            autoSaveCheck.Checked = IsSet(ConfigKey.AUTO_SAVE);
            customTextEnabledCheck.Checked = IsSet(ConfigKey.PdfShowSignatureImage);
            customTextGroup.Enabled = customTextEnabledCheck.Checked;
            radioModeB.Checked = IsSet(ConfigKey.ForceImageCert);
            rememberCheckBox.Checked = IsSet(ConfigKey.Force);
            excludedList.Items.Clear();
            string excluded = (string)CryptoConfig.GetConfigByKey(ConfigKey.BLACK_LIST);
            if (!string.IsNullOrEmpty(excluded))
            {
                excludedList.Items.AddRange(excluded.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            }
            configValues.Clear();
            saveButton.Enabled = false;
        }

        private static bool IsSet(ConfigKey key)
        {
            bool value;
            return bool.TryParse(CryptoConfig.GetConfigByKey(key) as string, out value) && value;
        }

        private void OnAboutLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show(string.Format("{0}\nPhiên bản {1}", Application.ProductName, Application.ProductVersion), Text,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
