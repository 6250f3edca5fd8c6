using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using ObsaNor.Crypto;

namespace ObsaNor.Models
{
    /// <summary>
    /// Encrypts text for the recipients' certificates, and decrypts it with a certificate of the user's, as CMS
    /// enveloped data in base64. The methods answer 0 on success, else an OS code with ErrorMessage.
    /// </summary>
    public class CryptoService
    {
        private readonly string recipients;

        public CryptoService(string inputData)
        {
            InputData = inputData;
        }

        /// <param name="recipients">The recipients' certificates (DER in base64), separated by ';'.</param>
        public CryptoService(string inputData, string recipients) : this(inputData)
        {
            this.recipients = recipients;
        }

        /// <summary>The text to encrypt, or the enveloped data to decrypt; after DecryptData, the text it held.</summary>
        public string InputData { get; private set; }

        /// <summary>The enveloped data EncryptData made (base64).</summary>
        public string Result { get; private set; }

        public string ErrorMessage { get; private set; }

        public int EncryptData()
        {
            CmsRecipientCollection recipientCollection = new CmsRecipientCollection();
            foreach (string recipient in (recipients ?? "").Split(';'))
            {
                try
                {
                    recipientCollection.Add(new CmsRecipient(new X509Certificate2(Convert.FromBase64String(recipient.Trim()))));
                }
                catch (Exception ex) when (ex is FormatException || ex is CryptographicException)
                {
                    ErrorMessage = "Người nhận không phải là chứng thư số hợp lệ: " + recipient;
                    return (int)OS.error_invalid_recipient;
                }
            }
            EnvelopedCms cms = new EnvelopedCms(new ContentInfo(Encoding.UTF8.GetBytes(InputData)));
            cms.Encrypt(recipientCollection);
            Result = Convert.ToBase64String(cms.Encode());
            return 0;
        }

        /// <summary>Lets the user pick one of their certificates and decrypts InputData with its key into InputData.</summary>
        public int DecryptData(ForegroundWindow owner)
        {
            EnvelopedCms cms = new EnvelopedCms();
            cms.Decode(Convert.FromBase64String(InputData));
            X509Certificate2 certificate;
            using (FormSelectCertificate form = new FormSelectCertificate())
            {
                if (form.ShowDialog(owner) != DialogResult.OK || form.Certificate == null)
                {
                    ErrorMessage = "Người dùng đã hủy chọn chứng thư số";
                    return (int)OS.error_cancel;
                }
                certificate = form.Certificate;
            }
            cms.Decrypt(new X509Certificate2Collection(certificate));
            InputData = Encoding.UTF8.GetString(cms.ContentInfo.Content);
            return 0;
        }
    }
}
