/*
 * Holds the outcome of a file signing call as public mutable fields. CustomSignatureText starts
 * null unless it is assigned.
 */
namespace ObsaNor.Services
{
    public partial class FileSignResult
    {
        public int Status;
        public string Message;
        public string FileName;
        public string FileServer;
        public string DocumentNumber;
        public string DocumentDate;
        public int Stamped;
        public string CustomSignatureText = null;
    }
}
