/*
 * Downloads a file and sends signing results over HTTP, building a fresh HttpClient for each call
 * through createHttpClient, which can attach a client certificate taken from the current user's
 * store by serial number. Each operation sets a User-Agent and a timeout, and adds a VGCAHTTPAuth
 * bearer header when a token is given, then makes one request. Exceptions, including a missing
 * certificate, are caught, logged through SupportHelpers.LogException and returned as a
 * FileSignResult with Status 0. Success returns Status 1. The calls share no state.
 */
namespace ObsaNor.net
{
    using System;
    using System.IO;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using PdfSigning;
    using ObsaNor.Services;
    public class FileHttpClient
    {
        //nếu sncert = "" thì lấy cert mặc định của client ko sử dụng cert ký
        public static HttpClient createHttpClient(string sncert)
        {
            var handler = new WebRequestHandler();
            // Only the exact empty string selects this branch; any other value, whitespace
            // included, is searched for as a serial number.
            if (sncert == "")
            {
                UploadClient.EnableCertificateValidation();
                return new HttpClient();
            }
            else
            {
                X509Store userCaStore = new X509Store(StoreLocation.CurrentUser);
                userCaStore.Open(OpenFlags.ReadOnly);
                // With validOnly set to false, Find returns matching certificates whether or not
                // they are expired or chain to a trusted root.
                X509Certificate2Collection certificatesInStore = userCaStore.Certificates.Find(X509FindType.FindBySerialNumber, sncert, false);
                if (certificatesInStore.Count == 0)
                {
                    // The message says the digital signing certificate does not exist and names
                    // the serial that was searched for.
                    throw new Exception("Chứng thư ký số không tồn tại " + sncert);
                }
                // If several certificates share the serial, the first one found is presented.
                handler.ClientCertificates.Add(certificatesInStore[0]);
                return new HttpClient(handler);
            }
        }

        /// <summary>
        /// Shape of the JSON reply read by HttpUploadYeuCau; only status and message are used.
        /// </summary>
        public struct ResultMoKhoa
        {
            public bool status { get; set; }
            public string mathachthuc { get; set; }
            public string maphanhoi { get; set; }
            public string message { get; set; }
        }

        public static async Task<FileSignResult> HttpDownload(string url, string outputfile, string token, string sncert)
        {
            try
            {
                HttpClient httpClient = createHttpClient(sncert);
                httpClient.DefaultRequestHeaders.Add("User-Agent", "VGCA PDF Document Signer V2");
                // GetAsync buffers the whole response body by default, so this 30-second limit
                // covers the download as well as the wait for headers.
                httpClient.Timeout = TimeSpan.FromSeconds(30);
                if (!string.IsNullOrEmpty(token))
                {
                    // The token goes in a custom VGCAHTTPAuth header, not in the standard
                    // Authorization header.
                    httpClient.DefaultRequestHeaders.Add("VGCAHTTPAuth", "Bearer " + token);
                }

                var response = await httpClient.GetAsync(url);
                // A non-success status is turned into an HttpRequestException so that it is
                // handled by the first catch below.
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException(String.Format("StatusCode: {0}", response.StatusCode));
                }

                var data = await response.Content.ReadAsStreamAsync();
                var fileInfo = new FileInfo(outputfile);
                // FileInfo.Create creates the file or truncates an existing one before the body is
                // copied in.
                using (var fileStream = fileInfo.Create())
                {
                    await data.CopyToAsync(fileStream);
                }
                return new FileSignResult { Message = "Thành công", Status = 1 };
            }
            catch (HttpRequestException httpRequestException)
            {
                SupportHelpers.LogException(new Exception("HttpDownload: " + httpRequestException.Message + " --INNER EXCEPTION: " + httpRequestException.InnerException?.Message), false);
                // The log line holds both the outer and inner messages, but the returned Message
                // holds only the inner exception's full text.
                return new FileSignResult { Message = "HttpDownload: " + httpRequestException.InnerException?.ToString(), Status = 0 };
            }
            catch (Exception e)
            {
                SupportHelpers.LogException(new Exception("HttpDownload: " + e.Message + " --INNER EXCEPTION: " + e.InnerException?.Message), false);
                return new FileSignResult { Message = "HttpDownload: " + e.Message, Status = 0 };
            }
        }

        public static async Task<FileSignResult> HttpUploadHoSo(SignHoSoParameter para, string inputfile, string sncert)
        {
            try
            {
                HttpClient httpClient = createHttpClient(sncert);
                httpClient.DefaultRequestHeaders.Add("User-Agent", "VGCA PDF Document Signer V2");
                // There is no timeout, so the request waits until the server answers or the
                // connection fails, unlike the 30-second limit in the other two calls.
                httpClient.Timeout = Timeout.InfiniteTimeSpan;
                if (!string.IsNullOrEmpty(para.JWTToken))
                {
                    httpClient.DefaultRequestHeaders.Add("VGCAHTTPAuth", "Bearer " + para.JWTToken);
                }
                using (var formData = new MultipartFormDataContent())
                {
                    // The whole input file is read into memory before the request is sent.
                    var fileContent = new ByteArrayContent(File.ReadAllBytes(inputfile));
                    fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                    // With So = "12\ABC" and HoSoId = "77" the part name is "12_ABC77.pdf", and
                    // with an empty So it is "77.pdf". Only backslashes are replaced.
                    var filename = string.IsNullOrEmpty(para.So) ? para.HoSoId : para.So.Replace(@"\", "_") + para.HoSoId;
                    formData.Add(fileContent, "file", filename + ".pdf");
                    formData.Add(new StringContent(para.HoSoId), "HoSoId");
                    formData.Add(new StringContent(para.FileId), "FileId");
                    formData.Add(new StringContent(para.Signature), "Signature");
                    // The boolean is sent as the text "1" or "0".
                    formData.Add(new StringContent(para.IsTrinhKy ? "1" : "0"), "IsTrinhKy");
                    //Process HTTP Post
                    (await httpClient.PostAsync(para.FileUploadHandler, formData)).EnsureSuccessStatusCode();
                    return new FileSignResult { Message = "Thành công", Status = 1 };
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                SupportHelpers.LogException(new Exception("HttpUploadHoSo: " + httpRequestException.Message + " --INNER EXCEPTION: " + httpRequestException.InnerException?.Message), false);
                return new FileSignResult { Message = "HttpUploadHoSo: " + httpRequestException.InnerException?.ToString(), Status = 0 };
            }
            catch (Exception e)
            {
                SupportHelpers.LogException(new Exception("HttpUploadHoSo: " + e.Message + " --INNER EXCEPTION: " + e.InnerException?.Message), false);
                return new FileSignResult { Message = "HttpUploadHoSo: " + e.Message, Status = 0 };
            }
        }

        public static async Task<FileSignResult> HttpUploadYeuCau(SignHoSoParameter para, string sncert)
        {
            try
            {
                HttpClient httpClient = createHttpClient(sncert);
                httpClient.DefaultRequestHeaders.Add("User-Agent", "VGCA PDF Document Signer V2");
                httpClient.Timeout = TimeSpan.FromSeconds(30);
                if (!string.IsNullOrEmpty(para.JWTToken))
                {
                    httpClient.DefaultRequestHeaders.Add("VGCAHTTPAuth", "Bearer " + para.JWTToken);
                }
                // Serializes to a JSON object with just the YeuCauId and Signature properties,
                // such as {"YeuCauId":...,"Signature":...}.
                var data = new { YeuCauId = para.YeuCauId, Signature = para.Signature };
                var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                var response = await httpClient.PostAsync(para.FileUploadHandler, content);
                // A non-2xx status throws HttpRequestException here, and the single catch below
                // handles it.
                response.EnsureSuccessStatusCode();
                var res = await response.Content.ReadAsStringAsync();
                var result = JsonConvert.DeserializeObject<ResultMoKhoa>(res);
                // A 2xx status alone is not counted as success; the reply's status field decides.
                // If that field is missing, the struct's default of false applies and the server's
                // message is returned.
                if (result.status)
                    return new FileSignResult { Message = "Thành công", Status = 1 };
                else
                    return new FileSignResult { Message = "HttpUploadYeuCau: " + result.message, Status = 0 };

            }
            catch (Exception e)
            {
                // This method has one catch, so HTTP failures report the outer exception's
                // message, unlike the other two methods.
                SupportHelpers.LogException(new Exception("HttpUploadYeuCau: " + e.Message + " --INNER EXCEPTION: " + e.InnerException?.Message), false);
                return new FileSignResult { Message = "HttpUploadYeuCau: " + e.Message, Status = 0 };
            }
        }
    }
}
