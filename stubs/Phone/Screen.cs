// Stand-in for the phone's screen and touch (Xamarin.Forms' Android renderers): shows the page in view as text, numbers what a user can act on, and acts on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Handset
{
    /// <summary>
    /// Renders the page in view as text lines and numbered Targets, whose Act does what a tap or a
    /// typed value would. Render walks the chain of pages in view, and an alert or action sheet
    /// queued through MessagingCenter takes the whole screen until it is answered. Swipe and Scroll
    /// act on the first swipeable view and the first list that the last Render found. Sync raises
    /// Appearing and Disappearing for pages entering or leaving the chain, renders again, and
    /// returns true if any did or a web view got a new source.
    /// </summary>
    public sealed class Screen
    {
        public sealed class Target { public Element Element; public string Text; public Action<string> Act; }
        public readonly List<Target> Targets = new List<Target>();
        readonly List<object> dialogs = new List<object>();
        readonly List<string> lines = new List<string>();
        List<string> inline;
        List<Page> shown = new List<Page>();
        readonly ConditionalWeakTable<Cell, object> appeared = new ConditionalWeakTable<Cell, object>();
        readonly ConditionalWeakTable<WebView, WebViewSource> loaded = new ConditionalWeakTable<WebView, WebViewSource>();
        readonly ConditionalWeakTable<View, Dictionary<object, View>> made = new ConditionalWeakTable<View, Dictionary<object, View>>();
        bool webChanged;
        View swipeable;
        ListView scrollable;
        readonly ConditionalWeakTable<ListView, StrongBox<int>> scrolled = new ConditionalWeakTable<ListView, StrongBox<int>>();

        public Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (p, a) => Phone.Loop.Enqueue(() => dialogs.Add(a)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet", (p, a) => Phone.Loop.Enqueue(() => dialogs.Add(a)));
        }

        public bool Asking => dialogs.Count > 0;
        public void Dismiss() => dialogs.Clear();
        public string Text { get; private set; } = "";
        static Page Main => Application.Current?.MainPage;
        static Page Top => Main == null ? null : Main.Navigation.ModalStack.LastOrDefault() ?? Main;

        static void Chain(Page p, List<Page> list, bool all)
        {
            if (p == null) return;
            list.Add(p);
            if (p is FlyoutPage f) { if (all || f.IsPresented) Chain(f.Flyout, list, all); if (all || !f.IsPresented) Chain(f.Detail, list, all); }
            else if (p is IPageContainer<Page> c) Chain(c.CurrentPage, list, all);
        }

        // The pages in view, outermost first: the top page, then what it shows (menu or detail, current page).
        static List<Page> InView() { var chain = new List<Page>(); Chain(Top, chain, false); return chain; }

        // Sends Appearing/Disappearing to pages that came into or left view and lets web views load; true if anything changed.
        public bool Sync()
        {
            var now = new List<Page>();
            Chain(Top, now, true);
            bool changed = false;
            foreach (var p in Enumerable.Reverse(shown)) if (!now.Contains(p)) { p.SendDisappearing(); changed = true; }
            foreach (var p in now) { p.IsPlatformEnabled = true; if (!shown.Contains(p)) { p.SendAppearing(); changed = true; } }
            shown = now;
            webChanged = false;
            Render();
            return changed || webChanged;
        }

        public string Render()
        {
            Targets.Clear(); lines.Clear(); swipeable = null; scrollable = null;
            if (dialogs.Count > 0) Dialog(dialogs[dialogs.Count - 1]);
            else if (Top == null) lines.Add("(blank screen)");
            else
            {
                var chain = InView();
                var page = chain.Last();
                bool back = Main.Navigation.ModalStack.Count > 0 || chain.OfType<NavigationPage>().Any(n => n.Navigation.NavigationStack.Count > 1);
                var menu = chain.OfType<FlyoutPage>().FirstOrDefault();
                lines.Add("=== " + string.Join(" ", new[] { back ? "←" : null, page.Title, menu == null ? null : menu.IsPresented ? "(menu open)" : "(☰ menu)",
                    page.IsBusy ? "(loading…)" : null }.Where(x => !string.IsNullOrEmpty(x))) + " ===");
                foreach (var t in chain.OfType<TabbedPage>())
                    Inline("tabs:", () => { foreach (var c in t.Children) Act(c, (c == t.CurrentPage ? "*" : "") + c.Title, _ => t.CurrentPage = c); });
                var tools = chain.SelectMany(p => p.ToolbarItems).ToList();
                if (tools.Count > 0) Inline("toolbar:", () => { foreach (var ti in tools) Act(ti, string.IsNullOrEmpty(ti.Text) ? $"({Image(ti.IconImageSource)})" : ti.Text, _ => ((IMenuItemController)ti).Activate()); });
                if (page is ContentPage cp) Walk(cp.Content);
                // Snackbars and notifications (PushNotifyLocal) stay until tapped.
                foreach (var n in PushNotifyLocal.Plugin.CrossLocalNotifications.Shown.ToList())
                    Act(null, n.Text, _ => { PushNotifyLocal.Plugin.CrossLocalNotifications.Shown.Remove(n); n.Tap(); });
            }
            return Text = string.Join(Environment.NewLine, lines);
        }

        void Dialog(object d)
        {
            if (d is AlertArguments a)
            {
                lines.Add($"=== dialog: {a.Title} ===");
                if (!string.IsNullOrEmpty(a.Message)) lines.Add(a.Message);
                Inline("", () => { if (a.Accept != null) Act(null, a.Accept, _ => Answer(a, true)); if (a.Cancel != null) Act(null, a.Cancel, _ => Answer(a, false)); });
            }
            else if (d is ActionSheetArguments s)
            {
                lines.Add($"=== choose: {s.Title} ===");
                foreach (var b in new[] { s.Destruction }.Concat(s.Buttons ?? new string[0]).Concat(new[] { s.Cancel }).Where(b => b != null))
                    Act(null, b, _ => Answer(s, b));
            }
        }

        void Answer(object d, object result)
        {
            dialogs.Remove(d);
            if (d is AlertArguments a) a.SetResult((bool)result); else ((ActionSheetArguments)d).SetResult((string)result);
        }

        public string Back()
        {
            if (dialogs.Count > 0) { var d = dialogs.Last(); Answer(d, d is AlertArguments ? (object)false : ((ActionSheetArguments)d).Cancel); return null; }
            if (Main == null) return "(nothing on screen)";
            var chain = InView();
            var open = chain.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented);
            if (open != null) { open.IsPresented = false; return null; }
            var modal = Main.Navigation.ModalStack.LastOrDefault();
            if (modal != null) { if (!modal.SendBackButtonPressed()) Main.Navigation.PopModalAsync(); return null; }
            // When no page handles back, the app stays open and only this message comes back,
            // where Android would finish the activity.
            return Main.SendBackButtonPressed() ? null : "(back: nothing to go back to, the app would close)";
        }

        public string Menu()
        {
            var chain = InView();
            var f = chain.OfType<FlyoutPage>().FirstOrDefault();
            if (f == null) return "(no side menu here)";
            f.IsPresented = !f.IsPresented;
            return null;
        }

        // Swipes the first swipeable view on screen (e.g. a card carousel): left shows the next card.
        public string Swipe(string dir)
        {
            var d = dir == "left" ? SwipeDirection.Left : dir == "right" ? SwipeDirection.Right : throw new ArgumentException("say left or right");
            var g = swipeable?.GestureRecognizers.OfType<SwipeGestureRecognizer>().FirstOrDefault(s => s.Direction.HasFlag(d));
            if (g == null) return "(nothing to swipe here)";
            // The swipe goes straight to the recognizer, with no drag distance or Threshold
            // checked as on a real device.
            g.SendSwiped(swipeable, d);
            return null;
        }

        // Scrolls the first list on screen down by ten rows: they come into view (a paged list asks for its next page).
        public string Scroll()
        {
            if (scrollable == null) return "(nothing to scroll here)";
            scrolled.GetOrCreateValue(scrollable).Value += 10;
            return null;
        }

        void Line(string s) { if (string.IsNullOrWhiteSpace(s)) return; if (inline != null) inline.Add(s.Trim()); else lines.Add(s.Trim()); }

        string Collect(Action body)
        {
            var saved = inline;
            inline = new List<string>();
            body();
            var text = string.Join(" · ", inline);
            inline = saved;
            return text;
        }

        string Inline(string head, Action body) { var text = Collect(body); Line(head + " " + text); return text; }

        Target Act(Element e, string text, Action<string> act, Action body = null)
        {
            var t = new Target { Element = e, Act = act };
            Targets.Add(t);
            var head = $"[{Targets.Count}]";
            if (body != null) t.Text = Inline(head, body);
            else { t.Text = text; Line($"{head} {text}"); }
            return t;
        }

        void Walk(Element e)
        {
            if (e == null || e is VisualElement v && !v.IsVisible) return;
            if (swipeable == null && (e as View)?.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any() == true) swipeable = (View)e;
            var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps?.Count > 0) Act(e, null, _ => taps.ForEach(t => t.SendTapped((View)e)), () => Inner(e));
            else Inner(e);
        }

        void Inner(Element e)
        {
            switch (e)
            {
                case Label l:
                    Line(l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text);
                    foreach (var span in l.FormattedText?.Spans.Where(s => s.GestureRecognizers.Count > 0) ?? Enumerable.Empty<Span>())
                        Act(span, $"link {span.Text}", _ => { foreach (var t in span.GestureRecognizers.OfType<TapGestureRecognizer>()) t.SendTapped(l); });
                    break;
                case Button b: Act(b, $"({b.Text}){(b.IsEnabled ? "" : " disabled")}", _ => { if (b.IsEnabled) b.SendClicked(); }); break;
                case ImageButton ib: Act(ib, $"({Image(ib.Source)})", _ => ib.SendClicked()); break;
                // The whole text is set at once and Completed follows right away, as if return had
                // been pressed after typing.
                case Entry en: Act(en, $"entry: {Input(en.Text, en.Placeholder, en.IsPassword)}", s => { en.Text = Need(s); en.SendCompleted(); }); break;
                case Editor ed: Act(ed, $"editor: {Input(ed.Text, ed.Placeholder, false)}", s => { ed.Text = Need(s); ed.SendCompleted(); }); break;
                case Picker p: Act(p, $"picker {p.Title}: {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")}", s => p.SelectedIndex = Pick(p, Need(s))); break;
                case Switch sw: Act(sw, $"switch: {(sw.IsToggled ? "on" : "off")}", s => sw.IsToggled = s == null ? !sw.IsToggled : OnOff(s)); break;
                case CheckBox cb: Act(cb, $"checkbox: {(cb.IsChecked ? "on" : "off")}", s => cb.IsChecked = s == null ? !cb.IsChecked : OnOff(s)); break;
                case DatePicker dp: Act(dp, $"date: {dp.Date:dd/MM/yyyy}", s => dp.Date = DateTime.ParseExact(Need(s), "dd/MM/yyyy", CultureInfo.InvariantCulture)); break;
                case VelvoMex.Services.BarcodeScannerXF.BarCodePageRender bc: Act(bc, "camera: [N code = the code it reads]", s => bc.TextBarCode = Need(s)); break;
                case ActivityIndicator ai: if (ai.IsRunning) Line("(loading…)"); break;
                case WebView w: Web(w); break;
                case ListView lv: Rows(lv); break;
                case Layout lay when lay.Children.Count > 0: foreach (var c in lay.Children) Walk(c); break;
                default:
                    var type = e.GetType();
                    if (type.GetProperty("Source")?.GetValue(e) is ImageSource src) Line($"(img {Image(src)})");
                    else if (type.GetProperty("ItemsSource")?.GetValue(e) is IEnumerable items && type.GetProperty("ItemTemplate")?.GetValue(e) is DataTemplate tpl) Items((View)e, items, tpl);
                    break;
            }
        }

        static string Need(string s) => s ?? throw new ArgumentException("give a value too: N text");
        static bool OnOff(string s) => s == "on" || (s == "off" ? false : throw new ArgumentException("say on or off"));

        static string Input(string text, string placeholder, bool password) =>
            string.IsNullOrEmpty(text) ? $"[{placeholder}]" : password ? new string('•', text.Length) : text;

        static string Image(ImageSource s) => s switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.Segments.LastOrDefault(),
            null => "",
            _ => "picture"
        };

        static int Pick(Picker p, string s)
        {
            var i = p.Items.ToList().FindIndex(x => string.Equals(x?.Trim(), s?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (i < 0 && int.TryParse(s, out var n) && n >= 1 && n <= p.Items.Count) i = n - 1;
            if (i < 0) i = p.Items.ToList().FindIndex(x => x != null && x.IndexOf(s ?? "", StringComparison.OrdinalIgnoreCase) >= 0);
            return i >= 0 ? i : throw new ArgumentException($"no item \"{s}\" in picker {p.Title}");
        }

        void Web(WebView w)
        {
            Line("(web " + (w.Source is UrlWebViewSource u ? u.Url : w.Source is HtmlWebViewSource h ? Short(h.Html) : "") + ")");
            // Navigating and Navigated fire once for each new source, always with Success and
            // nothing actually loaded, whereas a real WebView loads the page and can report
            // failure.
            if (w.Source == null || loaded.TryGetValue(w, out var last) && last == w.Source) return;
            loaded.AddOrUpdate(w, w.Source);
            webChanged = true;
            var url = (w.Source as UrlWebViewSource)?.Url;
            w.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, w.Source, url));
            w.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, w.Source, url, WebNavigationResult.Success));
        }

        static string Short(string html)
        {
            var src = System.Text.RegularExpressions.Regex.Replace(html ?? "", "<[^>]*\\ssrc=\"([^\"]*)\"[^>]*>", " $1 "); // a video or picture shows its address
            var t = System.Text.RegularExpressions.Regex.Replace(src, "<[^>]*>|\\s+", " ").Trim();
            return t.Length > 80 ? t.Substring(0, 80) + "…" : t;
        }

        void Rows(ListView lv)
        {
            if (lv.Header is View hv) Walk(hv);
            var items = lv.TemplatedItems;
            if (lv.IsGroupingEnabled)
                for (int g = 0; g < items.Count; g++)
                {
                    var grp = ((ITemplatedItemsList<Cell>)items).GetGroup(g);
                    Line("— " + Collect(() => Cell(grp.HeaderContent)) + " —");
                    for (int j = 0; j < grp.Count; j++) { int gi = g, ji = j; Row(lv, grp[j], j, c => lv.NotifyRowTapped(gi, ji, c)); }
                }
            else
                for (int i = 0; i < items.Count; i++) { int ii = i; Row(lv, items[i], i, c => lv.NotifyRowTapped(ii, c)); }
            if (lv.Footer is View fv) Walk(fv);
        }

        void Row(ListView lv, Cell cell, int index, Action<Cell> tap)
        {
            if (scrollable == null) scrollable = lv;
            // Rows at or past ten plus the rows scrolled get no CellAppearing, each cell gets it
            // only once, and CellDisappearing is never sent, unlike a real ListView, which raises
            // both as rows scroll in and out.
            if (index < 10 + scrolled.GetOrCreateValue(lv).Value && !appeared.TryGetValue(cell, out _)) { appeared.Add(cell, null); lv.SendCellAppearing(cell); }
            Act(cell, null, _ => tap(cell), () => Cell(cell));
        }

        void Cell(Cell c)
        {
            if (c is ViewCell vc) Walk(vc.View);
            else if (c is TextCell tc) { Line(tc.Text); Line(tc.Detail); }
        }

        void Items(View owner, IEnumerable items, DataTemplate template)
        {
            var cache = made.GetOrCreateValue(owner);
            foreach (var item in items)
            {
                if (item == null) continue;
                if (!cache.TryGetValue(item, out var view))
                {
                    var el = (Element)(template is DataTemplateSelector sel ? sel.SelectTemplate(item, owner) : template).CreateContent();
                    el.BindingContext = item;
                    el.Parent = owner;
                    cache[item] = view = el is ViewCell vc ? vc.View : el as View;
                }
                if (owner is SelectableItemsView s && s.SelectionMode != SelectionMode.None) Act(view, null, _ => s.SelectedItem = item, () => Walk(view));
                else Walk(view);
            }
        }
    }
}
