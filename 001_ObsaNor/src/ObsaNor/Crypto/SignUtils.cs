using System.Security.Cryptography;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// The digest of a message that FormSignMsg puts in its detached CMS (SHA-1, the hash its PdfPKCS7 is made with).
    /// </summary>
    public static class SignUtils
    {
        public static byte[] SignMessage(byte[] message)
        {
            using (SHA1 sha1 = SHA1.Create())
            {
                return sha1.ComputeHash(message);
            }
        }
    }
}
