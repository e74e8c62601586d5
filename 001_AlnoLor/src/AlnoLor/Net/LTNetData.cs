using System;
using Google.Protobuf;

namespace AlnoLor.Net
{
	/// <summary>
	/// One frame: a 4-byte length that counts itself, a 4-byte message id, then the message bytes,
	/// both ints in the machine's byte order. A struct, so an unfilled slot has length 0.
	/// </summary>
	public struct LTNetData
	{
		public const int HeadSize = 8;

		public int length;

		public int msgId;

		public byte[] msgData;

		public LTNetData(int msgId, byte[] msgData)
		{
			length = HeadSize + msgData.Length;
			this.msgId = msgId;
			this.msgData = msgData;
		}

		public byte[] GetBytes()
		{
			byte[] bytes = new byte[length];
			BitConverter.TryWriteBytes(new Span<byte>(bytes, 0, 4), length);
			BitConverter.TryWriteBytes(new Span<byte>(bytes, 4, 4), msgId);
			Buffer.BlockCopy(msgData, 0, bytes, HeadSize, msgData.Length);
			return bytes;
		}

		/// <summary>
		/// Reads the frame of the given length at offset; a length too short for the head throws.
		/// </summary>
		public static LTNetData FromBytes(byte[] buffer, int offset, int length)
		{
			if (length < HeadSize)
			{
				throw new Exception("数据包长度无效:" + length);
			}
			byte[] msgData = new byte[length - HeadSize];
			Buffer.BlockCopy(buffer, offset + HeadSize, msgData, 0, msgData.Length);
			return new LTNetData(BitConverter.ToInt32(buffer, offset + 4), msgData);
		}
	}

	public static class LTNetDataEx
	{
		public static LTNetData ToNetData(this IMessage msg, int msgId)
		{
			return new LTNetData(msgId, msg.ToByteArray());
		}
	}
}
