/*
 * Signs a JSON string as a compact JWS with a certificate's private key, and checks such tokens
 * with the certificate carried inside them. Encode puts the whole certificate in a header, picks
 * the algorithm from the certificate's key type and stores the token in Signature. Decode reads
 * that header back, rebuilds the certificate, verifies the token with its public key, and then
 * replaces JsonContent, Headers and Certificate.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using Jose;

namespace ObsaNor.Crypto.json
{
    public class JwtSignature
    {
        private X509Certificate2 certificate;
        private string jsonContent;
        private String _signature;
        private IDictionary<String, Object> headers;

        /// <summary>
        /// Certificate has a private setter, so an instance made here can only use Decode, which is
        /// what sets a certificate.
        /// </summary>
        public JwtSignature()
        {
            this.Certificate = null;
            this.JsonContent = null;
            this.Signature = null;
        }

        /// <summary>
        /// Signature stays null until Encode runs.
        /// </summary>
        public JwtSignature(X509Certificate2 cert, string content)
        {
            this.Certificate = cert;
            this.JsonContent = content;
        }

        public X509Certificate2 Certificate
        {
            get
            {
                return certificate;
            }
            private set
            {
                certificate = value;
            }
        }

        public string JsonContent
        {
            get
            {
                return jsonContent;
            }
            set
            {
                this.jsonContent = value;
            }
        }

        public string Signature
        {
            get
            {
                return this._signature;
            }
            private set
            {
                this._signature = value;
            }
        }

        /// <summary>
        /// Only Decode fills this; Encode leaves it untouched.
        /// </summary>
        public IDictionary<String, Object> Headers
        {
            get
            {
                return headers;
            }
            private set
            {
                headers = value;
            }
        }

        public void Encode(bool detachPayload = false, bool isPss = false)
        {
            IDictionary<string, object> extraHeaders = new Dictionary<string, Object>();
            // The certificate's raw DER bytes go in as one unbroken Base64 string, which is the
            // form Decode turns back into a certificate. A null Certificate fails here.
            extraHeaders.Add(CommonKeyHeader.X509Certificate, Convert.ToBase64String(Certificate.RawData, Base64FormattingOptions.None));

            AsymmetricAlgorithm privatekey = null;
            JwsAlgorithm algorithm = JwsAlgorithm.HS256;
            // Both of these key identifiers lead to the RSA branch; any other identifier except
            // the EC one throws.
            if (Certificate.PublicKey.Oid.Value == "1.2.840.113549.1.1.1"
                || Certificate.PublicKey.Oid.Value == "1.2.840.113549.1.1.11")
            {
                privatekey = Certificate.GetRSAPrivateKey();

                algorithm = JwsAlgorithm.RS256;
                // isPss only changes the RSA algorithm; EC certificates ignore it.
                if (isPss)
                {
                    algorithm = JwsAlgorithm.PS256;
                }
            }
            else if (Certificate.PublicKey.Oid.Value == "1.2.840.10045.2.1")
            {
                privatekey = Certificate.GetECDsaPrivateKey();
                // The EC key size chooses the algorithm: a 256-bit key gives ES256 and a 384-bit
                // key gives ES384.
                if (Certificate.GetECDsaPublicKey().KeySize == 256)
                {
                    algorithm = JwsAlgorithm.ES256;
                }
                else if (Certificate.GetECDsaPublicKey().KeySize == 384)
                {
                    algorithm = JwsAlgorithm.ES384;
                }
            }
            else
            {
                throw new Exception("Invalid certificate object identity");
            }

            // With detachPayload set, the token's payload part is left empty and the JSON must
            // travel separately.
            string signature = JWT.Encode(JsonContent, privatekey, algorithm, extraHeaders, null, new JwtOptions()
            {
                DetachPayload = detachPayload
            });
            this.Signature = signature;
        }

        public void Decode(string jsonEncoded)
        {
            try
            {
                IDictionary<String, Object> headers = JWT.Headers(jsonEncoded);
                // The certificate comes from the token itself, so a token without this header
                // fails the lookup.
                X509Certificate2 cert = new X509Certificate2(Convert.FromBase64String((String)headers[CommonKeyHeader.X509Certificate]));
                AsymmetricAlgorithm publicKey = null;
                if (cert.PublicKey.Oid.Value == "1.2.840.113549.1.1.1"
                  || cert.PublicKey.Oid.Value == "1.2.840.113549.1.1.11")
                {
                    publicKey = cert.GetRSAPublicKey();
                }
                else if (cert.PublicKey.Oid.Value == "1.2.840.10045.2.1")
                {
                    publicKey = cert.GetECDsaPublicKey();
                }
                else
                {
                    throw new Exception("Invalid certificate object identity");
                }

                // The current JsonContent is passed into the decode call, then overwritten with
                // its result.
                this.JsonContent = JWT.Decode(jsonEncoded, publicKey, null, this.JsonContent);
                // Headers and Certificate are assigned only after decoding succeeds, so a failed
                // Decode leaves them as they were.
                this.Headers = headers;
                this.Certificate = cert;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
