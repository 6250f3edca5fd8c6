using System.IO;
using Newtonsoft.Json;
using ObsaNor.Crypto;

namespace ObsaNor.License
{
    /// <summary>
    /// A licence the licence server grants: the terms it was granted for. Kept as JSON in the licence file.
    /// </summary>
    public class VELTARALicense : LicenseTerms
    {
        public void Save(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(this));
        }
    }
}
