/*
 * Token reply read from the JSON keys access_token and error.
 */
using Newtonsoft.Json;

namespace VelvoMex.Models
{
    public class TokenAccessModel
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
        [JsonProperty("error")]
        public string Error { get; set; }
    }
}
