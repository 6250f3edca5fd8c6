using PdfSigning;

namespace ObsaNor.Crypto
{
    partial class FormSignComment
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonBack;
        private System.Windows.Forms.Button buttonRedo;
        private VGCA.PdfViewer.PdfViewer4Cmnt pdfViewer41;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSignComment));
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.statusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonBack = new System.Windows.Forms.Button();
            this.buttonRedo = new System.Windows.Forms.Button();
            this.pdfViewer41 = new VGCA.PdfViewer.PdfViewer4Cmnt();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar1,
            this.statusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 529);
            this.statusStrip1.Name = StringResources.DecodeString(24208);
            this.statusStrip1.Size = new System.Drawing.Size(908, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = StringResources.DecodeString(24208);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = StringResources.DecodeString(24233);
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            // 
            // statusLabel1
            // 
            this.statusLabel1.Name = StringResources.DecodeString(24276);
            this.statusLabel1.Size = new System.Drawing.Size(16, 17);
            this.statusLabel1.Text = StringResources.DecodeString(24293);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonBack);
            this.panel1.Controls.Add(this.buttonRedo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 481);
            this.panel1.Name = StringResources.DecodeString(24300);
            this.panel1.Size = new System.Drawing.Size(908, 48);
            this.panel1.TabIndex = 4;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.Location = new System.Drawing.Point(543, 7);
            this.buttonCancel.Name = StringResources.DecodeString(6252);
            this.buttonCancel.Size = new System.Drawing.Size(102, 32);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = StringResources.DecodeString(5347);
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.btn_cancel_click);
            // 
            // buttonBack
            // 
            this.buttonBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonBack.Location = new System.Drawing.Point(259, 7);
            this.buttonBack.Name = StringResources.DecodeString(24325);
            this.buttonBack.Size = new System.Drawing.Size(100, 32);
            this.buttonBack.TabIndex = 5;
            this.buttonBack.Text = StringResources.DecodeString(24340);
            this.buttonBack.UseVisualStyleBackColor = true;
            this.buttonBack.Click += new System.EventHandler(this.redo_btn_click);
            // 
            // buttonRedo
            // 
            this.buttonRedo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonRedo.Enabled = false;
            this.buttonRedo.Font = new System.Drawing.Font(StringResources.DecodeString(5379), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonRedo.Location = new System.Drawing.Point(384, 7);
            this.buttonRedo.Name = StringResources.DecodeString(24355);
            this.buttonRedo.Size = new System.Drawing.Size(134, 32);
            this.buttonRedo.TabIndex = 4;
            this.buttonRedo.Text = StringResources.DecodeString(24370);
            this.buttonRedo.UseVisualStyleBackColor = true;
            this.buttonRedo.Click += new System.EventHandler(this.doneComentToolStripMenuItem_click);
            // 
            // pdfViewer41
            // 
            this.pdfViewer41.AdditionalCerts = null;
            this.pdfViewer41.AdditionalCRLs = null;
            this.pdfViewer41.AllowedOnlineChecking = false;
            this.pdfViewer41.BackColor = System.Drawing.SystemColors.Control;
            this.pdfViewer41.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfViewer41.Location = new System.Drawing.Point(0, 0);
            this.pdfViewer41.MaxZoomFactor = 6F;
            this.pdfViewer41.MinimumSize = new System.Drawing.Size(675, 315);
            this.pdfViewer41.MinZoomFactor = 0.15F;
            this.pdfViewer41.Name = StringResources.DecodeString(24391);
            this.pdfViewer41.PageMargin = new System.Windows.Forms.Padding(0, 2, 4, 2);
            this.pdfViewer41.Rotation = default(VGCA.PdfViewer.ImageRotation);
            this.pdfViewer41.Size = new System.Drawing.Size(908, 481);
            this.pdfViewer41.TabIndex = 5;
            this.pdfViewer41.ZoomStep = 0.25F;
            // 
            // FormSignComment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(908, 551);
            this.Controls.Add(this.pdfViewer41);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringResources.DecodeString(2498))));
            this.Name = StringResources.DecodeString(24412);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringResources.DecodeString(2538);
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.delete);
            this.Shown += new System.EventHandler(this.form_shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
