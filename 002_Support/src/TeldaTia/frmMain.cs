using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Support;
using Support.Properties;

namespace TeldaTia {
    /// <summary>
    /// The update window: shows itself, reads the ClientInfo from the update server (the UpdateUrl
    /// setting), compares its version with the installed one and puts a newer package into
    /// BaseDirectory, and says in the window what came of it.
    /// </summary>
    public class frmMain : Form {
        private readonly Label lbStatus = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        /// <summary>
        /// The argument is true when the program's first switch is given. That switch's name is a
        /// hidden string and nothing in the tree tells what it changes, so the check runs the same
        /// either way.
        /// </summary>
        public frmMain(bool firstSwitch) {
            Text = "Support";
            ClientSize = new System.Drawing.Size(480, 160);
            Controls.Add(lbStatus);
            Show();
        }

        /// <summary>Where a newer package goes; null means the program's own folder.</summary>
        public string BaseDirectory { get; set; }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            CheckForUpdate();
        }

        private async void CheckForUpdate() {
            string url = Settings.Default.UpdateUrl;
            lbStatus.Text = "Asking the update server at " + url + " ...";
            ClientInfo info;
            try {
                info = await Task.Run(() => (ClientInfo) new XmlSerializer(typeof(ClientInfo)).Deserialize(new MemoryStream(Download(url))));
            } catch (WebException ex) when (ex.Response == null) {
                lbStatus.Text = "The update server at " + url + " did not answer: " + ex.Message;
                return;
            } catch (Exception ex) {
                lbStatus.Text = "The update check failed: " + Describe(ex);
                return;
            }
            string installed = typeof(frmMain).Assembly.GetName().Version.ToString();
            try {
                if (VersionTools.Compare(info.Version, installed) <= 0) {
                    lbStatus.Text = "Version " + installed + " is up to date (the server offers " + info.Version + ").";
                    return;
                }
                // Read here, on the window's thread after the first wait, so the value set after the
                // constructor is the one used.
                string directory = BaseDirectory ?? Application.StartupPath;
                await Task.Run(() => {
                    foreach (string packageUrl in info.UpdateUrls)
                        File.WriteAllBytes(Path.Combine(directory, Path.GetFileName(new Uri(packageUrl).LocalPath)), Download(packageUrl));
                });
                lbStatus.Text = "Version " + info.Version + " was put into " + directory + ".";
            } catch (Exception ex) {
                lbStatus.Text = "The server offers version " + info.Version + ", but the update check failed: " + Describe(ex);
            }
        }

        private static string Describe(Exception ex) {
            Exception cause = ex.GetBaseException();
            return cause == ex ? ex.Message : ex.Message + " (" + cause.Message + ")";
        }

        private static byte[] Download(string url) {
            var request = (HttpWebRequest) WebRequest.Create(url);
            request.ServerCertificateValidationCallback = ChainsToEmbeddedRoot;
            using (WebResponse response = request.GetResponse())
            using (Stream body = response.GetResponseStream())
            using (var data = new MemoryStream()) {
                body.CopyTo(data);
                return data.ToArray();
            }
        }

        /// <summary>
        /// Over https the update server is trusted when its certificate chains, through the embedded
        /// subordinate CA, to the embedded root CA.
        /// </summary>
        private static bool ChainsToEmbeddedRoot(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) {
            byte[] root = CertificateExtractor.ExtractCertificate(CertificateExtractor.RootCaPem);
            byte[] subordinate = CertificateExtractor.ExtractCertificate(CertificateExtractor.SubCaPem);
            if (root == null || subordinate == null)
                return false;
            var rootCa = new X509Certificate2(root);
            var caChain = new X509Chain();
            caChain.ChainPolicy.ExtraStore.Add(new X509Certificate2(subordinate));
            caChain.ChainPolicy.ExtraStore.Add(rootCa);
            caChain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            caChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            return caChain.Build(new X509Certificate2(certificate))
                   && caChain.ChainElements[caChain.ChainElements.Count - 1].Certificate.Thumbprint == rootCa.Thumbprint;
        }
    }
}
