/*
 * Handles the configuration form's events for choosing, exporting and resetting the signature
 * image, for switching layout mode, and for saving PDF signing profiles and the excluded-file
 * list. Option checkboxes and the excluded list record changes through SaveConfigValue.
 * SaveProfile writes every entry in configValues to CryptoConfig and clears it. Then, only when
 * the tabPDF tab is active, it either updates the selected SignatureProfile or appends a new one,
 * and calls SaveProfiles and LoadProfiles. Most view-changing handlers re-enable saveButton, which
 * SaveProfile disables at its start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PdfSigning;
using VELTARA.Config;


namespace ObsaNor.Crypto
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Event cho button Hủy.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseForm(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     Hàm xử lý chọn file hình ảnh.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshView(object sender, EventArgs e)
        {
            BrowseImage();
        }

        /// <summary>
        ///     Hàm xử lý lưu hình ảnh.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportImage(object sender, EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            // The filter order sets FilterIndex, which is 1-based: 1 is PNG, 2 is BMP and 3 is
            // JPEG, so reordering this string means changing the checks below.
            save.Filter = "Png (*.png)|*.png|Bmp (*.bmp)|*.bmp|Jpeg (*.jpg)|*.jpg";
            if (save.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Any other index falls through to Save with no format argument, and any
                    // exception from writing the file is caught below and shown with its message.
                    if (save.FilterIndex == 1)
                        imagePictureBox.Image.Save(save.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    else if (save.FilterIndex == 2)
                        imagePictureBox.Image.Save(save.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                    else if (save.FilterIndex == 3)
                        imagePictureBox.Image.Save(save.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    else
                        imagePictureBox.Image.Save(save.FileName);

                    MessageBox.Show("Lưu hình ảnh thành công.", "Lưu hình ảnh", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Lỗi khi lưu hình ảnh.\r\n" + ex.Message, "Lưu hình ảnh", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        ///     Hàm xử lý khi click Xóa hình ảnh.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadDefaultImage(object sender, EventArgs e)
        {
            try
            {
                // The old image is disposed before it is replaced so its GDI+ resources are
                // released, and the null check covers a box that has no image yet.
                if (imagePictureBox.Image != null)
                {
                    imagePictureBox.Image.Dispose();
                }

                // Replaces the user's picture with the bundled resource image and enables saving
                // so the change can be persisted.
                imagePictureBox.Image = Properties.Resources.quoc_huy_vietnam;
                imagePictureBox.Refresh();
                saveButton.Enabled = true;
            }
            catch (Exception ex)
            {
                DialogResult result = MessageBox.Show("Có lỗi xảy ra trong quá trình tải hình ảnh.\r\n",
                    "Thông báo lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Refreshes the preview for the profile type selected in comboBoxPage and enables
        /// saveButton to mark unsaved changes.
        /// </summary>
        private void UpdateProfileTypeView(object sender, EventArgs e)
        {
            UpdatePreviewText(comboBoxPage.SelectedIndex);
            saveButton.Enabled = true;
        }

        private void OnImageOnlyChecked(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the radio being checked and for the one being
            // unchecked, so this test makes ApplyLayoutMode run once per switch, from the newly
            // checked button.
            if (imageOnlyRadio.Checked == true)
            {
                ApplyLayoutMode();
            }
        }

        private void OnBothModeChecked(object sender, EventArgs e)
        {
            if (bothModeRadio.Checked == true)
            {
                ApplyLayoutMode();
            }
        }

        private void OnTextOnlyChecked(object sender, EventArgs e)
        {
            if (modeZeroRadio.Checked == true)
            {
                ApplyLayoutMode();
            }
        }

        private void RefreshProfileTypeState(object sender, EventArgs e)
        {
            UpdatePreviewText(comboBoxPage.SelectedIndex);
            saveButton.Enabled = true;
        }

        private void SyncProfileTypeView(object sender, EventArgs e)
        {
            UpdatePreviewText(comboBoxPage.SelectedIndex);
            saveButton.Enabled = true;
        }

        private void ApplyProfileTypeFromCombo(object sender, EventArgs e)
        {
            UpdatePreviewText(comboBoxPage.SelectedIndex);
            saveButton.Enabled = true;
        }

        private void OnEnableOptionsChanged(object sender, EventArgs e)
        {
            // The value is recorded under ENABLE_OPTIONS and the group follows the checkbox, so
            // unchecking it disables every control inside optionsGroup.
            SaveConfigValue(ConfigKey.ENABLE_OPTIONS, enableOptionsCheck.Checked);
            optionsGroup.Enabled = enableOptionsCheck.Checked;
        }

        private void OnShowSignatureChanged(object sender, EventArgs e)
        {
            // Records the autoSaveCheck state under the AUTO_SAVE key, and nothing in the view
            // changes.
            SaveConfigValue(ConfigKey.AUTO_SAVE, autoSaveCheck.Checked);
        }

        /// <summary>
        ///     Xử lý khi submit profile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveProfile(object sender, EventArgs e)
        {
            try
            {
                // Disabled first, so every early return below leaves it disabled until another
                // handler in this form enables it again.
                saveButton.Enabled = false;
                // cập nhật lại config
                foreach (var item in configValues)
                {
                    // Each value goes through ToString before being stored; for example, a bool is
                    // stored as True or False. This flush runs on every tab, before the tabPDF
                    // check.
                    CryptoConfig.SetConfigByKey(item.Key, item.Value.ToString());
                }

                // Clearing after the flush keeps the same pending entries from being written again
                // on the next save.
                configValues.Clear();

                // lưu cấu hình profile ký nếu có thay đổi
                if (mainTabs.SelectedTab.Name != "tabPDF")
                {
                    return;
                }

                // edit profile
                if (profileCombo.SelectedItem == null)
                {
                    return;
                }

                // Index 0 and the last index both lead to adding a new profile, and any index in
                // between edits the matching entry of PdfSignerProfiles. For example, with 4
                // items, indexes 1 and 2 edit while 0 and 3 add.
                if (profileCombo.SelectedIndex != profileCombo.Items.Count - 1)
                {
                    if (profileCombo.SelectedIndex != 0)
                    {
                        // Profile type index 1 is refused on both the edit and the add path, with
                        // a warning and no save.
                        if (comboBoxPage.SelectedIndex == 1)
                        {
                            // Xử lý chỉnh sửa cho file XML
                            DialogResult result =
                                MessageBox.Show("Không thể thay đổi kiểu ký số XMLDsig", "Thông báo",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        else
                        {
                            // Trim makes a name of only spaces count as empty, though the
                            // untrimmed text is what gets stored.
                            if (string.IsNullOrEmpty(nameBox.Text.Trim()))
                            {
                                // Nhập tên hiển thị của profile
                                DialogResult result =
                                    MessageBox.Show("Yêu cầu nhập tên hiển thị của cấu hình ký PDF.", "Thông báo",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            // An image is required for every mode except modeZeroRadio, which
                            // stores no image.
                            if (!modeZeroRadio.Checked && imagePictureBox.Image == null)
                            {
                                // Tùy chỉnh hình ảnh trên chữ ký
                                DialogResult result =
                                    MessageBox.Show("Yêu cầu chọn hình ảnh hiển thị khi ký.", "Thông báo",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }

                            int selectedIndex = this.profileCombo.SelectedIndex;
                            // The picture is written to a temp file and read back as a new Bitmap
                            // for BitmapToBase64. The using block disposes that Bitmap, releasing
                            // its hold on the file, before the finally block deletes the file even
                            // if a later step throws.
                            string tmpfile = System.IO.Path.GetTempFileName();
                            try
                            {
                                // Stays empty in mode 0, and that mode never assigns p.Image, so
                                // an edited profile keeps its previous image string.
                                string strImg = "";
                                if (!modeZeroRadio.Checked)
                                {
                                    if (imagePictureBox.Image != null)
                                    {
                                        imagePictureBox.Image.Save(tmpfile);
                                        using (var bitmap = new Bitmap(tmpfile))
                                        {
                                            strImg = CryptoConfig.BitmapToBase64(bitmap);
                                        }
                                    }
                                }

                                var p = cryptoConfig.PdfSignerProfiles[selectedIndex];
                                p.Name = nameBox.Text;
                                if (bothModeRadio.Checked)
                                {
                                    // Mode mapping is bothModeRadio to 1, imageOnlyRadio to 2 and
                                    // modeZeroRadio to 0; if no radio is checked, Mode keeps its
                                    // old value.
                                    p.Mode = 1;
                                    p.Image = strImg;
                                }
                                else if (imageOnlyRadio.Checked)
                                {
                                    p.Mode = 2;
                                    p.Image = strImg;
                                }
                                else if (modeZeroRadio.Checked)
                                {
                                    p.Mode = 0;
                                }

                                p.ProfileType = comboBoxPage.SelectedIndex;
                                p.ShowDate = checkBoxDate.Checked;
                                p.ShowLabel = checkBoxCompact.Checked;
                                p.ShowEmail = checkBoxFirstLine.Checked;
                                p.ShowOrg = checkBoxSecondLine.Checked;
                                // Page choice 0 stores 1, choice 1 stores -1, and any other choice
                                // parses pageBox; for example, choice 2 with pageBox 5 gives Page
                                // 5. Non-numeric text here or in the size boxes throws
                                // FormatException, which the outer catch reports, and SaveProfiles
                                // is then not called.
                                int numPage = 1;
                                if (pageChoiceCombo.SelectedIndex == 0)
                                {
                                    numPage = 1;
                                }
                                else if (pageChoiceCombo.SelectedIndex == 1)
                                {
                                    numPage = -1;
                                }
                                else
                                {
                                    numPage = int.Parse(pageBox.Text);
                                }

                                p.Page = numPage;
                                p.SignatureWidth = int.Parse(nameTextBox.Text);
                                p.SignatureHeight = int.Parse(heightBox.Text);
                                p.FontSize = int.Parse(fontSizeBox.Text);
                                // A SelectedIndex of -1 (nothing chosen) and an index of 0 both
                                // store 0.
                                p.DefaultPosition = alignCombo.SelectedIndex <= 0
                                    ? 0
                                    : alignCombo.SelectedIndex;
                                p.SignerName = locationTextBox.Text;
                                p.AdditionalInfo = additionalInfoTextBox.Text;
                                p.EmailCert = emailBox.Text;
                                cryptoConfig.SaveProfiles();
                                // load lại profiles
                                LoadProfiles();
                                // LoadProfiles rebuilds the list, so the index captured before the
                                // rebuild is selected again afterwards.
                                profileCombo.SelectedIndex = selectedIndex;
                            }
                            finally
                            {
                                System.IO.File.Delete(tmpfile);
                            }

                            // Returning here keeps the edit path from falling through into the add
                            // path below.
                            return;
                        }
                    }
                }

                // sửa profile / thêm profile mới
                if (comboBoxPage.SelectedIndex == 1)
                {
                    // Xử lý chỉnh sửa cho file XML
                    DialogResult result =
                        MessageBox.Show("Không thể thay đổi kiểu ký số XMLDsig", "Thông báo", MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    return;
                }
                else
                {
                    if (string.IsNullOrEmpty(nameBox.Text.Trim()))
                    {
                        // Nhập tên hiển thị của profile
                        DialogResult result =
                            MessageBox.Show("Yêu cầu nhập tên hiển thị của cấu hình ký PDF.", "Thông báo",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    if (!modeZeroRadio.Checked && imagePictureBox.Image == null)
                    {
                        // Tùy chỉnh hình ảnh trên chữ ký
                        DialogResult result = MessageBox.Show("Yêu cầu chọn hình ảnh hiển thị khi ký", "Thông báo",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // trường hợp thêm chữ ký mới
                    SignatureProfile p = new SignatureProfile();
                    // The add path is reached for combo index 0 or the last index. It repeats the
                    // edit path's checks but casts the picture directly to Bitmap instead of going
                    // through a temp file.
                    p.Name = nameBox.Text;
                    p.ProfileType = comboBoxPage.SelectedIndex;
                    if (bothModeRadio.Checked)
                    {
                        p.Mode = 1;
                        p.Image = CryptoConfig.BitmapToBase64((Bitmap)imagePictureBox.Image);
                    }
                    else if (imageOnlyRadio.Checked)
                    {
                        p.Mode = 2;
                        p.Image = CryptoConfig.BitmapToBase64((Bitmap)imagePictureBox.Image);
                    }
                    else if (modeZeroRadio.Checked)
                    {
                        // Mode 0 leaves p.Image unset.
                        p.Mode = 0;
                    }

                    p.ShowDate = checkBoxDate.Checked;
                    p.ShowLabel = checkBoxCompact.Checked;
                    p.ShowEmail = checkBoxFirstLine.Checked;
                    p.ShowOrg = checkBoxSecondLine.Checked;
                    int numPage = 1;
                    if (pageChoiceCombo.SelectedIndex == 0)
                    {
                        numPage = 1;
                    }
                    else if (pageChoiceCombo.SelectedIndex == 1)
                    {
                        numPage = -1;
                    }
                    else
                    {
                        numPage = int.Parse(pageBox.Text);
                    }

                    p.Page = numPage;
                    p.SignatureWidth = int.Parse(nameTextBox.Text);
                    p.SignatureHeight = int.Parse(heightBox.Text);
                    p.DefaultPosition = alignCombo.SelectedIndex <= 0
                        ? 0
                        : alignCombo.SelectedIndex;
                    p.FontSize = int.Parse(fontSizeBox.Text);
                    p.SignerName = locationTextBox.Text;
                    p.AdditionalInfo = additionalInfoTextBox.Text;
                    p.EmailCert = emailBox.Text;
                    cryptoConfig.PdfSignerProfiles.Add(p);
                    cryptoConfig.SaveProfiles();

                    // load lại profiles
                    LoadProfiles();
                    // Count - 1 is the appended profile's index in PdfSignerProfiles; for example,
                    // with 3 profiles before the add, index 3 is selected.
                    profileCombo.SelectedIndex = cryptoConfig.PdfSignerProfiles.Count - 1; // chọn profile vừa thêm
                }
            }
            catch (Exception ex)
            {
                // Parse errors, failures from SaveProfiles and any other exception are logged
                // through SupportHelpers.LogException and reported with a generic message, and
                // saveButton stays disabled.
                SupportHelpers.LogException(ex, false);
                DialogResult result = MessageBox.Show("Thay đổi cấu hình profiles ký không thành công.", "Thông báo",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RemoveExcludedItem(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // -1 means nothing is selected, so there is nothing to remove.
            if (excludedList.SelectedIndex == -1)
            {
                return;
            }

            if (MessageBox.Show("Bạn có chắc chắn muốn xóa " + excludedList.SelectedItem.ToString(), "Xác nhận",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Removal happens only after a Yes answer.
            excludedList.Items.RemoveAt(excludedList.SelectedIndex);
            string allPDF = "";
            // The remaining items are joined with a semicolon after each one; for example, a.pdf
            // and b.pdf give "a.pdf;b.pdf;", and an empty list gives an empty string.
            for (int i = 0; i < excludedList.Items.Count; ++i)
            {
                allPDF = allPDF + $"{excludedList.Items[i]?.ToString()};";
            }

            // The whole rebuilt string replaces the BLACK_LIST value, not just the removed entry.
            SaveConfigValue(ConfigKey.BLACK_LIST, allPDF);
        }
    }
}
