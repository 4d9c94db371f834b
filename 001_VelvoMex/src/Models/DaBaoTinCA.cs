/*
 * Carries a message, a token and an item id, all as strings.
 */
namespace VelvoMex.Models
{
    public class DaBaoTinCA
    {
        public string ThongBao { get; set; }
        public string Token { get; set; }
        public string TinID { get; set; }
    }
}
