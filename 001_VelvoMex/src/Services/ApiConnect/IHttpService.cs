/*
 * HTTP abstraction: GET and POST with string key/value data return an HttpResponse, while both
 * upload overloads return the reply as a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VelvoMex.Services.ApiConnect
{
    public interface IHttpService
    {
        Task<HttpResponse> GetAsync(string url, Headers additionalHeaders);
        Task<HttpResponse> PostAsync(string url, Dictionary<string, string> data, Headers additionalHeaders);
        /// <summary>
        /// The two upload overloads differ in whether a path is passed as well as the file name.
        /// </summary>
        Task<string> PostUploadFileAsync(string url, string path, string nameFile, byte[] byteData);
        Task<string> PostUploadFileAsync(string url, string Filename, byte[] b);
    }
}
