/*
 * Shows a native Android toast for the app's IMessageToast calls, turning its duration, gravity
 * code and hex colour into Toast settings.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.MessageToast_Droid))]
namespace VelvoMex.Droid.Services
{
    public class MessageToast_Droid : IMessageToast
    {
        // duration in ms (over 2000 is the long toast); gravity 1 top, 2 centre, else bottom; backgroundcolor "#RRGGBB" tints the toast.
        public void ShowToast(string message, int duration, int gravity, string style, string backgroundcolor)
        {
            var toast = Toast.MakeText(Android.App.Application.Context, message, duration > 2000 ? ToastLength.Long : ToastLength.Short);
            if (gravity == 1 || gravity == 2) toast.SetGravity(gravity == 1 ? GravityFlags.Top | GravityFlags.CenterHorizontal : GravityFlags.Center, 0, 0);
            // Only "#"-prefixed colours are applied; tinting is skipped when the toast has no view
            // or background, and Color.ParseColor throws on a malformed value.
            if (backgroundcolor?.StartsWith("#") == true) toast.View?.Background?.SetColorFilter(Color.ParseColor(backgroundcolor), PorterDuff.Mode.SrcIn);
            toast.Show();
        }
    }
}
