// Stand-in for VGCACrypto.Authorization, the outside library's own key: it keeps the key it is given.
namespace VGCACrypto
{
    public static class Authorization
    {
        internal static string Key { get; private set; }

        public static void SetKey(string key)
        {
            Key = key;
        }
    }
}
