using System.Net.Http;
using System.Net.Http.Headers;
using VelvoMex.Commons;
using VelvoMex.Commons.Settings;
using VelvoMex.Models;
using VelvoMex.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelvoMex.Services.ApiConnect
{
    /// <summary>
    /// Handler when connection to Hub points some error
    /// </summary>
    public delegate void ConnectionFailedHandler(HttpService sender, ExceptionEventArgs args);
}
