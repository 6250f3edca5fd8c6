namespace ObsaNor.Crypto.json
{
    /// <summary>
    /// JWS header names that JwtSignature writes and reads.
    /// </summary>
    public static class CommonKeyHeader
    {
        /// <summary>The signer's certificate, DER in base64.</summary>
        public const string X509Certificate = "x5c";
    }
}
