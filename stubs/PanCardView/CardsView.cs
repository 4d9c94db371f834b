// Stand-in for PanCardView (CardsView, CarouselView, CubeView): shows the selected item of ItemsSource built from ItemTemplate, with swipe and slide show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using PanCardView.Controls;
using Xamarin.Forms;

namespace PanCardView.EventArgs
{
    // The app only names this namespace (a using in DVDV_DangKyThanhCong); a namespace needs a type to exist.
    public class ItemAppearedEventArgs : System.EventArgs { }
}

namespace PanCardView
{
    /// <summary>
    /// PanCardView's CardsView drags cards with a pan and animates between them; this stub swaps
    /// the view only on a completed left or right swipe, with no animation.
    /// </summary>
    public class CardsView : Grid
    {
        static BindableProperty P<T>(string name, T def, BindingMode mode = BindingMode.OneWay) =>
            BindableProperty.Create(name, typeof(T), typeof(CardsView), def, mode, propertyChanged: (b, o, n) => ((CardsView)b).Changed(name, o, n));
        public static readonly BindableProperty ItemsSourceProperty = P<IEnumerable>(nameof(ItemsSource), null);
        public static readonly BindableProperty ItemTemplateProperty = P<DataTemplate>(nameof(ItemTemplate), null);
        public static readonly BindableProperty SelectedIndexProperty = P(nameof(SelectedIndex), 0, BindingMode.TwoWay);
        public static readonly BindableProperty IsPanInteractionEnabledProperty = P(nameof(IsPanInteractionEnabled), true);
        public static readonly BindableProperty SlideShowDurationProperty = P(nameof(SlideShowDuration), 0);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public bool IsPanInteractionEnabled { get => (bool)GetValue(IsPanInteractionEnabledProperty); set => SetValue(IsPanInteractionEnabledProperty, value); }
        public int SlideShowDuration { get => (int)GetValue(SlideShowDurationProperty); set => SetValue(SlideShowDurationProperty, value); }
        View CurrentView { get; set; }
        bool _timer;

        public CardsView()
        {
            foreach (var d in new[] { SwipeDirection.Left, SwipeDirection.Right })
            {
                var s = new SwipeGestureRecognizer { Direction = d };
                s.Swiped += (_, e) => { if (IsPanInteractionEnabled) Move(e.Direction == SwipeDirection.Left ? 1 : -1); };
                GestureRecognizers.Add(s);
            }
        }

        public List<object> Items => ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        public int CurrentIndex => Items.Count == 0 ? -1 : Math.Max(0, Math.Min(SelectedIndex, Items.Count - 1));
        public void Move(int step) { var n = Items.Count; if (n > 0) SelectedIndex = ((CurrentIndex + step) % n + n) % n; }

        void Changed(string name, object o, object n)
        {
            if (name == nameof(ItemsSource))
            {
                if (o is INotifyCollectionChanged oc) oc.CollectionChanged -= OnCollectionChanged;
                if (n is INotifyCollectionChanged nc) nc.CollectionChanged += OnCollectionChanged;
            }
            if (name == nameof(SlideShowDuration) && !_timer && SlideShowDuration > 0)
            {
                _timer = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(SlideShowDuration), () =>
                {
                    if (SlideShowDuration <= 0) return _timer = false;
                    Move(1);
                    return true;
                });
            }
            if (name != nameof(IsPanInteractionEnabled) && name != nameof(SlideShowDuration)) Render();
        }

        void OnCollectionChanged(object s, NotifyCollectionChangedEventArgs e) => Render();

        void Render()
        {
            if (CurrentView != null) Children.Remove(CurrentView);
            CurrentView = null;
            var items = Items;
            var i = CurrentIndex;
            if (i >= 0 && ItemTemplate != null)
            {
                var t = ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(items[i], this) : ItemTemplate;
                var c = t.CreateContent();
                CurrentView = c is ViewCell vc ? vc.View : c as View;
                if (CurrentView != null)
                {
                    CurrentView.BindingContext = items[i];
                    Children.Insert(0, CurrentView);
                }
            }
            foreach (var ic in Children.OfType<IndicatorsControl>()) ic.Update(items.Count, i);
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is IndicatorsControl ic) ic.Update(Items.Count, CurrentIndex);
        }
    }

    /// <summary>
    /// PanCardView gives CarouselView and CubeView their own animations; here both behave exactly
    /// as CardsView.
    /// </summary>
    public class CarouselView : CardsView { }

    public class CubeView : CardsView { }
}

namespace PanCardView.Controls
{
    public class IndicatorsControl : StackLayout
    {
        public static readonly BindableProperty ToFadeDurationProperty = BindableProperty.Create(nameof(ToFadeDuration), typeof(int), typeof(IndicatorsControl), 0);
        public int ToFadeDuration { get => (int)GetValue(ToFadeDurationProperty); set => SetValue(ToFadeDurationProperty, value); }

        public IndicatorsControl()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.End;
        }

        internal void Update(int count, int index)
        {
            Children.Clear();
            for (var k = 0; k < count; k++) Children.Add(new Label { Text = k == index ? "●" : "○" });
        }
    }

    public class LeftArrowControl : ContentView
    {
        public static readonly BindableProperty ToFadeDurationProperty = BindableProperty.Create(nameof(ToFadeDuration), typeof(int), typeof(LeftArrowControl), 0);
        public int ToFadeDuration { get => (int)GetValue(ToFadeDurationProperty); set => SetValue(ToFadeDurationProperty, value); }
        protected virtual int Step => -1;

        public LeftArrowControl()
        {
            Content = new Label { Text = Step < 0 ? "‹" : "›", FontSize = 30, VerticalOptions = LayoutOptions.Center };
            HorizontalOptions = Step < 0 ? LayoutOptions.Start : LayoutOptions.End;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => (Parent as CardsView)?.Move(Step);
            GestureRecognizers.Add(tap);
        }
    }

    public class RightArrowControl : LeftArrowControl { protected override int Step => 1; }
}
