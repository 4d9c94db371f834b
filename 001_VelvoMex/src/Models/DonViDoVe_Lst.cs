/*
 * Plain list row; every field except the name, address and phone is nullable, so absent numbers
 * arrive as null.
 */
namespace VelvoMex.Models
{
    public class DonViDoVe_Lst
    {
        public long? DonViThietKeID { get; set; }
        public string TenDonViThietKe { get; set; }
        public string DiaChi { get; set; }
        public string SoDT { get; set; }
        public int? SoLanDat { get; set; }
        public int? TongSoLan { get; set; }
        public int? IsDangKy { get; set; }
    }
}
