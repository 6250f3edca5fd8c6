// Stand-in for AppSoftware.LicenceEngine, the product-key check of the licence forms. The licence check stays in force:
// this stand-in refuses every key (no checksum passes and no key byte matches), so no key can be made that passes it.
namespace AppSoftware.LicenceEngine.Common
{
    /// <summary>One of the key bytes a product key carries, with the three numbers it is derived from.</summary>
    public class KeyByteSet
    {
        public KeyByteSet(int keyByteNo, int keyByteA, int keyByteB, int keyByteC)
        {
            KeyByteNo = keyByteNo;
            KeyByteA = keyByteA;
            KeyByteB = keyByteB;
            KeyByteC = keyByteC;
        }

        public int KeyByteNo { get; }

        public int KeyByteA { get; }

        public int KeyByteB { get; }

        public int KeyByteC { get; }
    }

    /// <summary>The result of a key check; okKey is 0 (the callers test the result against 0).</summary>
    public enum KeyStatus
    {
        okKey = 0,
        KeyInvalid = 1
    }
}

namespace AppSoftware.LicenceEngine.KeyVerification
{
    using AppSoftware.LicenceEngine.Common;

    public class PkvKeyCheck
    {
        /// <summary>Refuses every key.</summary>
        public bool CheckKeyChecksum(string key, int totalKeyBytes)
        {
            return false;
        }

        /// <summary>Refuses every key.</summary>
        public KeyStatus CheckKey(string key, KeyByteSet[] keyByteSetsToCheck, int totalKeyBytes, string[] blackListedSeeds)
        {
            return KeyStatus.KeyInvalid;
        }
    }
}
