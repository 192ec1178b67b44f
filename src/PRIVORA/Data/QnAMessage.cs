/*
 * Holds one message in a support thread: its type code, its text, a coin reward, whether that
 * reward was collected, a read flag and the creation time.
 */
namespace PRIVORA.Data
{
    using System;
    using Newtonsoft.Json;

    public class QnAMessage
    {
        /// <summary>
        /// Type stores these as a plain int: 0 for a question and 1 for an answer.
        /// </summary>
        public enum QNAMessageType
        {
            QNA_TYPE_QUESTION = 0,
            QNA_TYPE_ANSWER,
        }

        // Json Properties
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// reward_coin goes through LongToStringConverter, while IsCoinCollected, IsRead and
        /// Created are plain public fields mapped by their JSON names.
        /// </summary>
        [JsonProperty(PropertyName = "reward_coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long RewardCoin { get; set; }

        [JsonProperty(PropertyName = "is_coin_collected")]
        public bool IsCoinCollected;

        [JsonProperty(PropertyName = "is_read")]
        public bool IsRead;

        [JsonProperty(PropertyName = "created")]
        public DateTime Created;

        public QnAMessage(int id, int type, string message, long reward_coin, bool is_coin_collected, bool is_read, DateTime created)
        {
            Id = id;
            Type = type;
            Message = message;
            RewardCoin = reward_coin;
            IsCoinCollected = is_coin_collected;
            Created = created;
            IsRead = is_read;
        }
    }
}
