/*
 * Builds an outlined search box as a four-column grid: an entry, a clear button that shows only
 * while the entry has text, a thin divider and a search button. PlaceholderText, SearchText and
 * TypeKeyboard store their bindable values and also copy them into the inner entry from their
 * setters. Pressing the keyboard's confirm key or tapping the search button reads the entry's
 * current text and hands it first to the TappedTimKiem command, then to EventTimKiem listeners.
 * Text typed by the user stays in the entry and is not written back into SearchText.
 */
using System;
using System.Windows.Input;
using VelvoMex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    public class TimKiem_InputView : ContentView
    {
        private static readonly BindableProperty TypeKeyboardProperty = BindableProperty.Create<TimKiem_InputView, Keyboard>(w => w.TypeKeyboard, Keyboard.Text);
        private static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create<TimKiem_InputView, string>(w => w.PlaceholderText, "Nhập tìm kiếm");
        private static readonly BindableProperty SearchTextProperty = BindableProperty.Create<TimKiem_InputView, string>(w => w.SearchText, string.Empty);
        public static readonly BindableProperty TappedTimKiemProperty = BindableProperty.Create(propertyName: nameof(TappedTimKiem),
              returnType: typeof(ICommand),
              declaringType: typeof(TimKiem_InputView),
              defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public TimKiem_InputView()
        {
            _viewEntry = new EntrySearchCustom();
            AddViews();
        }

        public event System.EventHandler EventTimKiem;
        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            // Only this CLR setter copies the value to the entry; a value applied through SetValue
            // or a binding changes the stored property but leaves the entry unchanged.
            set {
                SetValue(PlaceholderTextProperty, value);
                _viewEntry.Placeholder = value;
            }
        }
        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set {
                SetValue(SearchTextProperty, value);
                _viewEntry.Text = value;
            }
        }

        public Keyboard TypeKeyboard
        {
            get => (Keyboard)GetValue(TypeKeyboardProperty);
            set
            {
                SetValue(TypeKeyboardProperty, value);
                _viewEntry.Keyboard = value;
            }
        }
        /// <summary>
        /// The forwarding setters and the search handlers all write to or read from this entry; the
        /// constructor assigns it before any of them can run.
        /// </summary>
        private EntrySearchCustom _viewEntry { get; set; }
        public ICommand TappedTimKiem { 
            get => (ICommand)GetValue(TappedTimKiemProperty);
            set => SetValue(TappedTimKiemProperty, value);
        }
        
        private void AddViews()
        {
            var frame = new Frame
            {
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                Padding = 5,
                Margin = 5,
                HeightRequest = 38,
                CornerRadius = 5,
                OutlineColor = Color.FromHex("#E0E0E0"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            var grid = new Grid
            {
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(5, 0, 0, 0)
            };

            // Column widths: the entry takes the remaining space, then 30 for the clear button, 1
            // for the divider and 48 for the search button.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(48) });
            // Starts from the stored placeholder and search text, which during construction are
            // still the property defaults.
            _viewEntry = new EntrySearchCustom
            {
                VerticalOptions = LayoutOptions.Center,
                Placeholder = PlaceholderText,
                Text = SearchText,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Completed fires when the user confirms input on the keyboard, so that key searches
            // just like the search button.
            _viewEntry.Completed += (object sender, EventArgs e) => {
                OnTimKiemHoSo(sender, e, _viewEntry.Text);
            };
            var button_clear = new ImageButton
            {
                Source = "close_gray_32dp.png",
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.End,
                Margin = 2,
                Padding = 5,
                IsVisible =false,
            };

            button_clear.Clicked += (object sender, System.EventArgs e) =>
            {
                // Clearing raises TextChanged, which hides this button again; it does not start a
                // search.
                _viewEntry.Text = "";
            };

            _viewEntry.TextChanged += (object sender, Xamarin.Forms.TextChangedEventArgs e) =>
            {
                // Null and empty text both hide the button, so it is visible only while the entry
                // holds at least one character.
                if (!string.IsNullOrEmpty(_viewEntry.Text))
                { button_clear.IsVisible = true; }
                else
                {
                    button_clear.IsVisible = false;
                }
            };


            var boxView = new BoxView
            {
                WidthRequest = 1,
                Margin = new Thickness(0,1),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#DDDDDD")
            };
            var imgButton = new ImageButton
            {
                Source = "search_gray_32dp.png",
                BackgroundColor = Color.Transparent,
                Padding = 5
            };
            imgButton.Clicked += (object sender, EventArgs e) => {
                OnTimKiemHoSo(sender, e, _viewEntry.Text);
            };
            grid.Children.Add(_viewEntry, 0, 0);
            grid.Children.Add(button_clear, 1, 0);
            grid.Children.Add(boxView, 2, 0);
            grid.Children.Add(imgButton, 3, 0);
            
            frame.Content = grid;
            Content = frame;
        }

        private void OnTimKiemHoSo(object sender, EventArgs e, string param)
        {
            // The command runs before the event and each is skipped when unset; with text abc,
            // TappedTimKiem executes with "abc" and then listeners receive "abc".
            if (TappedTimKiem != null)
            {
                TappedTimKiem?.Execute(param);
            }
            if(EventTimKiem != null)
            { 
                // The text is passed as sender in place of this view, which is how
                // TimKiemInput_BarcodeView reads the search value.
                EventTimKiem?.Invoke(param, e);
            }
        }
    }
}
