// Stand-in for Google.Protobuf's RepeatedField (repeated message fields, one tagged entry each).
using System.Collections.Generic;

namespace Google.Protobuf.Collections
{
    public sealed class RepeatedField<T> : List<T> where T : class, IMessage
    {
        /// <summary>
        /// Called after the entry's tag was read; reads that one length-delimited entry.
        /// </summary>
        public void AddEntriesFrom(CodedInputStream input, FieldCodec<T> codec)
        {
            Add(codec.parser.ParseFrom(input));
        }

        public int CalculateSize(FieldCodec<T> codec)
        {
            int size = 0;
            foreach (T item in this)
            {
                int itemSize = item.CalculateSize();
                size += CodedOutputStream.ComputeRawVarint64Size(codec.tag) + CodedOutputStream.ComputeRawVarint64Size((uint)itemSize) + itemSize;
            }
            return size;
        }

        public void WriteTo(CodedOutputStream output, FieldCodec<T> codec)
        {
            foreach (T item in this)
            {
                output.WriteRawVarint64(codec.tag);
                output.WriteRawVarint64((uint)item.CalculateSize());
                item.WriteTo(output);
            }
        }
    }
}
