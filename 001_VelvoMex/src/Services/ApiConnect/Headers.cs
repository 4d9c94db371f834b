/*
 * Maps header names to values. DefaultRequest adds each pair to a request, and the second
 * constructor copies an existing map.
 */
using System.Collections.Generic;

namespace VelvoMex.Services.ApiConnect
{
    public class Headers : Dictionary<string, string>
    {
        public Headers() { }

        public Headers(IDictionary<string, string> dictionary) : base(dictionary)
        {
        }
    }
}
