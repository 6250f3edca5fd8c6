using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using VELTARA.Config;
using VGCACrypto;
using ObsaNor.Services;

namespace PdfSigning
{
    partial class SignFileForm2
    {
        private System.ComponentModel.BackgroundWorker myWorker = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker mySigner = new System.ComponentModel.BackgroundWorker();

        private const string TIME_FORMAT = "yyyy-MM-ddTHH:mm:sszzz";

        private CryptoConfig cryptoConfig;
        private CertInfo SelectedCert;
        private bool isRemoteFile;

        private bool isFileChecking;
        private string serviceName, baseServiceUrl, cookieString;

        private string signingAddress;

        private string apiKey;

        private string filePath;
        private string fileName;

        private FileSignResult fileSignResult;
        private List<string> result = new List<string>();
        private List<KeyValue> appHeaders;
        private List<string> resultAdditional = new List<string>();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignFileForm2));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblWarn = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.comboCert = new System.Windows.Forms.ComboBox();
            this.grouplblSignature = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSignature = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnSelectCert = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.lblFilePath = new System.Windows.Forms.Label();
            this.statusBar = new System.Windows.Forms.StatusStrip();
            this.progressBarSignature = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.CertPosInvisible = new System.Windows.Forms.RadioButton();
            this.CertPosTopLeft = new System.Windows.Forms.RadioButton();
            this.Invisible = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.grouplblSignature.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.statusBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lblWarn);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.comboCert);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(13, 126);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(774, 50);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chứng thư số sử dụng để ký: ";
            // 
            // lblWarn
            // 
            this.lblWarn.AutoSize = true;
            this.lblWarn.Location = new System.Drawing.Point(779, 15);
            this.lblWarn.Name = "lblWarn";
            this.lblWarn.Size = new System.Drawing.Size(93, 14);
            this.lblWarn.TabIndex = 6;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox1.Image = global::ObsaNor.Properties.Resources.alert2;
            this.pictureBox1.Location = new System.Drawing.Point(734, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox1, "Thông tin file");
            // 
            // comboCert
            // 
            this.comboCert.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboCert.BackColor = System.Drawing.SystemColors.Control;
            this.comboCert.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCert.FormattingEnabled = true;
            this.comboCert.Location = new System.Drawing.Point(8, 15);
            this.comboCert.Name = "comboCert";
            this.comboCert.Size = new System.Drawing.Size(723, 21);
            this.comboCert.TabIndex = 4;
            this.comboCert.DropDown += new System.EventHandler(this.btnRefreshCert_Click);
            this.comboCert.SelectedIndexChanged += new System.EventHandler(this.comboCert_SelectedIndexChanged);
            this.comboCert.TextChanged += new System.EventHandler(this.comboCert_TextChanged);
            // 
            // grouplblSignature
            // 
            this.grouplblSignature.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grouplblSignature.Controls.Add(this.panel2);
            this.grouplblSignature.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grouplblSignature.Location = new System.Drawing.Point(15, 181);
            this.grouplblSignature.Name = "grouplblSignature";
            this.grouplblSignature.Size = new System.Drawing.Size(774, 190);
            this.grouplblSignature.TabIndex = 5;
            this.grouplblSignature.TabStop = false;
            this.grouplblSignature.Text = "Chữ ký số hiển thị ";
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.panel2.BackColor = System.Drawing.Color.White;
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Location = new System.Drawing.Point(9, 20);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(760, 160);
            this.panel2.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.lblSignature);
            this.panel3.Location = new System.Drawing.Point(256, 42);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(248, 63);
            this.panel3.TabIndex = 4;
            // 
            // lblSignature
            // 
            this.lblSignature.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSignature.Location = new System.Drawing.Point(62, 1);
            this.lblSignature.Name = "lblSignature";
            this.lblSignature.Size = new System.Drawing.Size(182, 58);
            this.lblSignature.TabIndex = 2;
            this.lblSignature.Text = "Được ký bởi Nguyễn Văn A Được ký bởi Nguyễn Văn A Được ký bởi Nguyễn Văn A Được ký" +
    " bởi Nguyễn Văn A Được ký bởi Nguyễn Văn A Được ký bởi Nguyễn Văn A";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.Location = new System.Drawing.Point(275, 380);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(96, 25);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "Đồng ý";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Location = new System.Drawing.Point(382, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 25);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Bỏ qua";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // btnSelectCert
            // 
            this.btnSelectCert.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSelectCert.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSelectCert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSelectCert.Location = new System.Drawing.Point(168, 380);
            this.btnSelectCert.Name = "btnSelectCert";
            this.btnSelectCert.Size = new System.Drawing.Size(96, 25);
            this.btnSelectCert.TabIndex = 6;
            this.btnSelectCert.Text = "Cấu hình CA";
            this.btnSelectCert.UseVisualStyleBackColor = true;
            this.btnSelectCert.Click += new System.EventHandler(this.btnCAConfig_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Controls.Add(this.txtFileName);
            this.panel1.Controls.Add(this.lblFilePath);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 31);
            this.panel1.TabIndex = 9;
            // 
            // txtFileName
            // 
            this.txtFileName.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtFileName.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.txtFileName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtFileName.Location = new System.Drawing.Point(75, 7);
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.ReadOnly = true;
            this.txtFileName.Size = new System.Drawing.Size(712, 13);
            this.txtFileName.TabIndex = 1;
            // 
            // lblFilePath
            // 
            this.lblFilePath.AutoSize = true;
            this.lblFilePath.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFilePath.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblFilePath.Location = new System.Drawing.Point(14, 7);
            this.lblFilePath.Name = "lblFilePath";
            this.lblFilePath.Size = new System.Drawing.Size(59, 13);
            this.lblFilePath.TabIndex = 0;
            this.lblFilePath.Text = "Tài liệu ký:";
            // 
            // statusBar
            // 
            this.statusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBarSignature,
            this.lblStatus});
            this.statusBar.Location = new System.Drawing.Point(0, 418);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new System.Drawing.Size(800, 22);
            this.statusBar.TabIndex = 10;
            this.statusBar.Text = "statusBar";
            // 
            // progressBarSignature
            // 
            this.progressBarSignature.Name = "progressBarSignature";
            this.progressBarSignature.Size = new System.Drawing.Size(150, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(631, 17);
            this.lblStatus.Text = "Đang tải ...";
            // 
            // CertPosInvisible
            // 
            this.CertPosInvisible.Location = new System.Drawing.Point(6, 375);
            this.CertPosInvisible.Name = "CertPosInvisible";
            this.CertPosInvisible.Size = new System.Drawing.Size(96, 25);
            this.CertPosInvisible.TabIndex = 11;
            // 
            // CertPosTopLeft
            // 
            this.CertPosTopLeft.Location = new System.Drawing.Point(48, 360);
            this.CertPosTopLeft.Name = "CertPosTopLeft";
            this.CertPosTopLeft.Size = new System.Drawing.Size(96, 25);
            this.CertPosTopLeft.TabIndex = 12;
            // 
            // Invisible
            // 
            this.Invisible.Location = new System.Drawing.Point(12, 367);
            this.Invisible.Name = "Invisible";
            this.Invisible.Size = new System.Drawing.Size(96, 25);
            this.Invisible.TabIndex = 13;
            // 
            // SignFileForm2
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(800, 440);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.grouplblSignature);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSelectCert);
            this.Controls.Add(this.btnOK);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(816, 350);
            this.Name = "BackgroundForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ký số Contoso";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BackgroundForm_FormClosing);
            this.Shown += new System.EventHandler(this.BackgroundForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.grouplblSignature.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.statusBar.ResumeLayout(false);
            this.statusBar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox1;
        private ComboBox comboCert;
        private GroupBox grouplblSignature;
        private Panel panel2;
        private Panel panel3;
        private Label lblSignature;
        private Button btnOK;
        private Button btnCancel;
        private ToolTip toolTip1;
        private Button btnSelectCert;
        private Panel panel1;
        private TextBox txtFileName;
        private Label lblFilePath;
        private PictureBox pictureBox1;
        private StatusStrip statusBar;
        private ToolStripProgressBar progressBarSignature;
        private ToolStripStatusLabel lblStatus;
        private RadioButton CertPosInvisible;
        private RadioButton CertPosTopLeft;
        private RadioButton Invisible;
        private Label lblWarn;
    }
}
