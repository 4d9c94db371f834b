using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using FFImageLoading.Forms.Platform;
using Plugin.Permissions;
using Prism;
using Prism.Ioc;

namespace VelvoMex.Droid
{
    [Activity(Theme = "@style/MainTheme",
            LaunchMode = LaunchMode.SingleTask,
            ScreenOrientation = ScreenOrientation.Portrait,
            ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        // A tapped notification's payload is handed to the push plugin by SplashActivity, which starts this activity
        // (SingleTask: the one already running, if any, so the page the push opens stays).
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Sharpnado.Presentation.Forms.Droid.SharpnadoInitializer.Initialize();
            PanCardView.Droid.CardsViewRenderer.Preserve();
            CachedImageRenderer.Init(true);
            Stormlion.PhotoBrowser.Droid.Platform.Init(this);
            LoadApplication(new App(new AndroidInitializer()));
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }

    // The device services reach the app through [assembly: Dependency]/[assembly: ExportRenderer], so nothing goes in the container.
    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
    }
}
