/*
 * Holds one support topic: a category, a status code, an email, the question message, an array of
 * answer messages and the topic it replies to. The constructor sets only the identifying fields,
 * and the status and messages are filled afterwards through the setter methods.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class QnATopic
    {
        /// <summary>
        /// Status stores these as a plain int from 0 to 4.
        /// </summary>
        public enum QNAStatus
        {
            QNA_STATUS_OLD = 0,
            QNA_STATUS_ONLY_QUESTION = 1,
            QNA_STATUS_ANSWER = 2,
            QNA_STATUS_REPLY_ONLY_QUESTION = 3,
            QNA_STATUS_REPLY_ANSWER = 4
        }

        //-- JSON Properties ------

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "category")]
        public int Category { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string EMail { get; set; }

        [JsonProperty(PropertyName = "question_message")]
        public QnAMessage QuestionMessage { get; set; }

        [JsonProperty(PropertyName = "answer_message")]
        public QnAMessage[] AnswerMessage { get; set; }

        [JsonProperty(PropertyName = "reply_topic_id")]
        public int ReplyTopicId { get; set; }

        /// <summary>
        /// Status stays 0, which equals QNA_STATUS_OLD, and QuestionMessage and AnswerMessage stay
        /// null until they are set.
        /// </summary>
        public QnATopic(int id, int category, string email, int reply_topic_id)
        {
            Id = id;
            Category = category;
            EMail = email;
            ReplyTopicId = reply_topic_id;
        }

        public void SetStatus(int status)
        {
            Status = status;
        }

        public void SetQuestionMessage(QnAMessage question_message)
        {
            QuestionMessage = question_message;
        }

        /// <summary>
        /// Stores the array as passed rather than a copy, so later changes by the caller show up
        /// here.
        /// </summary>
        public void SetAnswerMessage(QnAMessage[] answer_message)
        {
            AnswerMessage = answer_message;
        }
    }
}
