/*
 * Drives a signature-profile editor form. Picking an entry in profileCombo copies a
 * SignatureProfile into the controls. The numeric text boxes filter keystrokes and reject empty or
 * "0" input when validating. Most edits enable saveButton. Each numeric box keeps its last
 * accepted text in its Tag: OnProfileChanged seeds the Tag with the loaded value, the validators
 * update it on accepted input and restore from it on rejection, and a hard-coded default is used
 * only while the Tag is null. Two handlers write a check state to configuration at once, without
 * waiting for a save.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VELTARA.Config;
using VGCA.Crypto;

namespace ObsaNor.Crypto
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Three outcomes. The add index is checked first and clears the fields, leaving
        /// browseImageButton as it was. A SignatureProfile item fills the controls and sets
        /// browseImageButton with the default constant. Any other selection clears the fields and
        /// sets the button with the disable constant.
        /// </summary>
        private void OnProfileChanged(object sender, EventArgs e)
        {
            if(profileCombo.SelectedIndex == ConfigMapping.signatureProfileAdd)
            {
                ResetFields();
                return;
            }

            if (profileCombo.SelectedItem is SignatureProfile)
            {
                SignatureProfile signatureProfile = profileCombo.SelectedItem as SignatureProfile;
                nameBox.Text = signatureProfile.Name;
                comboBoxPage.SelectedIndex = signatureProfile.ProfileType;
                // Only the radio matching the mode is assigned. A mode other than 0, the cert mode
                // or the doc mode leaves all three radios as they were.
                if(signatureProfile.Mode == 0)
                {
                    modeZeroRadio.Checked = ConfigMapping.modeSigCodeCheckDefault;
                }
                else if (signatureProfile.Mode == ConfigMapping.modeSigCert)
                {
                    imageOnlyRadio.Checked = ConfigMapping.modeSigCertCheckDefault;
                }
                else if (signatureProfile.Mode == ConfigMapping.modeSigDoc)
                {
                    bothModeRadio.Checked = ConfigMapping.modeSigDocCheckDefault;
                }
                checkBoxFirstLine.Checked = signatureProfile.ShowEmail;
                checkBoxSecondLine.Checked = signatureProfile.ShowOrg;
                checkBoxDate.Checked = signatureProfile.ShowDate;
                checkBoxCompact.Checked = signatureProfile.ShowLabel;
                // A null image clears the picture box, so no previous picture remains.
                if (signatureProfile.Image != null)
                {
                    imagePictureBox.Image = CryptoConfig.Base64ToBitmap(signatureProfile.Image);
                }
                else
                {
                    imagePictureBox.Image = null;
                }
                // Page 0 maps to the first-page choice and the all-pages key maps to the all-pages
                // choice. Any other number is a specific page: for example Page 5 selects the
                // specific entry, enables pageBox and puts "5" in both Text and Tag.
                if(signatureProfile.Page == 0)
                {
                    pageChoiceCombo.SelectedIndex = ConfigMapping.signaturePageFirstValue;
                }
                else if (signatureProfile.Page == ConfigMapping.signaturePageAllPageKey)
                {
                    pageChoiceCombo.SelectedIndex = ConfigMapping.signaturePageAllPageValue;
                }
                else
                {
                    pageChoiceCombo.SelectedIndex = ConfigMapping.signaturePageSpecific;
                    pageBox.Enabled = ConfigMapping.txtCustomPageEnable;
                    pageBox.Text = signatureProfile.Page + "";
                    // Seeding Tag here makes OnPageTextValidating revert to this loaded page
                    // rather than to "1".
                    pageBox.Tag = signatureProfile.Page + "";
                }
                // Index-based assignments assume the stored values fall inside each combo's item
                // range; an out-of-range index throws ArgumentOutOfRangeException.
                alignCombo.SelectedIndex = signatureProfile.DefaultPosition;
                // nameTextBox holds the width, and its Tag is seeded for OnWidthValidating in the
                // same way as the page box.
                nameTextBox.Text = signatureProfile.SignatureWidth + "";
                nameTextBox.Tag = signatureProfile.SignatureWidth + "" ;
                heightBox.Text = signatureProfile.SignatureHeight + "";
                heightBox.Tag = signatureProfile.SignatureHeight + "";
                fontSizeBox.Text = signatureProfile.FontSize + "";
                fontSizeBox.Tag = signatureProfile.FontSize + "";
                locationTextBox.Text = signatureProfile.SignerName;
                additionalInfoTextBox.Text = signatureProfile.AdditionalInfo;
                emailBox.Text = signatureProfile.EmailCert;

                browseImageButton.Enabled = ConfigMapping.btnDelProfileCheckDefault;

                return;
            }

            ResetFields();
            browseImageButton.Enabled = ConfigMapping.btnDelProfileCheckDisable;
        }

        /// <summary>
        /// The preview follows the profile type index chosen in comboBoxPage.
        /// </summary>
        private void OnProfileTypeChanged(object sender, EventArgs e)
        {
            UpdatePreviewText(comboBoxPage.SelectedIndex);
        }

        private void OnRefreshClicked(object sender, EventArgs e)
        {
            BrowseImage();
        }

        /// <summary>
        /// Save is enabled only when the name differs from the combo text. Typing the original name
        /// back does not disable it again.
        /// </summary>
        private void OnNameTextChanged(object sender, EventArgs e)
        {
            if(profileCombo.Text != nameBox.Text)
            {
                saveButton.Enabled = ConfigMapping.btnSaveProfileCheckDefault;
            }
        }

        private void OnSaveButtonEnable(object sender, EventArgs e)
        {
            saveButton.Enabled = ConfigMapping.btnSaveProfileCheckDefault;
        }

        private void OnPreviewClicked(object sender, EventArgs e)
        {
            DeleteProfile();
        }

        /// <summary>
        /// Keys that are neither numeric nor control characters get Handled set to entryNotNumber;
        /// control keys such as Backspace pass. Char.IsNumber accepts Unicode numerics beyond 0 to
        /// 9. Save is enabled on every key press, including filtered ones.
        /// </summary>
        private void OnNumericKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar))
            {
                if (!char.IsControl(e.KeyChar))
                {
                    e.Handled = ConfigMapping.entryNotNumber;
                }
            }

            if (!saveButton.Enabled)
            {
                saveButton.Enabled = ConfigMapping.btnSaveProfileCheckDefault;
            }
        }

        /// <summary>
        /// A new Regex is built on every call. IsMatch succeeds on a match anywhere in the text
        /// unless the pattern is anchored, and a null email throws ArgumentNullException.
        /// </summary>
        private bool MatchesPattern(String email)
        {
            Regex rx = new Regex(ConfigMapping.regexCheckEmail);
            return rx.IsMatch(email);
        }

        /// <summary>
        /// Same logic as OnNumericKeyPress, so either handler gives the same filtering.
        /// </summary>
        private void OnNumericFieldKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsNumber(e.KeyChar))
            {
                if (!char.IsControl(e.KeyChar))
                {
                    e.Handled = ConfigMapping.entryNotNumber;
                }
            }

            if (!saveButton.Enabled)
            {
                saveButton.Enabled = ConfigMapping.btnSaveProfileCheckDefault;
            }
        }

        /// <summary>
        /// Only the exact strings "" and "0" are rejected, so "00" or "007" is accepted and stored
        /// as the new Tag. On rejection an error box is shown, then the text reverts to the Tag, or
        /// to "1" if nothing has been accepted yet.
        /// </summary>
        private void OnPageTextValidating(object sender, EventArgs e)
        {
            if (pageBox.Text.Equals("") || pageBox.Text.Equals("0"))
            {
                DialogResult result = MessageBox.Show("Giá trị trang không được nhập như giá trị cần nhập.\n" +
                    "Nhập mặc định là giá trị tuỳ chỉnh trước khi nhập nếu có. Nếu không có sẽ nhận mặc định là trang đầu tiên.", "Lỗi!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (pageBox.Tag == null)
                {
                    pageBox.Text = "1";
                }
                else
                {
                    pageBox.Text = (string)pageBox.Tag;
                }
            }else
            {
                pageBox.Tag = pageBox.Text;
            }
        }

        /// <summary>
        /// pageBox is editable only for the specific-page choice. Save is enabled on every
        /// selection change, whatever the new index.
        /// </summary>
        private void OnPageSelectionChanged(object sender, EventArgs e)
        {
            if (pageChoiceCombo.SelectedIndex == ConfigMapping.signaturePageSpecific)
            {
                pageBox.Enabled = ConfigMapping.txtCustomPageEnable;
            }
            else
            {
                pageBox.Enabled = ConfigMapping.txtCustomPageDefault;
            }
            saveButton.Enabled = ConfigMapping.btnSaveProfileCheckDefault;
        }

        /// <summary>
        /// Enables save if it is off. Assigning the same value when it is already on would have the
        /// same effect.
        /// </summary>
        private void OnSaveEnableRefresh(object sender, EventArgs e)
        {
            if (!saveButton.Enabled)
            {
                saveButton.Enabled = ConfigMapping.btnSaveProfileCheckDefault;
            }
        }

        private void OnWidthValidating(object sender, EventArgs e)
        {
            // Uses the same Tag fallback as the page box. With no accepted value yet it falls back
            // to "200".
            if (nameTextBox.Text.Equals("") || nameTextBox.Text.Equals("0"))
            {
                DialogResult result = MessageBox.Show("Kích thước chữ ký rộng không được nhỏ hơn "
                    + ConfigMapping.validValue + ". Tự động thiết lập lại giá trị mặc định là 200", "Lỗi!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // With a null Tag the width falls back to "200", as the message states.
                if (nameTextBox.Tag == null)
                {
                    nameTextBox.Text = "200";
                }
                else
                {
                    nameTextBox.Text = (string)nameTextBox.Tag;
                }
            }
            else
            {
                nameTextBox.Tag = nameTextBox.Text;
            }
        }

        /// <summary>
        /// Same rule as the width box, but with no accepted height yet the fallback is "100".
        /// </summary>
        private void OnHeightValidating(object sender, EventArgs e)
        {
            if (heightBox.Text.Equals("") || heightBox.Text.Equals("0"))
            {
                DialogResult result = MessageBox.Show("Kích thước chữ ký cao không được nhỏ hơn "
                    + ConfigMapping.validValue + ". Tự động thiết lập lại giá trị mặc định là 100", "Lỗi!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (heightBox.Tag == null)
                {
                    heightBox.Text = "100";
                }
                else
                {
                    heightBox.Text = (string)heightBox.Tag;
                }
            }
            else
            {
                heightBox.Tag = heightBox.Text;
            }
        }

        private void OnFontSizeValidating(object sender, EventArgs e)
        {
            // Empty or "0" is rejected here. Any other text is stored in Tag as the fallback.
            if (fontSizeBox.Text.Equals("") || fontSizeBox.Text.Equals("0"))
            {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Kích thước font chữ không được nhỏ hơn "
                    + ConfigMapping.validValue + ". Tự động thiết lập lại giá trị mặc định là 16", "Lỗi!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // With no accepted size yet the fallback is "16".
                if (fontSizeBox.Tag == null)
                {
                    fontSizeBox.Text = "16";
                }
                else
                {
                    fontSizeBox.Text = (string)fontSizeBox.Tag;
                }
            }
            else
            {
                fontSizeBox.Tag = fontSizeBox.Text;
            }
        }

        /// <summary>
        /// Each change writes radioModeB's current state under ForceImageCert straight away,
        /// independent of saveButton.
        /// </summary>
        private void OnRememberRadioChanged(object sender, EventArgs e)
        {
            SaveConfigValue(ConfigKey.ForceImageCert, radioModeB.Checked);
        }

        /// <summary>
        /// Empty handler; events wired to it have no effect.
        /// </summary>
        private void OnPlaceholderChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes rememberCheckBox's state under Force on every change, independent of saveButton.
        /// </summary>
        private void OnRememberCheckChanged(object sender, EventArgs e)
        {
            SaveConfigValue(ConfigKey.Force, rememberCheckBox.Checked);
        }

        /// <summary>
        /// Standard dispose pattern. The components container is released only when called with
        /// disposing true, while base.Dispose always runs so the form's own handles are freed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
