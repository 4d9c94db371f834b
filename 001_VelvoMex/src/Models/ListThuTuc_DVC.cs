/*
 * Holds one ThuTuc with its LinhVuc, an optional ordering number and a link string.
 */
namespace VelvoMex.Models
{
    public class ListThuTuc_DVC
    {
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
        public string MaThuTuc { get; set; }
        public string TenThuTuc { get; set; }
        public int? ThuTu { get; set; }
        public string LinkThuTuc { get; set; }
    }
}
