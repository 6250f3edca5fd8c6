/*
 * Downloads a file to disk and sends signing results to a server over HTTP. Each operation builds
 * its own HttpClient through createHttpClient. That client may carry a client certificate from the
 * current user's store, adds the FileConstant operator header and, when a token is present, a
 * Bearer token. Errors are turned into a FileSignResult, with Status 0 for success and 1 for
 * failure. A certificate lookup failure inside an operation is caught and reported the same way as
 * a network error.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using ObsaNor.Services;
using System.Threading;
using PdfSigning;

namespace ObsaNor.net
{
    public class FileHttpClient
    {
        /// <summary>
        /// Receives the JSON reply of HttpUploadYeuCau through its public properties. Being a
        /// struct, a reply without a status field leaves status false, which counts as failure.
        /// </summary>
        public struct ResultMoKhoa
        {
            /// <summary>
            /// trang thai
            /// </summary>
            private bool _status;
            /// <summary>
            /// ma that thuc
            /// </summary>
            private string _mathachthuc;
            /// <summary>
            /// mã thông tin phản hồi
            /// </summary>
            private string _maphanhoi;
            /// <summary>
            /// mô tả trạng thái
            /// </summary>
            private string _message;

            public bool status
            {
                get { return _status; }
                set { _status = value; }
            }
            public string mathachthuc
            {
                get { return _mathachthuc; }
                set { _mathachthuc = value; }
            }
            public string maphanhoi
            {
                get { return _maphanhoi; }
                set { _maphanhoi = value; }
            }
            public string message
            {
                get { return _message; }
                set { _message = value; }
            }
        }

        /// <summary>
        /// An empty serial number gives a plain client with no certificate. Otherwise the first
        /// matching certificate is attached through a WebRequestHandler, and the call throws when
        /// nothing matches.
        /// </summary>
        public static HttpClient createHttpClient(string sncert)
        {
            WebRequestHandler handler = new WebRequestHandler();

            if (sncert == "")
            {
                return new HttpClient();
            }

            X509Store store = new X509Store(StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);

            // Passing true keeps only certificates that pass validation, so an expired or
            // untrusted certificate with the right serial number still ends in the exception
            // below.
            X509Certificate2Collection cer = store.Certificates.Find(X509FindType.FindBySerialNumber, sncert, true);

            if (cer.Count == 0)
            {
                throw new Exception("Không tìm thấy chứng thư số " + sncert);
            }

            int resulitem = handler.ClientCertificates.Add((X509Certificate)cer[0]);
            return new HttpClient(handler);
        }
        /// <summary>
        /// Fetches url with a 30-second timeout and writes the body to outputfile.
        /// </summary>
        public static async Task<FileSignResult> HttpDownload(string url, string outputfile, string token, string sncert)
        {

            try
            {
                HttpClient httpClient = createHttpClient(sncert);
                httpClient.DefaultRequestHeaders.Add(FileConstant.WEBAPIOPERATOR, FileConstant.CLIENTAPIOPERATOR);
                httpClient.Timeout = TimeSpan.FromSeconds(30);

                if (!string.IsNullOrEmpty(token))
                {
                    //Add Bearer Auth 
                    httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {token}");
                }

                var response = await httpClient.GetAsync(url);
                // The HttpRequestException thrown here has no inner exception. The log line still
                // gets the status code from ex.Message, but the returned Message is the bare
                // prefix.
                if (!response.IsSuccessStatusCode)
                {
                    throw new HttpRequestException(string.Format("Truy cập thư viện số bị lỗi: {0} ", response.StatusCode));
                }

                Stream srm = await response.Content.ReadAsStreamAsync();

                FileInfo info = new FileInfo(outputfile);
                // FileMode.Create makes the file or truncates an existing one. The using block
                // closes it once the copy finishes, so a failed copy can leave a partial file.
                using (var fstrms = info.Open(FileMode.Create, FileAccess.Write))
                {
                    await srm.CopyToAsync(fstrms);
                }

                return new FileSignResult() { Message = "Xử lý thành công", Status = 0 };
            }
            catch (HttpRequestException ex)
            {
                // The log gets both the outer and inner messages. The returned Message uses only
                // the inner exception text, which may be empty.
                ServiceHelper.LogException(new Exception("Truy cập thư viện số bị lỗi: " + ex.Message + " | " + ex.InnerException?.Message), true);
                return new FileSignResult() { Message = "Truy cập thư viện số bị lỗi: " + ex.InnerException?.ToString(), Status = 1 };
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception("Truy cập thư viện số bị lỗi: " + ex.Message + " | " + ex.InnerException?.Message), true);
                return new FileSignResult() { Message = "Truy cập thư viện số bị lỗi: " + ex.Message, Status = 1 };
            }
        }
        /// <summary>
        /// Posts the PDF at inputfile as multipart form data with the document identifiers and
        /// signature string, and reports success only on a 2xx reply.
        /// </summary>
        public static async Task<FileSignResult> HttpUploadHoSo(SignHoSoParameter para, string inputfile, string sncert)
        {

            try
            {
                HttpClient httpClient = createHttpClient(sncert);
                httpClient.DefaultRequestHeaders.Add(FileConstant.WEBAPIOPERATOR, FileConstant.CLIENTAPIOPERATOR);
                // No timeout is set, so the call waits until the server answers or the connection
                // fails.
                httpClient.Timeout = Timeout.InfiniteTimeSpan;
                if (!string.IsNullOrEmpty(para.JWTToken))
                {
                    //Add Bearer Auth 
                    httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {para.JWTToken}");
                }

                using (var formData = new MultipartFormDataContent())
                {
                    // The whole file is read into memory before sending.
                    var content = new ByteArrayContent(File.ReadAllBytes(inputfile));
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/pdf");
                    // Builds the uploaded file name from So, with slashes turned into dashes,
                    // followed by HoSoId. For example, So "12/AB" and HoSoId "77" give
                    // "12-AB77.pdf", and an empty So gives "77.pdf".
                    var albumIdstr = string.IsNullOrEmpty(para.So) ? para.HoSoId : para.So.Replace("/", "-") + para.HoSoId;
                    formData.Add(content, @"file", albumIdstr + ".pdf");
                    formData.Add(new StringContent(para.HoSoId), @"HoSoId");
                    formData.Add(new StringContent(para.FileId), @"FileId");//File Id
                    formData.Add(new StringContent(para.Signature), @"Signature");//Signature String
                    // The flag is sent as lowercase text, "true" or "false".
                    formData.Add(new StringContent(para.IsTrinhKy ? "true" : "false"), @"IsTrinhKy");
                    var response = await httpClient.PostAsync(para.FileUploadHandler, formData);
                    // A non-2xx status throws HttpRequestException, which is handled by the first
                    // catch below.
                    response.EnsureSuccessStatusCode();
                }

                return new FileSignResult() { Message = "Xử lý thành công", Status = 0 };
            }

            catch (HttpRequestException ex)
            {
                ServiceHelper.LogException(new Exception("Truy cập thư viện số bị lỗi: " + ex.Message + " | " + ex.InnerException?.Message), true);
                return new FileSignResult() { Message = "Truy cập thư viện số bị lỗi: " + ex.InnerException?.ToString(), Status = 1 };
            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception("Truy cập thư viện số bị lỗi: " + ex.Message + " | " + ex.InnerException?.Message), true);
                return new FileSignResult() { Message = "Truy cập thư viện số bị lỗi: " + ex.Message, Status = 1 };
            }
        }

        /// <summary>
        /// Posts the request id and signature as JSON with a 10-second timeout, then decides the
        /// outcome from the status field in the reply.
        /// </summary>
        public static async Task<FileSignResult> HttpUploadYeuCau(SignHoSoParameter para, string sncert)
        {

            try
            {

                HttpClient httpClient = createHttpClient(sncert);
                httpClient.DefaultRequestHeaders.Add(FileConstant.WEBAPIOPERATOR, FileConstant.CLIENTAPIOPERATOR);
                httpClient.Timeout = TimeSpan.FromSeconds(10);
                if (!string.IsNullOrEmpty(para.JWTToken))
                {
                    //Add Bearer Auth 
                    httpClient.DefaultRequestHeaders.Add("Authorization", $"Bearer {para.JWTToken}");
                }
                var content = new StringContent(JsonConvert.SerializeObject(new
                {
                    PhieuYeuCauId = para.YeuCauId,
                    SignatureData = para.Signature
                }), Encoding.UTF8, "application/json");

                var response = await httpClient.PostAsync(para.FileUploadHandler, content);
                // A non-2xx status throws here and ends in the single catch below, so only 2xx
                // replies reach the JSON parsing.
                var resresp = response.EnsureSuccessStatusCode();


                var resultstring = await response.Content.ReadAsStringAsync();


                var result = JsonConvert.DeserializeObject<ResultMoKhoa>(resultstring);


                // Success needs both an HTTP 2xx status and status true in the body. A false
                // status returns the server's message after the prefix.
                if (result.status)
                {
                    return new FileSignResult() { Message = "Xử lý thành công", Status = 0 };
                }
                return new FileSignResult() { Message = "Truy cập thư viện số bị lỗi: " + result.message, Status = 1 };

            }

            catch (Exception ex)
            {
                // Timeouts, HTTP errors and JSON parse errors all end up here, and unlike the
                // other operations nothing is passed to ServiceHelper.LogException.
                return new FileSignResult() { Message = "Truy cập thư viện số bị lỗi: " + ex.Message, Status = 1 };
            }
        }
    }
}
