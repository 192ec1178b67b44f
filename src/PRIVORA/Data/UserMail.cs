/*
 * Holds one inbox mail: its id, text, a notice flag, a numeric type, a long payload, an expiry
 * time, read and received flags, and the ticks left until expiry. Type is stored as an int.
 * INBOX_TYPE numbers its members 0 to 4, so Type can be compared against them after a cast.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class UserMail
    {
        // 메일 종류는 총 다섯가지이다.
        // 0. 단순 메세지
        // 1. 코인 메일
        // 2. 샵 이동 메일
        // 3. 슬롯 게임 이동 메일
        // 4. 쿠폰 메일
        public enum INBOX_TYPE
        {
            INBOX_TEXT,
            INBOX_COIN,
            INBOX_SHOP,
            INBOX_SLOT,
            INBOX_COUPON
        }        

        /// <summary>
        /// EndTick is deleted minus the current UTC time, in 100-nanosecond ticks. A deleted time
        /// one day ahead gives 864,000,000,000, and the value is not updated afterward.
        /// </summary>
        public UserMail(int id, string text, bool is_notice, int type, long data, DateTime deleted, bool _checked, bool received)
        {
            Id = id;
            Text = text;
            IsNotice = is_notice;
            Type = type;
            Data = data;
            Deleted = deleted;
            EndTick = deleted.Ticks - DateTime.UtcNow.Ticks;
            Checked = _checked;
            Received = received;
        }

        /// <summary>
        /// Json.NET prefers this public parameterless constructor. A deserialized mail therefore
        /// keeps EndTick at 0 and Deleted at its creation time unless the end_tick and deleted keys
        /// supply values.
        /// </summary>
        public UserMail()
        {
            Id = 0;
            Text = string.Empty;
            IsNotice = false;
            Type = 0;
            Data = 0;
            Deleted = DateTime.UtcNow;
            EndTick = 0;
            Checked = false;
            Received = false;
        }

        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "is_notice")]
        public bool IsNotice;

        [JsonProperty(PropertyName = "type")]
        public int Type { get; set; }

        /// <summary>
        /// Data is a long whose meaning depends on Type, and this class does not interpret it.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public long Data { get; set; }

        [JsonProperty(PropertyName = "deleted")]
        public DateTime Deleted;

        [JsonProperty(PropertyName = "checked")]
        public bool Checked;

        [JsonProperty(PropertyName = "received")]
        public bool Received;

        [JsonProperty(PropertyName = "end_tick")]
        public long EndTick;

        public override string ToString()
        {
            return string.Format("id: {0}, text: {1},is_notice : {2}, type: {3}, data: {4}, deleted: {5}, checked: {6}, received: {7}, end_tick: {8}",
                Id, Text, IsNotice, Type, Data, Deleted, Checked, Received, EndTick);
        }
    }
}
