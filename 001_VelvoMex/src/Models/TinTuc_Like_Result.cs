/*
 * Same pair as TinTuc_GetSoLuot_CheckLike_Result, except that intLike is an int, not a long.
 */
namespace VelvoMex.Models
{
    public class TinTuc_Like_Result
    {
        public int intLike { get; set; }
        public bool isLike { get; set; }
    }
}
