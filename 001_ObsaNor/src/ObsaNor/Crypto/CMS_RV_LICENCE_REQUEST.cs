/*
 * Mutable holder pairing a licence request string with an error string and an integer status; the
 * public name LicenseRequest is spelled differently from its field licenceRequest.
 */
namespace ObsaNor.Crypto
{
    public class CMS_RV_LICENCE_REQUEST
    {
        public CMS_RV_LICENCE_REQUEST()
        {
        }
        private string licenceRequest;
        public string LicenseRequest
        {
            get { return licenceRequest; }
            set { licenceRequest = value; }
        }

        private string error;
        public string Error
        {
            get { return error; }
            set { error = value; }
        }
        /// <summary>
        /// Until assigned, Status reads 0.
        /// </summary>
        private int status;
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
