using System.Collections.Generic;

namespace META.Chat
{
    /// <summary>
    /// The chat channels by name, in the order they were opened.
    /// </summary>
    static class ChannelManager
    {
        /// <summary>
        /// The channel every player joins after login, for notices.
        /// </summary>
        public const string NOTICE_CHANNEL = "notice";

        private static readonly List<Channel> channels = new List<Channel>();

        public static Channel Get(string channelName)
        {
            return channels.Find(c => c.ChannelName == channelName);
        }

        /// <summary>
        /// The channel of that name, opened first when there is none.
        /// </summary>
        public static Channel Open(string channelName, bool isPrivate)
        {
            Channel channel = Get(channelName);
            if (channel == null)
            {
                channel = new Channel { ChannelName = channelName, Private = isPrivate };
                channels.Add(channel);
            }
            return channel;
        }

        public static void Close(string channelName)
        {
            channels.RemoveAll(c => c.ChannelName == channelName);
        }

        public static List<Channel> List()
        {
            return new List<Channel>(channels);
        }
    }
}
