/*
 * Reply row carrying a ViPhamID, a Token string and a ThongBao message.
 */
namespace VelvoMex.Models.VPTT
{
    public class SauKhiGuiBaoCao
    {
        public long ViPhamID { get; set; }
        public string Token { get; set; }
        public string ThongBao { get; set; }
    }
}
