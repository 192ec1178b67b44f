/*
 * Links a coupon to an id and an expiry date, and records the time left until that expiry when the
 * object is built.
 */
using Newtonsoft.Json;

using System;

namespace PRIVORA.Data
{
    public class UserCoupon
    {
        public UserCoupon(int id, Coupon coupon, DateTime end_date)
        {
            Id = id;
            CouponData = coupon;
            EndDate = end_date;
            // EndTick is the distance from now to end_date in 100-nanosecond ticks, compared raw
            // and ignoring DateTimeKind. An end_date one hour ahead gives 36,000,000,000, and a
            // past date gives a negative value. The value is fixed at construction and does not
            // count down.
            EndTick = end_date.Ticks - DateTime.UtcNow.Ticks;
        }

        [JsonProperty(PropertyName = "id")]
        public int Id { get;  private set; }

        [JsonProperty(PropertyName = "coupon")]
        public Coupon CouponData { get; private set; }

        [JsonProperty(PropertyName = "end_tick")]
        public long EndTick;

        [JsonProperty(PropertyName = "end_date")]
        public DateTime EndDate = DateTime.UtcNow;
    }
}
