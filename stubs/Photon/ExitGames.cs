// Stands in for ExitGames.Client.Photon (Photon3Unity3D): Hashtable, OperationResponse, StreamBuffer and
// PhotonPeer.RegisterType, with the members the game's files call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's property table; a missing key reads as null.</summary>
    public class Hashtable : System.Collections.Hashtable
    {
        /// <summary>A copy that is again Photon's Hashtable (PhotonNetwork.SetPlayerCustomProperties casts it back).</summary>
        public override object Clone()
        {
            var copy = new Hashtable();
            foreach (System.Collections.DictionaryEntry entry in this) copy[entry.Key] = entry.Value;
            return copy;
        }
    }

    public delegate short SerializeStreamMethod(StreamBuffer outStream, object customObject);
    public delegate object DeserializeStreamMethod(StreamBuffer inStream, short length);

    /// <summary>Answer to an operation: the code it answers, the return code (0 is success) and the parameters keyed by byte.</summary>
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

        public object this[byte parameterCode]
        {
            get { object value; Parameters.TryGetValue(parameterCode, out value); return value; }
            set { Parameters[parameterCode] = value; }
        }

        public override string ToString()
        {
            var text = new StringBuilder("OperationResponse " + OperationCode + ": ReturnCode: " + ReturnCode + " (" + DebugMessage + ").");
            foreach (var pair in Parameters) text.Append(" " + pair.Key + "=" + pair.Value);
            return text.ToString();
        }
    }

    /// <summary>The byte stream custom types are written to and read from.</summary>
    public class StreamBuffer
    {
        private readonly MemoryStream stream;

        public StreamBuffer(int size = 0) { stream = new MemoryStream(size); }
        public StreamBuffer(byte[] buffer) { stream = new MemoryStream(); stream.Write(buffer, 0, buffer.Length); stream.Position = 0; }

        public int Length { get { return (int)stream.Length; } }
        public int Position { get { return (int)stream.Position; } set { stream.Position = value; } }

        public byte[] ToArray() { return stream.ToArray(); }
        public void Write(byte[] buffer, int offset, int count) { stream.Write(buffer, offset, count); }
        public void WriteByte(byte value) { stream.WriteByte(value); }
        public int Read(byte[] buffer, int offset, int count) { return stream.Read(buffer, offset, count); }
        public byte ReadByte()
        {
            int value = stream.ReadByte();
            if (value < 0) throw new EndOfStreamException();
            return (byte)value;
        }
    }

    public class PhotonPeer
    {
        private class CustomType
        {
            public byte Code;
            public SerializeStreamMethod Serialize;
            public DeserializeStreamMethod Deserialize;
        }

        private static readonly Dictionary<Type, CustomType> customTypes = new Dictionary<Type, CustomType>();

        public byte QuickResendAttempts { get; set; }
        public int SentCountAllowance { get; set; }

        /// <summary>
        /// Registers a custom type: values of it that travel between client and server are written
        /// with serializeMethod and read back with deserializeMethod. False if the type or code is taken.
        /// </summary>
        public static bool RegisterType(Type customType, byte code, SerializeStreamMethod serializeMethod, DeserializeStreamMethod constructor)
        {
            if (customTypes.ContainsKey(customType)) return false;
            foreach (var registered in customTypes.Values)
                if (registered.Code == code) return false;
            customTypes[customType] = new CustomType { Code = code, Serialize = serializeMethod, Deserialize = constructor };
            return true;
        }

        internal static bool IsRegistered(Type type) { return customTypes.ContainsKey(type); }

        /// <summary>What arrives at the other end for a value sent: registered custom types (and arrays of them) go through their byte form.</summary>
        internal static object Transfer(object value)
        {
            if (value == null) return null;
            CustomType custom;
            if (customTypes.TryGetValue(value.GetType(), out custom))
            {
                var outStream = new StreamBuffer();
                short length = custom.Serialize(outStream, value);
                var inStream = new StreamBuffer(outStream.ToArray());
                return custom.Deserialize(inStream, length);
            }
            var array = value as Array;
            if (array != null && customTypes.ContainsKey(array.GetType().GetElementType()))
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Transfer(array.GetValue(i)), i);
                return copy;
            }
            var parameters = value as Dictionary<byte, object>;
            if (parameters != null)
            {
                var copy = new Dictionary<byte, object>();
                foreach (var pair in parameters) copy[pair.Key] = Transfer(pair.Value);
                return copy;
            }
            return value;
        }
    }
}
