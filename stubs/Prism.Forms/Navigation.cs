// Stand-in for Prism.Navigation (Prism.Forms): parameters, navigation-aware interfaces and a page-bound navigation service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Prism.Common.PageUtilities;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Prism's NavigationMode also has Forward and Refresh; this stub gives only these two.
    /// </summary>
    public enum NavigationMode { Back, New }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface IDestructible { void Destroy(); }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        /// <summary>
        /// Prism's parameters also offer Count, Keys, GetValue&lt;T&gt;, TryGetValue&lt;T&gt; and
        /// GetValues&lt;T&gt;; this stub has only these three members.
        /// </summary>
        object this[string key] { get; }
    }

    public class NavigationParameters : INavigationParameters
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();
        internal NavigationMode Mode = NavigationMode.New;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));
        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);
        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class INavigationParametersExtensions
    {
        /// <summary>
        /// Parameters not made by this service give New here, while Prism reads the mode stored in
        /// the parameters themselves.
        /// </summary>
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters) => (parameters as NavigationParameters)?.Mode ?? NavigationMode.New;
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null);
    }

    // Bound to one page (null: the application root, i.e. MainPage). Strings starting with "/" rebuild MainPage; everything else is relative to the page.
    class PageNavigationService : INavigationService
    {
        readonly Page _page;
        internal PageNavigationService(Page page) => _page = page;

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            => Run(() => Go(name.StartsWith("/") ? null : _page ?? App.MainPage, name, parameters, useModalNavigation == true, animated));

        /// <summary>
        /// An absolute URI, or a relative one starting with "/", is followed from this page here;
        /// Prism starts a new navigation stack for those, as the string overload here does.
        /// </summary>
        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            => Run(() => Go(_page ?? App.MainPage, uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString, parameters, useModalNavigation == true, animated));

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
            => Run(() => Back(_page, 1, parameters, useModalNavigation, animated, true));

        public Task<INavigationResult> GoBackToRootAsync(INavigationParameters parameters = null) => Run(async () =>
        {
            var nav = NavOf(_page);
            if (nav == null) return;
            var gone = nav.Navigation.NavigationStack.Skip(1).Reverse().ToList();
            foreach (var g in gone) Notify(All(g), Params(parameters, null, NavigationMode.Back), false);
            await nav.PopToRootAsync(false);
            Notify(Unit(Leaf(nav.RootPage)), Params(parameters, null, NavigationMode.Back), true);
            gone.ForEach(Destroy);
        });

        static async Task<INavigationResult> Run(Func<Task> action)
        {
            try { await action(); return new NavigationResult { Success = true }; }
            catch (Exception e) { Console.Error.WriteLine("Prism navigation failed: " + e); return new NavigationResult { Exception = e }; }
        }

        static bool popping;
        static Application App => Application.Current;
        static IReadOnlyList<Page> Modals => App.MainPage?.Navigation.ModalStack ?? (IReadOnlyList<Page>)new Page[0];

        static async Task Go(Page cursor, string path, INavigationParameters parameters, bool modal, bool animated)
        {
            var segs = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            int i = 0;
            while (i < segs.Length && segs[i] == "..") i++;
            if (i > 0 && cursor != null) cursor = await Back(cursor, i, parameters, modal ? true : (bool?)null, animated, i == segs.Length);
            Page pending = null, tail = null;
            bool placed = false;
            var made = new List<(Page, INavigationParameters)>();
            for (; i < segs.Length; i++)
            {
                var q = segs[i].Split(new[] { '?' }, 2);
                var page = Create(q[0]);
                made.Add((page, Params(parameters, q.Length > 1 ? q[1] : null, NavigationMode.New)));
                if (pending == null) pending = page;
                else if (tail is NavigationPage n) await n.PushAsync(page, false);
                else ((FlyoutPage)tail).Detail = page;
                tail = page;
                if (page is NavigationPage || page is FlyoutPage) if (i < segs.Length - 1) continue;
                if (!placed) Notify(Unit(Leaf(cursor ?? App.MainPage)), made[0].Item2, false);
                await Place(cursor, pending, modal && !placed, animated);
                foreach (var (p, prm) in made) Notify(Unit(p), prm, true);
                made.Clear();
                placed = true;
                cursor = tail;
                pending = null;
            }
        }

        static async Task Place(Page cursor, Page page, bool modal, bool animated)
        {
            if (cursor == null)
            {
                var gone = new List<Page> { App.MainPage };
                while (Modals.Count > 0) gone.Add(await App.MainPage.Navigation.PopModalAsync(false));
                App.MainPage = page;
                gone.ForEach(Destroy);
                return;
            }
            if (!modal && cursor is FlyoutPage md)
            {
                var old = md.Detail;
                md.Detail = page;
                if (md.IsPresented) md.IsPresented = false;
                Destroy(old);
                return;
            }
            var nav = cursor as NavigationPage ?? NavOf(cursor);
            if (modal || nav == null) await App.MainPage.Navigation.PushModalAsync(page, animated);
            else await nav.PushAsync(page, animated);
        }

        // Pops n pages starting at page; returns the page now in view.
        static async Task<Page> Back(Page page, int n, INavigationParameters parameters, bool? modal, bool animated, bool notify)
        {
            var gone = new List<Page>();
            for (int k = 0; k < n && page != null; k++)
            {
                var nav = NavOf(page);
                var inNav = ChildOf(page, nav);
                if (nav != null && nav.Navigation.NavigationStack.Count > 1)
                {
                    Notify(All(inNav), Params(parameters, null, NavigationMode.Back), false);
                    if (nav.CurrentPage == inNav) { popping = true; try { await nav.PopAsync(animated); } finally { popping = false; } } else nav.Navigation.RemovePage(inNav);
                    gone.Add(inNav);
                    page = Leaf(nav.CurrentPage);
                }
                else if (Modals.Count > 0 && (modal == true || Modals.Contains(ChildOf(page, null))))
                {
                    var m = Modals[Modals.Count - 1];
                    Notify(All(m), Params(parameters, null, NavigationMode.Back), false);
                    await App.MainPage.Navigation.PopModalAsync(animated);
                    gone.Add(m);
                    page = Leaf(Modals.Count > 0 ? Modals[Modals.Count - 1] : App.MainPage);
                }
                else break;
            }
            if (notify && gone.Count > 0) Notify(Unit(page), Params(parameters, null, NavigationMode.Back), true);
            gone.ForEach(Destroy);
            return page;
        }

        static Page Create(string name)
        {
            if (!ViewModelLocator.Pages.TryGetValue(name, out var type)) throw new KeyNotFoundException($"No page registered for navigation as '{name}'");
            var page = (Page)Activator.CreateInstance(type);
            // The system back button pops without the service: tell the pages as a back navigation.
            if (page is NavigationPage np) np.Popped += (s, e) =>
            {
                if (popping) return;
                Notify(All(e.Page), Params(null, null, NavigationMode.Back), false);
                Notify(Unit(Leaf(np.CurrentPage)), Params(null, null, NavigationMode.Back), true);
                Destroy(e.Page);
            };
            ViewModelLocator.Wire(page, new PageNavigationService(page));
            if (page is FlyoutPage md) ViewModelLocator.Wire(md.Flyout, new PageNavigationService(md));
            if (page is TabbedPage tabs)
            {
                foreach (var child in tabs.Children) ViewModelLocator.Wire(child, new PageNavigationService(tabs));
                EventHandler activate = (s, e) =>
                {
                    foreach (var child in tabs.Children)
                        if (ViewModelLocator.GetViewModel(child) is IActiveAware aware) aware.IsActive = child == tabs.CurrentPage;
                };
                tabs.CurrentPageChanged += activate;
                activate(tabs, EventArgs.Empty);
            }
            return page;
        }

        static INavigationParameters Params(INavigationParameters given, string query, NavigationMode mode)
        {
            var p = new NavigationParameters { Mode = mode };
            if (given != null) foreach (var e in given) p.Add(e.Key, e.Value);
            if (query != null)
                foreach (var kv in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var pair = kv.Split(new[] { '=' }, 2);
                    p.Add(Uri.UnescapeDataString(pair[0]), pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "");
                }
            return p;
        }

        static void Notify(IEnumerable<object> viewModels, INavigationParameters parameters, bool to)
        {
            foreach (var vm in viewModels.OfType<INavigationAware>().ToList())
                if (to) vm.OnNavigatedTo(parameters); else vm.OnNavigatedFrom(parameters);
        }

        static void Destroy(Page page)
        {
            foreach (var vm in All(page).OfType<IDestructible>().ToList()) vm.Destroy();
        }
    }
}
