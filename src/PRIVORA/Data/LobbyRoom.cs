namespace PRIVORA.Data
{
    /// <summary>The lobby room a bet table belongs to, numbered as "lobby_room_type".</summary>
    public enum LobbyRoom
    {
        Normal = 0,
        High_Limit = 1,
    }
}
