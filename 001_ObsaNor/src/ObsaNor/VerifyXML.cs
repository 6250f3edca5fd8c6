/*
 * Checks XML signatures sent over a WebSocket. Each incoming message is handed to its own STA
 * thread, read as JSON parameters, turned into an XML document according to its Format field, and
 * verified through XadES. The signature details are then sent back as JSON, and any decoding or
 * parsing failure replies with a single status-2 entry instead.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using ObsaNor.Crypto.xml;
using ObsaNor.Services;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor
{
    public class VerifyXML : WebSocketBehavior
    {
        public VerifyXML() { }
        private void ThreadMain(object _FileServerInfoJson)
        {
            XmlSignVerifyParameter fileServerInfo = JsonConvert.DeserializeObject<XmlSignVerifyParameter>((string)_FileServerInfoJson);
            string xmlData = null;
            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            // With no resolver, loading never fetches external resources that the document
            // references.
            xmldoc.XmlResolver = null;
            try
            {
                // Format is matched case-insensitively. Base64 data is decoded as UTF-8, and any
                // other format throws into the catch below.
                if (fileServerInfo.Format.ToUpper().Equals("BASE64"))
                {
                    xmlData =
                        Encoding.UTF8.GetString(Convert.FromBase64String(fileServerInfo.Data));
                }
                else if (fileServerInfo.Format.ToUpper().Equals("XML"))
                {
                    xmlData = fileServerInfo.Data;
                }
                else
                {
                    throw new Exception("Kiểu dữ liệu đầu vào không được hỗ trợ!");
                }
                // Whitespace is kept as received, because signature digests depend on the exact
                // content.
                xmldoc.PreserveWhitespace = true;

                xmldoc.LoadXml(xmlData);
            }
            catch (Exception ex)
            {
                // The error reply is a one-element array, so clients read the same shape as a
                // normal result.
                Send(JsonConvert.SerializeObject(new[] { new SignatureStatus() { ValidationStatus = new StatusDescription() { Status = 2, Description = "Kiểm tra cấu trúc xml không thành công! " + ex.Message } } }));
                return;
            }

            XadES xadES = new XadES(xmldoc);
            XmlVerificationResult result = xadES.VerifyAll(xmldoc);
            Send(JsonConvert.SerializeObject(result.SignatureDetails));
        }
        protected override void OnMessage(MessageEventArgs e)
        {
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ThreadMain));
            // OnMessage returns without waiting, so replies to overlapping messages may arrive out
            // of order.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start(e.Data);
        }
    }
}
