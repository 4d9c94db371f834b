/*
 * A list row that shows an attachment icon and a file name, plus either a circular
 * download-progress control or an open button in the same cell. Bindable properties copy their
 * values into the child controls through propertyChanged callbacks, and IsDownloaded decides which
 * of the two right-hand controls is visible. Taps go to two commands: TappedDownloadFile from the
 * progress control and TappedXemFile from the open button or row. The command parameter is
 * TapTinItem when it is set, and UrlTapTin otherwise. The constructor builds the children first,
 * so every callback can reach them, and two flags keep each handler set from being attached twice.
 */
using Plugin.Media.Abstractions;
using ProgressBarCustom.Control;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    /// <summary>
    /// Values are pushed into the children in callbacks rather than bound, and a callback returns
    /// early on null, so setting a property back to null leaves the child showing its previous
    /// value.
    /// </summary>
    public class ItemListTapTinView : ContentView
    {
        public static readonly BindableProperty TapTinItemProperty = BindableProperty.Create("TapTinItem", typeof(object), typeof(ItemListTapTinView), null, BindingMode.OneWay, propertyChanged: TapTinItemPropertyChanged);
        public object TapTinItem
        {
            get { return GetValue(TapTinItemProperty); }
            set { SetValue(TapTinItemProperty, value); }
        }
        /// <summary>
        /// This runs on every TapTinItem change, but it only wires handlers; it never touches the
        /// displayed text.
        /// </summary>
        static void TapTinItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ItemListTapTinView;
            if (control == null || newValue == null)
                return;
            // Later item assignments skip this branch. The handlers already attached still pass
            // the new item because they read TapTinItem when the tap happens.
            if (control.itemHandlersAttached)
                return;
            control.itemHandlersAttached = true;
            // On Android the download tap comes from a gesture recognizer on the progress control.
            // Other platforms subscribe to that control's own eventHandler event instead.
            if (Device.RuntimePlatform == "Android")
            {
                // The recognizer and the Clicked handler are added only on the first non-null
                // assignment of TapTinItem, so a reused row runs each command once per tap.
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    // The command gets whatever TapTinItem holds when the tap happens.
                    control.TappedDownloadFile?.Execute(control.TapTinItem);
                };
                control.ProccessBarDownload.GestureRecognizers.Add(tap);
            }
            else
            {
                control.ProccessBarDownload.eventHandler += (s, e) =>
                {
                    control.TappedDownloadFile?.Execute(control.TapTinItem);
                };
            }
            // The open button sends the item to TappedXemFile. The URL branch may also have
            // attached a Clicked handler to this button, but that handler does nothing while
            // TapTinItem is non-null.
            control.buttonMoFile.Clicked += (sender, e) =>
            {
                control.TappedXemFile?.Execute(control.TapTinItem);
            };
        }

        public static readonly BindableProperty TenTapTinProperty = BindableProperty.Create("TenTapTin", typeof(string), typeof(ItemListTapTinView), null, BindingMode.OneWay, propertyChanged: TenTapTinPropertyChanged);





        /// <summary>
        /// These child controls are public fields assigned in AddViews, and every property callback
        /// dereferences them.
        /// </summary>
        public Label IconAttach;
        public Label LabelTenFile;
        public Grid GridView;
        public Button buttonMoFile;
        public CircleProgressBarControl ProccessBarDownload;
        /// <summary>
        /// Each flag is set once and never cleared, so the handler set it guards is attached at
        /// most once for the life of the view.
        /// </summary>
        private bool itemHandlersAttached;
        private bool urlHandlersAttached;

        public string TenTapTin
        {
            get { return (string)GetValue(TenTapTinProperty); }
            set { SetValue(TenTapTinProperty, value); }
        }

        static void TenTapTinPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ItemListTapTinView;
            if (control == null || newValue == null)
                return;
            // Null is filtered out above, so the label keeps its old text when TenTapTin is
            // cleared.
            control.LabelTenFile.Text = newValue.ToString();
        }


        public static readonly BindableProperty UrlTapTinProperty = BindableProperty.Create("UrlTapTin", typeof(string), typeof(ItemListTapTinView), null, BindingMode.OneWay, propertyChanged: UrlTapTinPropertyChanged);

        public static readonly BindableProperty TappedXemFileProperty = BindableProperty.Create("TappedXemFile", typeof(ICommand), typeof(ItemListTapTinView), null, BindingMode.TwoWay);

        public static readonly BindableProperty TappedDownloadFileProperty = BindableProperty.Create("TappedDownloadFile", typeof(ICommand), typeof(ItemListTapTinView), null, BindingMode.TwoWay);

        /// <summary>
        /// The value is forwarded to the progress control as is, with no clamping here, so any
        /// range rule belongs to CircleProgressBarControl.
        /// </summary>
        public static readonly BindableProperty ProgressCunrentProperty = BindableProperty.Create("ProgressCunrent", typeof(int), typeof(ItemListTapTinView), 0, BindingMode.TwoWay, propertyChanged: ProgressCunrentPropertyChanged);

        public static readonly BindableProperty IsDownloadingProperty = BindableProperty.Create("IsDownloading", typeof(bool), typeof(ItemListTapTinView), false, BindingMode.TwoWay, propertyChanged: IsDownloadingChanged);

        public static readonly BindableProperty IsDownloadedProperty = BindableProperty.Create("IsDownloaded", typeof(bool), typeof(ItemListTapTinView), false, BindingMode.TwoWay, propertyChanged: IsDownloadedChanged);
        public string UrlTapTin
        {
            get { return (string)GetValue(UrlTapTinProperty); }
            set { SetValue(UrlTapTinProperty, value); }
        }
        public ICommand TappedXemFile
        {
            get { return (ICommand)GetValue(TappedXemFileProperty); }
            set { SetValue(TappedXemFileProperty, value); }
        }
        public ICommand TappedDownloadFile
        {
            get { return (ICommand)GetValue(TappedDownloadFileProperty); }
            set { SetValue(TappedDownloadFileProperty, value); }
        }
        public int ProgressCunrent
        {
            get { return (int)GetValue(ProgressCunrentProperty); }
            set { SetValue(ProgressCunrentProperty, value); }
        }
        public bool IsDownloading
        {
            get { return (bool)GetValue(IsDownloadingProperty); }
            set { SetValue(IsDownloadingProperty, value); }
        }
        public bool IsDownloaded
        {
            get { return (bool)GetValue(IsDownloadedProperty); }
            set { SetValue(IsDownloadedProperty, value); }
        }
        static void UrlTapTinPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ItemListTapTinView;
            if (control == null || newValue == null)
                return;
            // The progress control appears only for a non-empty URL on a file not yet downloaded.
            // For an empty string the icon below still becomes visible, and the tap handlers are
            // still wired.
            if (!string.IsNullOrEmpty(newValue.ToString()) && !control.IsDownloaded)
            {
                control.ProccessBarDownload.IsVisible = true;
            }
            control.IconAttach.IsVisible = true;
            // Open-on-tap for the whole row is wired only when TapTinItem is still null at this
            // point. Binding order matters: if TapTinItem is applied first, only the item-based
            // handlers exist. If it is applied later, the URL handlers defer to the item handlers
            // and do nothing while TapTinItem is set.
            if (control.TapTinItem == null && !control.urlHandlersAttached)
            {
                control.urlHandlersAttached = true;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    if (control.TapTinItem == null)
                        control.TappedXemFile?.Execute(control.UrlTapTin);
                };
                // The recognizer sits on the whole grid, so a tap anywhere in the row opens the
                // URL, not just a tap on the button.
                control.GridView.GestureRecognizers.Add(tap);
                control.buttonMoFile.Clicked += (sender, e) =>
                {
                    if (control.TapTinItem == null)
                        control.TappedXemFile?.Execute(control.UrlTapTin);
                };
            }
        }

        static void ProgressCunrentPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ItemListTapTinView;
            if (control == null || newValue == null)
                return;
            // The cast assumes an int, which matches the type declared when the property was
            // registered.
            control.ProccessBarDownload.ProgressCunrent = (int)newValue;
        }
        static void IsDownloadingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ItemListTapTinView;
            if (control == null || newValue == null)
                return;
            control.ProccessBarDownload.IsDownloading = (bool)newValue;
        }
        /// <summary>
        /// This callback fires only on a real change. With the default false it never runs at
        /// startup, so both right-hand controls stay hidden until UrlTapTin or IsDownloaded
        /// changes.
        /// </summary>
        static void IsDownloadedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as ItemListTapTinView;
            if (control == null || newValue == null)
                return;
            // True swaps the progress control for the open button. False swaps back and shows the
            // progress control even if no URL was ever set.
            if ((bool)newValue == true)
            {
                control.ProccessBarDownload.IsVisible = false;
                control.buttonMoFile.IsVisible = true;
            }
            else
            {
                control.ProccessBarDownload.IsVisible = true;
                control.buttonMoFile.IsVisible = false;
            }
        }



        public ItemListTapTinView()
        {
            // The children must exist before any bindable property is applied, because each
            // callback writes to them without a null check.
            AddViews();
        }

        void AddViews()
        {
            GridView = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                Padding = 5,
            };
            // Fixed side columns leave the rest to the star column. For a row 300 wide, padding 5
            // on each side and ColumnSpacing 0 leave 290, minus 34 and 40 gives 216 for the file
            // name.
            GridView.ColumnDefinitions.Add(new ColumnDefinition { Width = 34 });
            GridView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            GridView.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
            GridView.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // The one-unit second row holds the divider line under the content row.
            GridView.RowDefinitions.Add(new RowDefinition { Height = 1 });
            IconAttach = new Label
            {
                Text = '\uE226'.ToString(),
                FontFamily = Device.RuntimePlatform == "Android" ? "MaterialIcons.ttf#MaterialIcons" : "Material Icons",
                TextColor = (Color)Xamarin.Forms.Application.Current.Resources["ColorBlue"],
                FontSize = 24,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false

            };
            LabelTenFile = new Label
            {
                Text = null,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };



            ProccessBarDownload = new CircleProgressBarControl
            {
                HeightRequest = 36,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                IsVisible = false
            };

            buttonMoFile = new Button
            {
                HeightRequest = 36,
                WidthRequest = 40,
                Text = "Mở",
                FontSize = 12,
                TextColor = Color.Black,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Gray,
                BorderWidth = 1,
                CornerRadius = 18,
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };

            var boxView = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#EEEEEE")
            };

            GridView.Children.Add(IconAttach, 0, 0);
            GridView.Children.Add(LabelTenFile, 1, 0);
            // The progress control and the button share column 2 of row 0. They overlap, and
            // IsDownloaded keeps only one of them visible.
            GridView.Children.Add(ProccessBarDownload, 2, 0);
            GridView.Children.Add(buttonMoFile, 2, 0);
            GridView.Children.Add(boxView, 0, 1);
            // The span lets the divider run under all three columns.
            Grid.SetColumnSpan(boxView, 3);
            Content = GridView;
        }


    }
}
