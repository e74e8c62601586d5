// Stand-in for Google.Protobuf's message interface, parser, field codec and helpers.
using System;

namespace Google.Protobuf
{
    /// <summary>
    /// What the messages of Protocol.cs implement (no descriptor, no IMessage&lt;T&gt;).
    /// </summary>
    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();
    }

    public class MessageParser<T> where T : IMessage
    {
        private readonly Func<T> _factory;

        public MessageParser(Func<T> factory)
        {
            _factory = factory;
        }

        public T ParseFrom(byte[] data)
        {
            T message = _factory();
            message.MergeFrom(new CodedInputStream(ProtoPreconditions.CheckNotNull(data, "data")));
            return message;
        }

        /// <summary>
        /// Unlike Google.Protobuf's public ParseFrom(CodedInputStream), which reads a message up to
        /// the end of the input, this reads one length-prefixed embedded message.
        /// </summary>
        internal T ParseFrom(CodedInputStream input)
        {
            T message = _factory();
            input.ReadMessage(message);
            return message;
        }
    }

    public static class FieldCodec
    {
        public static FieldCodec<T> ForMessage<T>(uint tag, MessageParser<T> parser) where T : class, IMessage
        {
            return new FieldCodec<T>(tag, parser);
        }
    }

    /// <summary>
    /// A repeated message field: its tag, and the parser of one entry.
    /// </summary>
    public sealed class FieldCodec<T> where T : class, IMessage
    {
        internal readonly uint tag;

        internal readonly MessageParser<T> parser;

        internal FieldCodec(uint tag, MessageParser<T> parser)
        {
            this.tag = tag;
            this.parser = parser;
        }
    }

    public static class ProtoPreconditions
    {
        public static T CheckNotNull<T>(T value, string name) where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
            return value;
        }
    }

    public static class MessageExtensions
    {
        public static byte[] ToByteArray(this IMessage message)
        {
            byte[] result = new byte[message.CalculateSize()];
            CodedOutputStream output = new CodedOutputStream(result);
            message.WriteTo(output);
            output.CheckNoSpaceLeft();
            return result;
        }
    }
}
