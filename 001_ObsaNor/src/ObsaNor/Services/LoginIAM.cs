/*
 * Handles a login request that arrives as JSON over a WebSocket, and defines the JSON shapes that
 * requests and replies use. LoginIAM starts a single-threaded-apartment thread for each message.
 * That thread deserializes an RSAParameter and checks that its base64 hash has the byte length of
 * the named digest. It then shows FormLoginIAM as a modal dialog and sends back the form's
 * SignResult as JSON. Any failure along the way is logged and answered with an RSAResult that
 * carries a fixed error status. The other classes are plain property or field holders, so
 * Newtonsoft.Json can map them to and from JSON.
 */
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using PdfSigning;
using System;
using System.Collections.Generic;
using System.Threading;
using ObsaNor.Crypto;
using ObsaNor.Crypto.cert;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace ObsaNor.Services
{
    /// <summary>
    /// The reply goes back through the inherited Send on the worker thread, not on the thread that
    /// received the message.
    /// </summary>
    public class LoginIAM : WebSocketBehavior
    {
        /// <summary>
        /// p is the raw message text passed in through Thread.Start. The parse and decode steps
        /// wrap their own failures with a decoded message and keep the cause as the inner
        /// exception. Every failure, wrapped or not, ends in the outer catch, so the client gets a
        /// failure reply instead of silence.
        /// </summary>
        private void HandleLoginRequest(object p)
        {
            try
            {
                // Taken before the dialog is built so the form opens with an owner window.
                ForegroundWindow ow = ForegroundWindow.CurrentWindow;
                RSAParameter input = null;
                try
                {
                    // JSON text "null" yields a null input here without an exception. The null
                    // then fails at input.HashValue below, and that NullReferenceException escapes
                    // the inner catch and reaches the outer one.
                    input = JsonConvert.DeserializeObject<RSAParameter>((string)p);
                }
                catch (Exception ex)
                {
                    throw new Exception(StringResources.DecodeString(8775), ex);
                }

                byte[] outputHash = null;
                try
                {
                    // For SHA-256, the 44 base64 characters of a digest decode to 32 bytes.
                    outputHash = Convert.FromBase64String(input.HashValue);
                }
                catch (Exception ex)
                {
                    throw new Exception(StringResources.DecodeString(8838), ex);
                }

                // BouncyCastle throws for an algorithm name it does not know, and the outer catch
                // then sends the failure reply.
                IDigest digest = DigestUtilities.GetDigest(input.HashAlg);
                // With HashAlg "SHA-256" the expected size is 32, so a 20-byte SHA-1 hash is
                // rejected here before any dialog opens.
                if (outputHash.Length != digest.GetDigestSize())
                {
                    throw new Exception(StringResources.DecodeString(12231));
                }
                FormLoginIAM td = new FormLoginIAM(input);
                // ShowDialog blocks this worker thread until the user closes the form, so the
                // reply below is sent only after that.
                td.ShowDialog(ow);
                td.Dispose();
                Send(JsonConvert.SerializeObject(td.SignResult));

            }
            catch (Exception ex)
            {
                ServiceHelper.LogException(new Exception(StringResources.DecodeString(8913), ex), true);
                // Status 19 is the only code this path sends; it is not the 500 defined in
                // RSAResult.Statuses.
                RSAResult rS = new RSAResult
                {
                    Message = StringResources.DecodeString(8051),
                    Status = 19,
                };
                Send(JsonConvert.SerializeObject(rS));
            }
        }

        /// <summary>
        /// WinForms dialogs need an STA thread. A new thread per message also keeps the socket's
        /// receive path free, so two messages close together can open two dialogs at once.
        /// </summary>
        protected override void OnMessage(MessageEventArgs e)
        {
            Thread t = new Thread(HandleLoginRequest);
            t.SetApartmentState(ApartmentState.STA);
            t.Start(e.Data);
        }

    }

    public class VersionResult
    {
        public int Status;
        public string Message;
        public string Version;
    }

    /// <summary>
    /// Login request as the client sends it. HashValue must be base64 whose decoded length equals
    /// the digest size of HashAlg. The whole object is handed to FormLoginIAM.
    /// </summary>
    public class RSAParameter
    {
        public string Encode { get; set; }
        public string HashValue { get; set; }
        public string HashAlg { get; set; }
        public string SignerInfo { get; set; }
    }


    /// <summary>
    /// Reply shape for a signing or login result. On failure only Status and Message are set, and
    /// the other properties serialize as null.
    /// </summary>
    public class RSAResult
    {
        public enum Statuses
        {
            Exception = 500
        }

        private int status;
        private string message;
        private string hashValue;
        private string signature;
        private string certBase64;

        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public string HashValue
        {
            get
            {
                return hashValue;
            }
            set
            {
                hashValue = value;
            }
        }

        public string Signature
        {
            get
            {
                return signature;
            }
            set
            {
                signature = value;
            }
        }

        public string CertBase64
        {
            get
            {
                return certBase64;
            }
            set
            {
                certBase64 = value;
            }
        }
    }

    public class SignHashResult
    {
        private int status;
        private string message;
        private string hashValue;
        private string signature;
        private string certBase64;

        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public string HashValue
        {
            get
            {
                return hashValue;
            }
            set
            {
                hashValue = value;
            }
        }

        public string Signature
        {
            get
            {
                return signature;
            }
            set
            {
                signature = value;
            }
        }

        public string CertBase64
        {
            get
            {
                return certBase64;
            }
            set
            {
                certBase64 = value;
            }
        }
    }



    /// <summary>
    /// Request or reply for a batch of hashes. The hash algorithm, encoding and certificate are
    /// shared, while each HashValuePrms entry carries its own status and signature.
    /// </summary>
    public class SignHashesPrms
    {
        private int status;
        private string message;
        private string signerInfo;
        private string hashAlg;
        private string encode;
        private string certBase64;
        private List<HashValuePrms> hashValues;

        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public string SignerInfo
        {
            get
            {
                return signerInfo;
            }
            set
            {
                signerInfo = value;
            }
        }

        public string HashAlg
        {
            get
            {
                return hashAlg;
            }
            set
            {
                hashAlg = value;
            }
        }

        public string Encode
        {
            get
            {
                return encode;
            }
            set
            {
                encode = value;
            }
        }

        public string CertBase64
        {
            get
            {
                return certBase64;
            }
            set
            {
                certBase64 = value;
            }
        }

        public List<HashValuePrms> HashValues
        {
            get
            {
                return hashValues;
            }
            set
            {
                hashValues = value;
            }
        }
    }

    /// <summary>
    /// One entry of a batch, so a single hash can report its own status and message apart from the
    /// others.
    /// </summary>
    public class HashValuePrms
    {
        private int status;
        private string message;
        private string hashValue;
        private string signature;

        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        public string HashValue
        {
            get
            {
                return hashValue;
            }
            set
            {
                hashValue = value;
            }
        }

        public string Signature
        {
            get
            {
                return signature;
            }
            set
            {
                signature = value;
            }
        }
    }

    public class UploadResult
    {
        public bool Status;
        public string Message;
        public string FileName;
        public string FileServer;
    }

    public class FileSignParameter
    {
        public string FileUploadHandler { get; set; }
        public string SessionId { get; set; }
        public string JWTToken { get; set; }
        public string FileName { get; set; }
        public List<KeyValue> MetaData { get; set; }
        public string DocNumber { get; set; }
        public string IssuedDate { get; set; }

    }
}
