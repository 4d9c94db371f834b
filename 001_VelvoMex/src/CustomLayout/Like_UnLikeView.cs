/*
 * Builds a like button in code, with a count beside it, and keeps both in step with two bindable
 * properties. The constructor lays out a bordered frame that holds an icon and a caption, followed
 * by a count label. The static change callbacks then rewrite the count text and recolour the icon,
 * caption and border. Tapping the frame runs the bound command, and the view's look changes only
 * when the bound values change.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    public class Like_UnLikeView : ContentView
    {
        /// <summary>
        /// These are kept as fields so the static property-changed callbacks can reach the views
        /// built in AddView.
        /// </summary>
        Frame frameView;
        Label labelIcon_Like, labelText_Like, labelText_SoLike;

        /// <summary>
        /// TwoWay by default, so a value set on the view flows back to the bound source; the
        /// default 0 matches the initial count text built in AddView.
        /// </summary>
        public static readonly BindableProperty IntLuotLikeProperty = BindableProperty.Create(
            "IntLuotLike",
            typeof(int),
            typeof(Like_UnLikeView), 0,
            propertyChanged: IntLuotLikePropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default false matches the grey applied in AddView, and setting true triggers the
        /// blue recolour.
        /// </summary>
        public static readonly BindableProperty IsLikeProperty = BindableProperty.Create(
            "IsLike",
            typeof(bool),
            typeof(Like_UnLikeView), false,
            propertyChanged: IsLikePropertyChanged,
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TappedLikeProperty = BindableProperty.Create(
            "TappedLike",
            typeof(ICommand),
            typeof(Like_UnLikeView),
            defaultBindingMode: BindingMode.OneWay);

        public int IntLuotLike
        {
            set { SetValue(IntLuotLikeProperty, value); }
            get { return (int)GetValue(IntLuotLikeProperty); }
        }


        public bool IsLike
        {
            set { SetValue(IsLikeProperty, value); }
            get { return (bool)GetValue(IsLikeProperty); }
        }


        public ICommand TappedLike
        {
            set { SetValue(TappedLikeProperty, value); }
            get { return (ICommand)GetValue(TappedLikeProperty); }
        }

        public Like_UnLikeView()
        {
            AddView();
        }

        private void AddView()
        {
            // The view starts in the unliked colour because no change callback runs for a
            // property's default value, so the initial look must be set here.
            Color color = Like_UnLikeView.GetColorLike(false);

            StackLayout stackLayout_Main = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5),
                HeightRequest = 40,
                Spacing = 0,
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Horizontal
            };

            StackLayout stackLayout_Like = new StackLayout()
            {
                Spacing = 2,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal,
            };

            frameView = new Frame()
            {
                BorderColor = color,
                Padding = new Thickness(10, 8, 10, 2),
                HasShadow = false,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            labelIcon_Like = new Label()
            {
                Text = "\uE8DC",
                FontFamily = Device.RuntimePlatform == Device.Android ? "MaterialIcons.ttf#MaterialIcons" : "Material Icons",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                TextColor = color
            };

            labelText_Like = new Label()
            {
                Text = "Thích",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = color
            };

            labelText_SoLike = new Label()
            {
                Text = "0 lượt thích",
                Margin = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
            };

            // Only the frame gets this recognizer, so tapping the count label does nothing. The
            // command receives null as its parameter, and the view does not toggle IsLike or the
            // count itself.
            var tapView = new TapGestureRecognizer();
            tapView.Tapped += (s, e) =>
            {
                TappedLike?.Execute(null);
            };

            stackLayout_Like.Children.Add(labelIcon_Like);
            stackLayout_Like.Children.Add(labelText_Like);

            frameView.Content = stackLayout_Like;
            frameView.GestureRecognizers.Add(tapView);

            stackLayout_Main.Children.Add(frameView);
            stackLayout_Main.Children.Add(labelText_SoLike);


            this.Content = stackLayout_Main;
        }

        private static void IntLuotLikePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (Like_UnLikeView)bindable;
            if (control == null || newValue == oldValue)
            {
                return;
            }
            // For example, setting IntLuotLike to 12 yields the text "12 lượt thích".
            control.labelText_SoLike.Text = newValue.ToString() + " lượt thích";
        }


        private static void IsLikePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (Like_UnLikeView)bindable;
            if (control == null || newValue == oldValue)
            {
                return;
            }
            // The caption, icon and border share one colour, so all three switch together between
            // liked and unliked.
            Color color = Like_UnLikeView.GetColorLike((bool)newValue);
            control.labelText_Like.TextColor = color;
            control.labelIcon_Like.TextColor = color;
            control.frameView.BorderColor = color;
        }

        private static Color GetColorLike(bool value)
        {
            // Liked maps to the fixed blue #2196F3, and unliked maps to light grey.
            return value ? Color.FromHex("#2196F3") : Color.LightGray;
        }

    }
}
