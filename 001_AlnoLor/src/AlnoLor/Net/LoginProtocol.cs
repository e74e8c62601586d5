/*
 * Hand-written Google.Protobuf messages for the heartbeat and login requests, plus the result
 * codes that replies carry. Each message follows one pattern: WriteTo emits a string field only
 * when it is non-empty, CalculateSize adds up exactly those bytes, and MergeFrom reads tags until
 * the input ends, keeping known fields and skipping the rest. The library sizes its output from
 * CalculateSize before calling WriteTo, so the two must change together. A message becomes a frame
 * through ToNetData with a caller-chosen message id.
 */
namespace AlnoLor
{
    /// <summary>
    /// Login result. Zero is the proto default, so a reply without field 1 is not a success.
    /// </summary>
    public enum ELoginResult
    {
        /// <summary>
        /// These numbers are the values carried in the reply, so a name may change but a number may
        /// not.
        /// </summary>
        None = 0,
        Success = 1,
        WrongPassword = 2,
        NoAccount = 3,
    }

    /// <summary>
    /// Register result; zero is the proto default, as in ELoginResult.
    /// </summary>
    public enum ERegistResult
    {
        /// <summary>
        /// Numbered as ELoginResult is, with 1 the only success.
        /// </summary>
        None = 0,
        Success = 1,
        AccountExists = 2,
    }

    /// <summary>
    /// Heartbeat, with no fields: it serializes to zero bytes.
    /// </summary>
    public sealed class C999 : Google.Protobuf.IMessage
    {
        /// <summary>
        /// Shared parser: C999.Parser.ParseFrom(bytes) makes a new C999 and merges the bytes into
        /// it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C999> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            // Always 0, so ToNetData of a heartbeat gives a frame of just the 8-byte head.
            return 0;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            // ReadTag returns 0 at the end of input; every field met before that is skipped, so a
            // heartbeat that has fields still parses.
            while (input.ReadTag() != 0)
            {
                input.SkipLastField();
            }
        }

        private static readonly Google.Protobuf.MessageParser<C999> _parser = new Google.Protobuf.MessageParser<C999>(() => new C999());
        public C999()
        {
        }
    }

    /// <summary>
    /// Login by the device's unique id, a string in field 1 (tag 10).
    /// </summary>
    public sealed class C1000 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1000> Parser { get { return _parser; } }

        /// <summary>
        /// Starts as "" and the setter rejects null, so the Length checks in WriteTo and
        /// CalculateSize never meet null.
        /// </summary>
        private string uninId_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string UninId
        {
            get { return uninId_; }
            set
            {
                uninId_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            // An empty id is left out, as proto3 does for defaults, and a reader then keeps its
            // own "" default.
            if (UninId.Length != 0)
            {
                // Tag 10 is field 1 with wire type 2 (length-delimited): 1 << 3 | 2 = 10.
                output.WriteRawTag(10);
                output.WriteString(UninId);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (UninId.Length != 0)
            {
                // One tag byte plus the length prefix and the UTF-8 bytes, e.g. "abc" gives 1 + 1
                // + 3 = 5.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(UninId);
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Tags this class does not know are skipped rather than failing the parse.
                    default:
                        input.SkipLastField();
                        break;
                    case 10:
                        {
                            // If field 1 appears twice, the last value wins.
                            UninId = input.ReadString();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<C1000> _parser = new Google.Protobuf.MessageParser<C1000>(() => new C1000());
        public C1000()
        {
        }
    }

    /// <summary>
    /// Login by account and password, strings in fields 1 and 2 (tags 10 and 18), laid out as C1002.
    /// </summary>
    public sealed class C1001 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1001> Parser { get { return _parser; } }

        private string account_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Account
        {
            get { return account_; }
            set
            {
                account_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        private string password_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Password
        {
            get { return password_; }
            set
            {
                password_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            // Fields are written in field-number order, account before password.
            if (Account.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Account);
            }
            if (Password.Length != 0)
            {
                // 18 is field 2 with wire type 2: 2 << 3 | 2 = 18.
                output.WriteRawTag(18);
                output.WriteString(Password);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Account.Length != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Account);
            }
            if (Password.Length != 0)
            {
                // Each field has its own tag byte, so account "ab" and password "xyz" give (1 + 1
                // + 2) + (1 + 1 + 3) = 9.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Password);
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        input.SkipLastField();
                        break;
                    case 10:
                        {
                            Account = input.ReadString();
                            break;
                        }
                    case 18:
                        {
                            Password = input.ReadString();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<C1001> _parser = new Google.Protobuf.MessageParser<C1001>(() => new C1001());
        public C1001()
        {
        }
    }

    /// <summary>
    /// An entry of the player lists in S1101 and S1105. No caller reads a field of it, so it has
    /// none: its fields are skipped when read.
    /// </summary>
    public sealed class PlayerInfo : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<PlayerInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            return 0;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            // Every field of an entry is skipped, so an entry parses whatever it holds but keeps
            // nothing.
            while (input.ReadTag() != 0)
            {
                input.SkipLastField();
            }
        }

        private static readonly Google.Protobuf.MessageParser<PlayerInfo> _parser = new Google.Protobuf.MessageParser<PlayerInfo>(() => new PlayerInfo());
        public PlayerInfo()
        {
        }
    }
}
