/*
 * Holds, for one slot, per-room arrays of bet coins, open levels and symbols. The constructor
 * prepares every table so callers can index into it at once.
 */
namespace PRIVORA.Data
{
    using System.Collections.Generic;

    public class LobbySlotBetting
    {
        // Properties
        public string Slot_Uuid { get; set; }
        /// <summary>
        /// Each dictionary gets exactly the Normal and High_Limit keys, so indexing any other
        /// LobbyRoom value throws KeyNotFoundException.
        /// </summary>
        public Dictionary<LobbyRoom, long[]> Bet_Coin { get; set; }
        public Dictionary<LobbyRoom, int[]> Bet_OpenLevel { get; set; }
        public Dictionary<LobbyRoom, int[]> Bet_Symbol { get; set; }

        public LobbySlotBetting()
        {
            Slot_Uuid = string.Empty;
            Bet_Coin = new Dictionary<LobbyRoom, long[]>();
            // Each array has four zero-filled entries, so valid indexes are 0 to 3.
            Bet_Coin.Add(LobbyRoom.Normal,new long[4]);
            Bet_Coin.Add(LobbyRoom.High_Limit,new long[4]);

            Bet_OpenLevel = new Dictionary<LobbyRoom, int[]>();
            Bet_OpenLevel.Add(LobbyRoom.Normal,new int[4]);
            Bet_OpenLevel.Add(LobbyRoom.High_Limit,new int[4]);

            Bet_Symbol = new Dictionary<LobbyRoom, int[]>();
            Bet_Symbol.Add(LobbyRoom.Normal,new int[4]);
            Bet_Symbol.Add(LobbyRoom.High_Limit,new int[4]);
        }
    }
}
