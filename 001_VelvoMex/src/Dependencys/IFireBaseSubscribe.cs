/*
 * Contract to asynchronously subscribe the device to a named Firebase messaging topic.
 */
using System.Threading.Tasks;

namespace VelvoMex.Dependencys
{
    public interface IFireBaseSubscribe
    {
        Task Subscribe(string topic);
    }
}
