// Stand-in for the reader of the hidden string pool. The pool's resource is not in the tree, so nothing
// is decoded: the pool comes out zero-filled, and every ResourceStrings.DecodeString(index) gives "".
using System.IO;

namespace Support
{
    internal static class StreamDecoder
    {
        /// <summary>A zero-filled pool, long enough for every index the program reads.</summary>
        internal static byte[] c5e0d70e144d79db0c78589c58f4863a4(long key, Stream resource)
        {
            return new byte[ushort.MaxValue + 1];
        }
    }
}
