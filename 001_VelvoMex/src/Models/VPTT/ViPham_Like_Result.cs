/*
 * Pairs an integer intLike with a boolean isLike, with no logic.
 */
namespace VelvoMex.Models.VPTT
{
    public class ViPham_Like_Result
    {
        public int intLike
        {
            get; set;
        }
        public bool isLike
        {
            get; set;
        }
    }
}
