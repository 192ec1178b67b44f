/*
 * Carries the JSON reply to breaking a piggy bank. The constructor fills all three values once:
 * the new coin amount, a UserPiggyBank and a PiggyBank definition.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class BreakThePiggyBankResponse
    {
        /// <summary>
        /// new_coin is read and written through LongToStringConverter, as are other coin fields in
        /// these types.
        /// </summary>
        [JsonProperty(PropertyName = "new_coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long NewCoin;

        [JsonProperty(PropertyName = "user_piggy_bank")]
        public UserPiggyBank PiggyBank { get; private set; }

        [JsonProperty(PropertyName = "piggy_bank")]
        public PiggyBank GoldPiggyBank { get; private set; }

        public BreakThePiggyBankResponse(long newCoin, UserPiggyBank piggyBank, PiggyBank gold_piggy_bank)
        {
            NewCoin = newCoin;
            PiggyBank = piggyBank;
            GoldPiggyBank = gold_piggy_bank;
        }
    }
}
