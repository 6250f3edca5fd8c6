using System.Runtime.CompilerServices;

namespace TeldaTia {
    /// <summary>
    /// Plain holder; UpdateUrls is null until set and keeps the list reference it is given.
    /// </summary>
    public class ClientInfo {
        private string version;

        private System.Collections.Generic.List<string> updateUrls;

        public string Version {
            get { return version; }
            set { version = value; }
        }

        public System.Collections.Generic.List<string> UpdateUrls {
            get { return updateUrls; }
            set { updateUrls = value; }
        }
    }
}
