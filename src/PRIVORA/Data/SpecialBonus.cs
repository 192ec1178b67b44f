/*
 * Holds the state of a special coin bonus: a claimable flag, its coin amount, a minimum interval
 * in seconds, and the elapsed and remaining times.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class SpecialBonus
    {
        /// <summary>
        /// The defaults make the bonus unavailable and set MinSecond and RemainingTimeToNext to
        /// int.MaxValue and long.MaxValue. As a result, a countdown built on them never reaches
        /// zero until real values are set.
        /// </summary>
        public SpecialBonus()
        {
            IsAvailable = false;
            Coin = 0;
            MinSecond = int.MaxValue;
            ElapsedTime = 0;
            RemainingTimeToNext = long.MaxValue;
        }

        public SpecialBonus(bool IsAvailable, long Coin, int MinSecond, long ElapsedTime, long RemainingTimeToNext)
        {
            this.IsAvailable = IsAvailable;
            this.Coin = Coin;
            this.MinSecond = MinSecond;
            this.ElapsedTime = ElapsedTime;
            this.RemainingTimeToNext = RemainingTimeToNext;
        }

        [JsonProperty(PropertyName = "available")]
        public bool IsAvailable { get; set; }

        /// <summary>
        /// Coin, ElapsedTime and RemainingTimeToNext are read and written through
        /// LongToStringConverter, while the int MinSecond and the bool flag use default handling.
        /// </summary>
        [JsonProperty(PropertyName = "coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Coin { get; set; }

        [JsonProperty(PropertyName = "min_second")]
        public int MinSecond { get; set; }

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
