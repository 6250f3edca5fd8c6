using System;

namespace ObsaNor.Crypto
{
    /// <summary>
    /// What a licence is asked for: who asks, for which machine (ProductID, the machine's fingerprint), with which
    /// product key, and for which period. The licence forms sign its JSON and send it.
    /// </summary>
    public class LicenseTerms
    {
        public string UserName { get; set; }

        public string ProductID { get; set; }

        public string ProductKey { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
