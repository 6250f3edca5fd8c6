/*
 * Bundles a Format string, the Data to process, a P12 value and its P12Password. All four are
 * unchecked strings, and the class has no other logic.
 */
namespace ObsaNor.Services
{
    public class XmlSignVerifyParameter
    {
        private string format;
        private string data;
        private string p12;
        private string p12Password;

        public string Format { get => format; set => format = value; }
        public string Data { get => data; set => data = value; }
        public string P12 { get => p12; set => p12 = value; }
        public string P12Password { get => p12Password; set => p12Password = value; }
    }
}
