using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;

namespace PdfSigning
{
    internal sealed class RequestSignature<TYeucauid, TSignature>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TYeucauid yeucauidValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly TSignature signatureValue;

        [DebuggerHidden]
        public RequestSignature(TYeucauid yeucauid, TSignature signature)
        {
            yeucauidValue = yeucauid;
            signatureValue = signature;
        }

        public TYeucauid yeucauid => yeucauidValue;

        public TSignature Signature => signatureValue;

        [DebuggerHidden]
        public override bool Equals(object value)
        {
            RequestSignature<TYeucauid, TSignature> other = value as RequestSignature<TYeucauid, TSignature>;
            if ((object)this != (object)other)
            {
                if (other != null)
                {
                    if (EqualityComparer<TYeucauid>.Default.Equals(yeucauidValue, other.yeucauidValue))
                    {
                        return EqualityComparer<TSignature>.Default.Equals(signatureValue, other.signatureValue);
                    }

                    return false;
                }

                return false;
            }

            return true;
        }

        [DebuggerHidden]
        public override int GetHashCode()
        {
            return unchecked((174637855 * -1521134295 + EqualityComparer<TYeucauid>.Default.GetHashCode(yeucauidValue)) * -1521134295 + EqualityComparer<TSignature>.Default.GetHashCode(signatureValue));
        }

        [DebuggerHidden]
        public override string ToString()
        {
            string format = StringLookup.c005715b94efb9e27ad938743e43c26e9(1);
            object[] array = new object[2];
            object obj = yeucauidValue;
            array[0] = ((obj != null) ? obj.ToString() : null);
            TSignature signature = signatureValue;
            array[1] = ((signature != null) ? signature.ToString() : null);
            return string.Format(null, format, array);
        }
    }

    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }

    internal static class CookieParser
    {
        private static Regex attributePattern = new Regex(StringLookup.c005715b94efb9e27ad938743e43c26e9(175));

        private static Regex commaPattern = new Regex(StringLookup.c005715b94efb9e27ad938743e43c26e9(300), RegexOptions.Compiled);

        public static bool TryReadCookies(this NameValueCollection headers, int index, out List<HttpCookie> cookies)
        {
            cookies = new List<HttpCookie>();
            if (headers.AllKeys[index].ToLower() != StringLookup.c005715b94efb9e27ad938743e43c26e9(64))
            {
                return false;
            }

            try
            {
                string text = commaPattern.Replace(headers[index], ReplaceCommas);
                char[] separator = new char[1] { ',' };
                string[] array = text.Split(separator, StringSplitOptions.None);
                for (int i = 0; i < array.Length; i++)
                {
                    string cookieText = array[i];
                    cookies.Add(ToHttpCookie(cookieText));
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool TryParseCookies(this string header, out CookieCollection cookies)
        {
            cookies = new CookieCollection();
            try
            {
                string text = commaPattern.Replace(header, ReplaceCommas);
                string[] array = text.Split(new char[1] { ',' });
                if (array.Length == 0)
                {
                    cookies.Add(ToCookie(text));
                    return true;
                }

                string[] array2 = array;
                foreach (string text2 in array2)
                {
                    cookies.Add(ToCookie(text2));
                }

                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static Cookie ToCookie(this string cookieText)
        {
            if (!cookieText.EndsWith(StringLookup.c005715b94efb9e27ad938743e43c26e9(85)))
            {
                cookieText += StringLookup.c005715b94efb9e27ad938743e43c26e9(85);
            }

            MatchCollection matchCollection = attributePattern.Matches(cookieText);
            Cookie cookie = new Cookie(matchCollection[0].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(88)].Value.Trim(), matchCollection[1].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value.Trim());
            for (int i = 2; i < matchCollection.Count; i++)
            {
                string attribute = matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(88)].Value.ToLower().Trim();
                if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(108))
                {
                    cookie.Domain = matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value;
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(121))
                {
                    if (DateTime.TryParse(matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value, out var result))
                    {
                        cookie.Expires = result;
                    }
                    else
                    {
                        cookie.Expires = DateTime.Now.AddDays(1.0);
                    }
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(136))
                {
                    cookie.Path = matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value;
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(145))
                {
                    cookie.Secure = true;
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(158))
                {
                    cookie.HttpOnly = true;
                }
            }

            return cookie;
        }

        public static HttpCookie ToHttpCookie(this string cookieText)
        {
            MatchCollection matchCollection = attributePattern.Matches(cookieText);
            HttpCookie httpCookie = new HttpCookie(matchCollection[0].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(88)].Value, matchCollection[1].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value);
            for (int i = 2; i < matchCollection.Count; i++)
            {
                string attribute = matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(88)].Value.ToLower().Trim();
                if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(108))
                {
                    httpCookie.Domain = matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value;
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(121))
                {
                    if (DateTime.TryParse(matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value, out var result))
                    {
                        httpCookie.Expires = result;
                    }
                    else
                    {
                        httpCookie.Expires = DateTime.Now.AddDays(1.0);
                    }
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(136))
                {
                    httpCookie.Path = matchCollection[i].Groups[StringLookup.c005715b94efb9e27ad938743e43c26e9(97)].Value;
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(145))
                {
                    httpCookie.Secure = true;
                }
                else if (attribute == StringLookup.c005715b94efb9e27ad938743e43c26e9(158))
                {
                    httpCookie.HttpOnly = true;
                }
            }

            return httpCookie;
        }

        private static string ReplaceCommas(Match match)
        {
            return match.Value.Replace(',', ';');
        }
    }
}
