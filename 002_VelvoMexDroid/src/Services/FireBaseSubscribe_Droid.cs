/*
 * Android subscription service registered with DependencyService: it passes the topic to the push
 * plugin and returns an already-completed task.
 */
using System.Threading.Tasks;
using Plugin.FirebasePushNotification;
using VelvoMex.Dependencys;

[assembly: Xamarin.Forms.Dependency(typeof(VelvoMex.Droid.Services.FireBaseSubscribe_Droid))]
namespace VelvoMex.Droid.Services
{
    public class FireBaseSubscribe_Droid : IFireBaseSubscribe
    {
        public Task Subscribe(string topic)
        {
            CrossFirebasePushNotification.Current.Subscribe(topic);
            return Task.CompletedTask;
        }
    }
}
