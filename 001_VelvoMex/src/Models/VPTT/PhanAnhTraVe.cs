/*
 * A plain data record. IsPhanHoi is typed object, so it holds whatever value is assigned, and
 * readers must cast it.
 */
using System;

namespace VelvoMex.Models.VPTT
{
    public class PhanAnhTraVe
    {
        public int Id { get; set; }
        public int ViPhamID { get; set; }
        public string TenNguoiPhanAnh { get; set; }
        public string ThongTinLienLac { get; set; }
        public string NoiDung { get; set; }
        public DateTime NgayPhanAnh { get; set; }
        public string NguoiPhanHoi { get; set; }
        public DateTime CreateDate { get; set; }
        public object IsPhanHoi { get; set; }
    }
}
