using System;

namespace ObsaNor.Crypto
{
    public partial class FormSignIssued
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSignIssued));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnQuayLai = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grbOption = new System.Windows.Forms.GroupBox();
            this.chkBackground = new System.Windows.Forms.CheckBox();
            this.chkPrintNumber = new System.Windows.Forms.CheckBox();
            this.chkPrintSignerInfo = new System.Windows.Forms.CheckBox();
            this.chkPrintSignDate = new System.Windows.Forms.CheckBox();
            this.chkPrintImage = new System.Windows.Forms.CheckBox();
            this.grbDate = new System.Windows.Forms.GroupBox();
            this.dtNgayBanHanh = new System.Windows.Forms.DateTimePicker();
            this.grbNumber = new System.Windows.Forms.GroupBox();
            this.txtSoVanBan = new System.Windows.Forms.TextBox();
            this.panelUploadInfo = new System.Windows.Forms.Panel();
            this.lblUploadFileInfo = new System.Windows.Forms.Label();
            this.signer = new VGCA.PdfViewer.PdfViewerSigner();
            this.statusStrip1.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.grbOption.SuspendLayout();
            this.grbDate.SuspendLayout();
            this.grbNumber.SuspendLayout();
            this.panelUploadInfo.SuspendLayout();
            this.SuspendLayout();

            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripProgressBar1,
                this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 696);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1016, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";

            this.panelTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTop.Controls.Add(this.btnClose);
            this.panelTop.Controls.Add(this.btnQuayLai);
            this.panelTop.Controls.Add(this.btnOk);
            this.panelTop.Controls.Add(this.grbOption);
            this.panelTop.Controls.Add(this.grbDate);
            this.panelTop.Controls.Add(this.grbNumber);
            this.panelTop.Controls.Add(this.panelUploadInfo);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1016, 185);
            this.panelTop.TabIndex = 2;

            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnClose.Location = new System.Drawing.Point(634, 88);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(84, 37);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Đóng";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

            this.btnQuayLai.Location = new System.Drawing.Point(542, 88);
            this.btnQuayLai.Name = "btnQuayLai";
            this.btnQuayLai.Size = new System.Drawing.Size(84, 37);
            this.btnQuayLai.TabIndex = 3;
            this.btnQuayLai.Text = "Quay lại";
            this.btnQuayLai.UseVisualStyleBackColor = true;
            this.btnQuayLai.Click += new System.EventHandler(this.btnQuayLai_Click);

            this.btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnOk.Location = new System.Drawing.Point(427, 88);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(84, 37);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "KÝ";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            this.grbOption.Controls.Add(this.chkBackground);
            this.grbOption.Controls.Add(this.chkPrintNumber);
            this.grbOption.Controls.Add(this.chkPrintSignerInfo);
            this.grbOption.Controls.Add(this.chkPrintSignDate);
            this.grbOption.Controls.Add(this.chkPrintImage);
            this.grbOption.Location = new System.Drawing.Point(6, 89);
            this.grbOption.Name = "grbOption";
            this.grbOption.Size = new System.Drawing.Size(415, 90);
            this.grbOption.TabIndex = 1;
            this.grbOption.TabStop = false;
            this.grbOption.Text = "Tùy chọn";

            this.chkBackground.AutoSize = true;
            this.chkBackground.Checked = true;
            this.chkBackground.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBackground.Location = new System.Drawing.Point(234, 17);
            this.chkBackground.Name = "chkBackground";
            this.chkBackground.Size = new System.Drawing.Size(96, 17);
            this.chkBackground.TabIndex = 4;
            this.chkBackground.Text = "Nền khung ký";
            this.chkBackground.UseVisualStyleBackColor = true;

            this.chkPrintNumber.AutoSize = true;
            this.chkPrintNumber.Location = new System.Drawing.Point(234, 52);
            this.chkPrintNumber.Name = "chkPrintNumber";
            this.chkPrintNumber.Size = new System.Drawing.Size(110, 17);
            this.chkPrintNumber.TabIndex = 3;
            this.chkPrintNumber.Text = "Số văn bản đến";
            this.chkPrintNumber.UseVisualStyleBackColor = true;

            this.chkPrintSignerInfo.AutoSize = true;
            this.chkPrintSignerInfo.Location = new System.Drawing.Point(234, 33);
            this.chkPrintSignerInfo.Name = "chkPrintSignerInfo";
            this.chkPrintSignerInfo.Size = new System.Drawing.Size(75, 17);
            this.chkPrintSignerInfo.TabIndex = 2;
            this.chkPrintSignerInfo.Text = "Thông tin ký";
            this.chkPrintSignerInfo.UseVisualStyleBackColor = true;

            this.chkPrintSignDate.AutoSize = true;
            this.chkPrintSignDate.Checked = true;
            this.chkPrintSignDate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPrintSignDate.Location = new System.Drawing.Point(234, 71);
            this.chkPrintSignDate.Name = "chkPrintSignDate";
            this.chkPrintSignDate.Size = new System.Drawing.Size(74, 17);
            this.chkPrintSignDate.TabIndex = 0;
            this.chkPrintSignDate.Text = "Ngày ký số";
            this.chkPrintSignDate.UseVisualStyleBackColor = true;

            this.chkPrintImage.AutoSize = true;
            this.chkPrintImage.Checked = true;
            this.chkPrintImage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPrintImage.Location = new System.Drawing.Point(6, 17);
            this.chkPrintImage.Name = "chkPrintimage";
            this.chkPrintImage.Size = new System.Drawing.Size(91, 17);
            this.chkPrintImage.TabIndex = 0;
            this.chkPrintImage.Text = "Ảnh khung ký";
            this.chkPrintImage.UseVisualStyleBackColor = true;

            this.grbDate.Controls.Add(this.dtNgayBanHanh);
            this.grbDate.Location = new System.Drawing.Point(427, 3);
            this.grbDate.Name = "grbDate";
            this.grbDate.Size = new System.Drawing.Size(291, 79);
            this.grbDate.TabIndex = 3;
            this.grbDate.TabStop = false;
            this.grbDate.Text = "Ngày ban hành";

            this.dtNgayBanHanh.CustomFormat = "dd/MM/yyyy";
            this.dtNgayBanHanh.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.dtNgayBanHanh.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtNgayBanHanh.Location = new System.Drawing.Point(6, 33);
            this.dtNgayBanHanh.Name = "dtNgayBanHanh";
            this.dtNgayBanHanh.Size = new System.Drawing.Size(274, 34);
            this.dtNgayBanHanh.TabIndex = 0;

            this.grbNumber.Controls.Add(this.txtSoVanBan);
            this.grbNumber.Location = new System.Drawing.Point(12, 10);
            this.grbNumber.Name = "grbNumber";
            this.grbNumber.Size = new System.Drawing.Size(409, 68);
            this.grbNumber.TabIndex = 2;
            this.grbNumber.TabStop = false;
            this.grbNumber.Text = "Số tài liệu";

            this.txtSoVanBan.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.txtSoVanBan.Location = new System.Drawing.Point(136, 24);
            this.txtSoVanBan.Name = "txtSoVanBan";
            this.txtSoVanBan.Size = new System.Drawing.Size(267, 34);
            this.txtSoVanBan.TabIndex = 0;

            this.panelUploadInfo.BackColor = System.Drawing.Color.LightYellow;
            this.panelUploadInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelUploadInfo.Controls.Add(this.lblUploadFileInfo);
            this.panelUploadInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelUploadInfo.Location = new System.Drawing.Point(0, 0);
            this.panelUploadInfo.Name = "panelUploadInfo";
            this.panelUploadInfo.Size = new System.Drawing.Size(1014, 29);
            this.panelUploadInfo.TabIndex = 4;

            this.lblUploadFileInfo.AutoSize = true;
            this.lblUploadFileInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.lblUploadFileInfo.Location = new System.Drawing.Point(3, 2);
            this.lblUploadFileInfo.Name = "lblUploadFileInfo";
            this.lblUploadFileInfo.Size = new System.Drawing.Size(0, 24);
            this.lblUploadFileInfo.TabIndex = 0;

            this.signer.AdditionalCerts = null;
            this.signer.AdditionalCRLs = null;
            this.signer.AllowedOnlineChecking = false;
            this.signer.BackColor = System.Drawing.SystemColors.Control;
            this.signer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signer.Location = new System.Drawing.Point(0, 185);
            this.signer.MaxZoomFactor = 2F;
            this.signer.MinimumSize = new System.Drawing.Size(480, 300);
            this.signer.MinZoomFactor = 0.5F;
            this.signer.Name = "signer";
            this.signer.PageMargin = new System.Windows.Forms.Padding(20);
            this.signer.Rotation = VGCA.PdfViewer.ImageRotation.Rotate0;
            this.signer.Size = new System.Drawing.Size(1016, 511);
            this.signer.TabIndex = 1;
            this.signer.ZoomStep = 0.25F;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1016, 718);
            this.Controls.Add(this.signer);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormSignIssued";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Hệ thống trình ký điện tử";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSignIssued_FormClosing);
            this.Shown += new System.EventHandler(this.FormSignIssued_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.grbOption.ResumeLayout(false);
            this.grbOption.PerformLayout();
            this.grbDate.ResumeLayout(false);
            this.grbNumber.ResumeLayout(false);
            this.grbNumber.PerformLayout();
            this.panelUploadInfo.ResumeLayout(false);
            this.panelUploadInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Panel panelTop;
        private VGCA.PdfViewer.PdfViewerSigner signer;
        private System.Windows.Forms.GroupBox grbDate;
        private System.Windows.Forms.DateTimePicker dtNgayBanHanh;
        private System.Windows.Forms.GroupBox grbNumber;
        private System.Windows.Forms.TextBox txtSoVanBan;
        private System.Windows.Forms.Panel panelUploadInfo;
        private System.Windows.Forms.GroupBox grbOption;
        private System.Windows.Forms.CheckBox chkBackground;
        private System.Windows.Forms.CheckBox chkPrintNumber;
        private System.Windows.Forms.CheckBox chkPrintSignerInfo;
        private System.Windows.Forms.CheckBox chkPrintSignDate;
        private System.Windows.Forms.CheckBox chkPrintImage;
        private System.Windows.Forms.Button btnQuayLai;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblUploadFileInfo;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
    }
}
