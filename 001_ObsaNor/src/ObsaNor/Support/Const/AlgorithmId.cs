using System.Security.Cryptography;

namespace ObsaNor.Support.Const
{
    /// <summary>The hash algorithms the ND63 form names, as OIDs.</summary>
    public static class AlgorithmId
    {
        public static readonly Oid SHA1 = new Oid("1.3.14.3.2.26", "SHA1");
    }
}
