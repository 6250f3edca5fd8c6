using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using PdfSigning;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>
    /// The program as a user starts it: FormMain's window and its websocket server on a free port,
    /// with the token stand-in's signer in the certificate store.
    /// </summary>
    public sealed class Service : IDisposable
    {
        private readonly FormMain form;

        public Service()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Security.sln")))
                root = Path.GetDirectoryName(root);
            Root = root;
            Process.Start(new ProcessStartInfo("sh", Path.Combine(root, "stubs/token/make-token.sh")) { UseShellExecute = false }).WaitForExit();

            // Mono's file dialog opens at the Desktop folder and refuses every path while that folder is missing.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Properties.Settings.Default.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var started = new ManualResetEventSlim();
            Exception failed = null;
            var ui = new Thread(() =>
            {
                try
                {
                    var f = new FormMain();
                    f.Shown += (s, e) => started.Set();
                    FormMain.Run(f);
                }
                catch (Exception e)
                {
                    failed = e;
                    started.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(started.Wait(TimeSpan.FromSeconds(60)) && failed == null, "FormMain did not show: " + failed);
            form = (FormMain)Application.OpenForms.Cast<Form>().First(f => f is FormMain);
        }

        public string Root { get; }

        public string Address => form.Address;

        public string Send(string path, string message)
        {
            return WsClient.Program.Send(Address + path, message, TimeSpan.FromSeconds(60));
        }

        public static X509Certificate2 Signer()
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            string thumbprint = new X509Certificate2(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obsanor-token", "signer.crt")).Thumbprint;
            return store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false)[0];
        }

        /// <summary>A self-signed certificate with its key, made by openssl, that no store trusts.</summary>
        public static X509Certificate2 Untrusted()
        {
            string dir = Path.Combine(Path.GetTempPath(), "obsanor-untrusted-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string args in new[]
            {
                "req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=Other -keyout key.pem -out cert.pem",
                "pkcs12 -export -legacy -passout pass: -inkey key.pem -in cert.pem -out cert.pfx"
            })
                Process.Start(new ProcessStartInfo("openssl", args) { UseShellExecute = false, WorkingDirectory = dir }).WaitForExit();
            var cert = new X509Certificate2(Path.Combine(dir, "cert.pfx"), "", X509KeyStorageFlags.Exportable);
            Directory.Delete(dir, true);
            return cert;
        }

        public void Dispose()
        {
            form.Invoke(new Action(form.Close));
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<Service>
    {
    }
}
