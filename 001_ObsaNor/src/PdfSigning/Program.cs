/*
 * Starts the desktop application at most once per session. A named mutex decides whether this
 * process runs FormMain or only shows a message box and exits. The mutex handle is closed in
 * finally on both paths.
 */
using System;
using System.Windows.Forms;
using VGCACrypto;
using ObsaNor;

namespace PdfSigning
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Authorization.SetKey("AUTHORIZATION_KEY_PLACEHOLDER");
            System.Threading.Mutex mutex = new System.Threading.Mutex(false, "ObsaNor");
            try
            {
                // WaitOne(0) tests without blocking. It returns true only if no other process
                // currently owns the "ObsaNor" mutex.
                if (mutex.WaitOne(0, false))
                {
                    // Enable visual style
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Start
                    FormMain.Run(new FormMain());
                }
                else
                {
                    DialogResult rs = MessageBox.Show("Ses dang su dung");
                }
            }
            finally
            {
                if (mutex != null)
                {
                    mutex.Close();
                    mutex = null;
                }
            }
        }
    }
}
