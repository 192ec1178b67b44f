/*
 * Describes a slot game: its ids, name, bet type, two winning rates, a status, display flags and
 * thumbnail names. Json.NET fills the members that carry JsonProperty keys. The thumbnail fields
 * have no attribute, and as public fields they map to JSON keys spelled exactly like their own
 * names.
 */
using UnityEngine;

using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class SlotInfo
    {
        // 스테이터스 종류. (0: 정상, 1: 점검중, 2: 서비스 예정)
        public enum Status
        {
            /// <summary>
            /// NORNAL is 0, and the two members after it follow as 1 and 2.
            /// </summary>
            NORNAL = 0,
            CONSTRUCTION,
            COMMINGSOON,
        }

        [JsonProperty(PropertyName = "status")]
        public Status CurrentStatus;

        [JsonProperty(PropertyName = "embedded")]
        public bool IsEmbeded;

        [JsonProperty(PropertyName = "version")]
        public int BundleVersion;

        [JsonProperty(PropertyName = "hit")]
        public bool IsHit;

        [JsonProperty(PropertyName = "favorite")]
        public bool IsFavorite;

        [JsonProperty(PropertyName = "new")]
        public bool IsNew;

        public string ThumbnailName_US;
        public string ThumbnailName_CN;
        public string ThumbnailName_TW;

        public string ThumbnailMini;
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        [JsonProperty(PropertyName = "uuid")]
        public string Uuid { get; private set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; private set; }

        [JsonProperty(PropertyName = "bet_type")]
        public int Bet_Type { get; private set; }
        
        /// <summary>
        /// The rates are floats, so the defaults below, 0.97 and 1.05, are held only approximately.
        /// </summary>
        [JsonProperty(PropertyName = "std_winning_rate")]
        public float StdWinningRate { get; private set; }

        [JsonProperty(PropertyName = "boost_winning_rate")]
        public float BoostWinningRate { get; private set; }

        /// <summary>
        /// This constructor sets only the six identity and rate members, so the status, flags and
        /// thumbnail names stay at their type defaults.
        /// </summary>
        public SlotInfo(int id, string name, string uuid, int bet_type, float stdWinningRate, float boostWinningRate)
        {
            Id = id;
            Name = name;
            Uuid = uuid;
            Bet_Type = bet_type;
            StdWinningRate = stdWinningRate;
            BoostWinningRate = boostWinningRate;
        }

        /// <summary>
        /// Json.NET prefers this public parameterless constructor, so a deserialized SlotInfo
        /// starts from these values and keeps any value that no JSON key overrides. For example, if
        /// the std_winning_rate key is missing, StdWinningRate stays 0.97.
        /// </summary>
        public SlotInfo()
        {
            Id = -1;
            Name = "Unknown";
            Uuid = "Unknown";
            Bet_Type = 1;
            StdWinningRate = 0.97f;
            BoostWinningRate = 1.05f;
        }
    }
}
