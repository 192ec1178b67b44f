/*
 * Groups one slot's jackpot settings: an id, a uuid, the linked progressive jackpot number, the
 * lobby room type, and the Is_jackpot and Is_multi flags, with no JSON names of its own.
 */
namespace PRIVORA.Data
{
    public class ProgressiveJackpotInfo
    {
        public ProgressiveJackpotInfo(int id, string uuid, int linked_p_jackpot, int lobby_room_type, bool is_jackpot, bool is_multi)
        {
            Id = id;
            Uuid = uuid;
            Linked_p_jackpot = linked_p_jackpot;
            Lobby_room_type = lobby_room_type;
            Is_jackpot = is_jackpot;
            Is_multi = is_multi;
        }
        public int Id;
        public string Uuid;
        public int Linked_p_jackpot;
        public int Lobby_room_type;
        public bool Is_jackpot;
        public bool Is_multi;
    }
}
