using PdfSigning;

namespace ObsaNor.Crypto
{
    partial class FormAttestation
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAttestation));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.progressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnDo = new System.Windows.Forms.Button();
            this.btnSaveAsFile = new System.Windows.Forms.Button();
            this.pdfViewer = new VGCA.PdfViewer.PdfViewer();
            this.statusStrip.SuspendLayout();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progressBar,
            this.lblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 529);
            this.statusStrip.Name = StringResources.DecodeString(24208);
            this.statusStrip.Size = new System.Drawing.Size(908, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = StringResources.DecodeString(24208);
            // 
            // progressBar
            // 
            this.progressBar.Name = StringResources.DecodeString(24233);
            this.progressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = StringResources.DecodeString(24276);
            this.lblStatus.Size = new System.Drawing.Size(16, 17);
            this.lblStatus.Text = StringResources.DecodeString(24293);
            // 
            // panel
            // 
            this.panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel.Controls.Add(this.btnExit);
            this.panel.Controls.Add(this.btnDo);
            this.panel.Controls.Add(this.btnSaveAsFile);
            this.panel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel.Location = new System.Drawing.Point(0, 481);
            this.panel.Name = StringResources.DecodeString(24300);
            this.panel.Size = new System.Drawing.Size(908, 48);
            this.panel.TabIndex = 2;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnExit.Location = new System.Drawing.Point(543, 7);
            this.btnExit.Name = StringResources.DecodeString(6252);
            this.btnExit.Size = new System.Drawing.Size(102, 32);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = StringResources.DecodeString(5347);
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnDo
            // 
            this.btnDo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnDo.Location = new System.Drawing.Point(259, 7);
            this.btnDo.Name = StringResources.DecodeString(24325);
            this.btnDo.Size = new System.Drawing.Size(100, 32);
            this.btnDo.TabIndex = 5;
            this.btnDo.Text = StringResources.DecodeString(24340);
            this.btnDo.UseVisualStyleBackColor = true;
            this.btnDo.Click += new System.EventHandler(this.btnDo_Click);
            // 
            // btnSaveAsFile
            // 
            this.btnSaveAsFile.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSaveAsFile.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveAsFile.Location = new System.Drawing.Point(384, 7);
            this.btnSaveAsFile.Name = StringResources.DecodeString(24355);
            this.btnSaveAsFile.Size = new System.Drawing.Size(134, 32);
            this.btnSaveAsFile.TabIndex = 4;
            this.btnSaveAsFile.Text = StringResources.DecodeString(29077);
            this.btnSaveAsFile.UseVisualStyleBackColor = true;
            this.btnSaveAsFile.Click += new System.EventHandler(this.btnSaveAsFile_Click);
            // 
            // pdfViewer
            // 
            this.pdfViewer.AdditionalCerts = null;
            this.pdfViewer.AdditionalCRLs = null;
            this.pdfViewer.AllowedOnlineChecking = false;
            this.pdfViewer.BackColor = System.Drawing.SystemColors.Control;
            this.pdfViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewer.Location = new System.Drawing.Point(0, 0);
            this.pdfViewer.MaxZoomFactor = 6F;
            this.pdfViewer.MinimumSize = new System.Drawing.Size(675, 315);
            this.pdfViewer.MinZoomFactor = 0.15F;
            this.pdfViewer.Name = StringResources.DecodeString(24391);
            this.pdfViewer.PageMargin = new System.Windows.Forms.Padding(0, 2, 4, 2);
            this.pdfViewer.Rotation = VGCA.PdfViewer.ImageRotation.None;
            this.pdfViewer.Size = new System.Drawing.Size(908, 481);
            this.pdfViewer.TabIndex = 3;
            this.pdfViewer.ZoomStep = 0.25F;
            // 
            // FormAttestation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 551);
            this.Controls.Add(this.pdfViewer);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.DecodeString(2498))));
            this.Name = StringResources.DecodeString(32692);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(2538);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Shown += new System.EventHandler(this.FormPDFViwer_Shown);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Button btnDo;
        private System.Windows.Forms.Button btnSaveAsFile;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.ToolStripProgressBar progressBar;
        private VGCA.PdfViewer.PdfViewer pdfViewer;
    }
}
