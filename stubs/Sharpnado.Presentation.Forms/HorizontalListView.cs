// Stand-in for Sharpnado.Presentation.Forms (HorizontalListView, DraggableViewCell): a Grid with one child per item built from ItemTemplate; drag and drop reorders the list.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Sharpnado.Presentation.Forms.RenderedViews
{
    /// <summary>
    /// Lays items out in a plain Grid. Any bindable property change clears and rebuilds every child
    /// from ItemTemplate or its selector: one column per item in Linear layout, or ColumnCount
    /// columns in Grid layout wrapping into rows. With drag and drop on, a drop moves the item
    /// within an IList source, rebuilds, and runs DragAndDropEndedCommand.
    /// </summary>
    public enum HorizontalListViewLayout { Linear, Grid }

    public class DraggableViewCell : ViewCell { }

    public class HorizontalListView : Grid
    {
        static BindableProperty P<T>(string name, T def) =>
            BindableProperty.Create(name, typeof(T), typeof(HorizontalListView), def, propertyChanged: (b, o, n) => ((HorizontalListView)b).Rebuild());
        public static readonly BindableProperty ItemsSourceProperty = P<IEnumerable>(nameof(ItemsSource), null);
        public static readonly BindableProperty ItemTemplateProperty = P<DataTemplate>(nameof(ItemTemplate), null);
        public static readonly BindableProperty ColumnCountProperty = P(nameof(ColumnCount), 1);
        public static readonly BindableProperty ItemWidthProperty = P(nameof(ItemWidth), 0d);
        public static readonly BindableProperty ItemHeightProperty = P(nameof(ItemHeight), 0d);
        public static readonly BindableProperty ItemSpacingProperty = P(nameof(ItemSpacing), 0d);
        public static readonly BindableProperty CollectionPaddingProperty = P(nameof(CollectionPadding), default(Thickness));
        /// <summary>
        /// Only triggers a rebuild in this stub; nothing scrolls because the view is a plain Grid,
        /// unlike Sharpnado, whose list scrolls horizontally.
        /// </summary>
        public static readonly BindableProperty DisableScrollProperty = P(nameof(DisableScroll), false);
        public static readonly BindableProperty EnableDragAndDropProperty = P(nameof(EnableDragAndDrop), false);
        public static readonly BindableProperty DragAndDropEndedCommandProperty = P<ICommand>(nameof(DragAndDropEndedCommand), null);
        public static readonly BindableProperty ListLayoutProperty = P(nameof(ListLayout), HorizontalListViewLayout.Linear);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int ColumnCount { get => (int)GetValue(ColumnCountProperty); set => SetValue(ColumnCountProperty, value); }
        public double ItemWidth { get => (double)GetValue(ItemWidthProperty); set => SetValue(ItemWidthProperty, value); }
        public double ItemHeight { get => (double)GetValue(ItemHeightProperty); set => SetValue(ItemHeightProperty, value); }
        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public Thickness CollectionPadding { get => (Thickness)GetValue(CollectionPaddingProperty); set => SetValue(CollectionPaddingProperty, value); }
        public bool DisableScroll { get => (bool)GetValue(DisableScrollProperty); set => SetValue(DisableScrollProperty, value); }
        public bool EnableDragAndDrop { get => (bool)GetValue(EnableDragAndDropProperty); set => SetValue(EnableDragAndDropProperty, value); }
        public ICommand DragAndDropEndedCommand { get => (ICommand)GetValue(DragAndDropEndedCommandProperty); set => SetValue(DragAndDropEndedCommandProperty, value); }
        public HorizontalListViewLayout ListLayout { get => (HorizontalListViewLayout)GetValue(ListLayoutProperty); set => SetValue(ListLayoutProperty, value); }
        int _dragFrom = -1;

        void Rebuild()
        {
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            Padding = CollectionPadding;
            RowSpacing = ColumnSpacing = ItemSpacing;
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || ItemTemplate == null) return;
            var grid = ListLayout == HorizontalListViewLayout.Grid;
            var cols = Math.Max(1, grid ? ColumnCount : items.Count);
            for (var c = 0; c < cols; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = grid ? GridLength.Star : ItemWidth > 0 ? new GridLength(ItemWidth) : GridLength.Auto });
            for (var r = 0; r < (items.Count + cols - 1) / cols; r++)
                RowDefinitions.Add(new RowDefinition { Height = ItemHeight > 0 ? new GridLength(ItemHeight) : GridLength.Auto });
            for (var i = 0; i < items.Count; i++)
            {
                var t = ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(items[i], this) : ItemTemplate;
                var content = t.CreateContent();
                var view = content is ViewCell vc ? vc.View : (View)content;
                view.BindingContext = items[i];
                if (EnableDragAndDrop)
                {
                    var index = i;
                    var drag = new DragGestureRecognizer();
                    drag.DragStarting += (s, e) => _dragFrom = index;
                    var drop = new DropGestureRecognizer();
                    drop.Drop += (s, e) => { if (_dragFrom >= 0) MoveItem(_dragFrom, index); _dragFrom = -1; };
                    view.GestureRecognizers.Add(drag);
                    view.GestureRecognizers.Add(drop);
                }
                Children.Add(view, i % cols, i / cols);
            }
        }

        public void MoveItem(int from, int to)
        {
            if (ItemsSource is IList list && from != to)
            {
                var item = list[from];
                list.RemoveAt(from);
                list.Insert(to, item);
                Rebuild();
            }
            DragAndDropEndedCommand?.Execute(this);
        }
    }
}
