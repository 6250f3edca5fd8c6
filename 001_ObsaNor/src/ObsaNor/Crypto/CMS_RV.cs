/*
 * Mutable holder pairing a signature string with an error string and an integer status; nothing
 * links or checks the three values against each other.
 */
namespace ObsaNor.Crypto
{
    public class CMS_RV
    {
        public CMS_RV()
        {
        }
        private string signature;
        public string Signature
        {
            get { return signature; }
            set { signature = value; }
        }

        private string error;
        public string Error
        {
            get { return error; }
            set { error = value; }
        }
        /// <summary>
        /// Until assigned, status reads 0 and both strings read null.
        /// </summary>
        private int status;
        public int Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
