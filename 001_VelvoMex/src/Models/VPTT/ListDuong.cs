/*
 * Street lookup row with a nullable int ID and a name.
 */
namespace VelvoMex.Models.VPTT
{
    public class ListDuong
    {
        public int? DuongID { get; set; }
        public string TenDuong { get; set; }
    }
}
