// Stand-in for the licence server: licence-server [PORT] (9099 by default, the LicenseServiceUrl setting's port) listens
// on http://127.0.0.1:PORT/ and refuses every registration. A POST with a signature field (the signed licence request)
// is answered {"Status":403,...}; anything else {"Status":400,...}. No licence is ever granted.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace LicenceServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9099;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("licence server stand-in at http://127.0.0.1:" + port + "/ (refuses every registration)");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                bool signed = context.Request.HttpMethod == "POST" && !string.IsNullOrEmpty(HttpUtility.ParseQueryString(body)["signature"]);
                string answer = signed
                    ? "{\"Status\":403,\"LicenseKey\":null,\"Message\":\"Hệ thống không cấp bản quyền cho yêu cầu này\"}"
                    : "{\"Status\":400,\"LicenseKey\":null,\"Message\":\"Yêu cầu đăng ký không có chữ ký\"}";
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
