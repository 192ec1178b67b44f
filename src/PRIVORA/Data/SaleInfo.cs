/*
 * Groups a season offer with a first-buy offer. Both properties have public setters, so either can
 * be replaced after construction.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class SaleInfo
    {
        public SaleInfo(SeasonOffer seasonOffer, FirstBuyOffer firstBuyOffer)
        {
            this.SeasonOffer = seasonOffer;
            this.FirstBuyOffer = firstBuyOffer;
        }

        [JsonProperty(PropertyName = "season_offer")]
        public SeasonOffer SeasonOffer { get; set; }

        [JsonProperty(PropertyName = "first_buy_offer")]
        public FirstBuyOffer FirstBuyOffer { get; set; }       
    }
}
