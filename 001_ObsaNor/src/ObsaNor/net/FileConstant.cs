namespace ObsaNor.net
{
    /// <summary>
    /// The header FileHttpClient names the client with on the records server (as the other copy of FileHttpClient sends it).
    /// </summary>
    public static class FileConstant
    {
        public static string WEBAPIOPERATOR = "User-Agent";
        public static string CLIENTAPIOPERATOR = "VGCA PDF Document Signer V2";
    }
}
