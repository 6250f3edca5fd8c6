using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace ObsaNor.Tests
{
    /// <summary>The PDFs the tests give the jobs, and the check of what the jobs made of them.</summary>
    internal static class Pdf
    {
        /// <summary>The caller's file server (stubs/upload-server) on a free loopback port, keeping its files in the folder.</summary>
        public static UploadServer.Program Server(string folder)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new UploadServer.Program(port, folder);
        }

        /// <summary>A one-page A4 PDF with the lines in Helvetica.</summary>
        public static string Make(string path, params string[] lines)
        {
            string content = "BT /F1 12 Tf 72 760 Td 16 TL " + string.Join(" ", lines.Select(l => "(" + l + ") '")) + " ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 5 0 R >> >> /Contents 4 0 R >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(path, pdf.ToString(), Encoding.ASCII);
            return path;
        }

        /// <summary>
        /// The PDF's last signature covers the whole file (its byte range runs from the start to the end but for the
        /// signature itself) and verifies as a detached CMS made with the token's certificate.
        /// </summary>
        public static void AssertSignedByToken(string path)
        {
            byte[] pdf = File.ReadAllBytes(path);
            string text = Encoding.GetEncoding(28591).GetString(pdf);
            Match range = Regex.Matches(text, @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]").Cast<Match>().LastOrDefault();
            Assert.True(range != null, "no signature in " + path);
            int[] r = Enumerable.Range(1, 4).Select(i => int.Parse(range.Groups[i].Value)).ToArray();
            Assert.Equal(0, r[0]);
            Assert.Equal(pdf.Length, r[2] + r[3]);
            string hex = text.Substring(r[1], r[2] - r[1]).Trim('<', '>');
            byte[] signature = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
            int lengthBytes = signature[1] & 0x7f;
            signature = signature.Take(2 + lengthBytes + signature.Skip(2).Take(lengthBytes).Aggregate(0, (n, b) => n * 256 + b)).ToArray();
            var cms = new SignedCms(new ContentInfo(pdf.Take(r[1]).Concat(pdf.Skip(r[2]).Take(r[3])).ToArray()), true);
            cms.Decode(signature);
            cms.CheckSignature(true);
            Assert.Equal(Service.Signer().Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
        }
    }
}
