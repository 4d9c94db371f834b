// Stand-in for Xamarin.Toolkit.Effects: the entry effects that remove the underline and border.
using Xamarin.Forms;

namespace Xamarin.Toolkit.Effects
{
    public class EntryRemoveLine : RoutingEffect { public EntryRemoveLine() : base("Xamarin.Toolkit.Effects.EntryRemoveLine") { } }
    public class EntryRemoveBorder : RoutingEffect { public EntryRemoveBorder() : base("Xamarin.Toolkit.Effects.EntryRemoveBorder") { } }
}
