/*
 * Contract for showing a toast with duration, gravity, style and background color.
 */
using Xamarin.Forms;

namespace VelvoMex.Dependencys
{
    public interface IMessageToast
    {
        void ShowToast(string message, int duration, int gravity, string style, string backgroundcolor);
    }
}
