// Stand-in for the iText 7 names that the signing code hands to VGCACrypto.PdfSigner (iText.Signatures,
// iText.Kernel.Colors, iText.IO.Image). A time-stamp server can't be had here, so TSAClientBouncyCastle says that no
// timestamp was given when one is asked for.
using System;
using System.IO;
using System.Security.Cryptography;

namespace iText.Signatures
{
    public static class PdfSigner
    {
        public enum CryptoStandard
        {
            CMS,
            CADES
        }
    }

    public static class PdfSignatureAppearance
    {
        public enum RenderingMode
        {
            DESCRIPTION,
            NAME_AND_DESCRIPTION,
            GRAPHIC_AND_DESCRIPTION,
            GRAPHIC
        }
    }

    public interface IExternalSignature
    {
        byte[] Sign(byte[] message);

        string GetEncryptionAlgorithm();
    }

    /// <summary>Only ever passed as null: no OCSP responder can be had here.</summary>
    public interface IOcspClient
    {
    }

    public interface ITSAClient
    {
        int GetTokenSizeEstimate();

        /// <summary>The digest whose value over the signature is sent as the imprint.</summary>
        HashAlgorithm GetMessageDigest();

        byte[] GetTimeStampToken(byte[] imprint);
    }

    public class TSAClientBouncyCastle : ITSAClient
    {
        public const string DEFAULTHASHALGORITHM = "SHA-256";

        private readonly string url;
        private readonly int tokenSizeEstimate;
        private readonly string digestAlgorithm;

        public TSAClientBouncyCastle(string url) : this(url, null, null, 4096, DEFAULTHASHALGORITHM)
        {
        }

        public TSAClientBouncyCastle(string url, string username, string password, int tokSzEstimate, string digestAlgorithm)
        {
            this.url = url;
            tokenSizeEstimate = tokSzEstimate;
            this.digestAlgorithm = digestAlgorithm;
        }

        public int GetTokenSizeEstimate()
        {
            return tokenSizeEstimate;
        }

        public HashAlgorithm GetMessageDigest()
        {
            return HashAlgorithm.Create(digestAlgorithm.Replace("-", string.Empty).ToUpperInvariant());
        }

        public byte[] GetTimeStampToken(byte[] imprint)
        {
            throw new IOException(string.Format("No timestamp was given: the time-stamp server {0} can't be had here.", url));
        }
    }
}

namespace iText.Kernel.Colors
{
    public class Color
    {
        private readonly float[] colorValue;

        internal Color(params float[] colorValue)
        {
            this.colorValue = colorValue;
        }

        /// <summary>Red, green and blue, each from 0 to 1.</summary>
        public float[] GetColorValue()
        {
            return (float[])colorValue.Clone();
        }
    }

    public static class ColorConstants
    {
        public static readonly Color BLUE = new Color(0, 0, 1);
    }
}

namespace iText.IO.Image
{
    /// <summary>An image file's bytes (PNG, JPEG, ...), read when the stamp is drawn.</summary>
    public class ImageData
    {
        private readonly byte[] data;

        internal ImageData(byte[] data)
        {
            this.data = data;
        }

        public byte[] GetData()
        {
            return data;
        }
    }

    public static class ImageDataFactory
    {
        public static ImageData Create(byte[] bytes)
        {
            return new ImageData(bytes);
        }
    }
}
