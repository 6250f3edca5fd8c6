// Stand-in for IM.Xades' result types: the form of a signature, what its verification found, and the errors it throws.
using System;
using System.Security.Cryptography.X509Certificates;

namespace IM.Xades
{
    public enum XadesForm
    {
        XADES_BES,
        XADES_T,
        XadesA,
        CAdES,
        ENVELOPED
    }

    public class SignatureInfo
    {
        public XadesForm Form { get; set; }

        public X509Certificate2 Certificate { get; set; }

        public X509Certificate2 TSACertificate { get; set; }

        /// <summary>The SigningTime the signer put in the SignedProperties.</summary>
        public DateTimeOffset? Time { get; set; }

        /// <summary>The time in the signature's timestamp token.</summary>
        public DateTime? TspValue { get; set; }

        /// <summary>True when every Manifest reference matched its digest; null when none was checked.</summary>
        public bool? ManifestResult { get; set; }

        public string SignatureMethod { get; set; }
    }

    public class XadesValidationException : Exception
    {
        public XadesValidationException(string message) : base(message)
        {
        }
    }

    public class InvalidXadesException : Exception
    {
        public InvalidXadesException(string message) : base(message)
        {
        }
    }
}
