/*
 * Builds an application/x-www-form-urlencoded body from key/value pairs and stores it as UTF-8
 * bytes. HttpService uses it for form POSTs and for the token request.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// Extension of the HttpContent ByteArray class to ensure that the charset=UTF-8 portion of the Content-Type header is not included (DO NOT comment out the call to Headers.ContentType)
    /// </summary>
    public class CustomFormUrlEncodedContent : ByteArrayContent
    {
        /// <summary>
        /// base(...) runs GetContentByteArray before this body, so a null collection throws before
        /// any header is set.
        /// </summary>
        public CustomFormUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> nameValueCollection) : base(GetContentByteArray(nameValueCollection))
        {
            Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
        }

        /// <summary>
        /// Pairs are joined with '&amp;' in the order given. For example, ("a b","x&amp;y") then
        /// ("k","") produce "a+b=x%26y&amp;k=".
        /// </summary>
        private static byte[] GetContentByteArray(IEnumerable<KeyValuePair<string, string>> nameValueCollection)
        {
            if (nameValueCollection == null) throw new ArgumentNullException("nameValueCollection");
            var stringBuilder = new StringBuilder();
            foreach (var pair in nameValueCollection)
            {
                // The length check puts '&' only between pairs, so an empty collection yields an
                // empty body.
                if (stringBuilder.Length > 0) stringBuilder.Append('&');
                stringBuilder.Append(Encode(pair.Key));
                stringBuilder.Append('=');
                stringBuilder.Append(Encode(pair.Value));
            }

            return Encoding.UTF8.GetBytes(stringBuilder.ToString());
        }

        private static string Encode(string data)
        {
            // A null or empty key or value becomes an empty string, so the pair still appears, as
            // in "k=".
            if (string.IsNullOrEmpty(data)) return string.Empty;
            return WebUtility.UrlEncode(data).Replace("%20", "+");
        }
    }
}
