using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Support;

namespace Support {
    internal class ResourceStrings {
        internal static readonly byte[] stringPool;

        /// <summary>
        /// The pool is loaded once, from a manifest resource whose name is stored in Base64.
        /// </summary>
        static ResourceStrings() {
            if (stringPool == null) {
                string key = "VkdDQVVwZGF0ZXIk";
                byte[] keyBytes = Convert.FromBase64String(key);
                key = Encoding.UTF8.GetString(keyBytes, 0, keyBytes.Length);
                Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(key);
                stringPool = StreamDecoder.c5e0d70e144d79db0c78589c58f4863a4(97L, resStream);
            }


        }

        /// <summary>
        /// Length prefix: a clear top bit gives 1 byte (0–127); bits 10 give 2 bytes; bits 11 give
        /// 4 bytes. The length counts bytes of UTF-16 text, so 0x81 0x04 means 260 bytes, which is
        /// 130 characters starting at index+2.
        /// </summary>
        internal static string DecodeString(int index) {
            int length = 0;
            if (((int) stringPool[index] & 0x80) == 0) {
                length = (int) stringPool[index]; // 0x80 == 128
                ++index;
            } else if (((int) stringPool[index] & 0x40) == 0) {
                length = ((int) stringPool[index] & ~0x80) << 8; // ~128
                length |= (int) stringPool[index + 1];
                index += 2;
            } else {
                length = ((int) stringPool[index] & ~0xC0) << 24; // 0xC0
                length |= (int) stringPool[index + 1] << 16;
                length |= (int) stringPool[index + 2] << 8;
                length |= (int) stringPool[index + 3];
                index += 4;
            }

            if (length < 1)
                return string.Empty;

            string result = Encoding.Unicode.GetString(stringPool, index, length);
            // Interning makes repeated lookups of the same entry share one instance.
            return string.Intern(result);
        }
    }
}
