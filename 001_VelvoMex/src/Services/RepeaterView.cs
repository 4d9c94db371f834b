/*
 * Any change, a new source, a new template or any collection notification, rebuilds every child
 * from scratch, so even a single insert recreates all rows.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace VelvoMex.Services
{
    // Stack of views made from HeaderTemplate and one ItemTemplate (or selector) per item of ItemsSource.
    public class RepeaterView : StackLayout
    {
        /// <summary>
        /// A new source moves the CollectionChanged handler from the old list to the new one, then
        /// rebuilds.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: ItemsSourceChanged);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).Rebuild());
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).Rebuild());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public DataTemplate HeaderTemplate
        {
            get { return (DataTemplate)GetValue(HeaderTemplateProperty); }
            set { SetValue(HeaderTemplateProperty, value); }
        }

        public RepeaterView()
        {
            // Overrides StackLayout's default spacing so rows sit flush unless Spacing is set
            // again.
            Spacing = 0;
        }

        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (RepeaterView)bindable;
            // Unhooking the replaced list stops its later changes from rebuilding this view and
            // drops its reference to this view.
            if (oldValue is INotifyCollectionChanged oldList)
                oldList.CollectionChanged -= view.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newList)
                newList.CollectionChanged += view.OnCollectionChanged;
            view.Rebuild();
        }

        /// <summary>
        /// Every change kind, even one add, triggers a full rebuild.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            // Clearing first keeps rebuilds from duplicating children; the header then goes in
            // ahead of the items.
            Children.Clear();
            if (HeaderTemplate != null)
                Children.Add(CreateView(HeaderTemplate));
            // With no source or no item template only the header remains, e.g. a null ItemsSource
            // shows the header alone.
            if (ItemsSource == null || ItemTemplate == null)
                return;
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template per item; a plain template is used for
                // all.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var view = CreateView(template);
                // Set after creation, so the template's bindings resolve against the item.
                view.BindingContext = item;
                Children.Add(view);
            }
        }

        private static View CreateView(DataTemplate template)
        {
            var content = template.CreateContent();
            // A ViewCell, as ListView item templates produce, is unwrapped to its inner View; any
            // other non-View content throws InvalidCastException.
            return content is ViewCell cell ? cell.View : (View)content;
        }
    }
}
