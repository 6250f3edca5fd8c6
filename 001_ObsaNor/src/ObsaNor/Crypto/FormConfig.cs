/*
 * A Windows Forms dialog for PDF signature settings and saved signature profiles. Edits are passed
 * through SaveConfigValue, which records them in configValues only while persistEnabled is set,
 * and which enables saveButton. LoadProfiles fills profileCombo from a fresh CryptoConfig and
 * appends one extra entry at the end. DeleteProfile depends on that layout: the first index is the
 * default profile and the last index is the extra entry. BrowseImage checks a chosen image's file
 * size and pixel size before showing it, and ResetFields puts the form's controls back to fixed
 * default values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;
using System.Windows.Forms;
using VELTARA.Config;
using VGCA.Pdf.PDFSigner;
using VGCA;
using System.IO;
using System.Drawing.Imaging;
using ObsaNor.Properties;
using VGCA.PdfViewer;
using PdfSigning;

namespace ObsaNor.Crypto
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Added as the last profileCombo item after all real profiles, so DeleteProfile treats the
        /// final index as an entry that cannot be deleted.
        /// </summary>
        private const string NewTemplateLabel = "Tạo mẫu mới...";
        /// <summary>
        /// Pending setting changes, one value per key, because SaveConfigValue overwrites an
        /// existing key instead of adding it again.
        /// </summary>
        Dictionary<ConfigKey, object> configValues;
        /// <summary>
        /// Gate for SaveConfigValue; both constructors set it to true.
        /// </summary>
        bool persistEnabled;
        /// <summary>
        /// Set only by the constructor that takes a flag; the parameterless constructor leaves it
        /// false.
        /// </summary>
        bool sigAppearancesShown;
        /// <summary>
        /// Replaced on each LoadProfiles call. DeleteProfile removes from its profile list by combo
        /// index, so the list order must match the combo order.
        /// </summary>
        CryptoConfig cryptoConfig;
        private IContainer components;
        private Panel topPanel;
        private TabControl mainTabs;
        private TabPage configTab;
        private GroupBox optionsGroup;
        private ListBox excludedList;
        private LinkLabel helpLink;
        private LinkLabel aboutLink;
        private Label profileLabel;
        private CheckBox autoSaveCheck;
        private GroupBox customTextGroup;
        private TextBox customTextBox;
        private Label customTextLabel;
        private CheckBox enableOptionsCheck;
        private CheckBox customTextEnabledCheck;
        private TabPage appearanceTab;
        private GroupBox imageGroup;
        private Label imageHintLabel;
        private Button browseImageButton;
        private GroupBox signerOptionsGroup;
        private CheckBox checkBoxDate;
        private CheckBox checkBoxSecondLine;
        private CheckBox checkBoxFirstLine;
        private CheckBox checkBoxCompact;
        private Panel previewPanel;
        private Label previewLabel;
        private PictureBox imagePictureBox;
        private RadioButton modeZeroRadio;
        private RadioButton imageOnlyRadio;
        private RadioButton bothModeRadio;
        private GroupBox layoutGroup;
        private ComboBox pageChoiceCombo;
        private Label positionLabel;
        private Label sizeLabel;
        private Label pageLabel;
        private TextBox nameTextBox;
        private TextBox pageBox;
        private TextBox nameBox;
        private ComboBox profileCombo;
        private Label profileComboLabel;
        private Button saveButton2;
        private Button saveButton;
        private PictureBox logoPicture;
        private Label logoLabel;
        private ContextMenuStrip profileMenu;
        private ToolStripMenuItem renameMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private ToolStripMenuItem duplicateMenuItem;
        private ComboBox comboBoxPage;
        private Label unitLabel;
        private GroupBox fieldGroup;
        private ComboBox alignCombo;
        private Label alignLabel;
        private TextBox heightBox;
        private TextBox fontSizeBox;
        private Label subtitleLabel;
        private TextBox locationTextBox;
        private Label locationLabel;
        private TabPage advancedTab;
        private GroupBox modeGroup;
        private RadioButton radioModeA;
        private RadioButton radioModeB;
        private GroupBox certGroup;
        private CheckBox rememberCheckBox;
        private GroupBox hiddenGroup;
        private RadioButton radioHiddenA;
        private RadioButton radioHiddenB;
        private TextBox additionalInfoTextBox;
        private Label ownerLabel;
        private TextBox emailBox;
        private Label serialLabel;

        public FormConfig()
        {
            InitializeComponent();

            this.Text = SupportHelpers.SettingTwo; 
            persistEnabled = true;
            // Only the parameterless constructor removes hiddenGroup from the advanced tab; the
            // other constructor keeps it.
            advancedTab.Controls.Remove(hiddenGroup);
        }

        public FormConfig(bool shownSigAppearances)
        {
            InitializeComponent();
            
            this.Text = SupportHelpers.SettingTwo;
            persistEnabled = true;
            sigAppearancesShown = shownSigAppearances;
        }

        private void LoadProfiles()
        {
            profileCombo.Items.Clear();
            // A new CryptoConfig is created here, so the combo shows the profiles as they are
            // loaded now rather than any earlier in-memory list.
            cryptoConfig = new CryptoConfig();
            foreach (SignatureProfile profile in cryptoConfig.PdfSignerProfiles)
            {
                int item = profileCombo.Items.Add(profile);
            }
            // The extra entry is added after the loop, so it always has index Items.Count - 1.
            int item2 = profileCombo.Items.Add(NewTemplateLabel);
        }

        private void SaveConfigValue(ConfigKey key, object value)
        {
            // While persisting is off, changes are dropped and the save button is left as it is.
            if (!persistEnabled)
            {
                return;
            }
            if (!configValues.ContainsKey(key))
            {
                configValues.Add(key, value);
            }
            else
            {
                configValues[key] = value;
            }
            // Any recorded change, including one that repeats the current value, enables saving.
            saveButton.Enabled = true;
        }

        private void OnCustomTextEnabledChanged(object sender, EventArgs e)
        {
            // The checkbox state is stored under PdfShowSignatureImage, and it also turns the
            // dependent group on or off.
            SaveConfigValue(ConfigKey.PdfShowSignatureImage, customTextEnabledCheck.Checked);
            customTextGroup.Enabled = customTextEnabledCheck.Checked;
            if (customTextEnabledCheck.Checked)
            {
                // The box gets back the last text kept in Tag by OnCustomTextChanged. It falls
                // back to the library's PdfDefaultImagePosition value only if no text was ever
                // entered.
                customTextBox.Text = customTextBox.Tag == null ? VcDigitalSignLib.Config.Instance().Config(Param.PdfDefaultImagePosition) : (string)customTextBox.Tag;
            }
        }

        private void OnCustomTextChanged(object sender, EventArgs e)
        {
            // The stored setting is trimmed, but Tag keeps the untrimmed text so it can be
            // restored exactly.
            SaveConfigValue(ConfigKey.PdfDefaultImagePosition, customTextBox.Text.Trim());
            customTextBox.Tag = customTextBox.Text;
        }

        private void BrowseImage()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = Resources.saveconfig_select_image_info;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
                    // File size in megabytes, rounded to a whole number away from zero. For
                    // example, a 5.4 MB file rounds to 5 and is accepted, while a 5.5 MB file
                    // rounds to 6 and is rejected.
                    decimal num = decimal.Round((decimal)fileInfo.Length / new decimal(1024) / new decimal(1024), 0, MidpointRounding.AwayFromZero);
                    if (num.CompareTo(new decimal(5)) > 0)
                    {
                        MessageBox.Show(Resources.saveconfig_select_image_5mb_info, Resources._xin_chao, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        // The image is opened here only to read its dimensions and is disposed at
                        // once. Anything wider than 500 or taller than 100 pixels is refused, for
                        // example 501×100.
                        using (System.Drawing.Image image = System.Drawing.Image.FromFile(openFileDialog.FileName))
                        {
                            int width = image.Width;
                            int height = image.Height;
                            if (width > 500 || height > 100)
                            {
                                MessageBox.Show(Resources.saveconfig_select_image_size_info, Resources._xin_chao, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return;
                            }
                        }
                        // The file is loaded a second time for display. The old picture is
                        // disposed before the new one replaces it.
                        Bitmap image2 = (Bitmap)System.Drawing.Image.FromFile(openFileDialog.FileName);
                        imagePictureBox.Image.Dispose();
                        imagePictureBox.Image = image2;
                        imagePictureBox.Refresh();
                        saveButton.Enabled = true;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(Resources.saveconfig_select_image_load_error_info, Resources._xin_chao, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void DeleteProfile()
        {
            // Does nothing when no profile is selected or when the selected item is the trailing
            // new-template entry.
            if (profileCombo.SelectedIndex < 0 || profileCombo.SelectedIndex == profileCombo.Items.Count - 1)
            {
                return;
            }
            // Index 0 is the default profile and is never deleted; choosing it only shows a
            // warning.
            if (profileCombo.SelectedIndex != 0)
            {
                DialogResult dialogResult = MessageBox.Show(string.Format("Bạn thực sự muốn xóa cấu hình '{0}'?", nameBox.Text), "Cấu hình chữ ký PDF", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    // The profile is removed by combo index and the list is saved. The combo is
                    // then rebuilt, the fields are reset and the selection is cleared, so no stale
                    // profile stays shown.
                    cryptoConfig.PdfSignerProfiles.RemoveAt(profileCombo.SelectedIndex);
                    cryptoConfig.SaveProfiles();
                    LoadProfiles();
                    ResetFields();
                    profileCombo.Text = "";
                    profileCombo.SelectedIndex = -1;
                    profileCombo.Refresh();
                }
            }
            else
            {
                DialogResult dialogResult2 = MessageBox.Show("Bạn không thể xóa mẫu mặc định.\n Vui lòng thao tác với mẫu khác.", "Cấu hình chữ ký PDF", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void ResetFields()
        {
            // Fixed defaults for the form: the page combo at index 1, both numeric boxes at "0",
            // the height box at "15", the image mode set to both, and compact on.
            comboBoxPage.SelectedIndex = 1;
            nameBox.Text = "";
            if (imagePictureBox.Image != null)
            {
                // The previous image is disposed before the built-in resource image replaces it.
                imagePictureBox.Image.Dispose();
            }
            imagePictureBox.Image = Resources.quoc_huy_vietnam;
            bothModeRadio.Checked = true;
            checkBoxFirstLine.Checked = false;
            checkBoxDate.Checked = false;
            checkBoxSecondLine.Checked = false;
            checkBoxCompact.Checked = true;
            pageBox.Text = "0";
            nameTextBox.Text = "0";
            heightBox.Text = "15";
            pageChoiceCombo.SelectedIndex = 0;
            alignCombo.SelectedIndex = 0;
            fontSizeBox.Text = "Xác nhận nội dung văn bản";
            locationTextBox.Text = "";
            emailBox.Text = "";
        }
    }
}
