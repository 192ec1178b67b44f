/*
 * Pairs a UserQuestion with the answer text, the answer time, a coin reward and whether that coin
 * was collected; the coin goes through LongToStringConverter in JSON.
 */
using Newtonsoft.Json;
using System;

namespace PRIVORA.Data
{
    public class UserQuestionAnswer
    {

        public UserQuestionAnswer(UserQuestion question, string answer, DateTime answeredTime, long coin,
		    bool isCoinCollected)
        {
            Question = question;
            Answer = answer;
            AnsweredTime = answeredTime;
            Coin = coin;
            IsCoinCollected = isCoinCollected;
        }

		[JsonProperty(PropertyName = "question")]
		public UserQuestion Question;

		[JsonProperty(PropertyName = "answer")]
		public string Answer = string.Empty;

		[JsonProperty(PropertyName = "answered_time")]
		public DateTime AnsweredTime;

		[JsonProperty(PropertyName = "coin"), JsonConverter(typeof(LongToStringConverter))]
		public long Coin;

		[JsonProperty(PropertyName = "is_coin_collected")]
		public bool IsCoinCollected;

        /// <summary>
        /// Question must be non-null, since its ToString is called directly.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Question: {0}, Answer: {1}, AnsweredTime: {2}, Coin: {3}, IsCoinCollected: {4}", Question.ToString(), Answer, AnsweredTime, Coin, IsCoinCollected);
        }
    }
}
