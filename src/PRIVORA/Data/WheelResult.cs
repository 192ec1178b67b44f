/*
 * Result of a wheel spin: coins won, the index that was hit and the new coin total, each mapped to
 * a snake_case JSON key.
 */
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class WheelResult
    {
        public WheelResult(long win, int hitIndex, long totalCoin)
        {
            Win = win;
            HitIndex = hitIndex;
            TotalCoin = totalCoin;
        }

        [JsonProperty(PropertyName = "win")]
        public long Win { get; set; }

        [JsonProperty(PropertyName = "hit_index")]
        public int HitIndex { get; set; }

        [JsonProperty(PropertyName = "total_coin")]
        public long TotalCoin { get; set; }
    }
}
