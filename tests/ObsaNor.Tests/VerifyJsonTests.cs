using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using ObsaNor.Crypto.json;
using ObsaNor.Licensing;
using Xunit;

namespace ObsaNor.Tests
{
    [Collection("service")]
    public class VerifyJsonTests
    {
        private readonly Service service;

        public VerifyJsonTests(Service service)
        {
            this.service = service;
        }

        private static string SignedJws(string content, X509Certificate2 signer = null)
        {
            var jws = new JwtSignature(signer ?? Service.Signer(), content);
            jws.Encode();
            return jws.Signature;
        }

        [Fact]
        public void AJwsFromTheTokenVerifiesWithItsPayloadAndSigner()
        {
            JObject reply = JObject.Parse(service.Send("/VerifyJson", SignedJws("{\"hello\":\"world\"}")));

            Assert.Equal(0, (int)reply["Status"]);
            Assert.Equal("{\"hello\":\"world\"}", (string)reply["JsonContent"]);
            Assert.Contains("CN=ObsaNor Test Signer", (string)reply["SigningCertInfo"]["Subject"]);
            Assert.Equal("ObsaNor Test CA", (string)reply["SigningCertInfo"]["Issuer"]);
            Assert.Contains("RS256", (string)reply["Headers"]);
        }

        [Fact]
        public void AChangedPayloadOrNoMessageAnswersUnauthorized()
        {
            string[] parts = SignedJws("{\"amount\":1}").Split('.');
            parts[1] = Jose.Base64Url.Encode(System.Text.Encoding.UTF8.GetBytes("{\"amount\":9}"));

            JObject changed = JObject.Parse(service.Send("/VerifyJson", string.Join(".", parts)));
            JObject empty = JObject.Parse(service.Send("/VerifyJson", ""));

            Assert.Equal(401, (int)changed["Status"]);
            Assert.Equal(JTokenType.Null, changed["SigningCertInfo"].Type);
            Assert.Equal(401, (int)empty["Status"]);
            Assert.Equal(string.Format(Resources.error_message_standard, Resources.error_file_not_exsits), (string)empty["Message"]);
        }

        [Fact]
        public void AJwsFromACertificateNoStoreTrustsAnswersUnauthorized()
        {
            JObject reply = JObject.Parse(service.Send("/VerifyJson", SignedJws("{\"hello\":\"world\"}", Service.Untrusted())));

            Assert.Equal(401, (int)reply["Status"]);
            Assert.Equal(JTokenType.Null, reply["SigningCertInfo"].Type);
        }
    }
}
