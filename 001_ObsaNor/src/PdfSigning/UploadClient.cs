using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mime;
using System.Text;

namespace PdfSigning
{
    /// <summary>
    /// The signing forms' HTTP client for the caller's file server: downloads the file to sign and posts the signed file
    /// back as multipart/form-data, authenticated by the caller's session cookie or bearer token. Answers are the
    /// server's own text; an HTTP error status throws a WebException.
    /// </summary>
    public class UploadClient
    {
        /// <summary>Server certificates are checked by the framework (TLS 1.2 allowed), with no callback that waives them.</summary>
        public static void EnableCertificateValidation()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = null;
        }

        /// <summary>Posts the file with the session cookie header (e.g. "SessionId=abc") and answers the server's reply.</summary>
        public static string PostMultipartFile(string url, string filePath, string fileName, string fieldName, string contentType, NameValueCollection fields, string sessionId)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (!string.IsNullOrEmpty(sessionId))
            {
                request.Headers[HttpRequestHeader.Cookie] = sessionId;
            }
            return Post(request, filePath, fileName, fieldName, contentType, fields);
        }

        /// <summary>Posts the file with the bearer token and answers the server's reply.</summary>
        public static string PostMultipartFileWithToken(string url, string filePath, string fileName, string fieldName, string contentType, NameValueCollection fields, string jwt)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (!string.IsNullOrEmpty(jwt))
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + jwt;
            }
            return Post(request, filePath, fileName, fieldName, contentType, fields);
        }

        /// <summary>
        /// Saves the file at url to path, sending the cookies and the bearer token if given; answers the name the server
        /// gave the file (Content-Disposition), or null when it gave none.
        /// </summary>
        public static string DownloadToFile(string url, string path, CookieCollection cookies, string jwt)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (cookies != null && cookies.Count > 0)
            {
                request.Headers[HttpRequestHeader.Cookie] = string.Join("; ", cookies.Cast<Cookie>().Select(c => c.Name + "=" + c.Value));
            }
            if (!string.IsNullOrEmpty(jwt))
            {
                request.Headers[HttpRequestHeader.Authorization] = "Bearer " + jwt;
            }
            using (WebResponse response = request.GetResponse())
            using (Stream body = response.GetResponseStream())
            using (FileStream file = File.Create(path))
            {
                body.CopyTo(file);
                string disposition = response.Headers["Content-Disposition"];
                return string.IsNullOrEmpty(disposition) ? null : new ContentDisposition(disposition).FileName;
            }
        }

        /// <summary>Saves the file at url to path with the bearer token; answers the server's name for it, or null.</summary>
        public static string DownloadWithToken(string url, string path, string jwt)
        {
            return DownloadToFile(url, path, null, jwt);
        }

        /// <summary>
        /// Saves the file at url into folder under the server's name for it (else the last segment of the URL) and
        /// answers its path.
        /// </summary>
        public string DownloadFile(string url, string folder, CookieCollection cookies, string jwt)
        {
            string temp = Path.Combine(folder, Guid.NewGuid().ToString("N"));
            string name = DownloadToFile(url, temp, cookies, jwt);
            if (string.IsNullOrEmpty(name))
            {
                name = Uri.UnescapeDataString(Path.GetFileName(new Uri(url).AbsolutePath));
            }
            string path = Path.Combine(folder, Path.GetFileName(name));
            File.Delete(path);
            File.Move(temp, path);
            return path;
        }

        private static string Post(HttpWebRequest request, string filePath, string fileName, string fieldName, string contentType, NameValueCollection fields)
        {
            string boundary = "----" + Guid.NewGuid().ToString("N");
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            var body = new MemoryStream();
            var text = new StreamWriter(body, new UTF8Encoding(false)) { NewLine = "\r\n" };
            if (fields != null)
            {
                foreach (string key in fields.AllKeys)
                {
                    foreach (string value in fields.GetValues(key) ?? new string[0])
                    {
                        text.WriteLine("--" + boundary);
                        text.WriteLine("Content-Disposition: form-data; name=\"" + key + "\"");
                        text.WriteLine();
                        text.WriteLine(value);
                    }
                }
            }
            text.WriteLine("--" + boundary);
            text.WriteLine("Content-Disposition: form-data; name=\"" + (string.IsNullOrEmpty(fieldName) ? "file" : fieldName)
                + "\"; filename=\"" + Path.GetFileName(string.IsNullOrEmpty(fileName) ? filePath : fileName) + "\"");
            text.WriteLine("Content-Type: " + (string.IsNullOrEmpty(contentType) ? "application/octet-stream" : contentType));
            text.WriteLine();
            text.Flush();
            byte[] content = File.ReadAllBytes(filePath);
            body.Write(content, 0, content.Length);
            text.WriteLine();
            text.WriteLine("--" + boundary + "--");
            text.Flush();
            request.ContentLength = body.Length;
            using (Stream stream = request.GetRequestStream())
            {
                body.WriteTo(stream);
            }
            using (WebResponse response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
