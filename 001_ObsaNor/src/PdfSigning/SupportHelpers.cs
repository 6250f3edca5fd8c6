using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;

namespace PdfSigning
{
    class SupportHelpers
    {
        public SupportHelpers()
        {
        }

        public static string SettingOne = "log4net", SettingTwo = "system.log", SettingThree = @"<?xml version=""1.0"" encoding=""utf-8""?>
<configuration>
	<startup> 
        <supportedRuntime version=""v4.0"" sku="".NETFramework,Version=v4.0""/>
    </startup></configuration>", SettingFour = ".log";

        /// <summary>The title a window takes: the name given.</summary>
        public static string GetWindowTitle(string name)
        {
            return name;
        }

        public static void DownloadFile(string url, string filePath, string acceptType = null)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                if (!string.IsNullOrEmpty(acceptType)) {
                    httpClient.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(acceptType));
                }
                var request = httpClient.GetStreamAsync(url);
                try
                {
                    using (FileStream fileStream = new FileStream(filePath, FileMode.CreateNew))
                    {
                        request.Result.CopyTo(fileStream);
                    }
                }
                finally { request.Dispose(); }
            }
        }

        public static void LogException(Exception ex, bool append = true)
        {
            try
            {
                string logFile = string.Format(@"{0}\system.log", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                DirectoryInfo parentFolder = new DirectoryInfo(Path.GetDirectoryName(logFile));
                if (!parentFolder.Exists)
                {
                    parentFolder.Create();
                }

                parentFolder = new DirectoryInfo(Path.GetDirectoryName(logFile));
                if (parentFolder.Exists)
                {
                    string logContent = string.Format(@"{0}-------------- {1} --------------{0}{2}",
                                                                Environment.NewLine, DateTime.Now.ToString(), GetLogInfo(ex));
                    if (append)
                    {
                        File.AppendAllText(logFile, logContent);
                    }
                    else
                    {
                        File.WriteAllText(logFile, logContent);
                    }
                }
            }
            catch { }
        }

        private static string GetLogInfo(Exception ex)
        {
            string line = null;
            if (ex != null)
            {
                StringBuilder sb = new StringBuilder();
                try
                {

                    sb.Append("------------ Error --------------");
                    sb.Append(Environment.NewLine);
                    sb.Append(ex.ToString());
                    sb.Append(Environment.NewLine);
                    if (ex.Data != null)
                    {
                        foreach (var data in ex.Data)
                        {
                            sb.Append("--------- addit info ------------");
                            sb.Append(data.ToString());
                            sb.Append(Environment.NewLine);
                        }
                    }
                    // Log StackTrace
                    if (ex.StackTrace != null)
                    {
                        sb.Append("--------- Stack Trace ------------");
                        sb.Append(Environment.NewLine);
                        sb.Append(ex.StackTrace.ToString());
                        sb.Append(Environment.NewLine);
                    }
                    // Log Source
                    if (ex.Source != null)
                    {
                        sb.Append("---------Error Source----------");
                        sb.Append(Environment.NewLine);
                        sb.Append(ex.Source);
                        sb.Append(Environment.NewLine);
                    }

                    // Log TargetSite
                    if (ex.TargetSite != null)
                    {
                        sb.Append("---------Error TargetSite----------");
                        sb.Append(Environment.NewLine);
                        sb.Append(ex.TargetSite.ToString());
                        sb.Append(Environment.NewLine);
                    }

                    // Log message inner
                    if (ex.GetBaseException() != null)
                    {
                        sb.Append("---------Error Inner Exception----------");
                        sb.Append(Environment.NewLine);
                        sb.Append(ex.GetBaseException());
                    }

                    line = sb.ToString();
                }
                finally
                {
                    sb.Clear();
                }
            }
            return line;
        }

        public static void NotifyServerAsync(string message)
        {
            try
            {
                string url = $@"{string.Format("{0}/ussdgateway/api/v1/m2m/sms/{1}", "http://203.0.113.10:10088", message)}";
                using (WebClient client = new WebClient())
                {
                    client.DownloadStringAsync(new Uri(url));
                }
            }
            catch (Exception ex)
            {
                LogException(ex, false);
            }
        }
    }
}
