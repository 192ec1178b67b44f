/*
 * Carries the result of a Facebook login check: whether the Facebook login applies, a new coin
 * amount, and a level and coin amount for the Facebook account.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class FacebookResponse
    {
        // Json Properties
        [JsonProperty(PropertyName = "is_facebook_login")]
        public bool IsFaceBookLogin;

        /// <summary>
        /// These long fields carry no LongToStringConverter, unlike coin fields in other types
        /// here, so they use Json.NET's default number handling.
        /// </summary>
        [JsonProperty(PropertyName = "new_coin")]
        public long NewCoin;
                     
        [JsonProperty(PropertyName = "facebook_account_lv")]
        public int FaceBookAccountLv;

        [JsonProperty(PropertyName = "facebook_account_coin")]
        public long FaceBookAccountCoin;

        public FacebookResponse(bool is_facebook_login, long coin, int facebook_account_lv, long facebook_account_coin)
        {
            IsFaceBookLogin = is_facebook_login;
            NewCoin = coin;
            FaceBookAccountLv = facebook_account_lv;
            FaceBookAccountCoin = facebook_account_coin;
        }
    }
}
