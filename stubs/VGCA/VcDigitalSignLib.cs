// Stand-in for the VGCA signing library's configuration store (VcDigitalSignLib.Config): it holds the values set on it
// in this process; none is set here, so a read gives "".
using System.Collections.Generic;

namespace VGCA
{
    public enum Param
    {
        PdfDefaultImagePosition
    }
}

namespace VcDigitalSignLib
{
    public static class Config
    {
        private static readonly ConfigStore Store = new ConfigStore();

        public static ConfigStore Instance()
        {
            return Store;
        }
    }

    public class ConfigStore
    {
        private readonly Dictionary<VGCA.Param, string> values = new Dictionary<VGCA.Param, string>();

        public string Config(VGCA.Param param)
        {
            string value;
            return values.TryGetValue(param, out value) ? value : string.Empty;
        }
    }
}
