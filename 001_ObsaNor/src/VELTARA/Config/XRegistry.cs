using System;
using Microsoft.Win32;

namespace VELTARA.Config
{
    /// <summary>
    /// One registry subkey (under HKEY_CURRENT_USER unless another base key is given), read and
    /// written by value name.
    /// </summary>
    public class XRegistry : IDisposable
    {
        private readonly RegistryKey key;

        public XRegistry(string subKeyPath) : this(Registry.CurrentUser, subKeyPath)
        {
        }

        public XRegistry(RegistryKey baseKey, string subKeyPath)
        {
            key = baseKey.CreateSubKey(subKeyPath);
        }

        public object Read(string name)
        {
            return key.GetValue(name);
        }

        public bool Write(string name, object value)
        {
            key.SetValue(name, value);
            return true;
        }

        public void Dispose()
        {
            key.Dispose();
        }
    }
}
