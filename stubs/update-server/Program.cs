// Stand-in for the update server, which can't be had: UpdateServer PORT PACKAGE VERSION serves, on
// http://127.0.0.1:PORT/, the ClientInfo at /ClientInfo (the VERSION given, and the package's address
// as its one update URL) and the PACKAGE file of this machine at /<its file name>, until stopped.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace UpdateServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: UpdateServer PORT PACKAGE VERSION");
                return 2;
            }
            Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("serving http://127.0.0.1:" + args[0] + "/ClientInfo");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Serves on a background thread until the listener is closed.</summary>
        public static HttpListener Start(int port, string package, string version)
        {
            string prefix = "http://127.0.0.1:" + port + "/";
            string packageName = Uri.EscapeDataString(Path.GetFileName(package));
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    byte[] body = new byte[0];
                    string path = context.Request.Url.AbsolutePath;
                    if (path == "/ClientInfo")
                    {
                        body = Encoding.UTF8.GetBytes(new XElement("ClientInfo",
                            new XElement("Version", version),
                            new XElement("UpdateUrls", new XElement("string", prefix + packageName))).ToString());
                        context.Response.ContentType = "text/xml; charset=utf-8";
                    }
                    else if (path == "/" + packageName)
                    {
                        body = File.ReadAllBytes(package);
                        context.Response.ContentType = "application/octet-stream";
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    Console.WriteLine(context.Request.HttpMethod + " " + path + " " + context.Response.StatusCode);
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }
}
