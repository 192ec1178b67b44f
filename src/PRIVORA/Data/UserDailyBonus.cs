/*
 * Holds one day's bonus: the day number, a coin amount, a lottery count and four separate wheel
 * counts.
 */
using Newtonsoft.Json;
using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class UserDailyBonus
    {
        public UserDailyBonus()
        {
            Day = 0;
            Coin = 0;
            LotteryCount = 0;
            Wheel1Count = 0;
            Wheel2Count = 0;
            Wheel3Count = 0;
            Wheel4Count = 0;
        }

        /// <summary>
        /// The arguments follow the order day, coin, lottery, then wheels 1 to 4. Swapping two
        /// wheel values still compiles, because they are all ints.
        /// </summary>
        public UserDailyBonus(int day, long coin, int lottery, int wheel1, int wheel2, int wheel3, int wheel4)
        {
            Day = day;
            Coin = coin;
            LotteryCount = lottery;
            Wheel1Count = wheel1;
            Wheel2Count = wheel2;
            Wheel3Count = wheel3;
            Wheel4Count = wheel4;
        }

        [JsonProperty(PropertyName = "day")]
        public int Day { get; set; }

        /// <summary>
        /// Coin alone passes through LongToStringConverter, while the int counts use Json.NET's
        /// default handling.
        /// </summary>
        [JsonProperty(PropertyName = "coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Coin { get; set; }

        [JsonProperty(PropertyName = "lottery_count")]
        public int LotteryCount { get; set; }

        [JsonProperty(PropertyName = "wheel_1_count")]
        public int Wheel1Count { get; set; }

        [JsonProperty(PropertyName = "wheel_2_count")]
        public int Wheel2Count { get; set; }

        [JsonProperty(PropertyName = "wheel_3_count")]
        public int Wheel3Count { get; set; }

        [JsonProperty(PropertyName = "wheel_4_count")]
        public int Wheel4Count { get; set; }

        /// <summary>
        /// Prints all seven values in declaration order. A default instance gives "Day: 0, Coin: 0,
        /// LotteryCount: 0" and so on, with every wheel count 0.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Day: {0}, Coin: {1}, LotteryCount: {2}, Wheel1Count: {3}, Wheel2Count: {4}, Wheel3Count: {5}, Wheel4Count: {6}",
                Day, Coin, LotteryCount, Wheel1Count, Wheel2Count, Wheel3Count, Wheel4Count);
        }
    }
}
