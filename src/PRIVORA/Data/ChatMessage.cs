/*
 * Chat message with a hand-written binary format for Photon's StreamBuffer, using one of three
 * layouts chosen by Type. Serialize writes the Type short and then only the fields that type uses.
 * Deserialize reads Type back and follows the same branch, so both methods must change together
 * and keep the same field order. Shorts are written high byte first, strings as a short byte count
 * followed by UTF-8 bytes, and longs through BitConverter in the machine's byte order. A Type
 * other than the three constants carries no body.
 */
using System;
using System.Text;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine;

namespace PRIVORA.Data
{
[System.Serializable]
public class ChatMessage
{
	// [] 속의 숫자는 Byte단위 크기이다
	public short Type; //[2]
	
	/// <summary>
	/// Type values that select the wire layout.
	/// </summary>
	public const short NORMAL_TEXT		= 0; 
	public const short BIG_WIN			= 1;
	public const short NOTICE			= 2;

    public string nickname = string.Empty;
	public string text_message = string.Empty;
	public short Picture_type = 0; // [2]
	public string facebook_id = string.Empty;
	public short nation = 0; // [2]
	public long big_win_coin = 0;
	public short big_win_type = 0; // [2]

	public ChatMessage()
	{
	}

	/// <summary>
	/// Example: 0x0102 is written as byte 0x01 then 0x02; the returned 2 lets Serialize total the
	/// size.
	/// </summary>
	public static short WriteShort(StreamBuffer outStream, short v)
	{
		outStream.WriteByte((byte)(v >> 8));
		outStream.WriteByte((byte)(v & 0x00ff));

		return 2;
	}

    public static short WriteLong(StreamBuffer outStream, long v)
    {
        byte[] bytes = BitConverter.GetBytes(v);
        outStream.Write(bytes, 0, 8);
        return 8;
    }

    /// <summary>
    /// The byte count is stored as a short, and ReadString reads it back as unsigned, giving 0 to
    /// 65535.
    /// </summary>
    public static short WriteString(StreamBuffer outStream, string v)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(v);

        WriteShort(outStream, (short)bytes.Length);

        outStream.Write(bytes, 0, bytes.Length);

        return (short)(2 + bytes.Length);
    }

    /// <summary>
    /// Rebuilds the value high byte first, mirroring WriteShort.
    /// </summary>
    public static short ReadShort(StreamBuffer inStream)
    {
        int ch4 = inStream.ReadByte();
        int ch3 = inStream.ReadByte();
        int aShort = (ch4 << 8) + (ch3 << 0);

        return (short)aShort;
    }

    public static long ReadLong(StreamBuffer inStream)
    {
        byte[] bytes = new byte[8];
        inStream.Read(bytes, 0, 8);
        return BitConverter.ToInt64(bytes, 0);
    }

    /// <summary>
    /// The length prefix is clamped to the bytes left in the stream, so a truncated message yields
    /// a shorter string instead of a read past the end; a negative read count is treated as zero.
    /// </summary>
    public static string ReadString(StreamBuffer inStream)
    {
        int length = (ushort)ReadShort(inStream);
        int available = Math.Max(inStream.Length - inStream.Position, 0);
        if (length > available)
        {
            length = available;
        }

        byte[] bytes = new byte[length];
        int read = inStream.Read(bytes, 0, length);
        if (read < 0)
        {
            read = 0;
        }

        return System.Text.Encoding.UTF8.GetString(bytes, 0, read);
    }

    /// <summary>
    /// Returns the total bytes written; chatMessage must be a ChatMessage or the cast throws.
    /// </summary>
    public static short Serialize(StreamBuffer outStream, object chatMessage)
	{
		short length = 0;
        ChatMessage cm = (ChatMessage)chatMessage;

        length += WriteShort(outStream, cm.Type);
		if (cm.Type == NORMAL_TEXT)
        {
			length += WriteShort(outStream, cm.Picture_type);
			length += WriteShort(outStream, cm.nation);
			length += WriteString(outStream, cm.nickname);
			length += WriteString(outStream, cm.text_message);
			length += WriteString(outStream, cm.facebook_id);
		}
		else if (cm.Type == BIG_WIN)
		{
			length += WriteShort(outStream, cm.big_win_type);
			length += WriteString(outStream, cm.nickname);
			length += WriteLong(outStream, cm.big_win_coin);
		}
		else if (cm.Type == NOTICE)
		{
			length += WriteString(outStream, cm.text_message);
        }

        return length;
	}

	/// <summary>
	/// length is not used; Type, read first, alone decides the layout, and fields outside the
	/// chosen branch keep their defaults.
	/// </summary>
	public static object Deserialize(StreamBuffer inStream, short length)
	{
        ChatMessage cm = new ChatMessage();

        cm.Type = ReadShort(inStream);
		if (cm.Type == NORMAL_TEXT)
        {
            cm.Picture_type = ReadShort(inStream);
            cm.nation = ReadShort(inStream);
            cm.nickname = ReadString(inStream);
            cm.text_message = ReadString(inStream);
            cm.facebook_id = ReadString(inStream);
        }
		else if (cm.Type == BIG_WIN)
		{
            cm.big_win_type = ReadShort(inStream);
            cm.nickname = ReadString(inStream);
            cm.big_win_coin = ReadLong(inStream);
        }
		else if (cm.Type == NOTICE)
		{
            cm.text_message = ReadString(inStream);
        }

        return cm;
	}
}
}
