/*
 * Produces a XAdES-signed XML document from a WebSocket request without user interaction, using a
 * PKCS#12 file path and password from the payload. SignProc runs on its own thread per message and
 * moves through fixed stages. It decodes and parses the XML, loads and checks the certificate
 * under CryptoConfig, signs, replaces any existing ds:Signature elements with the new one, and
 * returns the whole document base64-encoded. Every failure ends in a single status 19 reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using WebSocketSharp.Server;
using ObsaNor.Services;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using ObsaNor.Crypto;
using ObsaNor.Crypto.xml;
using System.Net;
using IM.Xades;
using VGCACrypto;
using VELTARA.Config;
using Newtonsoft.Json;
using WebSocketSharp;

namespace ObsaNor
{
    // Payload
    //{
    //    Data: "<xml>",
    //    Format: "<plain|base64>",
    //    P12: "<path_to_p12_file>",
    //    P12Password: "<p12_password>"
    //}
    public class SignXMLP12 : WebSocketBehavior
    {        
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread t = new Thread(this.SignProc);
            t.SetApartmentState(ApartmentState.STA);
            t.Start(e.Data);
        }

        private void SignProc(object obj)
        {
            try
            {
                var param = JsonConvert.DeserializeObject<XmlSignVerifyParameter>((string)obj);
                string data = null;
                XmlDocument xmlDoc = new XmlDocument();
                // With XmlResolver null, LoadXml does not fetch external DTDs or entities that the
                // payload refers to.
                xmlDoc.XmlResolver = null;
                //Check data format
                try
                {
                    // Format is compared case-insensitively, so "base64" or "Plain" also work. A
                    // null Format throws here and is reported as invalid data like any other parse
                    // error.
                    if (param.Format.ToUpper().Equals("BASE64"))
                    {
                        data = Encoding.UTF8.GetString(Convert.FromBase64String(param.Data));
                    }
                    else if (param.Format.ToUpper().Equals("PLAIN"))
                    {
                        data = param.Data;
                    }
                    else
                    {
                        throw new Exception("Data format is invalid. It must be BASE64 or PLAIN");
                    }
                    // Whitespace is kept so the returned document keeps the payload's text layout
                    // around the signed content.
                    xmlDoc.PreserveWhitespace = true;
                    xmlDoc.LoadXml(data);
                }
                catch(Exception ei)
                {
                    throw new Exception("Data is invalid.", ei);
                }

                //Check certificate
                if(string.IsNullOrEmpty(param.P12) || string.IsNullOrEmpty(param.P12Password))
                {
                    throw new Exception("Certificate is invalid.");
                }
                CryptoConfig cryptoConfig = new CryptoConfig();
                X509Certificate2 cert = new X509Certificate2(param.P12, param.P12Password);
                CertChecker checker = new CertChecker(cert, DateTime.Now,
                    cryptoConfig.AllowedOnlineCheckingCert,
                    cryptoConfig.AllowedOCSPForCheckingSigningCert,
                    cryptoConfig.AdditionalCrls);
                // Proxy settings have to be in place before checker.Check() runs its online
                // checks. With AutoDetectProxy, the system proxy becomes
                // WebRequest.DefaultWebProxy for the whole process, with default network
                // credentials when it has none. Otherwise only this checker gets the configured
                // proxy.
                if (cryptoConfig.UsedProxy)
                {
                    if (cryptoConfig.AutoDetectProxy)
                    {
                        IWebProxy webProxy = WebRequest.GetSystemWebProxy();
                        if (webProxy.Credentials == null)
                            webProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
                        WebRequest.DefaultWebProxy = webProxy;
                    }
                    else
                        checker.Proxy = cryptoConfig.Proxy;
                }
                int result = checker.Check();
                // Each listed code aborts with its own message. Any other value, including 0,
                // falls through and signing goes ahead.
                switch (result)
                {
                    case 8:
                        throw new XadesValidationException("[XAdESBES.Server] Certificate is invalid. There are issues with the online checking CRL service.");
                    case 9:
                        throw new XadesValidationException("[XAdESBES.Server] Certificate is invalid. It does not come from a trusted Certification Service Provider.");
                    case 1:
                        throw new XadesValidationException("[XAdESBES.Server]  Certificate is invalid. It has been revoked or the information about its valid cannot be checked.");
                    case 2:
                        throw new XadesValidationException("[XAdESBES.Server] Certificate is invalid. It has been revoked.");
                    case 3:
                        throw new XadesValidationException("[XAdESBES.Server] Certificate is invalid.");
                    case 6:
                        throw new Exception("Certificate is invalid. Check CRLs failed.");
                    case 10:
                        throw new Exception("Certificate is not valid yet.");
                    case 5:
                        throw new Exception("Certificate is invalid.");
                }
                //Sign data
                try
                {
                    XadES xades = new XadES(xmlDoc, cert);
                    string tsaService = cryptoConfig.UsedTsa ? cryptoConfig.TsaAddress : "";
                    XmlElement xmlSignNode = xades.Sign(tsaService);
                    XmlNamespaceManager ns = new XmlNamespaceManager(xmlDoc.NameTable);
                    ns.AddNamespace("ns", "urn:oasis:names:tc:akn:xmldsig-core:schema:xsd:3.0");
                    ns.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");
                    // Every existing ds:Signature is removed, so the output carries only the
                    // signature made here. ToList takes a snapshot first, so removing nodes does
                    // not disturb the iteration.
                    foreach (XmlNode old in xmlDoc.SelectNodes("//ds:Signature", ns).Cast<XmlNode>().ToList())
                        old.ParentNode.RemoveChild(old);
                    // The absolute path matches only a root element named ns:XmlSignedData, and
                    // the fallback is also the root. Either way, the new signature becomes the
                    // last child of the document element.
                    XmlElement nd = (XmlElement)xmlDoc.DocumentElement.SelectSingleNode("/ns:XmlSignedData", ns);
                    if (nd == null)
                        nd = xmlDoc.DocumentElement;
                    XmlNode n = nd.AppendChild(xmlDoc.ImportNode(xmlSignNode, true));
                    // The full signed document is returned as base64 of its UTF-8 bytes, whether
                    // the input Format was PLAIN or BASE64.
                    string result64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(xmlDoc.OuterXml));
                    CMS_RV rv = new CMS_RV
                    {
                        Signature = result64,
                        Error = "",
                        Status = 0
                    };
                    Send(JsonConvert.SerializeObject(rv));
                }
                catch(Exception ex)
                {
                    throw new Exception("Sign data occure error.", ex);
                }
                
            }
            catch (Exception ex)
            {
                PdfSigning.ServiceHelper.LogException(ex, false);
                // Only the outermost exception's Message is formatted into entry 10101. The caller
                // therefore sees the stage wrapper text, while the inner cause goes only to the
                // log.
                CMS_RV rv = new CMS_RV
                {
                    Signature = "",
                    Error = string.Format(Dictionary.Messages["10101"], ex.Message),
                    Status = 19
                };
                Send(JsonConvert.SerializeObject(rv));
            }
        }
    }
}
