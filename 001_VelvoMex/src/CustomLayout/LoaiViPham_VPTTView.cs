/*
 * Builds a rounded chip in code and keeps it in step with the bound ListLoaiViPham. Parameter both
 * feeds the display and is the argument passed to TappedXuLy on a tap. When Parameter changes, the
 * view moves its PropertyChanged subscription to the new item and redraws at once. Later edits to
 * that item's properties then show up without rebinding.
 */
using System.ComponentModel;
using System.Windows.Input;
using VelvoMex.Models.VPTT;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    // Chip of one ListLoaiViPham (icon, name, colours); a tap runs TappedXuLy with Parameter.
    public class LoaiViPham_VPTTView : ContentView
    {
        public static readonly BindableProperty ParameterProperty = BindableProperty.Create(nameof(Parameter), typeof(object), typeof(LoaiViPham_VPTTView), null, propertyChanged: ParameterChanged);
        public static readonly BindableProperty TappedXuLyProperty = BindableProperty.Create(nameof(TappedXuLy), typeof(ICommand), typeof(LoaiViPham_VPTTView), null);

        readonly Frame frame;
        readonly Image icon;
        readonly Label label;

        public object Parameter
        {
            get { return GetValue(ParameterProperty); }
            set { SetValue(ParameterProperty, value); }
        }

        public ICommand TappedXuLy
        {
            get { return (ICommand)GetValue(TappedXuLyProperty); }
            set { SetValue(TappedXuLyProperty, value); }
        }

        public LoaiViPham_VPTTView()
        {
            icon = new Image { WidthRequest = 24, HeightRequest = 24 };
            label = new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.Gray };
            frame = new Frame
            {
                HasShadow = false,
                Padding = new Thickness(8, 4),
                Margin = 4,
                CornerRadius = 15,
                BorderColor = Color.FromHex("#E0E0E0"),
                BackgroundColor = Color.White,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, label } }
            };
            var tap = new TapGestureRecognizer();
            // Parameter and TappedXuLy are read when the tap fires, so rebinding either later
            // still takes effect; nothing happens when no command is set.
            tap.Tapped += (s, e) => TappedXuLy?.Execute(Parameter);
            frame.GestureRecognizers.Add(tap);
            Content = frame;
        }

        private static void ParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (LoaiViPham_VPTTView)bindable;
            if (oldValue is INotifyPropertyChanged oldItem)
                oldItem.PropertyChanged -= view.OnItemChanged;
            if (newValue is INotifyPropertyChanged newItem)
                newItem.PropertyChanged += view.OnItemChanged;
            // The null arguments just force a refresh, because OnItemChanged ignores them and
            // rereads Parameter.
            view.OnItemChanged(null, null);
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the item redraws every part, and a Parameter that is not a
            // ListLoaiViPham leaves the chip as it is.
            if (!(Parameter is ListLoaiViPham item))
                return;
            icon.Source = item.Icon;
            label.Text = item.TenLoaiViPham;
            // A colour with alpha 0 or below, including Color.Default, leaves the current text
            // colour in place: grey at first, or an earlier item's colour.
            if (item.ColorTextHanhVi.A > 0)
                label.TextColor = item.ColorTextHanhVi;
            if (!string.IsNullOrEmpty(item.Color))
                frame.BackgroundColor = (Color)new ColorTypeConverter().ConvertFromInvariantString(item.Color);
        }
    }
}
