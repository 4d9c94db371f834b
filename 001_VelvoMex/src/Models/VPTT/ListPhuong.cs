/*
 * Ward lookup row with a nullable int ID and a name.
 */
namespace VelvoMex.Models.VPTT
{
    public class ListPhuong
    {
        public int? PhuongID { get; set; }
        public string TenPhuong { get; set; }
    }
}
