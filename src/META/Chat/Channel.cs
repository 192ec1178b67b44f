/*
 * Holds one chat conversation: display identity, unread count, privacy flag and its messages in
 * arrival order.
 */
using System.Collections.Generic;
using UnityEngine;
using META;

namespace META.Chat
{
    class Channel
    {
        public string ChannelName;
        public string NickName;
        public CountryCode Country;
        public Sprite Portrait;
        public int UnreadCount;
        public bool Private = true;
        public List<Message> Messages = new List<Message>();

        /// <summary>
        /// Appends the message without changing UnreadCount.
        /// </summary>
        internal void Add(Message message)
        {
            Messages.Add(message);
        }
    }
}
