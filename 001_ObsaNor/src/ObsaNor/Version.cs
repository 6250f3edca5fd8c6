namespace ObsaNor
{
    /// <summary>
    /// The program's version, as the encryption handlers write it into the log. Declared in ObsaNor so that it, not
    /// System.Version, is the Version those handlers see.
    /// </summary>
    public static class Version
    {
        public static readonly string version = typeof(Version).Assembly.GetName().Version.ToString();
    }
}
