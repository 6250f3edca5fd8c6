using System;
using System.Text.RegularExpressions;
using System.Net;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;


namespace PdfSigning
{
    static class CookieParser
    {
        static Regex AttributeRegex = new Regex(StringResources.DecodeString(175), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        static Regex CommaFixRegex = new Regex(StringResources.DecodeString(300), RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.Compiled);

        public static bool TryGetCookies(this NameValueCollection headers, int index, out List<HttpCookie> cookies)
        {
            cookies = new List<HttpCookie>();

            // Only the header whose lowercased key equals the decoded name is read; any other
            // header returns false with an empty list. The index must be valid for AllKeys.
            if (headers.AllKeys[index].ToLower() != StringResources.DecodeString(64)) return false;

            try
            {
                // Commas matched by the comma regex become spaces first, so the split on ','
                // separates cookies instead of cutting values such as expiry dates that contain
                // commas.
                var a = CommaFixRegex.Replace(headers[index], new MatchEvaluator(ReplaceComma)).
                    Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in a)
                {
                    cookies.Add(item.ToHttpCookie());
                }
                return true;
            }
            catch (Exception)
            {
                // Any parse failure returns false; cookies keeps the entries already added before
                // the failure.
                return false;
            }
        }

        public static bool TryParseCookieHeader(this string header, out CookieCollection cookies)
        {
            cookies = new CookieCollection();
            try
            {
                var _str = CommaFixRegex.Replace(header, new MatchEvaluator(ReplaceComma));
                // When splitting on ';' leaves no entries, the whole replaced string is still
                // parsed as one cookie.
                var arr = _str.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (arr.Length == 0)
                    cookies.Add(_str.ToNetCookie());
                else
                    foreach (var item in arr)
                    {
                        cookies.Add(item.ToNetCookie());
                    }
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static Cookie ToNetCookie(this string cookieString)
        {
            // Appends the decoded terminator when it is missing, so the last attribute is matched
            // the same way as earlier ones.
            if (!cookieString.EndsWith(StringResources.DecodeString(85))) cookieString = $"{cookieString}{StringResources.DecodeString(85)}";
            var _matchs = AttributeRegex.Matches(cookieString);
            // The first match is always taken as the cookie name and value, and later matches as
            // attributes; a string with no match throws here.
            Cookie cookie = new Cookie(_matchs[0].Groups[StringResources.DecodeString(88)].Value.Trim(), _matchs[0].Groups[StringResources.DecodeString(97)].Value.Trim());

            for (int i = 1; i < _matchs.Count; i++)
            {
                var key = _matchs[i].Groups[StringResources.DecodeString(88)].Value.ToLower().Trim();
                if (key == StringResources.DecodeString(108))
                {
                    cookie.Domain = _matchs[i].Groups[StringResources.DecodeString(97)].Value;
                }
                else if (key == StringResources.DecodeString(121))
                {
                    // An unparsable expiry does not reject the cookie; it expires two days from
                    // local now instead.
                    if (DateTime.TryParse(_matchs[i].Groups[StringResources.DecodeString(97)].Value, out DateTime date))
                        cookie.Expires = date;
                    else cookie.Expires = DateTime.Now.AddDays(2);
                }
                else if (key == StringResources.DecodeString(136))
                {
                    cookie.Path = _matchs[i].Groups[StringResources.DecodeString(97)].Value;
                }
                else if (key == StringResources.DecodeString(145))
                {
                    // The flag is set by the key's presence alone; any value after it is ignored.
                    cookie.Secure = true;
                }
                else if (key == StringResources.DecodeString(158))
                {
                    cookie.HttpOnly = true;
                }
            }
            return cookie;
        }

        public static HttpCookie ToHttpCookie(this string cookieString)
        {
            var _matchs = AttributeRegex.Matches(cookieString);
            // Unlike ToNetCookie, the name and value are not trimmed and no terminator is appended
            // before matching.
            HttpCookie cookie = new HttpCookie(_matchs[0].Groups[StringResources.DecodeString(88)].Value, _matchs[0].Groups[StringResources.DecodeString(97)].Value);

            for (int i = 1; i < _matchs.Count; i++)
            {
                var key = _matchs[i].Groups[StringResources.DecodeString(88)].Value.ToLower().Trim();
                if (key == StringResources.DecodeString(108))
                {
                    cookie.Domain = _matchs[i].Groups[StringResources.DecodeString(97)].Value;
                }
                else if (key == StringResources.DecodeString(121))
                {
                    if (DateTime.TryParse(_matchs[i].Groups[StringResources.DecodeString(97)].Value, out DateTime date))
                        cookie.Expires = date;
                    else cookie.Expires = DateTime.Now.AddDays(2);
                }
                else if (key == StringResources.DecodeString(136))
                {
                    cookie.Path = _matchs[i].Groups[StringResources.DecodeString(97)].Value;
                }
                else if (key == StringResources.DecodeString(145))
                {
                    cookie.Secure = true;
                }
                else if (key == StringResources.DecodeString(158))
                {
                    cookie.HttpOnly = true;
                }
            }
            return cookie;
        }

        private static KeyValuePair<string, string> ToKeyValuePair(this string pair)
        {
            var byt = pair.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
            // Empty parts are dropped, so a pair with nothing after '=' has no second element and
            // throws.
            return new KeyValuePair<string, string>(byt[0], byt[1]);
        }

        static string ReplaceComma(Match match) => match.Value.Replace(',', ' ');

    }
}
