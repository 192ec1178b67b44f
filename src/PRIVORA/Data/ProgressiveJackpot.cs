/*
 * Holds a slot's progressive jackpot balance for one room, and a MultiJackpotType that derives a
 * share of a balance from a ratio.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class ProgressiveJackpot
    {
        public ProgressiveJackpot(string slotUuid, string roomId, long balance)
        {
            SlotUuid = slotUuid;
            RoomId = roomId;
            Balance = balance;
        }

        /// <summary>
        /// With no arguments, the slot uuid is the text "Unknown" rather than null.
        /// </summary>
        public ProgressiveJackpot()
        {
            SlotUuid = "Unknown";
            RoomId = string.Empty;
            Balance = 0;
        }

        [JsonProperty(PropertyName = "slot_uuid")]
        public string SlotUuid { get; set; }

        [JsonProperty(PropertyName = "room_id")]
        public string RoomId { get; set; }

        [JsonProperty(PropertyName = "balance")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Balance;

        public override string ToString()
        {
            return string.Format("SlotUuid: {0}, RoomId: {1}, Balance: {2}", SlotUuid, RoomId, Balance);
        }
    }

    public class MultiJackpotType
    {
        /// <summary>
        /// Stores half of balance scaled by ratio, truncated toward zero: a balance of 1001 with a
        /// ratio of 1 gives 500.5, which is stored as 500. The math runs in float, so balances
        /// above 2^24 are rounded before truncation.
        /// </summary>
        public MultiJackpotType(int pick_type, float ratio, long balance)
        {
            Pick_type = pick_type;
            Ratio = ratio;
            float rate = 0.5f;
            Balance = (long)(balance*rate*ratio);
        }
        public int Pick_type;
        public float Ratio;
        public long Balance;
    }
}
