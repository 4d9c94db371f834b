/*
 * Holds one submission as strings only: reporter name and phone, content, state, and device values
 * such as Imei, carrier and SIM serial. Nothing is validated.
 */
namespace VelvoMex.Models
{
    public class BaoTin_Model
    {
        public string CongAnID { get; set; }
        public string HoTenNguoiBaoCao { get; set; }
        public string SoDienThoaiNguoiBaoCao { get; set; }
        public string NoiDung { get; set; }
        public string TrangThai { get; set; }
        public string Imei { get; set; }
        public string SoDTNgam { get; set; }
        public string CarrierName { get; set; }
        public string SimSerialNumber { get; set; }
    }
}
