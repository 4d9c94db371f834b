/*
 * Sends HTTP requests through one HttpClient per instance, adding Accept: application/json, any
 * caller headers and a bearer token read from ConnectAPI.AccessToken. The GET and POST overloads
 * build a message with DefaultRequest, attach form or string content, and pass it to SendAsync,
 * which returns body text only for 200 replies. On a 401, SendAsync calls GetTokenAuthentication
 * to store a new token, clones the request and sends it once more. An HttpRequestException in
 * SendAsync, or any exception in an upload, raises ConnectionFailed and gives an empty or null
 * result. Cookies from replies stay in a container shared with the client handler.
 */
using VelvoMex.Dependencys;
using VelvoMex.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// Handles non-secure asynchronous (<see cref="HttpClient"/>) methods.
    /// </summary>
    public class HttpService : IHttpService
    {
        #region Declaration

        /// <summary>
        /// The same container is given to the handler, so cookies set by server replies are visible
        /// to GetCookie and ClearCookie, and SetCookie values go out with later requests.
        /// </summary>
        private readonly CookieContainer _cookieContainer;
        private readonly HttpClient _httpClient;

        #endregion

        #region Delegates

        /// <summary>
        /// Delegate for connection failed
        /// </summary>
        public event ConnectionFailedHandler ConnectionFailed;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpService"/> class.
        /// </summary>
        public HttpService()
        {
            _cookieContainer = new CookieContainer();

            // Redirects are followed and cookies are stored automatically. The handler's default
            // proxy setting is used.
            var clientHandler =
                new HttpClientHandler
                {
                    AllowAutoRedirect = true,
                    UseCookies = true,
                    CookieContainer = _cookieContainer,
                    UseProxy = true
                };

            // Decompression support check
            if (clientHandler.SupportsAutomaticDecompression)
                clientHandler.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

            // Requests longer than three minutes are cancelled by HttpClient with a
            // TaskCanceledException. SendAsync does not catch that, so it reaches the caller.
            _httpClient = new HttpClient(clientHandler)
            {
                Timeout = TimeSpan.FromMinutes(3)
            };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Base address of <see cref="_httpClient"/>
        /// </summary>
        /// <value>The base address.</value>
        public Uri BaseAddress
        {
            // Relative URLs passed to the send methods are resolved against this address.
            // HttpClient throws if it is changed after the first request.
            get
            {
                return _httpClient.BaseAddress;
            }
            // Set this before any request is sent, for the reason above.
            set
            {
                _httpClient.BaseAddress = value;
            }
        }

        #endregion

        #region Implemented members

        #region Asynchronous (await used)

        /// <summary>
        /// <see cref="SendAsync"/>
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL.</param>
        public async Task<HttpResponse> GetAsync(string url)
        {
            // No extra headers. DefaultRequest adds only Accept, and SendAsync adds Authorization.
            return await SendAsync(DefaultRequest(HttpMethod.Get, url));
        }

        /// <summary>
        /// <see cref="SendAsync"/>
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL.</param>
        /// <param name="additionalHeaders">Additional headers to be stored in 'Headers' </param>
        public async Task<HttpResponse> GetAsync(string url, Headers additionalHeaders)
        {
            // additionalHeaders may be null, which DefaultRequest treats as no extra headers.
            return await SendAsync(DefaultRequest(HttpMethod.Get, url, additionalHeaders));
        }

        /// <summary>
        /// <see cref="SendAsync"/>
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL.</param>
        /// <param name="data">Serialised data to be stored within the request content.</param>
        public async Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data)
        {
            // The dictionary becomes a urlencoded form body, so a null dictionary throws
            // ArgumentNullException here, before anything is sent.
            HttpRequestMessage message = DefaultRequest(HttpMethod.Post, url);
            message.Content = new CustomFormUrlEncodedContent(data);
            return await SendAsync(message);
        }

        /// <summary>
        /// <see cref="SendAsync"/>
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL.</param>
        /// <param name="data">Serialised data to be stored within the request content.</param>
        /// <param name="additionalHeaders">Additional headers to be stored in 'Headers' </param>
        public async Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data, Headers additionalHeaders)
        {
            // Same as above, with caller headers added before the body is attached.
            HttpRequestMessage message = DefaultRequest(HttpMethod.Post, url, additionalHeaders);
            message.Content = new CustomFormUrlEncodedContent(data);
            return await SendAsync(message);
        }

        /// <summary>
        /// <see cref="SendAsync"/>
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL.</param>
        /// <param name="content">Serialised data to be stored within the request content.</param>
        /// <param name="mediaType">Media type.</param>
        public async Task<HttpResponse> PostAsync(string url, string content, string mediaType)
        {
            // StringContent adds a charset to the media type, so "application/json" goes out as
            // "application/json; charset=utf-8".
            HttpRequestMessage message = DefaultRequest(HttpMethod.Post, url);
            message.Content = new StringContent(content, Encoding.UTF8, mediaType);
            return await SendAsync(message);
        }

        /// <summary>
        /// <see cref="SendAsync"/>
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="url">URL.</param>
        /// <param name="content">Serialised data to be stored within the request content.</param>
        /// <param name="mediaType">Media type.</param>
        /// <param name="additionalHeaders">Additional headers to be stored in 'Headers' </param>
        public async Task<HttpResponse> PostAsync(string url, string content, string mediaType, Headers additionalHeaders)
        {
            // Same as the previous overload, with caller headers added.
            HttpRequestMessage message = DefaultRequest(HttpMethod.Post, url, additionalHeaders);
            message.Content = new StringContent(content, Encoding.UTF8, mediaType);
            return await SendAsync(message);
        }

        #endregion

        #region Cookies

        /// <summary>
        /// Returns the Cookie header text for all unexpired cookies that match the URL, or an empty
        /// string if there are none. The URL must be absolute, or new Uri throws.
        /// </summary>
        public string GetCookie(string url)
        {
            return _cookieContainer.GetCookieHeader(new Uri(url));
        }

        public void SetCookie(string url, string cookie)
        {
            // SetCookies parses a comma-separated list, so semicolons are swapped first. For
            // example, "a=1; b=2" becomes "a=1, b=2" and adds two cookies.
            _cookieContainer.SetCookies(new Uri(url), cookie.Replace(";", ","));
        }

        public void ClearCookie(string url)
        {
            // Cookies are not removed. Each matching cookie gets an expiry one day in the past, so
            // the container stops returning it.
            var cookies = _cookieContainer.GetCookies(new Uri(url));
            foreach (Cookie cookie in cookies)
                cookie.Expires = DateTime.Now.Subtract(TimeSpan.FromDays(1));
        }

        #endregion

        #region Default

        /// <summary>
        /// Builds the base message used by every send path except the uploads, and by the token
        /// request too.
        /// </summary>
        public HttpRequestMessage DefaultRequest(HttpMethod method, string url, Headers headers = null)
        {
            var message = new HttpRequestMessage(method, url);

            // This is flexible for conveying JSON to other API's not using the standard.
            // Setting to 'application/vnd.api+json' will break some API's. 
            message.Headers.TryAddWithoutValidation("Accept", "application/json");

            // Each pair is added without validation. A content header such as Content-Type is
            // refused on request headers and silently skipped.
            if (headers != null)
            {
                foreach (var header in headers)
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return message;
        }

        #endregion
        /// <summary>
        /// Template method which allows all other virtual methods to calculate there header details and return.
        /// </summary>
        /// <returns>The async.</returns>
        /// <param name="request">Request.</param>
        public async Task<HttpResponse> SendAsync(HttpRequestMessage request)
        {
            // Only HttpRequestException is caught. It raises ConnectionFailed with the original
            // URL, then control falls out to the empty NoContent response at the end, as does a
            // 401 whose resent request does not return 200.
            try
            {
                // The token is read at send time, so a token renewed by another call is picked up.
                // Adding a second Authorization value throws, so callers must not pass one in
                // additionalHeaders.
                request.Headers.Add(HttpRequestHeader.Authorization.ToString(), $"Bearer {ConnectAPI.AccessToken}");
                var response = await _httpClient.SendAsync(request);

                // Deal with 401 responses centrally: renew the token and resend the request once.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // GetTokenAuthentication swallows its own errors. If renewal fails, the resend
                    // below goes out with the old token.
                    await GetTokenAuthentication();

                    // An HttpRequestMessage cannot be sent twice, so a copy is made. Clone buffers
                    // the body bytes and copies every header except Authorization, which leaves
                    // room for the new bearer header.
                    request = request.Clone();
                    request.Headers.Add(HttpRequestHeader.Authorization.ToString(), $"Bearer {ConnectAPI.AccessToken}");
                    // There is only one retry. A second 401 is not renewed again.
                    response = await _httpClient.SendAsync(request);

                    // Only a 200 after the retry returns content. Any other status falls through
                    // to the NoContent result.
                    if (response.IsSuccessStatusCode && response.StatusCode == HttpStatusCode.OK)
                    {
                        var contentSr = await response.Content.ReadAsStringAsync();
                        return new HttpResponse()
                        {
                            Code = response.StatusCode,
                            Content = contentSr
                        };
                    }
                }
                else
                {
                    // Any status other than 401 is returned with its code, but the body is read
                    // only for 200. For example, a 404 gives Code 404 with Content "".
                    var content = string.Empty;
                    if (response.StatusCode == HttpStatusCode.OK)
                        content = await response.Content.ReadAsStringAsync();

                    return new HttpResponse()
                    {
                        Code = response.StatusCode,
                        Content = content
                    };
                }
            }
            catch (HttpRequestException ex)
            {
                // Broadcast notification
                ConnectionFailed?.Invoke(this, new ExceptionEventArgs(ex, request.RequestUri.OriginalString));
            }

            // Return empty http response containing no content
            return new HttpResponse()
            {
                Code = HttpStatusCode.NoContent,
                Content = string.Empty
            };
        }

        /// <summary>
        /// Posts multipart form data straight through _httpClient, so no bearer header is added and
        /// a 401 is not retried. The reply body is returned whatever the status.
        /// </summary>
        public async Task<string> PostUploadFileAsync(string url, string path, string nameFile, byte[] byteData)
        {
            try
            {
                // When no bytes are given, the whole file at path is read. A missing file throws,
                // and the catch below turns that into null.
                if (byteData == null)
                    byteData = System.IO.File.ReadAllBytes(path);
                MultipartFormDataContent dataContent = new MultipartFormDataContent();
                var fileContent = new ByteArrayContent(byteData);
                var ID = new StringContent("1234");

                // The file part is named "file" and carries nameFile as its file name.
                dataContent.Add(fileContent, "file", nameFile);
                dataContent.Add(ID, "IDsss");

                var response = await _httpClient.PostAsync(url, dataContent);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                ConnectionFailed?.Invoke(this, new ExceptionEventArgs(ex, url));
                return null;
            }
        }
        /// <summary>
        /// Same upload as above, but with no file fallback. A null b makes ByteArrayContent throw
        /// ArgumentNullException, so the result is null.
        /// </summary>
        public async Task<string> PostUploadFileAsync(string url, string Filename, byte[] b)
        {
            try
            {
                MultipartFormDataContent dataContent = new MultipartFormDataContent();
                var fileContent = new ByteArrayContent(b);
                var ID = new StringContent("1234");

                dataContent.Add(fileContent, "file", Filename);
                dataContent.Add(ID, "IDsss");

                var response = await _httpClient.PostAsync(url, dataContent);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                ConnectionFailed?.Invoke(this, new ExceptionEventArgs(ex, url));
                return null;
            }
        }
        /// <summary>
        /// Renews the bearer token with a client_credentials form post. The new token is stored in
        /// ConnectAPI.AccessToken only on a 200 reply whose body deserializes with an empty Error.
        /// Every exception is swallowed, so callers cannot tell whether renewal worked.
        /// </summary>
        public async Task GetTokenAuthentication()
        {
            try
            {
                string clientId = "";
                // If no IDevice is registered, or it returns an empty identifier, the method
                // returns without touching the stored token.
                IDevice idv = DependencyService.Get<IDevice>();
                if (idv != null)
                    clientId = await idv.GetIdentifier();
                if (string.IsNullOrEmpty(clientId))
                    return;
                // The client secret is derived from the identifier with GetSecretKeyByClientId.
                string signInSecrectKey = GetSecretKeyByClientId(clientId);
                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add("grant_type", "client_credentials");
                data.Add("client_id", clientId);
                data.Add("client_secret", signInSecrectKey);
                string url = ServerAddress.Of("http://demo.example:9998/App/ServiceAPI/getToken");
                HttpRequestMessage message = DefaultRequest(HttpMethod.Post, url);
                message.Content = new CustomFormUrlEncodedContent(data);
                // The current token is attached even though it may be expired.
                message.Headers.Add(HttpRequestHeader.Authorization.ToString(), $"Bearer {ConnectAPI.AccessToken}");
                // The message goes straight to _httpClient, not through SendAsync, so a 401 from
                // the token endpoint cannot start another renewal.
                var httpResponse = await _httpClient.SendAsync(message);
                // Any status other than 200 gives empty content, and nothing below runs.
                var content = httpResponse.StatusCode == HttpStatusCode.OK ? await httpResponse.Content.ReadAsStringAsync() : string.Empty;
                if (!string.IsNullOrEmpty(content))
                {
                    TokenAccessModel tokenAccess = JsonConvert.DeserializeObject<TokenAccessModel>(content);
                    // A reply that parses but carries an Error leaves the old token in place.
                    if (tokenAccess != null && string.IsNullOrEmpty(tokenAccess.Error))
                    {
                        ConnectAPI.AccessToken = tokenAccess.AccessToken;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Joins the client id, "@" and a fixed key, then Base64-encodes the result with
        /// EncodeTo64.
        /// </summary>
        private string GetSecretKeyByClientId(string clientId)
        {
            string keyReal = "YOUR_CLIENT_KEY";
            string baseEncode = clientId + "@" + keyReal;
            return EncodeTo64(baseEncode);
        }

        private string EncodeTo64(string toEncode)
        {
            // Non-ASCII characters become '?' before encoding. For example, "ab" encodes to
            // "YWI=".
            byte[] toEncodeAsBytes = ASCIIEncoding.ASCII.GetBytes(toEncode);
            string returnValue = Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        #endregion
    }
}
