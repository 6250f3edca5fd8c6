namespace ObsaNor
{
    /// <summary>
    /// Status codes the handlers answer with, as the forms number them (501 signing failed, 503 cancelled).
    /// </summary>
    public enum EnumStatus
    {
        ErrorSign = 501,
        CancelSelectFiles = 503
    }

    /// <summary>
    /// Status of a verified signature or certificate.
    /// </summary>
    public enum SignatureValidity
    {
        VALID = 0
    }
}
