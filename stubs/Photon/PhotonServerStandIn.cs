// Stand-in only, no such types in PUN: the game server that PhotonNetwork talks to (registered by the
// Player or a test with PhotonNetwork.RegisterServer), and the connection it answers through.
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// The server side of every request. Each is called at once when the client sends it; what it
/// returns, and whatever it sends through the connection, reaches the client on the next frame.
/// </summary>
public interface IPhotonServerStandIn
{
    /// <summary>False refuses the connection.</summary>
    bool Connect(PhotonClientStandIn client, string gameVersion);
    void Disconnect(PhotonClientStandIn client);
    /// <summary>The rooms the lobby lists.</summary>
    RoomInfo[] JoinLobby(PhotonClientStandIn client);
    /// <summary>
    /// Joins the named room, or creates one when createOptions is given (roomName null: the server
    /// names it). Returns 0 and the room, or Photon's error code and a message.
    /// </summary>
    short JoinRoom(PhotonClientStandIn client, string roomName, RoomOptions createOptions, out Room room, out string message);
    void LeaveRoom(PhotonClientStandIn client);
    void SetPlayerProperties(PhotonClientStandIn client, Hashtable changedProperties);
    /// <summary>A custom operation (networkingPeer.OpCustom), its parameters keyed by byte.</summary>
    void OnOperationRequest(PhotonClientStandIn client, byte operationCode, Dictionary<byte, object> parameters);
}

/// <summary>One client's connection, as the server sees it. What is sent through it arrives on the next frame.</summary>
public class PhotonClientStandIn
{
    public readonly PhotonPlayer Player;
    /// <summary>Set once the connection has ended; nothing sent afterwards arrives.</summary>
    public bool Closed { get; internal set; }

    internal PhotonClientStandIn(PhotonPlayer player)
    {
        Player = player;
    }

    /// <summary>Answer to a custom operation: reaches OnCustomResponse(short returnCode, OperationResponse response).</summary>
    public void SendOperationResponse(OperationResponse response)
    {
        var arriving = new OperationResponse { OperationCode = response.OperationCode, ReturnCode = response.ReturnCode, DebugMessage = response.DebugMessage, Parameters = (Dictionary<byte, object>)PhotonPeer.Transfer(response.Parameters) };
        Send(() => PhotonNetwork.SendMonoMessage("OnCustomResponse", arriving.ReturnCode, arriving));
    }

    /// <summary>An event: reaches OnEvent(object[] codeAndContent), content being the parameters keyed by byte.</summary>
    public void SendEvent(byte eventCode, Dictionary<byte, object> parameters)
    {
        var content = PhotonPeer.Transfer(parameters);
        Send(() => PhotonNetwork.SendMonoMessage("OnEvent", eventCode, content));
    }

    /// <summary>
    /// An answer the client's Photon routes to a named mono message of its own (such as OnLoginResult
    /// or OnSlotDetail); the parameters arrive as an object[] or, for a method taking as many, one by one.
    /// </summary>
    public void SendMonoMessage(string methodName, params object[] parameters)
    {
        var arriving = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++) arriving[i] = PhotonPeer.Transfer(parameters[i]);
        Send(() => PhotonNetwork.SendMonoMessage(methodName, arriving));
    }

    /// <summary>Another player entered or left the client's room, or changed properties.</summary>
    public void SendPlayerEntered(PhotonPlayer player)
    {
        Send(() => { if (PhotonNetwork.room == null) return; PhotonNetwork.room.Players.Add(player); PhotonNetwork.SendMonoMessage("OnPhotonPlayerConnected", player); });
    }

    public void SendPlayerLeft(PhotonPlayer player)
    {
        Send(() => { if (PhotonNetwork.room == null) return; PhotonNetwork.room.Players.Remove(player); PhotonNetwork.SendMonoMessage("OnPhotonPlayerDisconnected", player); });
    }

    public void SendPlayerPropertiesChanged(PhotonPlayer player, Hashtable changedProperties)
    {
        Send(() => { player.MergeProperties(changedProperties); PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { player, changedProperties }); });
    }

    /// <summary>The server ends the connection: the client gets OnConnectionFail and then OnDisconnectedFromPhoton.</summary>
    public void Drop()
    {
        Send(() =>
        {
            PhotonNetwork.Dropped();
            PhotonNetwork.SendMonoMessage("OnConnectionFail", DisconnectCause.DisconnectByServerLogic);
            PhotonNetwork.SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    private void Send(System.Action arrive)
    {
        if (Closed) return;
        PhotonNetwork.Later(() => { if (!Closed) arrive(); });
    }
}
