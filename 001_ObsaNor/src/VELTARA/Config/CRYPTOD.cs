namespace VELTARA.Config
{
    /// <summary>
    /// Defaults handed to the CMS verifier.
    /// </summary>
    public static class CRYPTOD
    {
        /// <summary>The digest that a bare (non-CMS) signature is checked with.</summary>
        public static readonly string Database = "SHA256";
    }
}
