namespace ObsaNor.Crypto
{
    /// <summary>
    /// The settings screen's fixed values: the states its controls take, the indexes of its page
    /// choices (first page, all pages, a given page) and the profile modes as SaveProfile stores
    /// them (0 text, 1 image and text, 2 image only).
    /// </summary>
    public static class ConfigMapping
    {
        public static bool btnSaveProfileCheckDefault = true;
        public static bool btnDelProfileCheckDefault = true;
        public static bool btnDelProfileCheckDisable = false;
        public static bool txtCustomPageEnable = true;
        public static bool txtCustomPageDefault = false;
        public static bool entryNotNumber = true;
        public static bool modeSigCodeCheckDefault = true;
        public static bool modeSigCertCheckDefault = true;
        public static bool modeSigDocCheckDefault = true;

        /// <summary>The profile list's index when nothing is chosen.</summary>
        public static int signatureProfileAdd = -1;
        public static int modeSigCert = 2;
        public static int modeSigDoc = 1;
        public static int signaturePageFirstValue = 0;
        public static int signaturePageAllPageKey = -1;
        public static int signaturePageAllPageValue = 1;
        public static int signaturePageSpecific = 2;

        public static string validValue = "1";
        public static string regexCheckEmail = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
    }
}
