// Stand-in for Prism.Common (Prism.Forms): page-tree helpers used by navigation.
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Common
{
    internal static class PageUtilities
    {
        // The page's own view model plus its tabs / flyout (one navigation unit).
        internal static IEnumerable<object> Unit(Page page)
        {
            if (page == null) yield break;
            yield return ViewModelLocator.GetViewModel(page);
            if (page is TabbedPage tabs) foreach (var c in tabs.Children) yield return ViewModelLocator.GetViewModel(c);
            if (page is FlyoutPage md) yield return ViewModelLocator.GetViewModel(md.Flyout);
        }

        // Every view model in the page tree.
        internal static IEnumerable<object> All(Page page)
        {
            if (page == null) return new object[0];
            var inner = page is NavigationPage n ? n.Navigation.NavigationStack.ToArray()
                : page is FlyoutPage md ? new[] { md.Flyout, md.Detail }
                : page is TabbedPage t ? t.Children.ToArray() : new Page[0];
            return new[] { ViewModelLocator.GetViewModel(page) }.Concat(inner.SelectMany(All));
        }

        internal static Page Leaf(Page page) => page is NavigationPage n ? Leaf(n.CurrentPage) : page is FlyoutPage md && md.Detail != null ? Leaf(md.Detail) : page;

        internal static NavigationPage NavOf(Page page)
        {
            for (Element e = page; e != null; e = e.Parent) if (e.Parent is NavigationPage n) return n;
            return null;
        }

        // The ancestor of page (or page) whose parent is container (null: the top-level page).
        internal static Page ChildOf(Page page, Element container)
        {
            Element e = page;
            while (e?.Parent != null && e.Parent != container && !(container == null && e.Parent is Application)) e = e.Parent;
            return e as Page;
        }
    }
}
