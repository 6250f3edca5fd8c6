using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using WebSocketSharp.Server;

namespace PdfSigning
{
    /// <summary>
    /// The main window: runs the websocket server on this machine, with every handler of the program
    /// at the path made of its full name less "ObsaNor." (/SignIncome, /Services/SignHoSo, ...).
    /// </summary>
    public class FormMain : Form
    {
        private WebSocketServer server;
        private readonly Label lbAddress = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

        public FormMain()
        {
            Text = ServiceHelper.PrimaryLabel;
            ClientSize = new System.Drawing.Size(360, 120);
            Controls.Add(lbAddress);
            var menu = new MenuStrip();
            menu.Items.Add(new ToolStripMenuItem("Cấu hình", null, (s, e) => Open(new ObsaNor.Crypto.FormConfig())) { Name = "mnuConfig" });
            menu.Items.Add(new ToolStripMenuItem("Đăng ký bản quyền", null, (s, e) => Open(new ObsaNor.License.FormRegistrator())) { Name = "mnuRegistrator" });
            Controls.Add(menu);
            MainMenuStrip = menu;
        }

        /// <summary>The screens the menu opens: settings (FormConfig) and licence registration (FormRegistrator).</summary>
        private void Open(Form screen)
        {
            using (screen)
            {
                screen.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs the window's message loop until it is closed. Each handler's dialog runs a loop of its own on its own
        /// thread, and Mono's X11 driver now and then lets one loop take another window's expose event while that
        /// window's thread changes it: the loop throws from Hwnd.AddInvalidArea. The loop is entered again then, so the
        /// service keeps serving.
        /// </summary>
        public static void Run(FormMain form)
        {
            while (!form.IsDisposed)
            {
                try
                {
                    Application.Run(form);
                }
                catch (Exception e) when (e.StackTrace != null && e.StackTrace.Contains("System.Windows.Forms.Hwnd.AddInvalidArea"))
                {
                }
            }
        }

        /// <summary>The address the server listens on, e.g. ws://127.0.0.1:8987.</summary>
        public string Address { get; private set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            int port = ObsaNor.Properties.Settings.Default.Port;
            server = new WebSocketServer(IPAddress.Loopback, port, false);
            var add = typeof(WebSocketServer).GetMethods().Single(m => m.Name == "AddWebSocketService"
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
            foreach (Type handler in typeof(FormMain).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(WebSocketBehavior)) && !t.IsAbstract))
            {
                add.MakeGenericMethod(handler).Invoke(server, new object[] { "/" + handler.FullName.Substring("ObsaNor.".Length).Replace('.', '/') });
            }
            server.Start();
            Address = "ws://" + IPAddress.Loopback + ":" + port;
            lbAddress.Text = Address;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (server != null)
            {
                server.Stop();
                server = null;
            }
            base.OnFormClosed(e);
        }
    }
}
