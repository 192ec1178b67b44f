// Stands in for PUN classic's PhotonNetwork, NetworkingPeer and ServerSettings. Every request goes to the
// game server stand-in registered for the address in PhotonServerSettings; the outcome reaches the
// message targets (SendMonoMessageTargets) one frame later, through the callbacks Photon calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public class ServerSettings
{
    /// <summary>Where ConnectUsingSettings connects; this machine unless set otherwise.</summary>
    public string ServerAddress = "localhost";
    public string ChatAppID = "";
}

public class NetworkingPeer : PhotonPeer
{
    /// <summary>Sends a custom operation to the server; false when not connected.</summary>
    public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
    {
        if (!PhotonNetwork.connected) return false;
        var parameters = (Dictionary<byte, object>)PhotonPeer.Transfer(customOpParameters ?? new Dictionary<byte, object>());
        // A fault in the server fails the operation (Photon's InternalServerError, -1), as a server answers it; it never throws into the client.
        try { PhotonNetwork.server.OnOperationRequest(PhotonNetwork.client, customOpCode, parameters); }
        catch (Exception e) { PhotonNetwork.client.SendOperationResponse(new OperationResponse { OperationCode = customOpCode, ReturnCode = -1, DebugMessage = e.Message }); }
        return true;
    }

    public bool OpJoinLobby(TypedLobby lobby)
    {
        if (!PhotonNetwork.connected || PhotonNetwork.room != null) return false;
        RoomInfo[] rooms = PhotonNetwork.server.JoinLobby(PhotonNetwork.client);
        PhotonNetwork.Later(() =>
        {
            PhotonNetwork.insideLobby = true;
            PhotonNetwork.roomList = rooms ?? new RoomInfo[0];
            PhotonNetwork.SendMonoMessage("OnJoinedLobby");
            PhotonNetwork.SendMonoMessage("OnReceivedRoomListUpdate");
        });
        return true;
    }
}

public static class PhotonNetwork
{
    public static HashSet<GameObject> SendMonoMessageTargets;
    public static bool autoJoinLobby = true;
    public static bool automaticallySyncScene;
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
    public static ServerSettings PhotonServerSettings = new ServerSettings();

    public static bool connected { get; private set; }
    /// <summary>A connect asked for and not yet answered: PUN refuses another meanwhile.</summary>
    private static bool connecting;
    public static Room room { get; private set; }

    public static PhotonPlayer[] otherPlayers
    {
        get { return room == null ? new PhotonPlayer[0] : room.Players.Where(p => !p.IsLocal).ToArray(); }
    }

    internal static IPhotonServerStandIn server;
    internal static PhotonClientStandIn client;
    internal static bool insideLobby;
    internal static RoomInfo[] roomList = new RoomInfo[0];
    private static PhotonPlayer localPlayer = new PhotonPlayer(true, -1, "");
    internal static readonly Dictionary<string, IPhotonServerStandIn> servers = new Dictionary<string, IPhotonServerStandIn>();
    private static List<Action> arrived = new List<Action>();
    private static List<Action> inTransit = new List<Action>();

    /// <summary>
    /// Stand-in only (the Player or a test): puts a game server stand-in at an address and starts
    /// the client afresh, disconnected, with nothing in transit.
    /// </summary>
    public static void RegisterServer(string address, IPhotonServerStandIn gameServer)
    {
        servers[address] = gameServer;
        connected = connecting = false;
        room = null;
        insideLobby = false;
        roomList = new RoomInfo[0];
        localPlayer = new PhotonPlayer(true, -1, "");
        server = null;
        client = null;
        arrived.Clear();
        inTransit.Clear();
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected || connecting) return false;
        connecting = true;
        servers.TryGetValue(PhotonServerSettings.ServerAddress, out server);
        var connection = new PhotonClientStandIn(localPlayer);
        bool accepted = server != null && server.Connect(connection, gameVersion);
        Later(() =>
        {
            connecting = false;
            if (!accepted)
            {
                // followed by OnDisconnectedFromPhoton, as PUN calls them
                SendMonoMessage("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
                SendMonoMessage("OnDisconnectedFromPhoton");
                return;
            }
            client = connection;
            connected = true;
            SendMonoMessage("OnConnectedToPhoton");
            SendMonoMessage("OnConnectedToMaster");
        });
        return true;
    }

    public static void Disconnect()
    {
        if (!connected) return;
        server.Disconnect(client);
        Dropped();
        Later(() => SendMonoMessage("OnDisconnectedFromPhoton"));
    }

    /// <summary>The connection ends; answers still in transit are lost.</summary>
    internal static void Dropped()
    {
        connected = connecting = false;
        client.Closed = true;
        client = null;
        room = null;
        insideLobby = false;
        inTransit.Clear();
        arrived.Clear();
    }

    public static RoomInfo[] GetRoomList()
    {
        return roomList;
    }

    public static void SetPlayerCustomProperties(Hashtable customProperties)
    {
        localPlayer.MergeProperties(customProperties);
        if (room == null) return;
        var changed = (Hashtable)customProperties.Clone();
        server.SetPlayerProperties(client, changed);
        Later(() => SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { localPlayer, changed }));
    }

    public static bool JoinRoom(string roomName)
    {
        return EnterRoom(roomName, null);
    }

    /// <summary>A null name lets the server make one up.</summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return EnterRoom(roomName, roomOptions ?? new RoomOptions());
    }

    private static bool EnterRoom(string roomName, RoomOptions createOptions)
    {
        if (!connected || room != null) return false;
        Room joined;
        string message;
        short returnCode = server.JoinRoom(client, roomName, createOptions, out joined, out message);
        bool leftLobby = insideLobby;
        Later(() =>
        {
            if (leftLobby)
            {
                insideLobby = false;
                SendMonoMessage("OnLeftLobby");
            }
            if (returnCode != 0)
            {
                SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { returnCode, message });
                return;
            }
            if (!joined.Players.Contains(localPlayer)) joined.Players.Add(localPlayer);
            room = joined;
            SendMonoMessage("OnJoinedRoom");
        });
        return true;
    }

    /// <summary>False when not in a room. Afterwards the client is back on the master server.</summary>
    public static bool LeaveRoom(bool becomeInactive = true)
    {
        if (!connected || room == null) return false;
        server.LeaveRoom(client);
        Later(() =>
        {
            room = null;
            SendMonoMessage("OnLeftRoom");
            SendMonoMessage("OnConnectedToMaster");
        });
        return true;
    }

    // ---- delivery

    /// <summary>Runs the action at the end of the next frame, as an answer from the server arrives.</summary>
    internal static void Later(Action action)
    {
        inTransit.Add(action);
        StandIn.Frame -= Deliver;
        StandIn.Frame += Deliver;
    }

    private static void Deliver()
    {
        var now = arrived;
        arrived = inTransit;
        inTransit = new List<Action>();
        foreach (var action in now) action();
        if (arrived.Count == 0 && inTransit.Count == 0) StandIn.Frame -= Deliver;
    }

    /// <summary>
    /// Calls the method on every component of the message targets that has it: with the parameters
    /// as they are when the method takes as many, or with the parameter array as its one argument.
    /// </summary>
    internal static void SendMonoMessage(string methodName, params object[] parameters)
    {
        if (SendMonoMessageTargets == null) return;
        foreach (var target in SendMonoMessageTargets.ToArray())
        {
            if (target == null) continue;
            foreach (var component in target.GetComponents<UnityEngine.MonoBehaviour>())
            {
                MethodInfo method = FindMethod(component.GetType(), methodName, parameters.Length)
                    ?? FindMethod(component.GetType(), methodName, 1);
                if (method == null) continue;
                object[] arguments = method.GetParameters().Length == parameters.Length ? parameters : new object[] { parameters };
                try
                {
                    method.Invoke(component, arguments);
                }
                catch (TargetInvocationException e)
                {
                    StandIn.Exceptions.Add(e.InnerException);
                    Debug.LogException(e.InnerException);
                }
            }
        }
    }

    private static MethodInfo FindMethod(Type type, string name, int parameterCount)
    {
        for (; type != null; type = type.BaseType)
        {
            var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            if (method != null) return method;
        }
        return null;
    }
}
