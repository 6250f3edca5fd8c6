/*
 * Holds certificate details as plain strings: subject, email, issuer, serial number, validity
 * bounds, base64 data and thumbprint.
 */
namespace ObsaNor.Services
{
    public class JsonCertInfo
    {
        private string subject;
        private string email;
        private string issuer;
        private string serialNumber;
        /// <summary>
        /// The validity bounds are strings rather than DateTime values, so nothing here parses or
        /// compares them and any format passes through unchanged.
        /// </summary>
        private string validFrom;
        private string validTo;
        private string base64Data;
        private string thumbprint;
        public string Subject { get => subject; set => subject = value; }
        public string Email { get => email; set => email = value; }
        public string Issuer { get => issuer; set => issuer = value; }
        public string SerialNumber { get => serialNumber; set => serialNumber = value; }
        public string ValidFrom { get => validFrom; set => validFrom = value; }
        public string ValidTo { get => validTo; set => validTo = value; }
        public string Base64Data { get => base64Data; set => base64Data = value; }
        public string Thumbprint { get => thumbprint; set => thumbprint = value; }
    }
}
