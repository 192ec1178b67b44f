using System;
using PRIVORA.Data;

namespace META.Chat
{
    /// <summary>
    /// One chat message as kept in a Channel: who sent it, when it came, and its content.
    /// </summary>
    public class Message
    {
        public readonly string SenderId;
        public readonly ChatMessage Content;
        public readonly DateTime Time;

        public Message(string senderId, ChatMessage content)
        {
            SenderId = senderId;
            Content = content;
            Time = DateTime.Now;
        }
    }
}
