namespace ObsaNor.Crypto
{
    /// <summary>
    /// The saved profiles the issued-document form reads, by SignatureProfile.ProfileType: the signature image the viewer
    /// places, the PDF signing profile and the verifying stamp profile (the types SigningForm4 reads as 1 and 2).
    /// </summary>
    public static class ProfileType
    {
        public const int ProfileType_Image_Signature = SignatureProfile.PROFILE_TYPE_SO_CV_DEN;
        public const int ProfileType_PDF_Signing = SignatureProfile.PROFILE_TYPE_SO_CV_DI;
        public const int ProfileType_PDF_Veryfing = SignatureProfile.PROFILE_TYPE_NGAY_CV_DI;
    }

    /// <summary>The plug-in's name, the form field the issued-document form uploads the signed file under.</summary>
    public static class Localization
    {
        public const string PlugInName = "ObsaNor";
    }
}
