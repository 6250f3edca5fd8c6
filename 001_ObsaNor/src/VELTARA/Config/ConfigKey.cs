/*
 * Enumerates keys that name individual settings, covering proxy, revocation, signing and PDF
 * signature image options.
 */
namespace VELTARA.Config
{
    public enum ConfigKey
    {
        /// <summary>
        /// Members have no explicit values, so each takes its position from zero: UseProxy is 0 and
        /// Force is 26. Inserting or reordering members shifts every later number.
        /// </summary>
        UseProxy,
        AutoDetectProxy,
        UsePxAuth,
        BypassPxForLocal,
        PxAddress,
        PxPort,
        PxUsername,
        PxPassword,
        UseTsa,
        TsaAddress,
        AllowedOnlineCheckingCert,
        AllowedOCSPForCheckingSigningCert,
        RevocationMode,
        AdditionalCrls,
        EndpointAddress,
        CACertInstalled,
        DefaultProfileId,
        SignOptions,
        UseCades,
        IsPSS,
        PdfShowSignatureImage,
        PdfDefaultImagePosition,
        ENABLE_OPTIONS,
        AUTO_SAVE,
        BLACK_LIST,
        ForceImageCert,
        Force
    }
}
