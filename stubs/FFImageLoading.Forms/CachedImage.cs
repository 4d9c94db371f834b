// Stand-in for FFImageLoading.Forms (CachedImage): an Xamarin.Forms Image with the FFImageLoading properties the XAML sets.
using System.Collections.Generic;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading
{
    public interface ITransformation { void Apply(VisualElement view); }
}

namespace FFImageLoading.Cache
{
    public enum CacheType { None, Memory, Disk, All }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        static BindableProperty P<T>(string name, T def) => BindableProperty.Create(name, typeof(T), typeof(CachedImage), def);
        /// <summary>
        /// These properties are only stored: unlike FFImageLoading, this stub shows no placeholders
        /// and does no caching or downsampling.
        /// </summary>
        public static readonly BindableProperty LoadingPlaceholderProperty = P<ImageSource>(nameof(LoadingPlaceholder), null);
        public static readonly BindableProperty ErrorPlaceholderProperty = P<ImageSource>(nameof(ErrorPlaceholder), null);
        public static readonly BindableProperty CacheTypeProperty = P(nameof(CacheType), CacheType.All);
        public static readonly BindableProperty DownsampleToViewSizeProperty = P(nameof(DownsampleToViewSize), false);
        public static readonly BindableProperty BitmapOptimizationsProperty = P(nameof(BitmapOptimizations), true);

        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }
        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
        public CacheType CacheType { get => (CacheType)GetValue(CacheTypeProperty); set => SetValue(CacheTypeProperty, value); }
        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        public bool BitmapOptimizations { get => (bool)GetValue(BitmapOptimizationsProperty); set => SetValue(BitmapOptimizationsProperty, value); }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // FFImageLoading applies transformations to the loaded bitmap; here each one acts on
            // the view after every layout.
            foreach (var t in Transformations) t.Apply(this);
        }
    }
}
