/*
 * Attaches to a ListView by hooking ItemAppearing, and removes the handler on detach so the view
 * keeps no reference to the behaviour.
 */
using Xamarin.Forms;

namespace VelvoMex.Services.InfiniteScrolling
{
    // Asks an InfiniteScrollCollection ItemsSource for its next page when its last item appears.
    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemAppearing -= OnItemAppearing;
            base.OnDetachingFrom(bindable);
        }

        private async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Compares the appearing item with the source's last element, e.g. with 20 rows a load
            // starts when row 20 shows; any other source type or an empty list does nothing.
            if (((ListView)sender).ItemsSource is IInfiniteScrollLoader items && items.Count > 0 && Equals(items[items.Count - 1], e.Item))
                await items.LoadMoreAsync();
        }
    }
}
