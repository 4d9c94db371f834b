/*
 * Contract for asynchronously getting a device identifier as a string.
 */
using System.Threading.Tasks;

namespace VelvoMex.Dependencys
{
    public interface IDevice
    {
        Task<string> GetIdentifier();
    }
}
