using System.Collections.Generic;
using PRIVORA.Data;
using UnityEngine;

namespace META.Chat
{
    /// <summary>
    /// The player's chat: the notice channel joined after login, the channel of the slot room the
    /// player is in (GameRoomChannel, the notice channel outside a room) and private channels
    /// with friends. A message sent to a channel is delivered to it like any received message, so
    /// it shows in the chat window, counts towards the view, and counts as unread while the window
    /// is closed.
    /// </summary>
    public class ChatManager : MonoBehaviour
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

        public static void CreateObject()
        {
            if (instance != null)
                return;

            GameObject go = new GameObject("ChatManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ChatManager>();
        }

        public static void EnterNoticeRoom(string channelName)
        {
            noticeChannel = channelName;
            ChannelManager.Open(channelName, false);
            GameRoomChannel = channelName;
        }

        public static void EnterGameRoom(string roomName)
        {
            ChannelManager.Open(roomName, false);
            GameRoomChannel = roomName;
        }

        public static void ExitGameRoom()
        {
            if (GameRoomChannel != noticeChannel)
                ChannelManager.Close(GameRoomChannel);
            GameRoomChannel = noticeChannel;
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

        public void SendGameChatMessage(ChatMessage chatMessage)
        {
            OnMessage(GameRoomChannel, GetMyId(), chatMessage);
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
            SendGameChatMessage(chatMessage);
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
