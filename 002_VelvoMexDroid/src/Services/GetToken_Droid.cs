using System.Threading.Tasks;
using Plugin.FirebasePushNotification;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.GetToken_Droid))]
namespace VelvoMex.Droid.Services
{
    public class GetToken_Droid : IGetToken
    {
        // The FCM token of the sender in google-services.json; empty until Firebase has registered.
        public Task<string> Get_Token(string senderID) => Task.FromResult(CrossFirebasePushNotification.Current.Token);
    }
}
