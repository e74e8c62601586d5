// Stand-in for Google.Protobuf's CodedInputStream: reads the protobuf wire format from a byte array.
using System.IO;
using System.Text;

namespace Google.Protobuf
{
    public sealed class CodedInputStream
    {
        private readonly byte[] _buffer;

        private int _position;

        // End of the message being read; an embedded message narrows it while it is read.
        private int _limit;

        private uint _lastTag;

        /// <summary>
        /// A null buffer fails here with NullReferenceException at buffer.Length, unlike
        /// Google.Protobuf, which throws ArgumentNullException.
        /// </summary>
        public CodedInputStream(byte[] buffer)
        {
            _buffer = buffer;
            _limit = buffer.Length;
        }

        /// <summary>
        /// Returns 0 at the end of the current message. Field number 0 is invalid.
        /// </summary>
        public uint ReadTag()
        {
            if (_position == _limit)
            {
                _lastTag = 0;
                return 0;
            }
            ulong tag = _ReadRawVarint64();
            if (tag >> 3 == 0 || tag > uint.MaxValue)
            {
                // Errors are plain IOException in this stub, while Google.Protobuf throws
                // InvalidProtocolBufferException, an IOException subclass, so a handler that
                // catches only that type misses them.
                throw new IOException("Protocol message contained an invalid tag.");
            }
            _lastTag = (uint)tag;
            return _lastTag;
        }

        /// <summary>
        /// Skips the value of the tag just read, by its wire type (varint, 64-bit, length-delimited,
        /// 32-bit). Groups are not supported.
        /// </summary>
        public void SkipLastField()
        {
            switch (_lastTag & 7)
            {
                case 0:
                    _ReadRawVarint64();
                    break;
                case 1:
                    _Skip(8);
                    break;
                case 2:
                    _Skip(_ReadLength());
                    break;
                case 5:
                    _Skip(4);
                    break;
                default:
                    throw new IOException("Protocol message contained a tag with an unsupported wire type.");
            }
        }

        public bool ReadBool()
        {
            return _ReadRawVarint64() != 0;
        }

        public int ReadInt32()
        {
            return (int)_ReadRawVarint64();
        }

        public int ReadEnum()
        {
            return (int)_ReadRawVarint64();
        }

        public ulong ReadUInt64()
        {
            return _ReadRawVarint64();
        }

        public string ReadString()
        {
            int length = _ReadLength();
            _Skip(length);
            return Encoding.UTF8.GetString(_buffer, _position - length, length);
        }

        /// <summary>
        /// Reads a length-delimited embedded message into the given one.
        /// </summary>
        internal void ReadMessage(IMessage message)
        {
            int length = _ReadLength();
            int oldLimit = _limit;
            if (length > _limit - _position)
            {
                throw _Truncated();
            }
            _limit = _position + length;
            // Unlike Google.Protobuf, this stub checks no recursion limit, so deeply nested
            // messages are read without bound.
            message.MergeFrom(this);
            _limit = oldLimit;
        }

        private int _ReadLength()
        {
            ulong length = _ReadRawVarint64();
            if (length > int.MaxValue)
            {
                throw new IOException("CodedInputStream encountered an embedded string or message which claimed to have negative size.");
            }
            return (int)length;
        }

        private ulong _ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                if (_position >= _limit)
                {
                    throw _Truncated();
                }
                byte b = _buffer[_position++];
                result |= (ulong)(b & 127) << shift;
                if (b < 128)
                {
                    return result;
                }
            }
            throw new IOException("CodedInputStream encountered a malformed varint.");
        }

        private void _Skip(int count)
        {
            if (count > _limit - _position)
            {
                throw _Truncated();
            }
            _position += count;
        }

        private static IOException _Truncated()
        {
            return new IOException("While parsing a protocol message, the input ended unexpectedly in the middle of a field.");
        }
    }
}
