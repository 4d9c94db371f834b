/*
 * Module row pairing a code and a name with a URL string.
 */
namespace VelvoMex.Models
{
    public class GetModuleUrl
    {
        public string MaModule { get; set; }
        public string TenModule { get; set; }
        public string UrlModule { get; set; }
    }
}
