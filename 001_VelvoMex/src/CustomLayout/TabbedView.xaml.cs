/*
 * Two-button tab header whose highlight follows the bindable TapActive string: "1" highlights the
 * first button and any other non-null value highlights the second. A click either hands "1" or "2"
 * to TappedCommand or, if no command is bound, sets TapActive itself. Because TapActive binds
 * two-way by default, that local change also reaches the binding source. The button captions come
 * from TextTap1 and TextTap2 and are copied onto the buttons whenever those properties change.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabbedView : ContentView
    {
        public TabbedView()
        {
            // This assigns the XAML-named buttons, which the property handlers below touch, so it
            // must run before any property is set.
            InitializeComponent();
        }

        public static readonly BindableProperty TapActiveProperty = BindableProperty.Create(nameof(TapActive), typeof(string), typeof(TabbedView), defaultValue: "", propertyChanged: TapActivePropertyChanged, defaultBindingMode: BindingMode.TwoWay);
        static readonly BindableProperty TextTap1Property = BindableProperty.Create(propertyName: nameof(TextTap1),
                    returnType: typeof(string),
                    declaringType: typeof(TabbedView)

                  );
        public string TextTap1
        {
            get { return (string)GetValue(TextTap1Property); }
            set { SetValue(TextTap1Property, value); }
        }
        static readonly BindableProperty TextTap2Property = BindableProperty.Create(propertyName: nameof(TextTap2),
            returnType: typeof(string),
            declaringType: typeof(TabbedView)
          );
        public string TextTap2
        {
            get { return (string)GetValue(TextTap2Property); }
            set { SetValue(TextTap2Property, value); }
        }
        static void TapActivePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            TabbedView tapped = bindable as TabbedView;
            if (tapped != null)
            {
                // A null value leaves both buttons in their previous colors.
                if (newValue == null) return;
                var data = newValue.ToString();
                // Only the exact string "1" selects the first tab; "2", "" or "abc" all fall to
                // the else branch and highlight the second.
                if (data == "1")
                {
                    tapped.TextTap1_Btn.TextColor = Color.White;
                    tapped.TextTap1_Btn.BackgroundColor = Color.FromHex("#1E88E5");
                    tapped.TextTap2_Btn.TextColor = Color.FromHex("#1E88E5");
                    tapped.TextTap2_Btn.BackgroundColor = Color.Transparent;
                }
                else
                {
                    tapped.TextTap2_Btn.TextColor = Color.White;
                    tapped.TextTap2_Btn.BackgroundColor = Color.FromHex("#1E88E5");
                    tapped.TextTap1_Btn.TextColor = Color.FromHex("#1E88E5");
                    tapped.TextTap1_Btn.BackgroundColor = Color.Transparent;
                }
            }
        }
        public string TapActive
        {
            get { return (string)GetValue(TapActiveProperty); }
            set { SetValue(TapActiveProperty, value); }
        }
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(TabbedView), null, BindingMode.OneWay);
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // The button text is updated only when TextTap1 or TextTap2 is actually set, not from
            // any other change.
            if (propertyName == TextTap1Property.PropertyName)
            {
                TextTap1_Btn.Text = TextTap1;
            }
            if (propertyName == TextTap2Property.PropertyName)
            {
                TextTap2_Btn.Text = TextTap2;
            }
        }

        private void TextTap1_Btn_Clicked(object sender, EventArgs e)
        {
            // When a command is bound, TapActive is not touched here, so the highlight moves only
            // if the command's owner updates the bound TapActive value.
            if (TappedCommand != null)
            {
                TappedCommand?.Execute("1");
            }
            else
            {
                TapActive = "1";
            }
        }

        private void TextTap2_Btn_Clicked(object sender, EventArgs e)
        {
            if (TappedCommand != null)
            {
                TappedCommand?.Execute("2");
            }
            else
            {
                TapActive = "2";
            }
        }
    }
}
