/*
 * Implements ISettingPrompt on Android, using Xamarin.Essentials' current activity both to reach
 * LocationManager and to host the dialog.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Provider;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.SettingPrompt_Droid))]
namespace VelvoMex.Droid.Services
{
    public class SettingPrompt_Droid : ISettingPrompt
    {
        // With GPS off, asks the user to turn it on and offers the system's location settings.
        public void Location()
        {
            var activity = Xamarin.Essentials.Platform.CurrentActivity;
            var manager = (LocationManager)activity.GetSystemService(Context.LocationService);
            // Only the GPS provider is checked, so network location being on still shows the
            // prompt; nothing appears when GPS is already on.
            if (manager.IsProviderEnabled(LocationManager.GpsProvider)) return;
            new AlertDialog.Builder(activity).SetTitle("Thông báo").SetMessage("Vui lòng bật định vị (GPS) để xác định vị trí của bạn.")
                .SetPositiveButton("Cài đặt", (s, e) => activity.StartActivity(new Intent(Settings.ActionLocationSourceSettings)))
                .SetNegativeButton("Đóng", (s, e) => { })
                .Show();
        }
    }
}
