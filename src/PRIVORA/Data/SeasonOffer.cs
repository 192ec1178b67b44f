/*
 * Describes a timed coin offer: titles in three languages, a start and end time, the coin amount,
 * an old and a new price, an attached coupon and two name strings. Values arrive through the
 * constructor or the public setters. Json.NET maps each one to its snake_case key.
 */
using Newtonsoft.Json;

using System;

namespace PRIVORA.Data
{
    public class SeasonOffer
    {
        /// <summary>
        /// Each argument lands in a separate property, so the order of assignments has no effect.
        /// Because every setter is public, any value can still be changed after construction.
        /// </summary>
        public SeasonOffer(int id, string titleEng, string titleCh, string titleTr, DateTime start, DateTime end, long coin, float oldPrice, float newPrice, Coupon coupon, string gp_name, string as_name)
        { 
            TitleEng = titleEng;
            TitleCh = titleCh;
            TitleTr = titleTr;
            Start = start;
            End = end;
            Coin = coin;
            OldPrice = oldPrice;
            NewPrice = newPrice;
            Id = id;
            CouponData = coupon;
            GpName = gp_name;
            AsName = as_name;
        }

        [JsonProperty(PropertyName = "title_eng")]
        public string TitleEng { get; set; }

        [JsonProperty(PropertyName = "title_ch")]
        public string TitleCh { get; set; }

        [JsonProperty(PropertyName = "title_tr")]
        public string TitleTr { get; set; }

        [JsonProperty(PropertyName = "start")]
        public DateTime Start { get; set; }

        [JsonProperty(PropertyName = "end")]
        public DateTime End { get; set; }

        /// <summary>
        /// Coin alone goes through LongToStringConverter, while the float prices and the DateTime
        /// values use Json.NET's default handling.
        /// </summary>
        [JsonProperty(PropertyName = "coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Coin { get; set; }

        /// <summary>
        /// The prices are floats, so a value like 0.99 is held only approximately, and comparisons
        /// between prices need a tolerance rather than ==.
        /// </summary>
        [JsonProperty(PropertyName = "old_price")]
        public float OldPrice { get; set; }

        [JsonProperty(PropertyName = "new_price")]
        public float NewPrice { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "coupon")]
        public Coupon CouponData { get; set; }

        [JsonProperty(PropertyName = "gp_name")]
        public string GpName { get; set; }

        [JsonProperty(PropertyName = "as_name")]
        public string AsName { get; set; }
    }
}
