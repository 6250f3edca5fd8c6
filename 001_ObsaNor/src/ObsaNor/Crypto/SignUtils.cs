using System.Security.Cryptography;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// The digest of a message that FormSignMsg puts in its detached CMS (SHA-256, the hash its PdfPKCS7 is made with).
    /// </summary>
    public static class SignUtils
    {
        public static byte[] SignMessage(byte[] message)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return sha256.ComputeHash(message);
            }
        }
    }
}
