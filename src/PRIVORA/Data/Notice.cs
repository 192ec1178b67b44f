/*
 * Describes one server notice with a message, an interval, and start and end dates, plus a
 * CheckTime value that the client can move.
 */
namespace PRIVORA.Data
{
    using System;
    using Newtonsoft.Json;

    public class Notice
    {
        // Property
        [JsonProperty(PropertyName = "id")]
        public int Id { get; private set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; private set; }

        [JsonProperty(PropertyName = "interval")]
        public int Interval { get; private set; }

        [JsonProperty(PropertyName = "start_date")]
        public DateTime StartDate { get; private set; }

        [JsonProperty(PropertyName = "end_date")]
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// CheckTime has no JSON name and can be set by any code; the constructor starts it at
        /// start_date.
        /// </summary>
        public System.DateTime CheckTime;

        public Notice(int id, string message, int interval, DateTime start_date, DateTime end_date)
        {
            Id = id;
            Message = message;
            Interval = interval;
            StartDate = start_date;
            EndDate = end_date;
            CheckTime = start_date;
        }
    }
}
