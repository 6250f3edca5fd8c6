// Stand-in for IM.Xades.TSA.Rfc3161TimestampProvider, the RFC 3161 timestamp client. A TSA is a server that can't be
// had here, so it gives no timestamp: GetTimestamp answers null whatever the address.
using System;

namespace IM.Xades.TSA
{
    public class Rfc3161TimestampProvider
    {
        public Rfc3161TimestampProvider(Uri tsaUrl)
        {
            TsaUrl = tsaUrl;
        }

        public Uri TsaUrl { get; }

        /// <summary>The DER timestamp token over the hash, or null when the TSA gave none.</summary>
        public byte[] GetTimestamp(byte[] hash, string hashAlg)
        {
            return null;
        }
    }
}
