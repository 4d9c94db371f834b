/*
 * Holds a success flag and an int count named intLike.
 */
namespace VelvoMex.Models
{
    public class Like_model
    {
        public bool success { get; set; }
        public int intLike { get; set; }
    }
}
