using System.Threading.Tasks;
using Android.Provider;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.Device_Droid))]
namespace VelvoMex.Droid.Services
{
    public class Device_Droid : IDevice
    {
        // The Android ID: stable for this app on this device until a factory reset.
        public Task<string> GetIdentifier() => Task.FromResult(Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId));
    }
}
