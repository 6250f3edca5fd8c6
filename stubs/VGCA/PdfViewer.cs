// Stand-in for VGCA.PdfViewer's viewer control: a viewer is a renderer, so this plain control draws the current page
// as a blank sheet of its size (read with PdfPig) with the page number and count, and takes a placed rectangle: a left
// click on the sheet places the signature box there (SignatureAdded, in PDF points from the page's lower left corner),
// a right click asks for a date (DateAdded). The certificate-checking settings are kept and not used.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace VGCA.PdfViewer
{
    public enum ImageRotation
    {
        None,
        Rotate0,
        Clockwise0
    }

    public delegate void AddSignatureEventHandler(object sender, AddSignatureEventArgs e);

    public class AddSignatureEventArgs : EventArgs
    {
        /// <summary>1-based.</summary>
        public int PageIndex { get; set; }
        public int Llx { get; set; }
        public int Lly { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Rotation { get; set; }
    }

    public class PdfViewer : UserControl
    {
        private List<SizeF> pages = new List<SizeF>();
        private int page = 1;
        private Size box = new Size(150, 50);
        private Rectangle? placed;
        private float zoom = 1f;

        public float MinZoomFactor { get; set; }
        public float MaxZoomFactor { get; set; }
        public float ZoomStep { get; set; }
        public Padding PageMargin { get; set; }
        public ImageRotation Rotation { get; set; }
        public X509Certificate2[] AdditionalCerts { get; set; }
        public string[] AdditionalCRLs { get; set; }
        public bool AllowedOnlineChecking { get; set; }
        public bool AllowedOCSPChecking { get; set; }

        public event AddSignatureEventHandler SignatureAdded;
        public event EventHandler DateAdded;

        public PdfViewer()
        {
            DoubleBuffered = true;
        }

        public void OpenFile(string path, bool readOnly)
        {
            using (var document = UglyToad.PdfPig.PdfDocument.Open(path))
            {
                pages = document.GetPages().Select(p => new SizeF((float)p.Width, (float)p.Height)).ToList();
            }
            page = Math.Min(Math.Max(page, 1), pages.Count);
            placed = null;
            Invalidate();
        }

        public void GotoPage(int pageIndex)
        {
            page = Math.Min(Math.Max(pageIndex, 1), Math.Max(pages.Count, 1));
            placed = null;
            Invalidate();
        }

        public void ZoomIn()
        {
            zoom = Math.Min(zoom * (ZoomStep > 1 ? ZoomStep : 1.2f), MaxZoomFactor > 0 ? MaxZoomFactor : float.MaxValue);
            Invalidate();
        }

        /// <summary>The box a click places is width x height points.</summary>
        public void SetSignatureImage(Image image, int width, int height)
        {
            if (width > 0 && height > 0)
                box = new Size(width, height);
        }

        /// <summary>Where the current page is drawn and how many pixels a point takes.</summary>
        private RectangleF Sheet(out float scale)
        {
            SizeF size = pages.Count == 0 ? new SizeF(595, 842) : pages[page - 1];
            float width = ClientSize.Width - PageMargin.Horizontal, height = ClientSize.Height - PageMargin.Vertical - 20;
            scale = Math.Min(width / size.Width, height / size.Height) * zoom;
            return new RectangleF(PageMargin.Left, PageMargin.Top + 20, size.Width * scale, size.Height * scale);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(pages.Count == 0 ? "Chưa mở tệp" : string.Format("Trang {0}/{1}", page, pages.Count), Font, Brushes.Black, PageMargin.Left, PageMargin.Top);
            if (pages.Count == 0)
                return;
            RectangleF sheet = Sheet(out float scale);
            e.Graphics.FillRectangle(Brushes.White, sheet);
            e.Graphics.DrawRectangle(Pens.Gray, sheet.X, sheet.Y, sheet.Width, sheet.Height);
            if (placed.HasValue)
            {
                Rectangle r = placed.Value;
                e.Graphics.DrawRectangle(Pens.Blue, sheet.X + r.X * scale, sheet.Bottom - (r.Y + r.Height) * scale, r.Width * scale, r.Height * scale);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            RectangleF sheet = Sheet(out float scale);
            if (pages.Count == 0 || !sheet.Contains(e.Location))
                return;
            if (e.Button == MouseButtons.Right)
            {
                DateAdded?.Invoke(this, EventArgs.Empty);
                return;
            }
            placed = new Rectangle((int)((e.X - sheet.X) / scale), (int)((sheet.Bottom - e.Y) / scale), box.Width, box.Height);
            Invalidate();
            SignatureAdded?.Invoke(this, new AddSignatureEventArgs
            {
                PageIndex = page, Llx = placed.Value.X, Lly = placed.Value.Y, Width = box.Width, Height = box.Height, Rotation = 0
            });
        }
    }
}
