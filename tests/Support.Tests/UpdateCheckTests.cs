using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Support.Properties;
using TeldaTia;
using Xunit;

namespace Support.Tests
{
    public class UpdateCheckTests
    {
        /// <summary>
        /// Starts the program as its entry point does, against the update server stand-in, reads what
        /// the window shows once the check is over, as a user would, and closes the window. (Under Mono
        /// a second message loop in one process gets no posted work, so the program runs once here.)
        /// </summary>
        [Fact]
        public void TheWindowSaysTheCheckFailedWhereTheHiddenSuffixTableStopsIt()
        {
            string package = Path.Combine(Path.GetTempPath(), "Support-9.9.zip");
            File.WriteAllText(package, "package");
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener server = UpdateServer.Program.Start(port, package, "9.9");
            Settings.Default.UpdateUrl = "http://127.0.0.1:" + port + "/ClientInfo";
            try
            {
                var ui = new Thread(() => typeof(frmMain).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                DateTime until = DateTime.Now.AddSeconds(30);
                frmMain form = null;
                string report = null;
                while (DateTime.Now < until && (report == null || report.StartsWith("Asking")))
                {
                    Thread.Sleep(100);
                    form = form ?? Application.OpenForms.OfType<frmMain>().FirstOrDefault();
                    if (form != null)
                        report = (string)form.Invoke(new Func<string>(() => form.Controls.OfType<Label>().Single().Text));
                }
                Assert.NotNull(form);
                Assert.True(ui.IsAlive, "the program ended before its window was closed");
                form.Invoke(new Action(form.Close));

                Assert.StartsWith("The server offers version 9.9, but the update check failed: ", report);
                Assert.Contains("TeldaTia.VersionTools", report);
                Assert.True(ui.Join(TimeSpan.FromSeconds(10)), "closing the window did not end the program");
            }
            finally
            {
                server.Close();
            }
        }
    }
}
