/*
 * A mutable string pair that fills the metadata lists of the signing parameters.
 */
namespace ObsaNor.Services
{
    public class KeyValue
    {
        public string Key;
        public string Value;
    }
}
