/*
 * Carries one integer under the JSON key "orb", with a private setter that Json.NET fills on
 * deserialization.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;
using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public class OrbRequest
    {
        public OrbRequest()
        {

        }

        [JsonProperty(PropertyName = "orb")]
        public int Orb { get; private set; }
    }
}
