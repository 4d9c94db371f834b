/*
 * Pairs an int value with a short label and a full text label.
 */
namespace VelvoMex.Models
{
    public class FilterTinTuc
    {
        public int value { get; set; }
        public string tenVietTat { get; set; }
        public string text { get; set; }
    }
}
