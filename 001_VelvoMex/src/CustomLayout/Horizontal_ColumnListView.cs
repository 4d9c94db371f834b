/*
 * Lays items out row by row in a grid of equal-width columns. Each change to NoOfColumns,
 * ItemTemplate or ItemsSource, and each change event from an observable ItemsSource, runs Rebuild.
 * Rebuild discards all children and creates one view per item from the template. ItemAdded fires
 * for each view once its BindingContext is set and it has been placed.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    // Grid that lays out one ItemTemplate view per item of ItemsSource, NoOfColumns per row.
    public class Horizontal_ColumnListView : Grid
    {
        public static readonly BindableProperty NoOfColumnsProperty = BindableProperty.Create(nameof(NoOfColumns), typeof(int), typeof(Horizontal_ColumnListView), 1, propertyChanged: (b, o, n) => ((Horizontal_ColumnListView)b).Rebuild());
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Horizontal_ColumnListView), null, propertyChanged: (b, o, n) => ((Horizontal_ColumnListView)b).Rebuild());
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(Horizontal_ColumnListView), null, propertyChanged: ItemsSourceChanged);

        public event Horizontal_ColumnListViewItemAddedEventHandler ItemAdded;

        public int NoOfColumns
        {
            get { return (int)GetValue(NoOfColumnsProperty); }
            set { SetValue(NoOfColumnsProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (Horizontal_ColumnListView)bindable;
            // Moves the CollectionChanged subscription from the old list to the new one, so a
            // replaced collection no longer triggers rebuilds.
            if (oldValue is INotifyCollectionChanged oldList)
                oldList.CollectionChanged -= view.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newList)
                newList.CollectionChanged += view.OnCollectionChanged;
            view.Rebuild();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            // Views are not reused on a rebuild, so any state held in them is lost.
            Children.Clear();
            ColumnDefinitions.Clear();
            for (int c = 0; c < NoOfColumns; c++)
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // A value below 1 leaves the grid empty and keeps the modulo and division below from
            // using zero.
            if (ItemsSource == null || ItemTemplate == null || NoOfColumns < 1)
                return;
            int i = 0;
            foreach (var item in ItemsSource)
            {
                // The cast throws if the template does not produce a View.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                // The column is the index modulo the column count and the row is the index divided
                // by it, so with 3 columns item 4 lands at column 1, row 1.
                Children.Add(view, i % NoOfColumns, i / NoOfColumns);
                ItemAdded?.Invoke(this, new Horizontal_ColumnListViewItemAddedEventArgs(view, item));
                i++;
            }
        }
    }
}
