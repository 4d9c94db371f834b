/*
 * Puts an image and a centred spinner in one Grid and forwards taps to a bound command. The image
 * and the spinner are updated only in property-changed callbacks, so they change only when the
 * bound values change.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelvoMex.CustomLayout
{
    // Photo/video slot: shows MediaSource, a spinner while IsUploadMedia, and runs SelectMedia(Parameter) on tap.
    public class MediaViewCell : ContentView
    {
        public static readonly BindableProperty MediaSourceProperty = BindableProperty.Create(nameof(MediaSource), typeof(string), typeof(MediaViewCell), null,
            propertyChanged: (b, o, n) => ((MediaViewCell)b).image.Source = (string)n);
        public static readonly BindableProperty IsUploadMediaProperty = BindableProperty.Create(nameof(IsUploadMedia), typeof(bool), typeof(MediaViewCell), false,
            propertyChanged: (b, o, n) => ((MediaViewCell)b).activity.IsRunning = ((MediaViewCell)b).activity.IsVisible = (bool)n);
        public static readonly BindableProperty ParameterProperty = BindableProperty.Create(nameof(Parameter), typeof(object), typeof(MediaViewCell), null);
        public static readonly BindableProperty SelectMediaProperty = BindableProperty.Create(nameof(SelectMedia), typeof(ICommand), typeof(MediaViewCell), null);

        readonly Image image;
        readonly ActivityIndicator activity;

        public string MediaSource
        {
            get { return (string)GetValue(MediaSourceProperty); }
            set { SetValue(MediaSourceProperty, value); }
        }

        public bool IsUploadMedia
        {
            get { return (bool)GetValue(IsUploadMediaProperty); }
            set { SetValue(IsUploadMediaProperty, value); }
        }

        public object Parameter
        {
            get { return GetValue(ParameterProperty); }
            set { SetValue(ParameterProperty, value); }
        }

        public ICommand SelectMedia
        {
            get { return (ICommand)GetValue(SelectMediaProperty); }
            set { SetValue(SelectMediaProperty, value); }
        }

        public MediaViewCell()
        {
            image = new Image { Aspect = Aspect.AspectFill, HeightRequest = 80 };
            activity = new ActivityIndicator { Color = Color.Green, IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            var tap = new TapGestureRecognizer();
            // The recognizer sits on the whole cell, so the spinner area is tappable too.
            tap.Tapped += (s, e) => SelectMedia?.Execute(Parameter);
            GestureRecognizers.Add(tap);
            Padding = 2;
            // The image comes first and the spinner second, because Grid draws later children on
            // top, so the spinner shows over the photo.
            Content = new Grid { Children = { image, activity } };
        }
    }
}
