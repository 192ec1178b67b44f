/*
 * Bundles the state returned after a purchase: the new coin total, the first-buy and season
 * offers, the orb, the coupon, the piggy bank and the sale-button value. Each is stored under its
 * own snake_case JSON key.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public class PurchaseResponse
    {
        /// <summary>
        /// The parameters come in a different order from the property list below, with piggyBank
        /// before saleButton, so a call with positional arguments must follow this signature.
        /// </summary>
        public PurchaseResponse(long coin, FirstBuyOffer firstBuyOffer, SeasonOffer seasonOffer, UserOrb orb, UserCoupon coupon, UserPiggyBank piggyBank, int saleButton)
        {
            NewCoin = coin;
            FirstBuyOffer = firstBuyOffer;
            SeasonOffer = seasonOffer;
            Orb = orb;
            Coupon = coupon;
            SaleButton = saleButton;
            PiggyBank = piggyBank;
        }

        [JsonProperty(PropertyName = "first_buy_offer")]
        public FirstBuyOffer FirstBuyOffer { get; private set; }

        [JsonProperty(PropertyName = "season_offer")]
        public SeasonOffer SeasonOffer { get; private set; }

        [JsonProperty(PropertyName = "orb")]
        public UserOrb Orb { get; private set; }

        [JsonProperty(PropertyName = "user_coupon")]
        public UserCoupon Coupon { get; private set; }

        [JsonProperty(PropertyName = "user_piggy_bank")]
        public UserPiggyBank PiggyBank { get; private set; }

        /// <summary>
        /// NewCoin is a field, not a property, and it is read and written through
        /// LongToStringConverter rather than Json.NET's default number handling.
        /// </summary>
        [JsonProperty(PropertyName = "new_coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long NewCoin;

        [JsonProperty(PropertyName = "sale_button")]
        public int SaleButton { get; private set; }
    }
}
