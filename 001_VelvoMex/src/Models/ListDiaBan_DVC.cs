/*
 * Three lookup rows; district and ward IDs are strings while the street ID is a non-nullable long,
 * so mixing them needs conversion.
 */
namespace VelvoMex.Models
{
    public class ListQuan_DVC
    {
        public string QuanID { get; set; }
        public string TenQuan { get; set; }
    }

    public class ListPhuong_DVC
    {
        public string PhuongID { get; set; }
        public string TenPhuong { get; set; }
    }

    public class ListDuong_DVC
    {
        public long DuongID { get; set; }
        public string TenDuong { get; set; }
    }
}
