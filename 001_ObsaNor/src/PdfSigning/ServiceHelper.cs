/*
 * Static helpers for downloading a URL to a local file, appending formatted exception reports to a
 * log file under the user's application data folder, and starting a request to a local logging
 * service. LogException builds each entry through GetExMessage. SendErrorReport falls back on
 * LogException when its request cannot be started. Apart from that, the helpers share no state
 * except the four labels, which are assigned from StringResources when the type is initialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;


namespace PdfSigning
{
    class ServiceHelper
    {
        /// <summary>
        /// These fields are computed once, when the class is first used, and are public and
        /// non-readonly.
        /// </summary>
        public static string PrimaryLabel = StringResources.DecodeString(10815);
        public static string SecondaryLabel = StringResources.DecodeString(10828);
        public static string TertiaryLabel = StringResources.DecodeString(10925);
        public static string QuaternaryLabel = StringResources.DecodeString(10944);
        /// <summary>
        /// Blocks on the download through Task.Result, so request failures surface wrapped in an
        /// AggregateException. The destination file is created or truncated before Result is
        /// awaited, so a failed download can leave an empty file. A non-empty mediaType is sent as
        /// an Accept header.
        /// </summary>
        public static void DownloadFile(string sourceUrl, string desFile, string mediaType = null)
        {
            using (var httpClient = new HttpClient())
            {
                if (!string.IsNullOrEmpty(mediaType))
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(mediaType));
                }
                using (Task<Stream> info = httpClient.GetStreamAsync(sourceUrl))
                {
                    using (var fs = new FileStream(desFile, FileMode.Create))
                    {
                        info.Result.CopyTo(fs);
                    }
                }
            }
        }
        /// <summary>
        /// Never throws: any failure, including an unwritable folder, is swallowed by the empty
        /// catch. With append set to false, the whole log is replaced by this single entry.
        /// </summary>
        public static void LogException(Exception ex, bool append = true)
        {
            try
            {
                string logFile = string.Format("{0}\\vgca_signing_service_.log", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                DirectoryInfo vDir = new DirectoryInfo(Path.GetDirectoryName(logFile));
                if (!vDir.Exists)
                {
                    vDir.Create();
                }
                // The directory is re-read after Create, so the write only runs if the folder now
                // exists.
                vDir = new DirectoryInfo(Path.GetDirectoryName(logFile));
                if (vDir.Exists)
                {
                    // Entry layout is newline, colon, local time, colon, then the GetExMessage
                    // text, so each report starts on a fresh line.
                    string exLogStr = String.Format("{0}:{1}:{2}", Environment.NewLine, DateTime.Now.ToString(), GetExMessage(ex));
                    if (append)
                        File.AppendAllText(logFile, exLogStr);
                    else
                        File.WriteAllText(logFile, exLogStr);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null for a null exception. Otherwise it joins ToString, each Data entry, the
        /// stack trace, Source, TargetSite and the base exception, each under its own label line.
        /// </summary>
        private static String GetExMessage(Exception ex)
        {
            String strlog = null;
            if (ex != null)
            {
                var strBuilder = new StringBuilder();
                try
                {
                    strBuilder.Append("Message: ");
                    strBuilder.Append(Environment.NewLine);
                    strBuilder.Append(ex.ToString());
                    strBuilder.Append(Environment.NewLine);

                    if (ex.Data != null)
                    {
                        foreach (var c in ex.Data)
                        {
                            strBuilder.Append("\t");
                            strBuilder.Append(c.ToString());
                            strBuilder.Append(Environment.NewLine);
                        }
                    }

                    if (ex.StackTrace != null)
                    {
                        strBuilder.Append("Exception StackTrace:");
                        strBuilder.Append(Environment.NewLine);
                        strBuilder.Append(ex.StackTrace.ToString());
                        strBuilder.Append(Environment.NewLine);
                    }

                    if (ex.Source != null)
                    {
                        strBuilder.Append("Exception Source:");
                        strBuilder.Append(Environment.NewLine);
                        strBuilder.Append(ex.Source);
                        strBuilder.Append(Environment.NewLine);
                    }
                    if (ex.TargetSite != null)
                    {
                        strBuilder.Append("Exception TargetSite");
                        strBuilder.Append(Environment.NewLine);
                        strBuilder.Append(ex.TargetSite.ToString());
                        strBuilder.Append(Environment.NewLine);
                    }
                    if (ex.GetBaseException() != null)
                    {
                        strBuilder.Append("Exception GetBaseException");
                        strBuilder.Append(Environment.NewLine);
                        strBuilder.Append(ex.GetBaseException());
                    }
                    strlog = strBuilder.ToString();
                }
                finally
                {
                    strBuilder.Clear();
                }
            }

            return strlog;
        }

        /// <summary>
        /// Starts an asynchronous GET to the local logging endpoint with url inserted into the path
        /// as given, and returns without waiting for a response. Only errors raised while building
        /// the Uri or starting the request reach LogException.
        /// </summary>
        public static void SendErrorReport(string url)
        {
            try
            {
                string fUrl = string.Format("{0}/VGCAService/vgcasvc/LogAccessService/SVCACCESS_LOG={1}", "http://127.0.0.1:1016", url);
                using (var client = new WebClient())
                {
                    client.DownloadStringAsync(new Uri(fUrl));
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
        }
    }
}
