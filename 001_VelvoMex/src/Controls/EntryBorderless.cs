using Xamarin.Forms;

namespace VelvoMex.Controls
{
    // Entry drawn without an underline by its renderer; adds nothing to Entry.
    public class EntryBorderless : Entry
    {
    }
}
