/*
 * Describes a shop product: a type code, base and bonus coin amounts, a bonus percent, a total
 * coin amount, a price, an optional coupon and a day count. The coin fields go through
 * LongToStringConverter, and ToString gives a one-line dump of every field.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class Product
    {
        /// <summary>
        /// Type holds one of these as a plain int, so compare it against the cast value. Numbering
        /// starts at 1, so a Type of 0 matches none of them.
        /// </summary>
        public enum ProductType
        {
            BUY = 1,
            BANKRUPT_OFFER = 2,
            FIRST_BUY_OFFER = 3,
            COUPON_BUY = 4
        }

        //-- JSON Properties ------
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(PropertyName = "recommend_type")]
        public int RecommendType { get; set; }

        /// <summary>
        /// base_coin, bonus_coin and coin are separate fields. The constructor stores each one as
        /// given and does not check that coin equals base plus bonus.
        /// </summary>
        [JsonProperty(PropertyName = "base_coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long BaseCoin { get; set; }

        [JsonProperty(PropertyName = "bonus_coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long BonusCoin { get; set; }

        [JsonProperty(PropertyName = "bonus_percent")]
        public int BonusPercent { get; set; }

        [JsonProperty(PropertyName = "percent_type")]
        public int PercentType { get; set; }

        [JsonProperty(PropertyName = "coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Coin { get; set; }

        /// <summary>
        /// Price is a float, so amounts such as 0.99 are held only approximately.
        /// </summary>
        [JsonProperty(PropertyName = "price")]
        public float Price { get; set; }

        [JsonProperty(PropertyName = "coupon")]
        public Coupon CouponData { get; set; }

        [JsonProperty(PropertyName = "day")]
        public int Day { get; set; }

        /// <summary>
        /// The parameter order differs from the property order: coupon and day come before
        /// percent_type, which is last, so positional arguments must follow this signature.
        /// </summary>
        public Product(int id, string name, int type, int recommend_type, long base_coin, long bonus_coin, int bonus_percent,  
            long coin, float price, Coupon coupon, int day, int percent_type)
        {
            Id = id;
            Name = name;
            Type = type;
            RecommendType = recommend_type;
            BaseCoin = base_coin;
            BonusCoin = bonus_coin;
            BonusPercent = bonus_percent;
            Coin = coin;
            Price = price;
            Day = day;
            CouponData = coupon;
            PercentType = percent_type;
        }

        public override string ToString()
        {
            // A missing coupon is formatted as an empty string.
            return string.Format(
                "id: {0}, name: {1}, type: {2}, base_coin:{3}, bonus_coin:{4}, bonus_percent:{5}, coin: {6}, price: {7}, day: {8}, coupon: {9}, percent_type: {10}",
                Id, Name, Type, BaseCoin, BonusCoin, BonusPercent, Coin, Price, Day, CouponData, PercentType
            );
        }
    }
}
