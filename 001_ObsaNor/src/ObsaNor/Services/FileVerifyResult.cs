/*
 * Holds a verify call's status code, message and file name as public fields.
 */
namespace ObsaNor.Services
{
    public class FileVerifyResult
    {
        public int Status;
        public string Message;
        public string FileName;
    }
}
