/*
 * An int Value paired with the Display text shown for it.
 */
namespace VelvoMex.Models
{
    public class ListCombobox
    {
        public int Value { get; set; }
        public string Display { get; set; }

    }
}
