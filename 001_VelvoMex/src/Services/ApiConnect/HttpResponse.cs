using System.Net;

namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// Mobile service <see cref="HttpService"/> http response
    /// </summary>
    public class HttpResponse
    {
        /// <summary>
        /// Response response code
        /// </summary>
        /// <value>The code.</value>
        public HttpStatusCode Code { get; set; }

        /// <summary>
        /// Serialised JSON response content
        /// </summary>
        /// <value>The content.</value>
        public string Content { get; set; }
    }
}
