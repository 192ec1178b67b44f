using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using PRIVORA.Data;
using UnityEngine;

namespace META.Chat
{
    /// <summary>
    /// The player's chat: the notice channel joined after login, the channel of the slot room the
    /// player is in (GameRoomChannel, the notice channel outside a room) and private channels
    /// with friends, through Photon Chat. A message sent comes back from the chat service like any
    /// received message, so it shows in the chat window, counts towards the view, and counts as
    /// unread while the window is closed. A notice on the notice channel shows in the notice bar.
    /// </summary>
    public class ChatManager : MonoBehaviour, IChatClientListener
    {
        public static ChatManager instance;

        /// <summary>
        /// The channel the chat window shows by default.
        /// </summary>
        public static string GameRoomChannel = ChannelManager.NOTICE_CHANNEL;

        /// <summary>
        /// Messages of the game room channel since the view was last reset; the chat window sizes
        /// its list by it.
        /// </summary>
        public static int nChattotalCount;

        /// <summary>
        /// nChattotalCount when the chat window last sized its list.
        /// </summary>
        public static int nChattotalPreCount;

        /// <summary>
        /// Messages that came while the chat window was closed.
        /// </summary>
        public static int UnreadCount;

        private static string noticeChannel = ChannelManager.NOTICE_CHANNEL;

        private ChatClient chatClient;

        /// <summary>
        /// A notice that came before the notice bar (GameManager) was there; shown once it is.
        /// </summary>
        private string notice;

        public static void CreateObject()
        {
            if (instance != null)
                return;

            GameObject go = new GameObject("ChatManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ChatManager>();
            // Type code 101 must match the chat service's and not clash with SlotJackpotInfo's 100.
            PhotonPeer.RegisterType(typeof(ChatMessage), (byte)101, ChatMessage.Serialize, ChatMessage.Deserialize);
        }

        /// <summary>
        /// Signs in to the chat service as GetMyId, afresh after another login (the channels of the
        /// one before go); OnConnected then subscribes to the notice channel.
        /// </summary>
        public static void EnterNoticeRoom(string channelName)
        {
            foreach (Channel channel in ChannelManager.List())
                ChannelManager.Close(channel.ChannelName);
            instance.ClearUnreadCount();
            noticeChannel = channelName;
            ChannelManager.Open(channelName, false);
            GameRoomChannel = channelName;

            if (instance.chatClient != null)
                instance.chatClient.Disconnect();
            instance.chatClient = new ChatClient(instance);
            instance.chatClient.Connect(PhotonNetwork.PhotonServerSettings.ChatAppID, "1.0", new AuthenticationValues(instance.GetMyId()));
        }

        public static void EnterGameRoom(string roomName)
        {
            ChannelManager.Open(roomName, false);
            GameRoomChannel = roomName;
            instance?.chatClient?.Subscribe(new[] { roomName });
        }

        public static void ExitGameRoom()
        {
            if (GameRoomChannel != noticeChannel)
            {
                ChannelManager.Close(GameRoomChannel);
                instance?.chatClient?.Unsubscribe(new[] { GameRoomChannel });
            }
            GameRoomChannel = noticeChannel;
        }

        void Update()
        {
            if (chatClient != null)
                chatClient.Service();
            if (notice != null && GameManager.instance != null)
            {
                GameManager.instance.ShowNoticeBar(notice);
                notice = null;
            }
        }

        public void OnConnected()
        {
            // The notice channel and, when the player is in a room already, the room's.
            chatClient.Subscribe(new[] { noticeChannel, GameRoomChannel });
        }

        public void OnGetMessages(string channelName, string[] senders, object[] messages)
        {
            for (int i = 0; i < messages.Length; i++)
            {
                ChatMessage chatMessage = (ChatMessage)messages[i];
                if (channelName == noticeChannel && chatMessage.Type == ChatMessage.NOTICE)
                    notice = chatMessage.text_message;
                OnMessage(channelName, senders[i], chatMessage);
            }
        }

        /// <summary>
        /// The game names a private channel by the other player's id.
        /// </summary>
        public void OnPrivateMessage(string sender, object message, string channelName)
        {
            string otherId = channelName.Substring(channelName.IndexOf(':') + 1);
            ChannelManager.Open(otherId, true);
            OnMessage(otherId, sender, (ChatMessage)message);
        }

        /// <summary>
        /// The id other players reach this player's chat by: "FS" and the user id.
        /// </summary>
        public string GetMyId()
        {
            return "FS" + UserInfoManager.LoginInfo.Id;
        }

        internal Channel GetChannel(string channelName)
        {
            return ChannelManager.Get(channelName);
        }

        internal List<Channel> GetChannelList()
        {
            return ChannelManager.List();
        }

        public void ClearUnreadCount()
        {
            UnreadCount = 0;
            foreach (var channel in ChannelManager.List())
                channel.UnreadCount = 0;
        }

        /// <summary>
        /// Sends to the private channel the chat window shows, else to the game room channel.
        /// </summary>
        public void SendGameChatMessage(ChatMessage chatMessage)
        {
            Channel channel = ChannelManager.Get(UIPopup_Chat.CurrentChannel);
            if (channel != null && channel.Private)
                chatClient.SendPrivateMessage(channel.ChannelName, chatMessage);
            else
                chatClient.PublishMessage(GameRoomChannel, chatMessage);
        }

        /// <summary>
        /// Tells the room of the player's big win of that level.
        /// </summary>
        public void NotifyBigWin(int level)
        {
            ChatMessage chatMessage = new ChatMessage();
            chatMessage.Type = ChatMessage.BIG_WIN;
            chatMessage.big_win_type = (short)level;
            chatMessage.nickname = UserInfoManager.Profile.Nickname;
            chatClient?.PublishMessage(GameRoomChannel, chatMessage);
        }

        /// <summary>
        /// Opens (or returns to) the private channel with another player and shows it.
        /// </summary>
        public void StartPrivateChat(string otherId)
        {
            ChannelManager.Open(otherId, true);
            UIManager.instance.OpenPopup<UIPopup_Chat>(otherId);
        }

        /// <summary>
        /// Adds a message that came to a channel and lets the chat window know.
        /// </summary>
        private void OnMessage(string channelName, string senderId, ChatMessage chatMessage)
        {
            Channel channel = ChannelManager.Open(channelName, false);
            channel.Add(new Message(senderId, chatMessage));

            if (channelName == GameRoomChannel)
                nChattotalCount++;

            UIPopup_Chat popup = UIManager.instance.GetPopupInst<UIPopup_Chat>();
            if (popup != null)
            {
                popup.OnNewMessage(channelName);
            }
            else
            {
                channel.UnreadCount++;
                UnreadCount++;
            }
        }
    }
}
