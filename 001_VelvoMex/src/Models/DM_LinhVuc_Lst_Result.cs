/*
 * One row of a list result: a numeric ID, a code and a display name.
 */
namespace VelvoMex.Models
{
    public class DM_LinhVuc_Lst_Result
    {
        public long LinhVucID { get; set; }
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
    }
}
