/*
 * A content view whose bindable string property passes each new non-null value to its inner image
 * control as an image source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelvoMex.CustomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageLoadingView : ContentView
    {
        public static BindableProperty ImageSourceProperty =
         BindableProperty.Create("ImageSource", typeof(string), typeof(ImageLoadingView), propertyChanged: ImageSourcePropertyChanged);

        public string ImageSource
        {
            get
            {
                return (string)GetValue(ImageSourceProperty);
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        private static void ImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ImageLoadingView objectOk = (ImageLoadingView)bindable;

            if (objectOk != null && newValue != null)
            {
                // The cast uses the implicit string-to-ImageSource conversion, which reads the
                // text as a file path or URI. Setting the property to null leaves the previous
                // image in place.
                objectOk.imgView.Source = (ImageSource)newValue.ToString();
            }
        }

        public ImageLoadingView()
        {
            InitializeComponent();
        }
    }
}
