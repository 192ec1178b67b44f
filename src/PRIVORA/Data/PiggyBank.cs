/*
 * Defines one kind of piggy bank as sent by the server: an id, a name and description, a type
 * code, a funding ratio, an end gauge and a price.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class PiggyBank
    {
        /// <summary>
        /// Type is stored as a plain int, so compare it against these values cast to int: 0 is the
        /// pink piggy and 1 is the gold piggy.
        /// </summary>
        public enum PiggyType
        {
            PT_PINK_PIGGY = 0,
            PT_GOLD_PIGGY,
        }

        //-- JSON Properties ------
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// FundingRatio and Price are single-precision floats, so values such as 0.1 are held only
        /// approximately.
        /// </summary>
        [JsonProperty(PropertyName = "funding_ratio")]
        public float FundingRatio { get; set; }

        [JsonProperty(PropertyName = "end_gauge")]
        public int EndGauge { get; set; }

        [JsonProperty(PropertyName = "price")]
        public float Price { get; set; }

        public PiggyBank(int id, string name, string description, int type, float funding_ratio, int end_gauge, float price)
        {
            Id = id;
            Name = name;
            Description = description;
            Type = type;
            FundingRatio = funding_ratio;
            EndGauge = end_gauge;
            Price = price;
        }
    }
}
