namespace ObsaNor.Crypto
{
    /// <summary>The comment form's caption (the text follows the name).</summary>
    public static class SettingsKey
    {
        public static string FORM_CAPTION = "Ký số ý kiến";
    }
}
