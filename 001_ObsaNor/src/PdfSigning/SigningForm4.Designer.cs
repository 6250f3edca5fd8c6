namespace PdfSigning
{
    internal partial class SigningForm4
    {
        /// <summary>
        /// Disposing components also disposes toolTip1, which was created with it as its container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires Shown to SigningForm_Shown and FormClosing to WaitErrorProcessFile. Enter triggers
        /// btnSign and Escape btnCancelSign, which also returns DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SigningForm4));
            this.components = new System.ComponentModel.Container();
            this.gbCertificateInformation = new System.Windows.Forms.GroupBox();
            this.lbRsaInfo = new System.Windows.Forms.Label();
            this.pbRS = new System.Windows.Forms.PictureBox();
            this.cbCertificates = new System.Windows.Forms.ComboBox();
            this.gbChangeSignProfile = new System.Windows.Forms.GroupBox();
            this.pnSignProfiles = new System.Windows.Forms.Panel();
            this.panelSign = new System.Windows.Forms.Panel();
            this.pbSign = new System.Windows.Forms.PictureBox();
            this.tbSign = new System.Windows.Forms.Label();
            this.cbStamponfiles = new System.Windows.Forms.ComboBox();
            this.btnSign = new System.Windows.Forms.Button();
            this.btnCancelSign = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnCertificateChange = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Content10 = new System.Windows.Forms.Label();
            this.gbCryptoConfig = new System.Windows.Forms.GroupBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lbDoing = new System.Windows.Forms.ToolStripStatusLabel();
            this.gbCertificateInformation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRS)).BeginInit();
            this.gbChangeSignProfile.SuspendLayout();
            this.pnSignProfiles.SuspendLayout();
            this.panelSign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSign)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gbCryptoConfig.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbCertificateInformation
            // 
            this.gbCertificateInformation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbCertificateInformation.Controls.Add(this.lbRsaInfo);
            this.gbCertificateInformation.Controls.Add(this.pbRS);
            this.gbCertificateInformation.Controls.Add(this.cbCertificates);
            this.gbCertificateInformation.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.gbCertificateInformation.Location = new System.Drawing.Point(16, 58);
            this.gbCertificateInformation.Name = "gbCertificateInformation";
            this.gbCertificateInformation.Size = new System.Drawing.Size(652, 101);
            this.gbCertificateInformation.TabIndex = 0;
            this.gbCertificateInformation.TabStop = false;
            this.gbCertificateInformation.Text = "Content29";
            // 
            // lbRsaInfo
            // 
            this.lbRsaInfo.AutoSize = true;
            this.lbRsaInfo.Location = new System.Drawing.Point(34, 68);
            this.lbRsaInfo.Name = "lbRsaInfo";
            this.lbRsaInfo.Size = new System.Drawing.Size(0, 21);
            this.lbRsaInfo.TabIndex = 2;
            // 
            // pbRS
            // 
            this.pbRS.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pbRS.Image = global::ObsaNor.Properties.Resources.alert2;
            this.pbRS.Location = new System.Drawing.Point(563, 27);
            this.pbRS.Name = "pbRS";
            this.pbRS.Size = new System.Drawing.Size(24, 24);
            this.pbRS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbRS.TabIndex = 1;
            this.pbRS.TabStop = false;
            this.toolTip1.SetToolTip(this.pbRS, "Content7");
            // 
            // cbCertificates
            // 
            this.cbCertificates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbCertificates.BackColor = System.Drawing.SystemColors.Control;
            this.cbCertificates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCertificates.FormattingEnabled = true;
            this.cbCertificates.Location = new System.Drawing.Point(31, 28);
            this.cbCertificates.Name = "cbCertificates";
            this.cbCertificates.Size = new System.Drawing.Size(592, 29);
            this.cbCertificates.TabIndex = 0;
            this.cbCertificates.DropDown += new System.EventHandler(this.cbCertificates_DropDown);
            this.cbCertificates.SelectedIndexChanged += new System.EventHandler(this.cbCertificates_SelectedIndexChanged);
            this.cbCertificates.TextChanged += new System.EventHandler(this.cbCertificates_TextChanged);
            // 
            // gbChangeSignProfile
            // 
            this.gbChangeSignProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbChangeSignProfile.Controls.Add(this.pnSignProfiles);
            this.gbChangeSignProfile.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.gbChangeSignProfile.Location = new System.Drawing.Point(17, 176);
            this.gbChangeSignProfile.Name = "gbChangeSignProfile";
            this.gbChangeSignProfile.Size = new System.Drawing.Size(651, 164);
            this.gbChangeSignProfile.TabIndex = 1;
            this.gbChangeSignProfile.TabStop = false;
            this.gbChangeSignProfile.Text = "Content33";
            // 
            // pnSignProfiles
            // 
            this.pnSignProfiles.BackColor = System.Drawing.Color.White;
            this.pnSignProfiles.Controls.Add(this.panelSign);
            this.pnSignProfiles.Location = new System.Drawing.Point(31, 33);
            this.pnSignProfiles.Name = "pnSignProfiles";
            this.pnSignProfiles.Size = new System.Drawing.Size(592, 122);
            this.pnSignProfiles.TabIndex = 1;
            // 
            // panelSign
            // 
            this.panelSign.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panelSign.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSign.Controls.Add(this.pbSign);
            this.panelSign.Controls.Add(this.tbSign);
            this.panelSign.Location = new System.Drawing.Point(13, 13);
            this.panelSign.Name = "panelSign";
            this.panelSign.Size = new System.Drawing.Size(56, 44);
            this.panelSign.TabIndex = 0;
            // 
            // pbSign
            // 
            this.pbSign.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pbSign.Image = global::ObsaNor.Properties.Resources.quoc_huy_vietnam;
            this.pbSign.Location = new System.Drawing.Point(8, 9);
            this.pbSign.Name = "pbSign";
            this.pbSign.Size = new System.Drawing.Size(35, 30);
            this.pbSign.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbSign.TabIndex = 1;
            this.pbSign.TabStop = false;
            // 
            // tbSign
            // 
            this.tbSign.Font = new System.Drawing.Font("Times New Roman", 10F);
            this.tbSign.Location = new System.Drawing.Point(49, 11);
            this.tbSign.Name = "tbSign";
            this.tbSign.Size = new System.Drawing.Size(234, 35);
            this.tbSign.TabIndex = 0;
            this.tbSign.Text = "Content35";
            this.tbSign.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbStamponfiles
            // 
            this.cbStamponfiles.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbStamponfiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStamponfiles.Font = new System.Drawing.Font("Times New Roman", 9.75F);
            this.cbStamponfiles.FormattingEnabled = true;
            this.cbStamponfiles.Location = new System.Drawing.Point(30, 31);
            this.cbStamponfiles.Name = "cbStamponfiles";
            this.cbStamponfiles.Size = new System.Drawing.Size(592, 29);
            this.cbStamponfiles.TabIndex = 1;
            this.cbStamponfiles.SelectedIndexChanged += new System.EventHandler(this.cbStamponfiles_SelectedIndexChanged);
            // 
            // btnSign
            // 
            this.btnSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSign.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSign.Location = new System.Drawing.Point(312, 389);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new System.Drawing.Size(85, 35);
            this.btnSign.TabIndex = 2;
            this.btnSign.Text = "Content37";
            this.btnSign.UseVisualStyleBackColor = true;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // btnCancelSign
            // 
            this.btnCancelSign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancelSign.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelSign.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnCancelSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancelSign.Location = new System.Drawing.Point(405, 389);
            this.btnCancelSign.Name = "btnCancelSign";
            this.btnCancelSign.Size = new System.Drawing.Size(86, 35);
            this.btnCancelSign.TabIndex = 3;
            this.btnCancelSign.Text = "Menu2_Close19";
            this.btnCancelSign.UseVisualStyleBackColor = true;
            this.btnCancelSign.Click += new System.EventHandler(this.btnCancelSign_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // btnCertificateChange
            // 
            this.btnCertificateChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCertificateChange.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnCertificateChange.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCertificateChange.Location = new System.Drawing.Point(20, 389);
            this.btnCertificateChange.Name = "btnCertificateChange";
            this.btnCertificateChange.Size = new System.Drawing.Size(129, 35);
            this.btnCertificateChange.TabIndex = 4;
            this.btnCertificateChange.Text = "Content38";
            this.btnCertificateChange.UseVisualStyleBackColor = true;
            this.btnCertificateChange.Click += new System.EventHandler(this.btnCAConfig_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.Content10);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(683, 52);
            this.panel1.TabIndex = 5;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::ObsaNor.Properties.Resources.vgca;
            this.pictureBox1.Location = new System.Drawing.Point(13, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(46, 40);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // Content10
            // 
            this.Content10.AutoSize = true;
            this.Content10.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.Content10.ForeColor = System.Drawing.Color.MidnightBlue;
            this.Content10.Location = new System.Drawing.Point(66, 17);
            this.Content10.Name = "Content10";
            this.Content10.Size = new System.Drawing.Size(325, 21);
            this.Content10.TabIndex = 2;
            this.Content10.Text = "Content39";
            // 
            // gbCryptoConfig
            // 
            this.gbCryptoConfig.Controls.Add(this.cbStamponfiles);
            this.Controls.Add(this.gbChangeSignProfile);
            this.gbCryptoConfig.Location = new System.Drawing.Point(17, 341);
            this.gbCryptoConfig.Name = "gbCryptoConfig";
            this.gbCryptoConfig.Size = new System.Drawing.Size(651, 74);
            this.gbCryptoConfig.TabIndex = 6;
            this.gbCryptoConfig.TabStop = false;
            this.gbCryptoConfig.Text = "Content40";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lbDoing});
            this.statusStrip1.Location = new System.Drawing.Point(0, 428);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(683, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lbDoing
            // 
            this.lbDoing.Name = "lbDoing";
            this.lbDoing.Size = new System.Drawing.Size(0, 17);
            this.lbDoing.Text = "Content40";
            // 
            // SigningForm4
            // 
            this.AcceptButton = this.btnSign;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.btnCancelSign;
            this.ClientSize = new System.Drawing.Size(683, 450);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.gbCryptoConfig);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnCancelSign);
            this.Controls.Add(this.btnCertificateChange);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.gbCertificateInformation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(699, 489);
            this.Name = "SigningForm4";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Content45";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WaitErrorProcessFile);
            this.Shown += new System.EventHandler(this.SigningForm_Shown);
            this.gbCertificateInformation.ResumeLayout(false);
            this.gbCertificateInformation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRS)).EndInit();
            this.gbChangeSignProfile.ResumeLayout(false);
            this.pnSignProfiles.ResumeLayout(false);
            this.panelSign.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbSign)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gbCryptoConfig.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.GroupBox gbCertificateInformation;
        private System.Windows.Forms.ComboBox cbCertificates;
        private System.Windows.Forms.Button btnSign;
        private System.Windows.Forms.Button btnCancelSign;
        private System.Windows.Forms.PictureBox pbRS;
        private System.Windows.Forms.PictureBox pbSign;
        private System.Windows.Forms.GroupBox gbChangeSignProfile;
        private System.Windows.Forms.Label tbSign;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelSign;
        private System.Windows.Forms.ComboBox cbStamponfiles;
        private System.Windows.Forms.Button btnCertificateChange;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label Content10;
        private System.Windows.Forms.Panel pnSignProfiles;
        private System.Windows.Forms.GroupBox gbCryptoConfig;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lbDoing;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lbRsaInfo;
    }
}
