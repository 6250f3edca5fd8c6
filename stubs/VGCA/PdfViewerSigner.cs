// Stand-in for VGCA.PdfViewer's signer viewer (FormSignIssued): the plain viewer of PdfViewer.cs, where a click on the
// sheet places a box: a left click the signature (SignatureAdded), a right click the issue date (DateAdded), a middle
// click the document number (NumberAdded), each in PDF points from the page's lower left corner. FileLoaded follows
// each OpenFile. The certificate-checking settings are kept and not used.
using System;
using System.Windows.Forms;

namespace VGCA.PdfViewer
{
    public class PdfViewerSigner : PdfViewer
    {
        private MouseButtons button;

        public bool AllowedOCSPeChecking { get; set; }

        public event EventHandler FileLoaded;
        public new event AddSignatureEventHandler SignatureAdded;
        public new event AddSignatureEventHandler DateAdded;
        public event AddSignatureEventHandler NumberAdded;

        public PdfViewerSigner()
        {
            base.SignatureAdded += Placed;
        }

        public void OpenFile(string path, bool readOnly, bool showSignatures, bool checkSignatures)
        {
            OpenFile(path, readOnly);
            FileLoaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The viewer places the box where the click falls; the button tells what it is for.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            button = e.Button;
            base.OnMouseClick(new MouseEventArgs(MouseButtons.Left, e.Clicks, e.X, e.Y, e.Delta));
        }

        private void Placed(object sender, AddSignatureEventArgs e)
        {
            AddSignatureEventHandler handler = button == MouseButtons.Right ? DateAdded : button == MouseButtons.Middle ? NumberAdded : SignatureAdded;
            handler?.Invoke(this, e);
        }
    }
}
