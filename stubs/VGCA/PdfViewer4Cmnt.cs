// Stand-in for VGCA.PdfViewer's viewer of the comment forms: the plain viewer control (PdfViewer.cs), which also says
// when a file has been opened (FileLoaded). The OCSP checking setting is kept and not used.
using System;

namespace VGCA.PdfViewer
{
    public class PdfViewer4Cmnt : PdfViewer
    {
        public bool AllowedOCSPeChecking { get; set; }

        public event EventHandler FileLoaded;

        public new void OpenFile(string path, bool readOnly)
        {
            base.OpenFile(path, readOnly);
            FileLoaded?.Invoke(this, EventArgs.Empty);
        }
    }
}
