/*
 * Piggy bank state for one user, with JSON names for the server fields and derived figures
 * computed once in the constructor. EndTick counts ticks until end_date for every Type except 0,
 * where it is zero. BonusBalance adds a bonus that grows with how full the bank is relative to
 * EndGauge, capped at EndGauge.
 */
using Newtonsoft.Json;
using System;

namespace PRIVORA.Data
{
    public class UserPiggyBank
    {
        [JsonProperty(PropertyName = "end_tick")]
        public long EndTick = 0L;

        public string PurchaseToken;

        public DateTime CheckPurchaseDate;

        public float RemainerBalance;

        [JsonProperty(PropertyName = "end_date")]
        public DateTime EndDate = DateTime.UtcNow;

        public UserPiggyBank(int user_id, int piggy_bank_id, int type, float funding_ratio, int end_gauge,
            long balance, DateTime end_date, string purchase_token, DateTime check_purchase_date, float remainerBalance = 0f)
        {

            this.UserId = user_id;
            this.PiggyBankId = piggy_bank_id;
            this.Balance = balance;
            this.Type = type;
            this.FundingRatio = funding_ratio;
            this.EndGauge = end_gauge;
            this.EndDate = end_date;
            this.PurchaseToken = purchase_token;
            this.CheckPurchaseDate = check_purchase_date;
            this.RemainerBalance = remainerBalance;

            // Measured against UtcNow at construction, so EndTick is negative if end_date has
            // already passed, and it is not updated afterwards.
            if (Type == 0)
            {
                EndTick = 0L;
            }
            else
            {
                EndTick = end_date.Ticks - DateTime.UtcNow.Ticks;
            }

            // Example: balance 500 with end_gauge 1000 gives BonusPercent 0.5, bonus 250 and
            // BonusBalance 750; balance 2000 caps the percent at 1 and the bonus at 1000, giving
            // 3000.
            if (balance > 0)
            {
                // With end_gauge 0 the float division gives infinity, the clamp turns it into 1,
                // and the bonus is then capped at 0.
                this.BonusPercent = (float)balance / (float)end_gauge;
                if (BonusPercent > 1.0f)
                {
                    BonusPercent = 1.0f;
                }

                long bonus_value = (long)(balance * BonusPercent);

                if (bonus_value > end_gauge)
                {
                    bonus_value = end_gauge;
                }
                this.BonusBalance = balance + bonus_value;
            }
            else
            {
                this.BonusPercent = 0;
                this.BonusBalance = balance;
            }
        }

        [JsonProperty(PropertyName = "user_id")]
        public int UserId { get; set; }

        [JsonProperty(PropertyName = "piggy_bank_id")]
        public int PiggyBankId { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(PropertyName = "funding_ratio")]
        public float FundingRatio { get; set; }

        [JsonProperty(PropertyName = "end_gauge")]
        public int EndGauge { get; set; }

        /// <summary>
        /// Balance and BonusBalance go through LongToStringConverter in JSON.
        /// </summary>
        [JsonProperty(PropertyName = "balance"), JsonConverter(typeof(LongToStringConverter))]
        public long Balance { set; get; }

        [JsonProperty(PropertyName = "bonus_balance"), JsonConverter(typeof(LongToStringConverter))]
        public long BonusBalance { set; get; }

        [JsonProperty(PropertyName = "bonus_percent")]
        public float BonusPercent { set; get; }
    }
}
