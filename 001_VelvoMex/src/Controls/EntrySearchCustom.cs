using Xamarin.Forms;

namespace VelvoMex.Controls
{
    // Entry of the search box; adds nothing to Entry.
    public class EntrySearchCustom : Entry
    {
    }
}
