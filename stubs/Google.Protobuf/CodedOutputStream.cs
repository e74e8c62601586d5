// Stand-in for Google.Protobuf's CodedOutputStream: protobuf wire format into a byte array.
using System;
using System.IO;
using System.Text;

namespace Google.Protobuf
{
    public sealed class CodedOutputStream
    {
        private readonly byte[] _buffer;

        private int _position;

        public CodedOutputStream(byte[] flatArray)
        {
            _buffer = flatArray;
        }

        public void WriteRawTag(byte b1)
        {
            _WriteByte(b1);
        }

        public void WriteBool(bool value)
        {
            _WriteByte(value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// Negative values are sign-extended to 64 bits, so they take 10 bytes.
        /// </summary>
        public void WriteInt32(int value)
        {
            WriteRawVarint64((ulong)(long)value);
        }

        public void WriteEnum(int value)
        {
            WriteInt32(value);
        }

        public void WriteUInt64(ulong value)
        {
            WriteRawVarint64(value);
        }

        /// <summary>
        /// Length varint, then the UTF-8 bytes.
        /// </summary>
        public void WriteString(string value)
        {
            int length = Encoding.UTF8.GetByteCount(value);
            WriteRawVarint64((uint)length);
            if (_position + length > _buffer.Length)
            {
                throw new IOException("CodedOutputStream was writing to a flat byte array and ran out of space.");
            }
            _position += Encoding.UTF8.GetBytes(value, 0, value.Length, _buffer, _position);
        }

        /// <summary>
        /// Seven bits a byte, lowest first; the top bit says another byte follows.
        /// </summary>
        internal void WriteRawVarint64(ulong value)
        {
            while (value > 127)
            {
                _WriteByte((byte)((value & 127) | 128));
                value >>= 7;
            }
            _WriteByte((byte)value);
        }

        public void CheckNoSpaceLeft()
        {
            if (_position != _buffer.Length)
            {
                throw new InvalidOperationException("Did not write as much data as expected.");
            }
        }

        private void _WriteByte(byte value)
        {
            if (_position >= _buffer.Length)
            {
                // Running out of space is a plain IOException in this stub, while Google.Protobuf
                // throws CodedOutputStream.OutOfSpaceException, an IOException subclass, so code
                // catching that type misses it.
                throw new IOException("CodedOutputStream was writing to a flat byte array and ran out of space.");
            }
            _buffer[_position++] = value;
        }

        public static int ComputeInt32Size(int value)
        {
            return value >= 0 ? ComputeRawVarint64Size((uint)value) : 10;
        }

        public static int ComputeEnumSize(int value)
        {
            return ComputeInt32Size(value);
        }

        public static int ComputeUInt64Size(ulong value)
        {
            return ComputeRawVarint64Size(value);
        }

        public static int ComputeStringSize(string value)
        {
            int length = Encoding.UTF8.GetByteCount(value);
            return ComputeRawVarint64Size((uint)length) + length;
        }

        internal static int ComputeRawVarint64Size(ulong value)
        {
            int size = 1;
            while (value > 127)
            {
                value >>= 7;
                size++;
            }
            return size;
        }
    }
}
