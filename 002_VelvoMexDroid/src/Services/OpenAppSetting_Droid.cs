using Android.Content;
using Android.Provider;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.OpenAppSetting_Droid))]
namespace VelvoMex.Droid.Services
{
    public class OpenAppSetting_Droid : IOpenAppSetting
    {
        public void OpenAppSettings()
        {
            var context = Android.App.Application.Context;
            var intent = new Intent(Settings.ActionApplicationDetailsSettings, Android.Net.Uri.Parse("package:" + context.PackageName));
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }
    }
}
