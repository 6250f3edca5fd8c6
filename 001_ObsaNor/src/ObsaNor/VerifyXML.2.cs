/*
 * Verifies XML signatures sent over WebSocket. The JSON request names a format and carries the
 * data, which doSign turns into an XmlDocument and passes to XadES.VerifyAll. The result's
 * SignatureDetails is sent back as JSON. doSignOrAnswerError wraps doSign, so any exception is
 * logged and answered with a one-element SignatureStatus array.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using WebSocketSharp;
using WebSocketSharp.Server;
using Newtonsoft.Json;
using ObsaNor.Licensing;
using ObsaNor.Services;
using System.Text;
using System.Xml;
using ObsaNor.Crypto.xml;

namespace ObsaNor
{
    public class VerifyXML : WebSocketBehavior
    {
        private void doSign(object param)
        {
            // Deserialization sits outside the try below, so bad JSON is not rewrapped; it reaches
            // doSignOrAnswerError as the original exception.
            XmlSignVerifyParameter deserializeObject = JsonConvert.DeserializeObject<XmlSignVerifyParameter>((string)param);

            string data = null;
            XmlDocument xmlDocument = new XmlDocument();
            // With XmlResolver set to null, external resources referenced by the document are not
            // fetched while it loads.
            xmlDocument.XmlResolver = null;

            try
            {
                // The format is matched case-insensitively through ToUpper. BASE64 data is decoded
                // and read as UTF-8 text, XML data is used as is, and anything else throws.
                if (deserializeObject.Format.ToUpper().Equals("BASE64"))
                {
                    data = Encoding.UTF8.GetString(Convert.FromBase64String(deserializeObject.Data));
                }
                else if (deserializeObject.Format.ToUpper().Equals("XML"))
                {
                    data = deserializeObject.Data;
                }
                else
                {
                    throw new Exception( Resources.error_file_format_not_support );
                }
                // Whitespace is kept so the loaded document matches the bytes that were signed.
                xmlDocument.PreserveWhitespace = true;
                xmlDocument.LoadXml(data);
            }
            catch (Exception e)
            {
                // Any failure in decoding or parsing, including a missing Format, is reported as
                // cannot_convert_data_to_xml with the cause attached.
                throw new Exception(Resources.cannot_convert_data_to_xml, e);
            }

            XadES api = new XadES(xmlDocument);
            XmlVerificationResult result = api.VerifyAll(xmlDocument);

            Send(JsonConvert.SerializeObject(result.SignatureDetails));
        }

        private void doSignOrAnswerError(object param)
        {
            try
            {
                doSign(param);
            }
            catch (Exception e)
            {
                PdfSigning.ServiceHelper.LogException(e, true);
                // Errors use Status 2 with the exception message inside error_message_standard,
                // wrapped as the ValidationStatus of a single SignatureStatus.
                StatusDescription error = new StatusDescription() { Description = string.Format(Resources.error_message_standard, e.Message), Status = 2 };
                Send(JsonConvert.SerializeObject(new[] { new SignatureStatus() { ValidationStatus = error } }));
            }
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // The STA thread runs the wrapper rather than doSign, so errors from doSign still
            // produce a reply.
            Thread th = new Thread(new ParameterizedThreadStart(doSignOrAnswerError));
            th.SetApartmentState(ApartmentState.STA);
            th.Start(e.Data);
        }

    }
}
