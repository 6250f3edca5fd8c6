using System;
using System.ComponentModel.Design;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Support;


namespace Support {
    internal static class Program {
        private static TeldaTia.frmMain mainForm;

        [STAThread] private static void Main(params string[] args) {
            try {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                var arguments = new TeldaTia.Arguments(args);
                // Only the presence of the first switch matters, not its value; BaseDirectory
                // stays null when its switch is absent.
                mainForm = new TeldaTia.frmMain(arguments[ResourceStrings.DecodeString(1275)] != null) { BaseDirectory = arguments[ResourceStrings.DecodeString(1288)] };
                mainForm.FormClosed += OnMainFormClosed;
                // Run has no form argument, so closing the window does not end the loop;
                // OnMainFormClosed does that.
                Application.Run();
            } catch (Exception) { }
        }

        private static void OnMainFormClosed(object sender, FormClosedEventArgs e) {
            try {
                Application.Exit();
            } catch { }
        }
    }
}
