/*
 * Acts as the portrait launcher activity with no history. It immediately starts MainActivity and
 * hands its launch intent to the push notification manager.
 */
using Android.App;
using Android.Content;
using Plugin.FirebasePushNotification;

namespace VelvoMex.Droid
{
    [Activity(Theme = "@style/MainTheme.SplashScreen",
            MainLauncher = true,
            NoHistory = true,
            ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var intent = new Intent(this, typeof(MainActivity));
            StartActivity(intent);
            // The activity's own launch intent is passed on, so that notification data it carries
            // gets processed.
            FirebasePushNotificationManager.ProcessIntent(this, Intent, true);
        }
    }
}
