// Stand-in for FFImageLoading.Svg.Forms (SvgCachedImage): a CachedImage for SVG sources.
namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage { }
}
