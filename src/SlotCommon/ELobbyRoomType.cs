namespace SlotCommon
{
    /// <summary>The kind of slot room: the normal one or the high-limit (high roller) one, as "lobby_room_type" carries it.</summary>
    public enum ELobbyRoomType
    {
        NORMAL = 0,
        HIGHROLLER = 1,
    }
}
