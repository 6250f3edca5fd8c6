namespace ObsaNor.License
{
    /// <summary>
    /// The licence server's answer to a registration: Status 200 with LicenseKey (a VELTARALicense as JSON, in
    /// Base64), or another status with Message.
    /// </summary>
    public class VELTARALicenseResult
    {
        public int Status { get; set; }

        public string LicenseKey { get; set; }

        public string Message { get; set; }
    }
}
