/*
 * Composes a horizontal search bar with a barcode image button on the left and a TimKiem_InputView
 * filling the rest. AddViews builds both children in the constructor and keeps the inner input in
 * timKiem_Input, so later SearchText changes can be forwarded to it. A search raised by the inner
 * view's EventTimKiem arrives carrying the entered text as its sender and is passed on to
 * SearchCommand. A barcode tap runs BarcodeCommand, and either command left null makes its action
 * do nothing.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    public class TimKiemInput_BarcodeView : ContentView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(
            propertyName: nameof(SearchCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(TimKiemInput_BarcodeView),
            defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BarcodeCommandProperty = BindableProperty.Create(
            propertyName: nameof(BarcodeCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(TimKiemInput_BarcodeView),
            defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Only changes after construction reach the inner input: propertyChanged is not raised for
        /// the empty-string default, and the handler writes into timKiem_Input, which AddViews
        /// creates.
        /// </summary>
        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(
            propertyName: nameof(SearchText),
            returnType: typeof(string),
            declaringType: typeof(TimKiemInput_BarcodeView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay, propertyChanged: SearchTextPropertyChanged);
        TimKiem_InputView timKiem_Input;

        public TimKiemInput_BarcodeView() { 
            this.AddViews();
        }
        public ICommand SearchCommand { 
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }
        public ICommand BarcodeCommand { 
            get => (ICommand)GetValue(BarcodeCommandProperty);
            set => SetValue(BarcodeCommandProperty, value);
        }
        private static void SearchTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            try
            {
                var view = (TimKiemInput_BarcodeView)bindable;
                // A null new value is ignored, so setting SearchText to null leaves the inner
                // entry's text as it was.
                if (view != null && newValue != null)
                {
                    view.timKiem_Input.SearchText = (string)newValue;
                }
            }
            catch (Exception e)
            {
                // A failure while forwarding is only written out with its source and breaks into
                // the debugger; the bindable value itself is already stored by then.
                Console.WriteLine("IOException source: {0}", e.Source);
                System.Diagnostics.Debugger.Break();
            }
        }
        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }
        private void AddViews()
        {
            StackLayout stack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                Orientation = StackOrientation.Horizontal
            };
            ImageButton imgButton = new ImageButton
            {
                Source = "barcode.png",
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                Padding = 0
            };
            imgButton.Clicked += (object sender, EventArgs e) => {
               OnBarcodeCommand(sender, e);
           };
            timKiem_Input = new TimKiem_InputView
            {
                PlaceholderText = "Số biên nhận: 123456789",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The inner view raises this event both for the keyboard's confirm key and for its own
            // search button.
            timKiem_Input.EventTimKiem += (object sender, EventArgs e) => {
                OnTimKiemHoSo(sender, e);   
            };
            // Adding the button first places the barcode icon to the left of the input.
            stack.Children.Add(imgButton);
            stack.Children.Add(timKiem_Input);
            Content = stack;
        }

        private void OnTimKiemHoSo(object sender, EventArgs e)
        {
            // The inner view passes the entered text as sender, so typing 123456789 and searching
            // executes SearchCommand with "123456789"; a null entry text gives a null parameter.
            var value = sender?.ToString();
            if (SearchCommand != null)
            {
                SearchCommand.Execute(value);
            }
        }

        private void OnBarcodeCommand(object sender, EventArgs e)
        {
            if (BarcodeCommand != null)
            {
                // CanExecute is not consulted and the command always receives null as its
                // parameter.
                BarcodeCommand.Execute(null);
            }
        }
    }
}
