/*
 * Signs a JSON string as a compact JWS and verifies such a token using the signer certificate
 * carried inside it. Encode reads Certificate and JsonContent, embeds the certificate in an "x5c"
 * header, picks the JWS algorithm from the certificate's key type and stores the token in
 * Signature. Decode reads that header back, rebuilds the certificate, takes its public key and
 * lets Jose.JWT.Decode check the signature. On success, Decode fills JsonContent, Headers and
 * Certificate.
 */
using Jose;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObsaNor.Crypto.json
{
    public class JwtSignature
    {
        #region Properties
        /// <summary>
        /// Supplied through the constructor for signing, or replaced by Decode with the certificate
        /// rebuilt from the token's "x5c" header.
        /// </summary>
        public X509Certificate2 Certificate { get; private set; }

        /// <summary>
        /// Noi dung JSON document/attachment can ky
        /// </summary>
        public string JsonContent { get; set; }

        /// <summary>
        /// Ket qua tra ve dang HEADER.PAYLOAD.SIGNATURE theo chuan JWS RFC 7515 Jose
        /// </summary>
        public string Signature { get; private set; }

        /// <summary>
        /// HEADER: Thong tin Certificate (Base64 Value) va thuat toan sinh chu ky (RS256, PS256, ES256, ES384)
        /// </summary>
        public IDictionary<string, object> Headers { get; private set; }
        #endregion

        #region Contructor

        /// <summary>
        /// Khoi tao - DO nothing
        /// </summary>
        public JwtSignature()
        {
            Certificate = null;
            JsonContent = null;
            Signature = null;
        }

        /// <summary>
        /// Khoi tao gan gia tri dau vao (chung thu so tham gia ky, noi dung JSON content can ky )
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="content"></param>
        public JwtSignature(X509Certificate2 cert, string content)
        {
            Certificate = cert;
            JsonContent = content;
        }
        #endregion



        #region Sign Json
        /// <summary>
        /// Ky noi dung JSON Content
        /// Payload: noi dung JSON Content da duoc Base64-Encoded
        /// </summary>
        /// <param name="detachPayload">True : The noi dung (JSON CONTENT/Attachment) BI TACH khoi chu ky. False: The noi dung cua Payload (JSON Content) JOINED vao chu ky (attached content/inline document).    
        /// </param>
        /// <param name="isPss">true: Sinh chu ky thuat toan RSA/PSS/SHA256</param>
        public void Encode(bool detachPayload = false, bool isPss = false )
        {
            IDictionary<string, object> headers = new Dictionary<string, object>();
            // The whole certificate travels in the header, so Decode needs only the token to find
            // the verifying key. The inserted line breaks are accepted later because
            // Convert.FromBase64String skips whitespace.
            headers.Add("x5c", Convert.ToBase64String(Certificate.RawData, Base64FormattingOptions.InsertLineBreaks));

            AsymmetricAlgorithm key = null;
            // algorithm
            Jose.JwsAlgorithm algorithm = Jose.JwsAlgorithm.ES256;

            // The algorithm follows the public key type. RSA keys give RS256, or PS256 when isPss
            // is true. EC keys give ES256 for 256-bit and ES384 for 384-bit curves. Any other EC
            // size keeps the initial ES256.
            if (Certificate.PublicKey.Oid.Value == "1.2.840.113549.1.1.1"
                || Certificate.PublicKey.Oid.Value == "1.2.840.113549.1.1.7")// certificate used RSA algorithm
            {
                key = Certificate.GetRSAPrivateKey();
                algorithm = Jose.JwsAlgorithm.RS256;

                if (isPss) algorithm = Jose.JwsAlgorithm.PS256;

            } else if (Certificate.PublicKey.Oid.Value ==  "1.2.840.10045.2.1" ) // ec key used ECC algorithm
            {
                key = Certificate.GetECDsaPrivateKey();
                // get key length
                if (Certificate.GetECDsaPublicKey().KeySize == 256)
                {
                    algorithm = Jose.JwsAlgorithm.ES256;
                }
                else if (Certificate.GetECDsaPublicKey().KeySize == 384)
                {
                    algorithm = Jose.JwsAlgorithm.ES384;
                }

            } else
            {
                // Unsupported key types stop here before any signing, so Signature keeps whatever
                // value it had before.
                throw new System.Exception("Certificate Signing is not RSA or ECC algorithm !");
            }

            // With detachPayload true, the payload segment is left empty ("HEADER..SIGNATURE"), so
            // the verifier must supply the same content separately.
            string signedContent = Jose.JWT.Encode(JsonContent, key, algorithm, headers, null, new Jose.JwtOptions { DetachPayload = detachPayload });

            Signature = signedContent;

        }
        #endregion

        #region Verify Json

        /// <summary>
        /// Verify Decode Json Signature + certificate specified in headers of jsonEncoded, and return JsonContent (export to JsonContent property also)
        /// Owner public key: X509 certificate included in headers for VERIFY 
        /// </summary>
        /// <param name="jsonEncoded"></param>
        public void Decode( string jsonEncoded )
        {
            try
            {
                IDictionary<string, object> headers = Jose.JWT.Headers(jsonEncoded );
                // The verifying certificate comes only from the token itself. A token without an
                // "x5c" header fails here, inside the try block.
                X509Certificate2 cert = new X509Certificate2(System.Convert.FromBase64String((string)headers["x5c"]));

                // public key of certificate
                AsymmetricAlgorithm key = null;
                if (cert.PublicKey.Oid.Value == "1.2.840.113549.1.1.1"
                    || cert.PublicKey.Oid.Value == "1.2.840.113549.1.1.7")// certificate used RSA algorithm
                {
                    key = cert.GetRSAPublicKey();
                }
                else if (cert.PublicKey.Oid.Value == "1.2.840.10045.2.1") // ec key
                {
                    key = cert.GetECDsaPublicKey();
                }
                else
                {
                    throw new System.Exception("Certificate Signing is not RSA or ECC algorithm !");
                }

                // decode, performs signature validation
                JsonContent = Jose.JWT.Decode(jsonEncoded, key, null, JsonContent);
                // Headers and Certificate are assigned only after verification succeeds, so a
                // failed Decode leaves them unchanged.
                Headers = headers;
                Certificate = cert;
                
            }
            catch (System.Exception ex)
            {

                // Every failure, whether a malformed token, an unsupported key or a bad signature,
                // surfaces as a plain Exception carrying only the original message.
                throw new System.Exception(ex.Message);
            }

        }


        #endregion
    }
}
