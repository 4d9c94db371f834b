/*
 * Holds an IsSuccess flag together with the text ThongBao that goes with it.
 */
namespace VelvoMex.Models
{
    public class LaySo_Result
    {
        public bool IsSuccess { get; set; }
        public string ThongBao { get; set; }
    }
}
