/*
 * Holds one level-up reward read by Json.NET: three fields map to short JSON keys, while level,
 * type and coin use their own names.
 */
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    /// <summary>
    /// 레벨업 보상 정보
    /// </summary>
    public class LevelUpReward
    {
        public int level;

        public int type;

        public long coin;

        [JsonProperty(PropertyName = "sb")]
        public float SpecialBonus;

        [JsonProperty(PropertyName = "exp")]
        public float exp2X;

        [JsonProperty(PropertyName = "new_bet")]
        public bool NewBet;

    }

}
