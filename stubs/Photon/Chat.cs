// Stands in for Photon Chat's client (ExitGames.Client.Photon.Chat: ChatClient, IChatClientListener, AuthenticationValues),
// with the members the game's files call. It connects to the chat part of the server stand-in registered at
// PhotonServerSettings' address; a message travels in the byte form of its registered custom type, and what
// arrives reaches the listener when the game calls Service.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;

/// <summary>Stand-in only: the chat service's side of each ChatClient request, called at once.</summary>
public interface IChatServerStandIn
{
    /// <summary>False refuses the user.</summary>
    bool ChatConnect(ChatClient client, string userId);
    void ChatDisconnect(ChatClient client);
    void ChatSubscribe(ChatClient client, string[] channels);
    void ChatUnsubscribe(ChatClient client, string[] channels);
    /// <summary>A message to a channel, as it arrived over the wire.</summary>
    void ChatPublish(ChatClient client, string channelName, object message);
    void ChatSendPrivate(ChatClient client, string target, object message);
}

namespace ExitGames.Client.Photon.Chat
{
    public interface IChatClientListener
    {
        void OnConnected();
        void OnGetMessages(string channelName, string[] senders, object[] messages);
        /// <summary>channelName is Photon's private channel: "own user id:the other's user id", whoever sent.</summary>
        void OnPrivateMessage(string sender, object message, string channelName);
    }

    public class AuthenticationValues
    {
        public AuthenticationValues(string userId) { UserId = userId; }
        public string UserId { get; set; }
    }

    public class ChatClient
    {
        private readonly IChatClientListener listener;
        private IChatServerStandIn server;
        private List<Action> arrived = new List<Action>();

        public ChatClient(IChatClientListener listener) { this.listener = listener; }

        public string UserId { get; private set; }
        /// <summary>Connected: subscribing and sending work.</summary>
        public bool CanChat { get; private set; }

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            IPhotonServerStandIn registered;
            PhotonNetwork.servers.TryGetValue(PhotonNetwork.PhotonServerSettings.ServerAddress, out registered);
            server = registered as IChatServerStandIn;
            UserId = authValues.UserId;
            if (server == null || !server.ChatConnect(this, UserId)) return false;
            arrived.Add(() => { CanChat = true; listener.OnConnected(); });
            return true;
        }

        public void Disconnect()
        {
            if (CanChat) server.ChatDisconnect(this);
            CanChat = false;
            arrived.Clear();
        }

        /// <summary>Calls the listener with what arrived before this call.</summary>
        public void Service()
        {
            var now = arrived;
            arrived = new List<Action>();
            foreach (var action in now) action();
        }

        public bool Subscribe(string[] channels)
        {
            if (CanChat) server.ChatSubscribe(this, channels);
            return CanChat;
        }

        public bool Unsubscribe(string[] channels)
        {
            if (CanChat) server.ChatUnsubscribe(this, channels);
            return CanChat;
        }

        public bool PublishMessage(string channelName, object message)
        {
            if (CanChat) server.ChatPublish(this, channelName, Wire(message));
            return CanChat;
        }

        public bool SendPrivateMessage(string target, object message)
        {
            if (CanChat) server.ChatSendPrivate(this, target, Wire(message));
            return CanChat;
        }

        /// <summary>Stand-in only (the service): a message on a subscribed channel; it reaches OnGetMessages at a later Service.</summary>
        public void StandInReceive(string channelName, string sender, object message)
        {
            var content = Wire(message);
            arrived.Add(() => listener.OnGetMessages(channelName, new[] { sender }, new[] { content }));
        }

        /// <summary>Stand-in only (the service): a private message to or from this client's user.</summary>
        public void StandInReceivePrivate(string sender, string target, object message)
        {
            var content = Wire(message);
            arrived.Add(() => listener.OnPrivateMessage(sender, content, UserId + ":" + (sender == UserId ? target : sender)));
        }

        /// <summary>What arrives at the other end: Photon writes strings and registered custom types, and nothing else.</summary>
        private static object Wire(object message)
        {
            if (!(message is string) && !PhotonPeer.IsRegistered(message.GetType())) throw new InvalidOperationException("cannot serialize(): " + message.GetType());
            return PhotonPeer.Transfer(message);
        }
    }
}
