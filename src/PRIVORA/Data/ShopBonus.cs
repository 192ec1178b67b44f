/*
 * Holds the state of a timed coin bonus: whether it can be claimed, its coin amount, a minimum
 * wait in seconds, and the elapsed and remaining times.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class ShopBonus
    {
        /// <summary>
        /// The defaults mark the bonus unavailable and set MinSecond and RemainingTimeToNext to
        /// their type maximums. As a result, a check such as remaining &lt;= 0 stays false until
        /// real values arrive.
        /// </summary>
        public ShopBonus()
        {
            IsAvailable = false;
            Coin = 0;
            MinSecond = int.MaxValue;
            ElapsedTime = 0;
            RemainingTimeToNext = long.MaxValue;
        }

        public ShopBonus(bool IsAvailable, long Coin, int MinSecond, long ElapsedTime, long RemainingTimeToNext)
        {
            this.IsAvailable = IsAvailable;
            this.Coin = Coin;
            this.MinSecond = MinSecond;
            this.ElapsedTime = ElapsedTime;
            this.RemainingTimeToNext = RemainingTimeToNext;
        }

        [JsonProperty(PropertyName = "available")]
        public bool IsAvailable { get; set; }

        [JsonProperty(PropertyName = "coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Coin { get; set; }

        [JsonProperty(PropertyName = "min_second")]
        public int MinSecond { get; set; }

        /// <summary>
        /// The three long values pass through LongToStringConverter, while MinSecond, an int, uses
        /// Json.NET's default handling.
        /// </summary>
        [JsonProperty(PropertyName = "elapsed")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long ElapsedTime { get; set; }

        [JsonProperty(PropertyName = "remaining")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long RemainingTimeToNext { get; set; }

        /// <summary>
        /// Prints the five values in declaration order. A default instance gives "IsAvailable:
        /// False, Coin: 0, MinSecond: 2147483647, ElapsedTime: 0, RemainingTimeToNext:
        /// 9223372036854775807".
        /// </summary>
        public override string ToString()
        {
            return string.Format("IsAvailable: {0}, Coin: {1}, MinSecond: {2}, ElapsedTime: {3}, RemainingTimeToNext: {4}",
                IsAvailable, Coin, MinSecond, ElapsedTime, RemainingTimeToNext);
        }
    }
}
