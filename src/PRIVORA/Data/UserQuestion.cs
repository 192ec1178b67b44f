/*
 * Support question for JSON exchange; the defaults give Id -1, an empty message and email, and
 * AskedTime set to UTC now at creation.
 */
using Newtonsoft.Json;
using System;

namespace PRIVORA.Data
{
    public class UserQuestion
    {

        [JsonProperty(PropertyName = "category")]
        public int Category;

        [JsonProperty(PropertyName = "status")]
        public int Status;

		[JsonProperty(PropertyName = "id")]
		public int Id = -1;

		[JsonProperty(PropertyName = "message")]
		public string Message = string.Empty;

		[JsonProperty(PropertyName = "email")]
		public string Email = string.Empty;

		[JsonProperty(PropertyName = "asked_time")]
		public DateTime AskedTime = DateTime.UtcNow;

		public UserQuestion()
        {

        }

        /// <summary>
        /// Status stays 0 and AskedTime keeps its creation-time default.
        /// </summary>
        public UserQuestion(int id, int category, string message, string email)
        {
            Id = id;
            Category = category;
            Message = message;
            Email = email;
        }

        /// <summary>
        /// Sets all six fields, including status and asked time.
        /// </summary>
        public UserQuestion(int id, int category, string message, string email, int status, DateTime askedTime)
        {
            Id = id;
            Category = category;
            Message = message;
            Email = email;
            Status = status;
            AskedTime = askedTime;
        }

        /// <summary>
        /// Lists every field for logging.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id:{0}, category: {1}, message: {2}, email: {3}, status: {4}, AskedTime: {5}", Id, Category, Message, Email, Status, AskedTime);
        }
    }
}
