namespace ObsaNor.License
{
    partial class FormRegistrator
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRegistrator));
            this._statusStrip = new System.Windows.Forms.StatusStrip();
            this._statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this._panelMain = new System.Windows.Forms.Panel();
            this._panelHeader = new System.Windows.Forms.Panel();
            this._lbTitle = new System.Windows.Forms.Label();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOk = new System.Windows.Forms.Button();
            this._grbCertificate = new System.Windows.Forms.GroupBox();
            this._grbCertificateInfo = new System.Windows.Forms.GroupBox();
            this._lbValiddateStatus2 = new System.Windows.Forms.Label();
            this._lbValiddateStatus = new System.Windows.Forms.Label();
            this._lbValidDate = new System.Windows.Forms.Label();
            this._lbIssuer = new System.Windows.Forms.Label();
            this._lbSubject = new System.Windows.Forms.Label();
            this._lnkMoreInfo = new System.Windows.Forms.LinkLabel();
            this._pbStatus = new System.Windows.Forms.PictureBox();
            this._cbCertificateCollection = new System.Windows.Forms.ComboBox();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._grbProductKey = new System.Windows.Forms.GroupBox();
            this.txtProductID = new System.Windows.Forms.TextBox();
            this._statusStrip.SuspendLayout();
            this._panelMain.SuspendLayout();
            this._panelHeader.SuspendLayout();
            this._grbCertificate.SuspendLayout();
            this._grbCertificateInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbStatus)).BeginInit();
            this._grbProductKey.SuspendLayout();
            this.SuspendLayout();
            // 
            // _statusStrip
            // 
            this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._statusLabel});
            this._statusStrip.Location = new System.Drawing.Point(0, 393);
            this._statusStrip.Name = "_statusStrip";
            this._statusStrip.Size = new System.Drawing.Size(588, 22);
            this._statusStrip.TabIndex = 0;
            this._statusStrip.Text = "_statusStrip";
            // 
            // _statusLabel
            // 
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(54, 17);
            this._statusLabel.Text = "Sẵn sàng";
            // 
            // _panelMain
            // 
            this._panelMain.BackColor = System.Drawing.SystemColors.Control;
            this._panelMain.Controls.Add(this._grbProductKey);
            this._panelMain.Controls.Add(this._panelHeader);
            this._panelMain.Controls.Add(this._btnCancel);
            this._panelMain.Controls.Add(this._btnOk);
            this._panelMain.Controls.Add(this._grbCertificate);
            this._panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelMain.Location = new System.Drawing.Point(0, 0);
            this._panelMain.Name = "_panelMain";
            this._panelMain.Size = new System.Drawing.Size(588, 393);
            this._panelMain.TabIndex = 1;
            // 
            // _panelHeader
            // 
            this._panelHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this._panelHeader.Controls.Add(this._lbTitle);
            this._panelHeader.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this._panelHeader.Location = new System.Drawing.Point(0, 0);
            this._panelHeader.Name = "_panelHeader";
            this._panelHeader.Size = new System.Drawing.Size(586, 55);
            this._panelHeader.TabIndex = 25;
            // 
            // _lbTitle
            // 
            this._lbTitle.AutoSize = true;
            this._lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this._lbTitle.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this._lbTitle.Location = new System.Drawing.Point(12, 17);
            this._lbTitle.Name = "_lbTitle";
            this._lbTitle.Size = new System.Drawing.Size(339, 20);
            this._lbTitle.TabIndex = 0;
            this._lbTitle.Text = "Đăng ký kích hoạt bản quyền phần mềm";
            // 
            // _btnCancel
            // 
            this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnCancel.Location = new System.Drawing.Point(468, 336);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(88, 28);
            this._btnCancel.TabIndex = 22;
            this._btnCancel.Text = "Hủy bỏ";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnOk
            // 
            this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btnOk.Enabled = false;
            this._btnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this._btnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._btnOk.Location = new System.Drawing.Point(213, 333);
            this._btnOk.Name = "_btnOk";
            this._btnOk.Size = new System.Drawing.Size(153, 35);
            this._btnOk.TabIndex = 24;
            this._btnOk.Text = "Đăng ký bản quyền";
            this._btnOk.UseVisualStyleBackColor = true;
            this._btnOk.Click += new System.EventHandler(this._btnOk_Click);
            // 
            // _grbCertificate
            // 
            this._grbCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._grbCertificate.Controls.Add(this._grbCertificateInfo);
            this._grbCertificate.Controls.Add(this._pbStatus);
            this._grbCertificate.Controls.Add(this._cbCertificateCollection);
            this._grbCertificate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._grbCertificate.Location = new System.Drawing.Point(16, 145);
            this._grbCertificate.Name = "_grbCertificate";
            this._grbCertificate.Size = new System.Drawing.Size(540, 172);
            this._grbCertificate.TabIndex = 21;
            this._grbCertificate.TabStop = false;
            this._grbCertificate.Text = "Chọn chứng thư số ký";
            // 
            // _grbCertificateInfo
            // 
            this._grbCertificateInfo.Controls.Add(this._lbValiddateStatus2);
            this._grbCertificateInfo.Controls.Add(this._lbValiddateStatus);
            this._grbCertificateInfo.Controls.Add(this._lbValidDate);
            this._grbCertificateInfo.Controls.Add(this._lbIssuer);
            this._grbCertificateInfo.Controls.Add(this._lbSubject);
            this._grbCertificateInfo.Controls.Add(this._lnkMoreInfo);
            this._grbCertificateInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._grbCertificateInfo.Location = new System.Drawing.Point(11, 56);
            this._grbCertificateInfo.Name = "_grbCertificateInfo";
            this._grbCertificateInfo.Size = new System.Drawing.Size(480, 105);
            this._grbCertificateInfo.TabIndex = 4;
            this._grbCertificateInfo.TabStop = false;
            this._grbCertificateInfo.Text = "Thông tin chứng thư số";
            // 
            // _lbValiddateStatus2
            // 
            this._lbValiddateStatus2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbValiddateStatus2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lbValiddateStatus2.Location = new System.Drawing.Point(3, 16);
            this._lbValiddateStatus2.Name = "_lbValiddateStatus2";
            this._lbValiddateStatus2.Size = new System.Drawing.Size(474, 86);
            this._lbValiddateStatus2.TabIndex = 2;
            this._lbValiddateStatus2.Text = "Vui lòng chọn chứng thư số";
            this._lbValiddateStatus2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _lbValiddateStatus
            // 
            this._lbValiddateStatus.AutoEllipsis = true;
            this._lbValiddateStatus.Location = new System.Drawing.Point(12, 74);
            this._lbValiddateStatus.Name = "_lbValiddateStatus";
            this._lbValiddateStatus.Size = new System.Drawing.Size(356, 13);
            this._lbValiddateStatus.TabIndex = 1;
            this._lbValiddateStatus.Text = "Hiệu lực:";
            // 
            // _lbValidDate
            // 
            this._lbValidDate.AutoSize = true;
            this._lbValidDate.Location = new System.Drawing.Point(12, 55);
            this._lbValidDate.Name = "_lbValidDate";
            this._lbValidDate.Size = new System.Drawing.Size(156, 13);
            this._lbValidDate.TabIndex = 1;
            this._lbValidDate.Text = "Thời hạn sử dụng:";
            // 
            // _lbIssuer
            // 
            this._lbIssuer.AutoEllipsis = true;
            this._lbIssuer.Location = new System.Drawing.Point(13, 35);
            this._lbIssuer.Name = "_lbIssuer";
            this._lbIssuer.Size = new System.Drawing.Size(355, 13);
            this._lbIssuer.TabIndex = 1;
            this._lbIssuer.Text = "Nhà cung cấp:";
            // 
            // _lbSubject
            // 
            this._lbSubject.AutoEllipsis = true;
            this._lbSubject.Location = new System.Drawing.Point(13, 16);
            this._lbSubject.Name = "_lbSubject";
            this._lbSubject.Size = new System.Drawing.Size(304, 15);
            this._lbSubject.TabIndex = 1;
            this._lbSubject.Text = "Đơn vị:";
            // 
            // _lnkMoreInfo
            // 
            this._lnkMoreInfo.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._lnkMoreInfo.AutoSize = true;
            this._lnkMoreInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this._lnkMoreInfo.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._lnkMoreInfo.Location = new System.Drawing.Point(415, 16);
            this._lnkMoreInfo.Name = "_lnkMoreInfo";
            this._lnkMoreInfo.Size = new System.Drawing.Size(48, 13);
            this._lnkMoreInfo.TabIndex = 0;
            this._lnkMoreInfo.TabStop = true;
            this._lnkMoreInfo.Text = "Chi tiết";
            // 
            // _pbStatus
            // 
            this._pbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._pbStatus.Image = global::ObsaNor.Properties.Resources.alert2;
            this._pbStatus.Location = new System.Drawing.Point(499, 26);
            this._pbStatus.Name = "_pbStatus";
            this._pbStatus.Size = new System.Drawing.Size(24, 24);
            this._pbStatus.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this._pbStatus.TabIndex = 2;
            this._pbStatus.TabStop = false;
            // 
            // _cbCertificateCollection
            // 
            this._cbCertificateCollection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbCertificateCollection.BackColor = System.Drawing.SystemColors.Control;
            this._cbCertificateCollection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbCertificateCollection.FormattingEnabled = true;
            this._cbCertificateCollection.Location = new System.Drawing.Point(11, 29);
            this._cbCertificateCollection.Name = "_cbCertificateCollection";
            this._cbCertificateCollection.Size = new System.Drawing.Size(482, 21);
            this._cbCertificateCollection.TabIndex = 0;
            this._cbCertificateCollection.SelectedIndexChanged += new System.EventHandler(this._cbCertificateCollection_SelectedIndexChanged);
            // 
            // _grbProductKey
            // 
            this._grbProductKey.Controls.Add(this.txtProductID);
            this._grbProductKey.Location = new System.Drawing.Point(16, 61);
            this._grbProductKey.Name = "_grbProductKey";
            this._grbProductKey.Size = new System.Drawing.Size(540, 78);
            this._grbProductKey.TabIndex = 26;
            this._grbProductKey.TabStop = false;
            this._grbProductKey.Text = "Mã kích hoạt bản quyền";
            // 
            // txtProductID
            // 
            this.txtProductID.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtProductID.Location = new System.Drawing.Point(18, 31);
            this.txtProductID.Name = "txtProductID";
            this.txtProductID.Size = new System.Drawing.Size(475, 26);
            this.txtProductID.TabIndex = 0;
            // 
            // FormRegistrator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 415);
            this.Controls.Add(this._panelMain);
            this.Controls.Add(this._statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(604, 373);
            this.Name = "FormRegistrator";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vui lòng nhập lại";
            this.Shown += new System.EventHandler(this.FormRegistrator_Shown);
            this._statusStrip.ResumeLayout(false);
            this._statusStrip.PerformLayout();
            this._panelMain.ResumeLayout(false);
            this._panelHeader.ResumeLayout(false);
            this._panelHeader.PerformLayout();
            this._grbCertificate.ResumeLayout(false);
            this._grbCertificateInfo.ResumeLayout(false);
            this._grbCertificateInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pbStatus)).EndInit();
            this._grbProductKey.ResumeLayout(false);
            this._grbProductKey.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip _statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel _statusLabel;
        private System.Windows.Forms.Panel _panelMain;
        private System.Windows.Forms.Panel _panelHeader;
        private System.Windows.Forms.Label _lbTitle;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.Button _btnOk;
        private System.Windows.Forms.GroupBox _grbCertificate;
        private System.Windows.Forms.GroupBox _grbCertificateInfo;
        private System.Windows.Forms.Label _lbValiddateStatus2;
        private System.Windows.Forms.Label _lbValiddateStatus;
        private System.Windows.Forms.Label _lbValidDate;
        private System.Windows.Forms.Label _lbIssuer;
        private System.Windows.Forms.Label _lbSubject;
        private System.Windows.Forms.LinkLabel _lnkMoreInfo;
        private System.Windows.Forms.PictureBox _pbStatus;
        private System.Windows.Forms.ComboBox _cbCertificateCollection;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.GroupBox _grbProductKey;
        private System.Windows.Forms.TextBox txtProductID;
    }
}
