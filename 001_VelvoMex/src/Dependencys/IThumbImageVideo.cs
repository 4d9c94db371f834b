/*
 * Contract that builds an ImageSource thumbnail from a URL at a given usecond value.
 */
using Xamarin.Forms;

namespace VelvoMex.Dependencys
{
    public interface IThumbImageVideo
    {
        ImageSource GenerateThumbImage(string url, long usecond);
    }
}
