using System;
using System.Net;
using System.Net.Http;

/// <summary>
/// Extension methods which can be executed within the scope of the <see cref="HttpService"/> 
/// </summary>
namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// Http methods extension.
    /// </summary>
    public static class ExtensionHttpRequest
    {
        /// <summary>
        /// Clone the specified httpRequest, this is useful if for example a 
        /// <see cref="HttpService.SendAsync"/> fails with a 401 unauthorised response  
        /// where the request is cloned, headers re-configured and the request is then resent.
        /// </summary>
        /// <returns>The clone.</returns>
        /// <param name="req">Http request.</param>
        public static HttpRequestMessage Clone(this HttpRequestMessage req)
        {
            // Copies only method and URI here; version, properties and headers are copied below.
            var clone = new HttpRequestMessage(req.Method, req.RequestUri);

            if (req.Content != null)
            {
                // Buffers the body into a new ByteArrayContent so the clone has its own content
                // object. This read blocks the calling thread.
                clone.Content = new ByteArrayContent(req.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                // Content headers are copied too, so Content-Type survives the clone.
                foreach (var contentHeader in req.Content.Headers)
                    clone.Content.Headers.TryAddWithoutValidation(contentHeader.Key, contentHeader.Value);
            }
            clone.Version = req.Version;

            foreach (var prop in req.Properties)
            {
                clone.Properties.Add(prop);
            }

            foreach (var header in req.Headers)
            {
                // Authorization is skipped so SendAsync can add the renewed token without the
                // request ending up with two Authorization values.
                if (header.Key != HttpRequestHeader.Authorization.ToString())
                    clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return clone;
        }
    }
}
