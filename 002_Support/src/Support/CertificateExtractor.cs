using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using Support;

namespace Support {
    /// <summary>
    /// Holds the embedded root and subordinate CA certificates as single-line PEM text and turns
    /// PEM into DER bytes.
    /// </summary>
    internal class CertificateExtractor {
        /// <summary>
        /// Keep each PEM on one line, with the body directly after the begin marker;
        /// ExtractCertificate cuts at a fixed offset and relies on this layout.
        /// </summary>
        public const string RootCaPem = "-----BEGIN CERTIFICATE-----MIID+DCCAuCgAwIBAgIJAP8wOuTpCsHtMA0GCSqGSIb3DQEBBQUAMGsxCzAJBgNVBAYTAlZOMR0wGwYDVQQKDBRCYW4gQ28geWV1IENoaW5oIHBodTE9MDsGA1UEAww0Q28gcXVhbiBjaHVuZyB0aHVjIHNvIGNodXllbiBkdW5nIENoaW5oIHBodSAoUm9vdENBKTAeFw0xMDAzMTAwNTQ1NTdaFw0zMDAzMDUwNTQ1NTdaMGsxCzAJBgNVBAYTAlZOMR0wGwYDVQQKDBRCYW4gQ28geWV1IENoaW5oIHBodTE9MDsGA1UEAww0Q28gcXVhbiBjaHVuZyB0aHVjIHNvIGNodXllbiBkdW5nIENoaW5oIHBodSAoUm9vdENBKTCCASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBANrzvexkvgul4dRUnV6GMcvLdenKrrzYnVpzIp78ijBMqWcG+cu+AJS2GbqYdbsO6JnaNLSxuxpM7Uejiwi2QBTe2NXIy4TtkadbIjPlQHUIetTYeLTESUw0vOEuwtAM2PVmoSpdEPFw4o06E3/MCtiM0fSRuyyXM8uu0EyYqUowFJbEDERqqlPeU0okutsgzUFtZkG/TM6WE97FMbA4KC5stxG8SHCe4YFNrQIaM8Ozemd11MIJaSHSvrv+EWR1TDeg02U18qB3aiaamSX2M7B3JMKedOoBo1UQkLc/ePqG2kKHVbc2p1mePX5n1etCpM6+RUjpzvdkcihxxAUjJAcCAwEAAaOBnjCBmzAPBgNVHRMBAf8EBTADAQH/MB0GA1UdDgQWBBTZFxtRoxe3nvwt22H6eQD/WHSdXDAfBgNVHSMEGDAWgBTZFxtRoxe3nvwt22H6eQD/WHSdXDAOBgNVHQ8BAf8EBAMCAQYwOAYDVR0fBDEwLzAtoCugKYYnaHR0cDovL2NhLmdvdi52bi9wa2kvcHViL2NybC9yb290Y2EuY3JsMA0GCSqGSIb3DQEBBQUAA4IBAQAbivpvhtC3w/9gWAh34UovGuSUwFDQOcmUTExhhJiADI18E49WBTeN1iC7oZhb1aFRQzW9e6NNgkSrCy5pik1gkdOtgB+qx2b3s9CCj8VNywlADH9ziMmXPgyJLv0n9TqBj7yTWT85Yc49er0nsDdvxSBqlJiiu/SGD6ZMda/mztJnkrteTAka2zw2i46rcwTSURjyYEJfpj/joxEcCqAubXwIdteNWjMhz07MrPXDa7OGdn7ppLpZEIHmSCZR+ULILtrd3cTDAzRlIP9bNzg1wc0bf4IY9ErVFZAPlnx6wxxIIOWp+JBRpf1TiKu73Q990Pmcpk92bAk68y20xRIl-----END CERTIFICATE-----";

        public const string SubCaPem = "-----BEGIN CERTIFICATE-----MIIFLTCCBBWgAwIBAgIBBDANBgkqhkiG9w0BAQUFADBrMQswCQYDVQQGEwJWTjEdMBsGA1UECgwUQmFuIENvIHlldSBDaGluaCBwaHUxPTA7BgNVBAMMNENvIHF1YW4gY2h1bmcgdGh1YyBzbyBjaHV5ZW4gZHVuZyBDaGluaCBwaHUgKFJvb3RDQSkwHhcNMTAwMzI1MDYzMzMyWhcNMzAwMzA0MDYzMzMyWjBWMQswCQYDVQQGEwJWTjEdMBsGA1UECgwUQmFuIENvIHlldSBDaGluaCBwaHUxKDAmBgNVBAMMH0NvIHF1YW4gY2h1bmcgdGh1YyBzbyBDaGluaCBwaHUwggEiMA0GCSqGSIb3DQEBAQUAA4IBDwAwggEKAoIBAQCb1ZhIdeCtuCr/bmPzxv7y9DSnX7V8yhY8sSJPKHnnbrBMn6WUBVnESGZpqZP4AX05HqwUi07sSjjN30ehjzKBK56QIYjTsJF33RvMRAwG1C+nwLlRVki/KXC7RJSLwq7C6LUxvpgoIR3UgDLycW0haoroSNPL2apLrkQ1r2I54wOrwUzTRboclXMrWu/1QsdCMnWMn0zZ9hoWQyhMGzuiUfByBl8tk/j8esazpQOondLoSb7ISF5bIj0Utk7r2yMPjCf9nmVvUGZf8b9JymPuFi3bzQIcQunVTKfVAwyhfL2+OdOKGsPRt3SJTXEKsQ/7/IZFhZoPH+A4dnb4YH+bAgMBAAGjggHvMIIB6zAPBgNVHRMBAf8EBTADAQH/MAsGA1UdDwQEAwIBBjAjBglghkgBhvhCAQ0EFhYUU3ViIENBIGlzc3VlZCBieSBHQ0EwHQYDVR0OBBYEFAUxQN40vrOPwNtuxUMOPhL3Y8YcMIGdBgNVHSMEgZUwgZKAFNkXG1GjF7ee/C3bYfp5AP9YdJ1coW+kbTBrMQswCQYDVQQGEwJWTjEdMBsGA1UECgwUQmFuIENvIHlldSBDaGluaCBwaHUxPTA7BgNVBAMMNENvIHF1YW4gY2h1bmcgdGh1YyBzbyBjaHV5ZW4gZHVuZyBDaGluaCBwaHUgKFJvb3RDQSmCCQD/MDrk6QrB7TAJBgNVHRIEAjAAMDYGCWCGSAGG+EIBBAQpFidodHRwOi8vY2EuZ292LnZuL3BraS9wdWIvY3JsL3Jvb3RjYS5jcmwwNgYJYIZIAYb4QgEDBCkWJ2h0dHA6Ly9jYS5nb3Yudm4vcGtpL3B1Yi9jcmwvcm9vdGNhLmNybDAyBggrBgEFBQcBAQQmMCQwIgYIKwYBBQUHMAGGFmh0dHA6Ly9vY3NwLmNhLmdvdi52bi8wOAYDVR0fBDEwLzAtoCugKYYnaHR0cDovL2NhLmdvdi52bi9wa2kvcHViL2NybC9yb290Y2EuY3JsMA0GCSqGSIb3DQEBBQUAA4IBAQDCWUg7edxf4O0Grzj+UI9+o5NXVPkjlk/5+nCOWD94LFTqK3FbGUR+MrJNrV6OGgs9eik4CZhTCkOvHQ7SMbl6MkELW18caXyFuztX+F73kciQZaZFld9XVus1BIXt3nu/EF1FMorw4qNRoDqUc0Wnc7/D/cEth2yhOAWOAhzlVfhASXmqDL5abtDWE5JU5QLRqamls/P0pmQ27eN8WTGIO+HbWN3fFZRO2iYD2qHnjuqERA7UfteqloAMJr/oa+DTeaULZGANXvPIkd22R1JU9aDgARCmVRv9vvJ4uMTctgnJVRJEDzVu+L/HUDVly78LBQpLfQ7l+SHK1Xsr/rbI-----END CERTIFICATE-----";

        public CertificateExtractor() { }

        public static byte[] ExtractCertificate(string pem) {
            try {
                string beginMarker = ResourceStrings.DecodeString(1163), endMarker = ResourceStrings.DecodeString(1218);
                int beginIndex = pem.IndexOf(beginMarker), endIndex = pem.IndexOf(endMarker);
                // 27 is the length of the leading "-----BEGIN CERTIFICATE-----" text in the
                // constants. For RootCaPem, beginIndex is 0, so the body runs from 27 up to the
                // end marker. Line breaks and the other removed characters are stripped before
                // Base64 decoding.
                return Convert.FromBase64String(pem.Substring(beginIndex + 27, endIndex - beginIndex - 27).Replace(ResourceStrings.DecodeString(1269), "").Replace(ResourceStrings.DecodeString(1272), "").Replace(Environment.NewLine, ""));
            } catch {
                return null;
            }
        }
    }
}
