/*
 * Contract to asynchronously fetch a token string for a given sender ID.
 */
using System.Threading.Tasks;

namespace VelvoMex.Dependencys
{
    public interface IGetToken
    {
        Task<string> Get_Token(string senderID);
    }
}
