/*
 * Drives a signature-appearance preview on a settings form. ApplyLayoutMode reads the layout radio
 * buttons, enables or disables the text-option check boxes, and shows either the image box or the
 * text label. For text layouts it calls UpdatePreviewText with the page combo's selected index.
 * UpdatePreviewText builds the preview string and grows a font size until the text fills the
 * label. HandleFormLoad pumps pending messages, loads settings, then activates the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using iText.Kernel.Font;
using ObsaNor.Properties;

namespace ObsaNor.Crypto
{
    public partial class FormConfig : Form
    {
        /// <summary>
        /// Modes 0 and 1 give single-line previews. Any other value builds the multi-line signer
        /// block, including -1 from a combo with no selection. Every call replaces both the label's
        /// font and its text.
        /// </summary>
        private void UpdatePreviewText(int mode = 0)
        {
            var textWidth = 700.0f;
            var fontSize = 25.0f;
            // The font comes from the embedded Times resource with Identity-H encoding, so
            // GetWidth can measure the Vietnamese strings in PDF font terms.
            var pdfFont = iText.Kernel.Font.PdfFontFactory.CreateFont(Resources.times,
                iText.Kernel.Font.PdfEncodings.IDENTITY_H,
                iText.Kernel.Font.PdfFontFactory.EmbeddingStrategy.PREFER_EMBEDDED);

            var builder = new System.Text.StringBuilder();

            switch (mode)
            {
                case 0:
                    builder.Append("Giờ ký");
                    textWidth = 700.0f;
                    fontSize = 25.0f;
                    // Grows the size in 0.5 steps until the measured width reaches the label width
                    // minus 100, capped below 300. Because textWidth starts at 700, a label 800
                    // wide or narrower never enters the loop. For a 500-wide label, 700 < 400 is
                    // false, so the size stays 25 and the label font becomes 21.5.
                    while ((textWidth < (previewLabel.Width - 100)) && fontSize < 300)
                    {
                        fontSize += 0.5f;
                        textWidth = pdfFont.GetWidth(builder.ToString(), fontSize);
                    }
                    previewLabel.Font = new Font("Times New Roman", fontSize - 3.5f, FontStyle.Regular, GraphicsUnit.Pixel);
                    break;
                case 1:
                    // The day of the month is unpadded, for example "7" or "23", and is sized by
                    // the same loop as case 0.
                    builder.Append(DateTime.Now.Day.ToString());
                    textWidth = 700.0f;
                    fontSize = 25.0f;
                    while ((textWidth < (previewLabel.Width - 100)) && fontSize < 300)
                    {
                        fontSize += 0.5f;
                        textWidth = pdfFont.GetWidth(builder.ToString(), fontSize);
                    }
                    previewLabel.Font = new Font("Times New Roman", fontSize - 3.5f, FontStyle.Regular, GraphicsUnit.Pixel);
                    break;
                default:
                    // When checkBoxCompact is checked, Vietnamese labels are used; otherwise the
                    // labels are English. Each later checked box adds a line break before its own
                    // label, so the text never starts with a break.
                    if (checkBoxCompact.Checked)
                    {
                        builder.Append("Ký bởi: ");
                    }
                    else
                    {
                        builder.Append("Signed by: ");
                    }
                    if (checkBoxFirstLine.Checked)
                    {
                        builder.Append(Environment.NewLine);
                        if (checkBoxCompact.Checked)
                        {
                            builder.Append("Ngày ký: ");
                        }
                        else
                        {
                            builder.Append("Signing date: ");
                        }
                    }
                    if (checkBoxSecondLine.Checked)
                    {
                        builder.Append(Environment.NewLine);
                        if (checkBoxCompact.Checked)
                        {
                            builder.Append("Cơ quan ký: ");
                        }
                        else
                        {
                            builder.Append("Issuer: ");
                        }
                    }
                    if (checkBoxDate.Checked)
                    {
                        builder.Append(Environment.NewLine);
                        if (checkBoxCompact.Checked)
                        {
                            // The stamp is fourteen digits, year through second, taken from the
                            // current local time.
                            builder.Append("Số serial: " + DateTime.Now.ToString("yyyyMMddHHmmss"));
                        }
                        else
                        {
                            builder.Append(DateTime.Now.ToString("yyyyMMddHHmmss"));
                        }
                    }
                    // The text is measured wrapped at one third of the label width. The size grows
                    // by 0.1 while the wrapped height still fits the label height, starting from
                    // 25 in this branch. The loop ends at the first size that overflows or once
                    // the size passes 300. A new Font is created on every iteration.
                    while (TextRenderer.MeasureText(builder.ToString(),
                               new Font("Times New Roman", fontSize, FontStyle.Regular,
                                   GraphicsUnit.Pixel),
                               new Size(previewLabel.Width / 3, (previewLabel.Height - 100)),
                               TextFormatFlags.WordBreak).Height <= previewLabel.Height)
                    {
                        if (fontSize > 300)
                        {
                            break;
                        }
                        fontSize += 0.1f;
                    }
                    // The label gets 0.5 more than the size at which the loop stopped.
                    previewLabel.Font = new Font("Times New Roman", fontSize + 0.5f, FontStyle.Regular,
                        GraphicsUnit.Pixel);
                    break;
            }
            previewLabel.Text = builder.ToString();
        }

        private void ApplyLayoutMode()
        {
            // Re-enables the text options and resets both controls to small fixed bounds at the
            // origin, with the image hidden.
            if (bothModeRadio.Checked)
            {
                checkBoxFirstLine.Enabled = true;
                checkBoxDate.Enabled = true;
                checkBoxSecondLine.Enabled = true;
                checkBoxCompact.Enabled = true;
                imagePictureBox.Dock = DockStyle.None;
                imagePictureBox.Location = new Point(0, 0);
                imagePictureBox.Size = new Size(70, 25);
                imagePictureBox.Visible = false;
                previewLabel.Dock = DockStyle.None;
                previewLabel.Location = new Point(0, 0);
                previewLabel.Size = new Size(75, 25);
                previewLabel.Visible = true;
                UpdatePreviewText(comboBoxPage.SelectedIndex);
            }
            else if (imageOnlyRadio.Checked)
            {
                checkBoxFirstLine.Enabled = false;
                checkBoxDate.Enabled = false;
                checkBoxSecondLine.Enabled = false;
                checkBoxCompact.Enabled = false;
                // The label is hidden here, so the text options are disabled and the image fills
                // its container.
                imagePictureBox.Dock = DockStyle.Fill;
                imagePictureBox.Visible = true;
                previewLabel.Visible = false;

            }
            else if (modeZeroRadio.Checked)
            {
                // The label keeps its current size and location; only its docking is cleared
                // before the preview is rebuilt.
                checkBoxFirstLine.Enabled = false;
                checkBoxDate.Enabled = false;
                checkBoxSecondLine.Enabled = false;
                checkBoxCompact.Enabled = false;
                imagePictureBox.Visible = false;
                previewLabel.Visible = true;
                previewLabel.Dock = DockStyle.None;
                UpdatePreviewText(comboBoxPage.SelectedIndex);
            }
            // Any profile other than the first disables saving. Nothing in this method enables it
            // again.
            if (profileCombo.SelectedIndex != 0)
            {
                saveButton.Enabled = false;
            }
        }

        private void HandleFormLoad(object sender, EventArgs e)
        {
            // Pending window messages are processed before the settings are loaded into the
            // controls.
            Application.DoEvents();
            LoadSettings();
            TopLevel = true;
            TopMost = false;
            TopMost = false;
            Activate();
        }
    }
}
