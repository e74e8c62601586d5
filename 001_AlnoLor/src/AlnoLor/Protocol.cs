/*
 * Defines message types that turn their fields into protobuf wire bytes and read them back. In
 * each class, WriteTo emits a one-byte key and then the value for each scalar field that differs
 * from its default, and for each list element. CalculateSize must count exactly those bytes in the
 * same cases. MergeFrom reads keys until the stream reports its end and dispatches on the full key
 * value. A static MessageParser per class builds an empty instance and fills it through MergeFrom;
 * strings start as "" and reject null, and the PlayerList fields carry PlayerInfo messages through
 * a per-class codec.
 */
namespace AlnoLor
{
    /// <summary>
    /// Three fields, numbered 1 to 3: an ELoginResult, a string and a 64-bit integer; a field left
    /// at 0 or "" is not written and reads back as that default.
    /// </summary>
    public sealed class S1001 : Google.Protobuf.IMessage
    {
        /// <summary>
        /// ParseFrom on this parser creates a new S1001 through the factory at the bottom of the
        /// class and then runs MergeFrom over the bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1001> Parser { get { return _parser; } }

        /// <summary>Field number for the "Result" field.</summary>
        public const int ResultFieldNumber = 1;
        /// <summary>
        /// The enum travels as its int value; 0 is the default and is never put on the wire.
        /// </summary>
        private ELoginResult result_ = 0;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ELoginResult Result
        {
            get { return result_; }
            set
            {
                result_ = value;
            }
        }

        /// <summary>Field number for the "Session" field.</summary>
        public const int SessionFieldNumber = 2;
        private string session_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Session
        {
            get { return session_; }
            set
            {
                // CheckNotNull throws ArgumentNullException for null, so session_ is never null
                // and WriteTo and CalculateSize can read Session.Length without a check.
                session_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "Guid" field.</summary>
        public const int GuidFieldNumber = 3;
        private ulong guid_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ulong Guid
        {
            get { return guid_; }
            set
            {
                guid_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Result != 0)
            {
                // Key 8 = field 1 << 3 | wire type 0 (varint), so the enum's int value follows as
                // a varint.
                output.WriteRawTag(8);
                output.WriteEnum((int)Result);
            }
            if (Session.Length != 0)
            {
                // Key 18 = 2 << 3 | 2: field 2, length-delimited, so WriteString follows it with
                // the UTF-8 byte length and then the bytes.
                output.WriteRawTag(18);
                output.WriteString(Session);
            }
            if (Guid != 0UL)
            {
                // Key 24 = 3 << 3 | 0: field 3 as a varint; a Guid of 0 is skipped like the other
                // defaults.
                output.WriteRawTag(24);
                output.WriteUInt64(Guid);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            // Each "1 +" below is the key byte, because every key in these classes is under 128
            // and so fits in one varint byte. The conditions must match WriteTo one for one, or a
            // buffer sized from this result would not match the bytes written.
            int size = 0;
            if (Result != 0)
            {
                // For example, a Result whose int value is 1 adds 1 + 1 = 2 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int)Result);
            }
            if (Session.Length != 0)
            {
                // ComputeStringSize includes the length prefix: Session "abc" adds 1 key + 1
                // length + 3 data = 5 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Session);
            }
            if (Guid != 0UL)
            {
                // A Guid of 300 needs a two-byte varint, so this adds 1 + 2 = 3.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt64Size(Guid);
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            // ReadTag returns 0 once the input is used up, which ends the loop. If a field appears
            // twice, the later value overwrites the earlier one.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Any unmatched key is read past and dropped, so it is not kept for a
                        // later WriteTo. This includes a known field number sent with another wire
                        // type, for example 10 for field 1 as length-delimited.
                        input.SkipLastField();
                        break;
                    case 8: 
                        {
                            // Any int read is cast, including values that match no ELoginResult
                            // member; those are kept and written back unchanged.
                            result_ = (ELoginResult) input.ReadEnum();
                            break;
                        }
                    case 18: 
                        {
                            Session = input.ReadString();
                            break;
                        }
                    case 24: 
                        {
                            Guid = input.ReadUInt64();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Each parse starts from a fresh instance holding all defaults.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<S1001> _parser = new Google.Protobuf.MessageParser<S1001>(() => new S1001());
        public S1001()
        {
        }
    }

    /// <summary>
    /// Two length-delimited string fields, numbers 1 and 2; an empty string is left off the wire
    /// and an absent one reads back as "".
    /// </summary>
    public sealed class C1002 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1002> Parser { get { return _parser; } }

        /// <summary>Field number for the "Account" field.</summary>
        public const int AccountFieldNumber = 1;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string Account
        {
            get { return account_; }
            set
            {
                // Null is rejected here as in the other string setters, which keeps the Length
                // checks in WriteTo safe.
                account_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "Password" field.</summary>
        public const int PasswordFieldNumber = 2;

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
            if (Account.Length != 0)
            {
                // Key 10 = 1 << 3 | 2: field 1, length-delimited.
                output.WriteRawTag(10);
                output.WriteString(Account);
            }
            if (Password.Length != 0)
            {
                // Key 18 = 2 << 3 | 2: field 2, length-delimited.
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
                // Account "ab" adds 1 key + 1 length + 2 data = 4 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Account);
            }
            if (Password.Length != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Password);
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            uint tag;
            // Reads until ReadTag gives 0; later occurrences of a key replace earlier ones.
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Keys other than 10 and 18 are skipped and lost.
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

        private static readonly Google.Protobuf.MessageParser<C1002> _parser = new Google.Protobuf.MessageParser<C1002>(() => new C1002());
        /// <summary>
        /// Instance field initializers run before the constructor body wherever they sit in the
        /// class, so a new C1002 already holds "" rather than null.
        /// </summary>
        private string account_ = "";
        private string password_ = "";
        public C1002()
        {
        }
    }

    /// <summary>
    /// One enum field, number 1; a default result serializes to zero bytes, and an empty input
    /// parses back to 0.
    /// </summary>
    public sealed class S1002 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1002> Parser { get { return _parser; } }

        /// <summary>Field number for the "Result" field.</summary>
        public const int ResultFieldNumber = 1;
        private ERegistResult result_ = 0;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ERegistResult Result
        {
            get { return result_; }
            set
            {
                result_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Result != 0)
            {
                // Key 8 = 1 << 3 | 0: field 1 as a varint.
                output.WriteRawTag(8);
                output.WriteEnum((int)Result);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Result != 0)
            {
                // A nonzero value of 1 gives 1 + 1 = 2 bytes; a zero Result gives a total of 0.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int)Result);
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
                    case 8: 
                        {
                            // Any int read is cast, whether or not ERegistResult has a member with
                            // that value.
                            result_ = (ERegistResult) input.ReadEnum();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<S1002> _parser = new Google.Protobuf.MessageParser<S1002>(() => new S1002());
        public S1002()
        {
        }
    }

    /// <summary>
    /// A 64-bit integer in field 1 and a bool in field 2, both varints.
    /// </summary>
    public sealed class C1101 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1101> Parser { get { return _parser; } }

        /// <summary>Field number for the "Guid" field.</summary>
        public const int GuidFieldNumber = 1;
        private ulong guid_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ulong Guid
        {
            get { return guid_; }
            set
            {
                guid_ = value;
            }
        }

        /// <summary>Field number for the "OnlyState" field.</summary>
        public const int OnlyStateFieldNumber = 2;
        private bool onlyState_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool OnlyState
        {
            get { return onlyState_; }
            set
            {
                onlyState_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Guid != 0UL)
            {
                // Key 8 = 1 << 3 | 0.
                output.WriteRawTag(8);
                output.WriteUInt64(Guid);
            }
            if (OnlyState != false)
            {
                // Key 16 = 2 << 3 | 0; false is the default and is omitted.
                output.WriteRawTag(16);
                output.WriteBool(OnlyState);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Guid != 0UL)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt64Size(Guid);
            }
            if (OnlyState != false)
            {
                // A bool always encodes as one varint byte, so its cost is the key byte plus 1 =
                // 2, with no Compute call.
                size += 1 + 1;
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
                    case 8: 
                        {
                            Guid = input.ReadUInt64();
                            break;
                        }
                    case 16: 
                        {
                            // Any nonzero varint reads as true.
                            OnlyState = input.ReadBool();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<C1101> _parser = new Google.Protobuf.MessageParser<C1101>(() => new C1101());
        public C1101()
        {
        }
    }

    /// <summary>
    /// Five fields: an integer id (1), a bool (2), an address string (3), an int32 port (4) and a
    /// repeated list of PlayerInfo (5).
    /// </summary>
    public sealed class S1101 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1101> Parser { get { return _parser; } }

        /// <summary>Field number for the "Guid" field.</summary>
        public const int GuidFieldNumber = 1;
        private ulong guid_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public ulong Guid
        {
            get { return guid_; }
            set
            {
                guid_ = value;
            }
        }

        /// <summary>Field number for the "IsInFight" field.</summary>
        public const int IsInFightFieldNumber = 2;
        private bool isInFight_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public bool IsInFight
        {
            get { return isInFight_; }
            set
            {
                isInFight_ = value;
            }
        }

        /// <summary>Field number for the "FightServerIp" field.</summary>
        public const int FightServerIpFieldNumber = 3;
        private string fightServerIp_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string FightServerIp
        {
            get { return fightServerIp_; }
            set
            {
                fightServerIp_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "FightServerPort" field.</summary>
        public const int FightServerPortFieldNumber = 4;
        private int fightServerPort_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int FightServerPort
        {
            get { return fightServerPort_; }
            set
            {
                fightServerPort_ = value;
            }
        }

        /// <summary>Field number for the "PlayerList" field.</summary>
        public const int PlayerListFieldNumber = 5;
        /// <summary>
        /// Key 42 = 5 &lt;&lt; 3 | 2: each PlayerInfo goes out as its own length-delimited entry
        /// under field 5, and PlayerInfo.Parser reads each one back.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<global::AlnoLor.PlayerInfo> _repeated_playerList_codec
            = Google.Protobuf.FieldCodec.ForMessage(42, global::AlnoLor.PlayerInfo.Parser);
        /// <summary>
        /// The list is readonly and exposed by getter only. Callers change its contents but cannot
        /// replace or null it.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<global::AlnoLor.PlayerInfo> playerList_ = new Google.Protobuf.Collections.RepeatedField<global::AlnoLor.PlayerInfo>();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Google.Protobuf.Collections.RepeatedField<global::AlnoLor.PlayerInfo> PlayerList
        {
            get { return playerList_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Guid != 0UL)
            {
                output.WriteRawTag(8);
                output.WriteUInt64(Guid);
            }
            if (IsInFight != false)
            {
                output.WriteRawTag(16);
                // Key 16 = 2 << 3 | 0.
                output.WriteBool(IsInFight);
            }
            if (FightServerIp.Length != 0)
            {
                // Key 26 = 3 << 3 | 2.
                output.WriteRawTag(26);
                output.WriteString(FightServerIp);
            }
            if (FightServerPort != 0)
            {
                // Key 32 = 4 << 3 | 0. A negative port is sign-extended and written as a ten-byte
                // varint.
                output.WriteRawTag(32);
                output.WriteInt32(FightServerPort);
            }
            // Writes one keyed, length-prefixed entry per element in list order; an empty list
            // writes nothing.
            playerList_.WriteTo(output, _repeated_playerList_codec);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Guid != 0UL)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeUInt64Size(Guid);
            }
            if (IsInFight != false)
            {
                size += 1 + 1;
            }
            if (FightServerIp.Length != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(FightServerIp);
            }
            if (FightServerPort != 0)
            {
                // Port 7000 needs a two-byte varint, so this adds 1 + 2 = 3; a negative port would
                // add 1 + 10 = 11.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(FightServerPort);
            }
            // Per element, the codec counts the key byte, the varint of the element's size, and
            // the element's own bytes.
            size += playerList_.CalculateSize(_repeated_playerList_codec);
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
                    case 8: 
                        {
                            Guid = input.ReadUInt64();
                            break;
                        }
                    case 16: 
                        {
                            IsInFight = input.ReadBool();
                            break;
                        }
                    case 26: 
                        {
                            FightServerIp = input.ReadString();
                            break;
                        }
                    case 32: 
                        {
                            FightServerPort = input.ReadInt32();
                            break;
                        }
                    case 42: 
                        {
                            // Appends rather than replaces, so merging into an object that already
                            // has players keeps them. Each occurrence of key 42 adds one entry.
                            playerList_.AddEntriesFrom(input, _repeated_playerList_codec);
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<S1101> _parser = new Google.Protobuf.MessageParser<S1101>(() => new S1101());
        public S1101()
        {
        }
    }

    /// <summary>
    /// A string in field 1 and an int32 in field 2.
    /// </summary>
    public sealed class C1103 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1103> Parser { get { return _parser; } }

        /// <summary>Field number for the "MatchName" field.</summary>
        public const int MatchNameFieldNumber = 1;
        private string matchName_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string MatchName
        {
            get { return matchName_; }
            set
            {
                matchName_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "RequireNum" field.</summary>
        public const int RequireNumFieldNumber = 2;
        private int requireNum_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int RequireNum
        {
            get { return requireNum_; }
            set
            {
                requireNum_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (MatchName.Length != 0)
            {
                // Key 10 = 1 << 3 | 2.
                output.WriteRawTag(10);
                output.WriteString(MatchName);
            }
            if (RequireNum != 0)
            {
                output.WriteRawTag(16);
                // Key 16 = 2 << 3 | 0; a RequireNum of 0 is not sent.
                output.WriteInt32(RequireNum);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (MatchName.Length != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(MatchName);
            }
            if (RequireNum != 0)
            {
                // RequireNum 5 adds 1 + 1 = 2 bytes; -1 adds 1 + 10 = 11, because a negative int32
                // takes a ten-byte varint.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(RequireNum);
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
                            // Goes through the setter, so the null check applies; ReadString
                            // returns "" for an empty length-prefixed value.
                            MatchName = input.ReadString();
                            break;
                        }
                    case 16: 
                        {
                            RequireNum = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<C1103> _parser = new Google.Protobuf.MessageParser<C1103>(() => new C1103());
        public C1103()
        {
        }
    }

    /// <summary>
    /// One int32 in field 1; 0 is omitted, so the default message serializes to nothing.
    /// </summary>
    public sealed class S1103 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1103> Parser { get { return _parser; } }

        /// <summary>Field number for the "Ret" field.</summary>
        public const int RetFieldNumber = 1;
        private int ret_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Ret
        {
            get { return ret_; }
            set
            {
                ret_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Ret != 0)
            {
                // Key 8 = 1 << 3 | 0.
                output.WriteRawTag(8);
                output.WriteInt32(Ret);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Ret != 0)
            {
                // Ret 200 takes a two-byte varint, so this gives 1 + 2 = 3.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Ret);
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
                    case 8: 
                        {
                            // A repeated key 8 leaves the last value read.
                            Ret = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<S1103> _parser = new Google.Protobuf.MessageParser<S1103>(() => new S1103());
        public S1103()
        {
        }
    }

    /// <summary>
    /// One int32 in field 1, with the same wire layout as the other single-int messages here. Bytes
    /// from any of them parse into this type field for field.
    /// </summary>
    public sealed class C1104 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1104> Parser { get { return _parser; } }

        /// <summary>Field number for the "Reason" field.</summary>
        public const int ReasonFieldNumber = 1;
        private int reason_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Reason
        {
            get { return reason_; }
            set
            {
                reason_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Reason != 0)
            {
                // Key 8 = 1 << 3 | 0; a Reason of 0 is not written.
                output.WriteRawTag(8);
                output.WriteInt32(Reason);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Reason != 0)
            {
                // Reason 1 adds 1 + 1 = 2 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Reason);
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
                        // Anything but key 8 is skipped and discarded.
                        input.SkipLastField();
                        break;
                    case 8: 
                        {
                            Reason = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<C1104> _parser = new Google.Protobuf.MessageParser<C1104>(() => new C1104());
        public C1104()
        {
        }
    }

    /// <summary>
    /// One int32 in field 1; with Ret at 0, WriteTo writes nothing and CalculateSize returns 0.
    /// </summary>
    public sealed class S1104 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1104> Parser { get { return _parser; } }

        /// <summary>Field number for the "Ret" field.</summary>
        public const int RetFieldNumber = 1;
        private int ret_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Ret
        {
            get { return ret_; }
            set
            {
                ret_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Ret != 0)
            {
                output.WriteRawTag(8);
                output.WriteInt32(Ret);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Ret != 0)
            {
                // Ret 128 is the first value needing two varint bytes, so this adds 1 + 2 = 3.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Ret);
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
                    case 8: 
                        {
                            Ret = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<S1104> _parser = new Google.Protobuf.MessageParser<S1104>(() => new S1104());
        public S1104()
        {
        }
    }

    /// <summary>
    /// An address string (1), an int32 port (2) and a repeated PlayerInfo list (3). These field
    /// numbers differ from the matching fields of S1101, so the two types cannot read each other's
    /// bytes.
    /// </summary>
    public sealed class S1105 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1105> Parser { get { return _parser; } }

        /// <summary>Field number for the "FightServerIp" field.</summary>
        public const int FightServerIpFieldNumber = 1;
        private string fightServerIp_ = "";

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public string FightServerIp
        {
            get { return fightServerIp_; }
            set
            {
                fightServerIp_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        /// <summary>Field number for the "FightServerPort" field.</summary>
        public const int FightServerPortFieldNumber = 2;
        private int fightServerPort_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int FightServerPort
        {
            get { return fightServerPort_; }
            set
            {
                fightServerPort_ = value;
            }
        }

        /// <summary>Field number for the "PlayerList" field.</summary>
        public const int PlayerListFieldNumber = 3;
        /// <summary>
        /// Key 26 = 3 &lt;&lt; 3 | 2: each PlayerInfo is one length-delimited entry under field 3.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<global::AlnoLor.PlayerInfo> _repeated_playerList_codec
            = Google.Protobuf.FieldCodec.ForMessage(26, global::AlnoLor.PlayerInfo.Parser);
        /// <summary>
        /// A readonly list that is never null; callers fill it rather than assign it.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<global::AlnoLor.PlayerInfo> playerList_ = new Google.Protobuf.Collections.RepeatedField<global::AlnoLor.PlayerInfo>();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public Google.Protobuf.Collections.RepeatedField<global::AlnoLor.PlayerInfo> PlayerList
        {
            get { return playerList_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (FightServerIp.Length != 0)
            {
                // Key 10 = 1 << 3 | 2; an empty address is left out.
                output.WriteRawTag(10);
                output.WriteString(FightServerIp);
            }
            if (FightServerPort != 0)
            {
                // Key 16 = 2 << 3 | 0.
                output.WriteRawTag(16);
                output.WriteInt32(FightServerPort);
            }
            // The list is written after the scalars, one entry per element; an empty list adds
            // nothing.
            playerList_.WriteTo(output, _repeated_playerList_codec);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (FightServerIp.Length != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(FightServerIp);
            }
            if (FightServerPort != 0)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(FightServerPort);
            }
            // Counted with the same codec that WriteTo uses, so the element sizes stay in step.
            size += playerList_.CalculateSize(_repeated_playerList_codec);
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
                            FightServerIp = input.ReadString();
                            break;
                        }
                    case 16: 
                        {
                            FightServerPort = input.ReadInt32();
                            break;
                        }
                    case 26: 
                        {
                            // Each occurrence of key 26 appends to the existing entries.
                            playerList_.AddEntriesFrom(input, _repeated_playerList_codec);
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<S1105> _parser = new Google.Protobuf.MessageParser<S1105>(() => new S1105());
        public S1105()
        {
        }
    }

    /// <summary>
    /// One int32 in field 1, the same layout as C1104.
    /// </summary>
    public sealed class C1106 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<C1106> Parser { get { return _parser; } }

        /// <summary>Field number for the "Reason" field.</summary>
        public const int ReasonFieldNumber = 1;
        private int reason_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Reason
        {
            get { return reason_; }
            set
            {
                reason_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Reason != 0)
            {
                // Key 8 = 1 << 3 | 0; Reason 0 is omitted.
                output.WriteRawTag(8);
                output.WriteInt32(Reason);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Reason != 0)
            {
                // Reason 300 adds 1 + 2 = 3 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Reason);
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
                        // Unmatched keys are skipped and not kept.
                        input.SkipLastField();
                        break;
                    case 8: 
                        {
                            Reason = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<C1106> _parser = new Google.Protobuf.MessageParser<C1106>(() => new C1106());
        public C1106()
        {
        }
    }

    /// <summary>
    /// One int32 in field 1; 0 is the default and is not sent.
    /// </summary>
    public sealed class S1106 : Google.Protobuf.IMessage
    {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public static Google.Protobuf.MessageParser<S1106> Parser { get { return _parser; } }

        /// <summary>Field number for the "Ret" field.</summary>
        public const int RetFieldNumber = 1;
        private int ret_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int Ret
        {
            get { return ret_; }
            set
            {
                ret_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            if (Ret != 0)
            {
                // Key 8 = 1 << 3 | 0.
                output.WriteRawTag(8);
                output.WriteInt32(Ret);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        public int CalculateSize()
        {
            int size = 0;
            if (Ret != 0)
            {
                // A nonzero Ret under 128 adds 1 + 1 = 2.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Ret);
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
                    case 8: 
                        {
                            // A repeated key 8 leaves the last value read.
                            Ret = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        private static readonly Google.Protobuf.MessageParser<S1106> _parser = new Google.Protobuf.MessageParser<S1106>(() => new S1106());
        public S1106()
        {
        }
    }
}
