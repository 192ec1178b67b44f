// Stands in for PUN classic's PhotonPlayer, RoomInfo, Room, RoomOptions, TypedLobby, DisconnectCause and the ToStringFull extension.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public readonly bool IsLocal;
    public int ID { get; private set; }
    public string NickName { get; set; }
    public Hashtable CustomProperties { get; private set; }

    public PhotonPlayer(bool isLocal, int actorID, string name)
    {
        IsLocal = isLocal;
        ID = actorID;
        NickName = name;
        CustomProperties = new Hashtable();
    }

    /// <summary>Merges the given properties in; a null value removes its key.</summary>
    internal void MergeProperties(Hashtable properties)
    {
        foreach (System.Collections.DictionaryEntry entry in properties)
        {
            if (entry.Value == null) CustomProperties.Remove(entry.Key);
            else CustomProperties[entry.Key] = entry.Value;
        }
    }

    public override string ToString() { return "#" + ID.ToString("00") + " '" + NickName + "'"; }
}

/// <summary>A room as the lobby's room list shows it.</summary>
public class RoomInfo
{
    public string Name { get; private set; }
    public Hashtable CustomProperties { get; private set; }
    public virtual int PlayerCount { get; set; }

    public RoomInfo(string roomName, Hashtable properties)
    {
        Name = roomName;
        CustomProperties = properties ?? new Hashtable();
    }

    public override string ToString() { return "Room: '" + Name + "' " + PlayerCount + " players."; }

    public string ToStringFull()
    {
        var props = string.Join(", ", CustomProperties.Keys.Cast<object>().Select(key => key + "=" + CustomProperties[key]));
        return ToString() + " customProps: {" + props + "}";
    }
}

/// <summary>The room the client is in, with its players (the local one among them).</summary>
public class Room : RoomInfo
{
    public readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();

    public Room(string roomName, Hashtable properties) : base(roomName, properties) { }

    public override int PlayerCount { get { return Players.Count; } set { } }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
    /// <summary>The game's own addition: the spin count carried into a room created on re-entering a slot.</summary>
    public int SlotSpinIndex;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    DisconnectByServerLogic = 1043,
}

public static class Extensions
{
    public static string ToStringFull(this object[] data)
    {
        if (data == null) return "null";
        return string.Join(", ", data.Select(item => item is RoomInfo ? ((RoomInfo)item).ToStringFull() : item == null ? "null" : item.ToString()));
    }
}
