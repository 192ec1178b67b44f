/*
 * Pairs the player's new coin amount with the mail it came from, and both are set once through the
 * constructor.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class ReceiveCoinToMailResponse
    {
        public ReceiveCoinToMailResponse(long coin, UserMail userMail)
        {
            NewCoin = coin;
            UserMail = userMail;
        }

        [JsonProperty(PropertyName = "user_mail")]
        public UserMail UserMail { get; private set; }

        /// <summary>
        /// This is a public field passed through LongToStringConverter, while UserMail uses a
        /// private setter.
        /// </summary>
        [JsonProperty(PropertyName = "new_coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long NewCoin;           
    }
}
