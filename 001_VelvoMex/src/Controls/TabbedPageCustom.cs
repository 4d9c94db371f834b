/*
 * A TabbedPage subclass with no added members; it behaves as its base.
 */
using Xamarin.Forms;

namespace VelvoMex.Controls
{
    public class TabbedPageCustom : TabbedPage
    {
        public TabbedPageCustom()
        {
        }
    }
}
