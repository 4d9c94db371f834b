/*
 * Holds a like count as a long and whether the item is liked.
 */
namespace VelvoMex.Models
{
    public class TinTuc_GetSoLuot_CheckLike_Result
    {
        public long intLike { get; set; }
        public bool isLike { get; set; }
    }
}
