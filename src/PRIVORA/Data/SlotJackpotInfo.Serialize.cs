using System;
using ExitGames.Client.Photon;

namespace PRIVORA.Data
{
    public partial class SlotJackpotInfo
    {
        /// <summary>
        /// Writes the layout Deserialize reads: six int32 values (pid, slot, linked, type, lobby,
        /// count1), count1 int64 values, then count2 and count2 int64 values; a null array is count -1.
        /// Returns the bytes written.
        /// </summary>
        public static short Serialize(StreamBuffer outStream, object customObject)
        {
            SlotJackpotInfo info = (SlotJackpotInfo)customObject;
            short length = 0;
            foreach (int value in new[] { info.p_id, info.slotId, info.linkedId, info.mJackpotType, info.lobbyRoomType })
            {
                length += WriteInt(outStream, value);
            }
            length += WriteBalances(outStream, info.JackpotBalanceList);
            length += WriteBalances(outStream, info.OldJackpotBalanceList);
            return length;
        }

        private static short WriteInt(StreamBuffer outStream, int value)
        {
            outStream.Write(BitConverter.GetBytes(value), 0, sizeof(Int32));
            return sizeof(Int32);
        }

        private static short WriteBalances(StreamBuffer outStream, long[] balances)
        {
            short length = WriteInt(outStream, balances == null ? -1 : balances.Length);
            if (balances == null)
            {
                return length;
            }
            foreach (long balance in balances)
            {
                outStream.Write(BitConverter.GetBytes(balance), 0, sizeof(Int64));
                length += sizeof(Int64);
            }
            return length;
        }
    }
}
