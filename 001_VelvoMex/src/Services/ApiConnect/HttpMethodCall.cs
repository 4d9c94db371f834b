/*
 * Runs GET, POST and upload calls through an HttpService and turns the replies into typed objects.
 * Each call first checks connectivity through ICommon and returns default(T) or null when offline.
 * GET and POST take the body text from HttpService and deserialize it with Json.NET. An empty body
 * or a literal "null" body gives default(T). Errors in GET and POST are reported to App Center
 * Crashes with the URL, and the upload overloads rely on HttpService catching their errors.
 */
using VelvoMex.Commons;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VelvoMex.Services.ApiConnect
{
    public class HttpMethodCall
    {
        #region Property
        private ICommon _common;
        /// <summary>
        /// Each HttpMethodCall builds its own HttpService, and with it its own HttpClient and
        /// cookie container. Cookies are not shared between instances.
        /// </summary>
        IHttpService _httpservice = new HttpService();
        #endregion

        public HttpMethodCall()
        {
            _common = new Common();
        }

        /// <summary>
        /// A null header argument is passed on, and DefaultRequest then adds only Accept and
        /// Authorization.
        /// </summary>
        public async Task<T> GetMethod<T>(string url, Headers header = null)
        {
            try
            {
                if (await _common.CheckInternet() == false)
                    return default(T);
                else
                {
                    var result = await _httpservice.GetAsync(url, header);
                    // HttpService.SendAsync leaves Content empty for any status except 200, so a
                    // 404 or 500 also ends here as default(T).
                    if (!string.IsNullOrEmpty(result.Content) && result.Content != "null")
                        return JsonConvert.DeserializeObject<T>(result.Content);
                    else
                        return default(T);
                }
            }
            catch (Exception ex)
            {
                // A deserialization failure or any other exception is logged under the key "Erro"
                // with the URL. The method then returns default(T), so callers never see the
                // exception.
                var p = new Dictionary<string, string>
                        {
                        { "Erro", url}
                        };
                Crashes.TrackError(ex, p);
                Debugger.Break();
                return default(T);
            }
        }

        /// <summary>
        /// The dictionary is sent as a form body through CustomFormUrlEncodedContent. A null
        /// dictionary throws ArgumentNullException there, which the catch below turns into
        /// default(T).
        /// </summary>
        public async Task<T> PostMethod<T>(string url, Dictionary<string, string> dict, Headers header = null)
        {
            try
            {
                if (await _common.CheckInternet() == false)
                    return default(T);
                else
                {
                    var result = await _httpservice.PostAsync(url, dict, header);
                    // The same rule as in GetMethod applies: only a non-empty body other than
                    // "null" is deserialized.
                    if (!string.IsNullOrEmpty(result.Content) && result.Content != "null")
                        return JsonConvert.DeserializeObject<T>(result.Content);
                    else
                        return default(T);
                }

            }
            catch (Exception ex)
            {
                var p = new Dictionary<string, string>
                        {
                        { "Erro", url}
                        };
                Crashes.TrackError(ex, p);
                Debugger.Break();
                return default(T);
            }
        }
        /// <summary>
        /// There is no try/catch here. HttpService.PostUploadFileAsync catches its own exceptions
        /// and returns null, and otherwise returns the reply body as text.
        /// </summary>
        public async Task<string> UploadMethod(string url, string path, string nameFile, byte[] byteData)
        {
            if (await _common.CheckInternet() == false)
                return null;
            else
                return await _httpservice.PostUploadFileAsync(url, path, nameFile, byteData);
        }

        /// <summary>
        /// Same as the overload above, but without a file path, so the bytes must be supplied.
        /// </summary>
        public async Task<string> UploadMethod(string url, string Filename, byte[] b)
        {
            if (await _common.CheckInternet() == false)
                return null;
            else
                return await _httpservice.PostUploadFileAsync(url, Filename, b);
        }
    }
}
