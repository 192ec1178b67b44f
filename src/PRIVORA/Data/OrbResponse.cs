/*
 * Receives the "new_coin" amount as a public long field, which Json.NET reads and writes directly.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;
using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public class OrbResponse
    {
        public OrbResponse()
        {

        }

        [JsonProperty(PropertyName = "new_coin")]
        public long NewCoin;
    }
}
