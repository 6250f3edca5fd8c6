// Stand-in for the caller's file server: upload-server PORT FOLDER serves FOLDER's files at http://127.0.0.1:PORT/<name>
// and saves each POST to FOLDER/uploads: a multipart file part under its file name, any other body as <n>.body, and
// beside it <name>.request.json with the form fields and the Authorization and Cookie headers it came with.
// Every POST is answered {"Status":true,"Message":"","FileName":...,"FileServer":<its download URL>}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace UploadServer
{
    public sealed class Program : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;
        private int count;

        public Program(int port, string folder)
        {
            this.folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Uploads);
            Address = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Address);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Address { get; }

        public string Uploads => Path.Combine(folder, "uploads");

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: upload-server PORT FOLDER");
                return 2;
            }
            using (var server = new Program(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("serving " + server.folder + " at " + server.Address + ", uploads to " + server.Uploads);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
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
                try
                {
                    if (context.Request.HttpMethod == "POST")
                    {
                        Save(context);
                    }
                    else
                    {
                        Send(context);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Send(HttpListenerContext context)
        {
            string name = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/'));
            string path = Path.GetFullPath(Path.Combine(folder, name));
            if (!path.StartsWith(folder) || !File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(path) + "\"");
            byte[] data = File.ReadAllBytes(path);
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private void Save(HttpListenerContext context)
        {
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            int n = Interlocked.Increment(ref count);
            var fields = new Dictionary<string, string>();
            string saved = null;
            string type = context.Request.ContentType ?? "";
            int at = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && at >= 0)
            {
                foreach (Part part in Parts(body, type.Substring(at + 9).Trim('"')))
                {
                    if (part.FileName == null)
                    {
                        fields[part.Name] = Encoding.UTF8.GetString(part.Data);
                    }
                    else
                    {
                        saved = n + "-" + Path.GetFileName(part.FileName);
                        File.WriteAllBytes(Path.Combine(Uploads, saved), part.Data);
                    }
                }
            }
            else
            {
                saved = n + ".body";
                File.WriteAllBytes(Path.Combine(Uploads, saved), body);
            }
            saved = saved ?? n + ".nofile";
            var request = new StringBuilder("{");
            request.Append("\"Path\":" + Json(context.Request.Url.PathAndQuery));
            request.Append(",\"ContentType\":" + Json(type));
            request.Append(",\"Authorization\":" + Json(context.Request.Headers["Authorization"]));
            request.Append(",\"Cookie\":" + Json(context.Request.Headers["Cookie"]));
            request.Append(",\"Fields\":{" + string.Join(",", fields.Select(f => Json(f.Key) + ":" + Json(f.Value))) + "}}");
            File.WriteAllText(Path.Combine(Uploads, saved + ".request.json"), request.ToString());

            string answer = "{\"Status\":true,\"Message\":\"\",\"FileName\":" + Json(saved)
                + ",\"FileServer\":" + Json(Address + "uploads/" + Uri.EscapeDataString(saved)) + "}";
            byte[] data = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
        }

        private sealed class Part
        {
            public string Name;
            public string FileName;
            public byte[] Data;
        }

        /// <summary>The parts of a multipart/form-data body: each one's headers, then its bytes up to the next boundary.</summary>
        private static IEnumerable<Part> Parts(byte[] body, string boundary)
        {
            byte[] mark = Encoding.ASCII.GetBytes("--" + boundary);
            int start = IndexOf(body, mark, 0);
            while (start >= 0)
            {
                int headersStart = start + mark.Length + 2;
                int headersEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headersStart);
                int next = IndexOf(body, mark, headersStart);
                if (headersEnd < 0 || next < 0)
                {
                    yield break;
                }
                string headers = Encoding.UTF8.GetString(body, headersStart, headersEnd - headersStart);
                int dataStart = headersEnd + 4;
                var part = new Part { Data = new byte[Math.Max(0, next - 2 - dataStart)] };
                Array.Copy(body, dataStart, part.Data, 0, part.Data.Length);
                string disposition = headers.Split(new[] { "\r\n" }, StringSplitOptions.None)
                    .FirstOrDefault(h => h.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase)) ?? "";
                foreach (string item in disposition.Split(';').Select(h => h.Trim()))
                {
                    if (item.StartsWith("name=")) part.Name = item.Substring(5).Trim('"');
                    if (item.StartsWith("filename=")) part.FileName = item.Substring(9).Trim('"');
                }
                yield return part;
                start = next;
            }
        }

        private static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }

        private static string Json(string text)
        {
            if (text == null) return "null";
            var json = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\') json.Append('\\').Append(c);
                else if (c < ' ') json.Append("\\u").Append(((int)c).ToString("x4"));
                else json.Append(c);
            }
            return json.Append('"').ToString();
        }
    }
}
