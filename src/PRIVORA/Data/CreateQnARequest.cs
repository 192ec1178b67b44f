/*
 * Holds one support question to send: a category, a contact email, the message text and the topic
 * it replies to, serialized under snake_case JSON names.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class CreateQnARequest
    {
        [JsonProperty(PropertyName = "category")]
        public int Category { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string EMail { get; set; }

        /// <summary>
        /// Shares the reply_topic_id JSON name with QnATopic.ReplyTopicId, and the constructor
        /// stores the value unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "reply_topic_id")]
        public int ReplyTopicId { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        public CreateQnARequest(int category, string email, int reply_topic_id, string message)
        {
            Category = category;
            EMail = email;
            ReplyTopicId = reply_topic_id;
            Message = message;
        }
    }
}
