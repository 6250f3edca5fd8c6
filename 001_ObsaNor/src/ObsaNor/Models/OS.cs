namespace ObsaNor.Models
{
    /// <summary>
    /// Status codes of the encryption handlers (0 is success).
    /// </summary>
    public enum OS
    {
        error_unknown = 1,
        error_invalid_recipient = 2,
        error_cancel = 3
    }
}
