/*
 * Carries one integer under the JSON key "purchase", with a private setter that Json.NET fills on
 * deserialization.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public class PurchaseRequest
    {
        public PurchaseRequest()
        {

        }

        [JsonProperty(PropertyName = "purchase")]
        public int Purchase { get; private set; }
    }
}
