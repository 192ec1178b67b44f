// Stand-in of the game server: its chat part, the service Photon Chat's client (ChatClient) signs in to. Each
// message goes to every subscriber of its channel, the sender included; a private one to the user it names
// (ChatManager.GetMyId: "FS" and the user id) and back to its sender. A signed-in user joining the notice
// channel is announced there with the server's news.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon.Chat;
using PRIVORA.Data;

namespace GameServer
{
    public partial class GameServer : IChatServerStandIn
    {
        /// <summary>The channel every player joins after login (ChannelManager.NOTICE_CHANNEL).</summary>
        public const string NoticeChannel = "notice";
        private readonly Dictionary<ChatClient, string> chatUsers = new Dictionary<ChatClient, string>();
        private readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();

        /// <summary>Only a signed-in user chats, under the chat id the game gives them.</summary>
        public bool ChatConnect(ChatClient client, string userId)
        {
            if (!signedIn.Values.Any(user => "FS" + user.Id == userId)) return false;
            chatUsers[client] = userId;
            return true;
        }

        public void ChatDisconnect(ChatClient client)
        {
            chatUsers.Remove(client);
            foreach (var subscribers in channels.Values) subscribers.Remove(client);
        }

        public void ChatSubscribe(ChatClient client, string[] names)
        {
            foreach (var name in names)
            {
                if (!channels.ContainsKey(name)) channels[name] = new List<ChatClient>();
                if (channels[name].Contains(client)) continue;
                channels[name].Add(client);
                if (name != NoticeChannel) continue;
                var user = Users.First(u => "FS" + u.Id == chatUsers[client]);
                var top = Slots.OrderByDescending(slot => slot.Pot).First();
                Post(name, "", new ChatMessage { Type = ChatMessage.NOTICE, text_message = $"Welcome, {user.Nickname}! The {top.Name} jackpot stands at {top.Pot:#,0} coins." });
            }
        }

        public void ChatUnsubscribe(ChatClient client, string[] names)
        {
            foreach (var name in names.Where(channels.ContainsKey)) channels[name].Remove(client);
        }

        public void ChatPublish(ChatClient client, string channelName, object message)
        {
            Post(channelName, chatUsers[client], message);
        }

        public void ChatSendPrivate(ChatClient client, string target, object message)
        {
            foreach (var other in chatUsers.Where(pair => pair.Value == target || pair.Key == client).Select(pair => pair.Key).ToArray())
                other.StandInReceivePrivate(chatUsers[client], target, message);
        }

        private void Post(string channelName, string sender, object message)
        {
            List<ChatClient> subscribers;
            if (channels.TryGetValue(channelName, out subscribers))
                foreach (var subscriber in subscribers.ToArray()) subscriber.StandInReceive(channelName, sender, message);
        }
    }
}
