/*
 * Holds a slot's jackpot state, read either from JSON with single-letter keys or from a binary
 * Photon stream by Deserialize. The binary layout is five 4-byte ints (p_id, slotId, linkedId,
 * mJackpotType, lobbyRoomType) followed by two count-prefixed arrays of 8-byte longs. p_id has no
 * JSON key and is reached through SetPID and GetPID.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public partial class SlotJackpotInfo
    {
        public const int TypeCode = 100;

        /// <summary>
        /// This field is private and has no JsonProperty, so JSON never carries it, while the
        /// binary path and SetPID write it.
        /// </summary>
        private int p_id;

        [JsonProperty(PropertyName = "a")]
        public int slotId { get; set; }

        [JsonProperty(PropertyName = "b")]
        public int linkedId { get; set; }

        [JsonProperty(PropertyName = "c")]
        public int mJackpotType { get; set; }

        [JsonProperty(PropertyName = "d")]
        public int lobbyRoomType { get; set; }

        [JsonProperty(PropertyName = "e")]
        public long[] JackpotBalanceList { get; set; }

        [JsonProperty(PropertyName = "f")]
        public long[] OldJackpotBalanceList { get; set; }

        public void SetPID(int pid)
        {
            p_id = pid;
        }

        public int GetPID()
        {
            return p_id;
        }

        /// <summary>
        /// This method has the (StreamBuffer, short) to object shape that Photon uses for
        /// custom-type deserializers. length is the byte size of this record, and the array counts
        /// below are checked against it.
        /// </summary>
        public static object Deserialize(StreamBuffer instream, short length)
        {
            SlotJackpotInfo info = new SlotJackpotInfo();

            // One 8-byte scratch buffer is reused for every read. The 4-byte reads fill only its
            // first half, and BitConverter decodes the bytes in the machine's byte order.
            byte[] buffer = new byte[8];
            // length2 counts the bytes consumed so far, so each array count can be checked against
            // the bytes left within length.
            int length2 = 0;
            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            info.p_id = BitConverter.ToInt32(buffer, 0);

            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            info.slotId = BitConverter.ToInt32(buffer, 0);

            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            info.linkedId = BitConverter.ToInt32(buffer, 0);

            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            info.mJackpotType = BitConverter.ToInt32(buffer, 0);

            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            info.lobbyRoomType = BitConverter.ToInt32(buffer, 0);

            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            // A count of -1 leaves JackpotBalanceList null rather than empty.
            int cnt = BitConverter.ToInt32(buffer, 0);
            if (cnt != -1)
            {
                // Negative counts are rejected, and so is any count larger than the remaining
                // bytes can hold. With length 40 and 24 bytes already read, at most (40 - 24) / 8
                // = 2 longs fit, so a count of 3 throws.
                if (cnt < 0 || cnt > (length - length2) / sizeof(Int64))
                    throw new InvalidOperationException("Invalid jackpot balance count: " + cnt);
                info.JackpotBalanceList = new long[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    instream.Read(buffer, 0, sizeof(Int64));
                    length2 += sizeof(Int64);
                    info.JackpotBalanceList[i] = BitConverter.ToInt64(buffer, 0);
                }
            }

            // The old-balance array uses the same count-prefixed form, with its bound computed
            // after both the first array and this count have been read.
            instream.Read(buffer, 0, sizeof(Int32));
            length2 += sizeof(Int32);
            cnt = BitConverter.ToInt32(buffer, 0);
            if (cnt != -1)
            {
                if (cnt < 0 || cnt > (length - length2) / sizeof(Int64))
                    throw new InvalidOperationException("Invalid jackpot balance count: " + cnt);
                info.OldJackpotBalanceList = new long[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    instream.Read(buffer, 0, sizeof(Int64));
                    length2 += sizeof(Int64);
                    info.OldJackpotBalanceList[i] = BitConverter.ToInt64(buffer, 0);
                }
            }

            // The result is returned as object to fit the deserializer shape, so callers need a
            // cast to reach its members.
            return info;
        }
    }
}
