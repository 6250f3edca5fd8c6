namespace ObsaNor.Crypto.cert
{
    /// <summary>
    /// Application identities that the forms compare with the service label.
    /// </summary>
    internal static class ConstantsIdentify
    {
        public const string APPID_CCBU = "CCBU";
    }
}
