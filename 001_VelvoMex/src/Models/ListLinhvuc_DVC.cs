/*
 * Holds one LinhVuc code and its name as a plain pair.
 */
namespace VelvoMex.Models
{
    public class ListLinhVuc_DVC
    {
        public string MaLinhVuc { get; set; }
        public string TenLinhVuc { get; set; }
    }
}
