/*
 * Defines two protobuf message classes that hold tracking-protection switches. One holds general
 * switches (four flags and a count) and the other holds browser API switches (three flags). Each
 * class turns its values into protobuf binary form and back through Google.Protobuf. Writing goes
 * through WriteTo into InternalWriteTo, and CalculateSize must report exactly the bytes that
 * InternalWriteTo emits. Reading goes through the static Parser or MergeFrom(CodedInputStream)
 * into InternalMergeFrom, which dispatches on each raw tag. Fields a class does not recognise are
 * kept in an UnknownFieldSet, so they are written back out and take part in equality and hashing.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    /// <summary>
    /// Message with four bool fields and one int32 field. It follows proto3 rules: a field at its
    /// default (false or 0) is never written and cannot be told apart from an absent field after
    /// parsing.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CustomTrackingProtectionSettingsGeneral : IMessage<CustomTrackingProtectionSettingsGeneral>, IBufferMessage
    {
        /// <summary>
        /// One shared parser for the type. Its factory lambda creates an empty instance, and parsed
        /// bytes are then merged into that instance through InternalMergeFrom.
        /// </summary>
        private static readonly MessageParser<CustomTrackingProtectionSettingsGeneral> _parser = new MessageParser<CustomTrackingProtectionSettingsGeneral>(() => new CustomTrackingProtectionSettingsGeneral());

        /// <summary>
        /// Stays null until a tag with no matching case is read or another message's unknown fields
        /// are merged in. Every use below checks for null or goes through UnknownFieldSet helpers.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Field numbers from the schema. The raw tags used in the switch and writer equal field
        /// number times 8, because the varint wire type is 0. Field 1 gives tag 8 and field 5 gives
        /// tag 40.
        /// </summary>
        public const int BlockTrackersFieldNumber = 1;
        private bool blockTrackers_;

        public const int StripUrlFieldNumber = 2;
        private bool stripUrl_;

        public const int HideSearchQueriesFieldNumber = 3;
        private bool hideSearchQueries_;

        public const int SendDoNotTrackHeaderFieldNumber = 4;
        private bool sendDoNotTrackHeader_;

        public const int OtherPrivacyFiltersCountFieldNumber = 5;
        /// <summary>
        /// Signed 32-bit count. The code applies no range check, so negative values are stored and
        /// written as they are.
        /// </summary>
        private int otherPrivacyFiltersCount_;

        #region Constructors

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsGeneral()
        {
        }

        /// <summary>
        /// Copy constructor used by Clone. The five value fields are copied directly, and the
        /// unknown fields go through UnknownFieldSet.Clone so the copy gets its own set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsGeneral(CustomTrackingProtectionSettingsGeneral other) : this()
        {
            blockTrackers_ = other.blockTrackers_;
            stripUrl_ = other.stripUrl_;
            hideSearchQueries_ = other.hideSearchQueries_;
            sendDoNotTrackHeader_ = other.sendDoNotTrackHeader_;
            otherPrivacyFiltersCount_ = other.otherPrivacyFiltersCount_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsGeneral Clone()
        {
            // Produces an independent copy. Changing a property on the clone leaves the source
            // untouched.
            return new CustomTrackingProtectionSettingsGeneral(this);
        }

        #endregion

        #region Properties

        
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<CustomTrackingProtectionSettingsGeneral> Parser => _parser;

        /// <summary>
        /// Gets the descriptor for this message type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // Looks up the descriptor by position in the reflection class's message list. The
            // index 2 must match where this message sits in the schema's declaration order.
            get { return TrackingProtectionSettingsReflection.Descriptor.MessageTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }
        #endregion

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool BlockTrackers
        {
            get { return blockTrackers_; }
            set
            {
                blockTrackers_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool StripUrl
        {
            get { return stripUrl_; }
            set
            {
                stripUrl_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HideSearchQueries
        {
            get { return hideSearchQueries_; }
            set
            {
                hideSearchQueries_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool SendDoNotTrackHeader
        {
            get { return sendDoNotTrackHeader_; }
            set
            {
                sendDoNotTrackHeader_ = value;
            }
        }

        /// <summary>
        /// Plain setter with no validation. Setting 0 means the field is left out on the next
        /// write.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int OtherPrivacyFiltersCount
        {
            get { return otherPrivacyFiltersCount_; }
            set
            {
                otherPrivacyFiltersCount_ = value;
            }
        }

        #region Methods

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // Routes to the typed overload. A non-matching type becomes null through "as", so the
            // result is false.
            return Equals(other as CustomTrackingProtectionSettingsGeneral);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsGeneral other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // The same-instance shortcut skips the per-field comparisons.
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (BlockTrackers != other.BlockTrackers) return false;
            if (StripUrl != other.StripUrl) return false;
            if (HideSearchQueries != other.HideSearchQueries) return false;
            if (SendDoNotTrackHeader != other.SendDoNotTrackHeader) return false;
            if (OtherPrivacyFiltersCount != other.OtherPrivacyFiltersCount) return false;
            // Two messages with the same known values still differ when only one of them carries
            // unknown fields from parsing.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // The hash starts at 1 and XORs in only non-default fields, so equal messages hash
            // equally. In .NET true hashes to 1, so a message with only BlockTrackers set hashes
            // to 1 ^ 1 = 0.
            int hash = 1;
            if (BlockTrackers != false) hash ^= BlockTrackers.GetHashCode();
            if (StripUrl != false) hash ^= StripUrl.GetHashCode();
            if (HideSearchQueries != false) hash ^= HideSearchQueries.GetHashCode();
            if (SendDoNotTrackHeader != false) hash ^= SendDoNotTrackHeader.GetHashCode();
            // With OtherPrivacyFiltersCount = 5 and all flags false, the hash is 1 ^ 5 = 4.
            if (OtherPrivacyFiltersCount != 0) hash ^= OtherPrivacyFiltersCount.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Gives a JSON-like text of the fields for logging and the debugger display set on the
            // class.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            // Hands this message to the stream, which calls back into InternalWriteTo with a
            // WriteContext.
            output.WriteRawMessage(this);
        }

        /// <summary>
        /// Writes fields in ascending field-number order and skips defaults. An all-default message
        /// with no unknown fields produces zero bytes.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (BlockTrackers != false)
            {
                // Tag 8 is field 1 with varint type. A bool is then written as a single byte, 1.
                output.WriteRawTag(8);
                output.WriteBool(BlockTrackers);
            }
            if (StripUrl != false)
            {
                output.WriteRawTag(16);
                output.WriteBool(StripUrl);
            }
            if (HideSearchQueries != false)
            {
                output.WriteRawTag(24);
                output.WriteBool(HideSearchQueries);
            }
            if (SendDoNotTrackHeader != false)
            {
                output.WriteRawTag(32);
                output.WriteBool(SendDoNotTrackHeader);
            }
            if (OtherPrivacyFiltersCount != 0)
            {
                // Tag 40 is field 5 with varint type, followed by the count as an int32 varint.
                output.WriteRawTag(40);
                output.WriteInt32(OtherPrivacyFiltersCount);
            }
            if (_unknownFields != null)
            {
                // Unknown fields go last, so fields this class did not understand survive a
                // read-then-write round trip.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Must mirror InternalWriteTo field for field. Callers size buffers with this result,
            // and a mismatch would corrupt the output.
            int size = 0;
            if (BlockTrackers != false)
            {
                // Each true flag costs one tag byte plus one value byte. Field numbers up to 15
                // keep the tag to one byte.
                size += 1 + 1;
            }
            if (StripUrl != false)
            {
                size += 1 + 1;
            }
            if (HideSearchQueries != false)
            {
                size += 1 + 1;
            }
            if (SendDoNotTrackHeader != false)
            {
                size += 1 + 1;
            }
            if (OtherPrivacyFiltersCount != 0)
            {
                // One tag byte plus the varint length of the value. For 5 the total is 1 + 1 = 2,
                // for 300 it is 1 + 2 = 3, and a negative count takes 1 + 10 = 11 bytes.
                size += 1 + CodedOutputStream.ComputeInt32Size(OtherPrivacyFiltersCount);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsGeneral other)
        {
            // Merging null is a no-op rather than an error.
            if (other == null)
            {
                return;
            }
            // Only non-default values overwrite this message. A source with false or 0 can never
            // clear a value that is already set here.
            if (other.BlockTrackers != false)
            {
                BlockTrackers = other.BlockTrackers;
            }
            if (other.StripUrl != false)
            {
                StripUrl = other.StripUrl;
            }
            if (other.HideSearchQueries != false)
            {
                HideSearchQueries = other.HideSearchQueries;
            }
            if (other.SendDoNotTrackHeader != false)
            {
                SendDoNotTrackHeader = other.SendDoNotTrackHeader;
            }
            if (other.OtherPrivacyFiltersCount != 0)
            {
                OtherPrivacyFiltersCount = other.OtherPrivacyFiltersCount;
            }
            // Unknown fields from both messages are combined rather than replaced.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            // Reads until the input or its current limit ends, so data merged in later overrides
            // scalars already set.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            // ReadTag returns 0 at the end of the input or the current length limit, which ends
            // the loop.
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group, so parsing of this message stops there and
                // the caller decides what follows.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        // Any tag without a case, such as a later field number or an unexpected
                        // wire type, is kept in the unknown-field set.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            // ReadBool treats any non-zero varint as true. If the tag repeats, the
                            // last occurrence wins.
                            BlockTrackers = input.ReadBool();
                            break;
                        }
                    case 16:
                        {
                            StripUrl = input.ReadBool();
                            break;
                        }
                    case 24:
                        {
                            HideSearchQueries = input.ReadBool();
                            break;
                        }
                    case 32:
                        {
                            SendDoNotTrackHeader = input.ReadBool();
                            break;
                        }
                    case 40:
                        {
                            // A value written as a 10-byte negative varint reads back as the
                            // negative int.
                            OtherPrivacyFiltersCount = input.ReadInt32();
                            break;
                        }
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// Message with three bool fields. Its write, size, merge, equality and hash logic follows the
    /// same rules as the general settings class above.
    /// </summary>
    [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class CustomTrackingProtectionSettingsBrowserAPI : IMessage<CustomTrackingProtectionSettingsBrowserAPI>, IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory returns an empty instance to merge input into.
        /// </summary>
        private static readonly MessageParser<CustomTrackingProtectionSettingsBrowserAPI> _parser = new MessageParser<CustomTrackingProtectionSettingsBrowserAPI>(() => new CustomTrackingProtectionSettingsBrowserAPI());

        private UnknownFieldSet _unknownFields;

        /// <summary>
        /// Field numbers 1 to 3 map to raw tags 8, 16 and 24 for the varint wire type.
        /// </summary>
        public const int PreventWebRtcIpLeakFieldNumber = 1;
        private bool preventWebRtcIpLeak_;

        public const int BlockBrowserPushApiFieldNumber = 2;
        private bool blockBrowserPushApi_;

        public const int BlockBrowserLocationApiFieldNumber = 3;
        private bool blockBrowserLocationApi_;

        #region Constructors

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsBrowserAPI()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsBrowserAPI(CustomTrackingProtectionSettingsBrowserAPI other) : this()
        {
            preventWebRtcIpLeak_ = other.preventWebRtcIpLeak_;
            blockBrowserPushApi_ = other.blockBrowserPushApi_;
            blockBrowserLocationApi_ = other.blockBrowserLocationApi_;
            // Unknown fields are cloned so the copy and the source do not share a set.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsBrowserAPI Clone()
        {
            // Returns an independent copy through the copy constructor.
            return new CustomTrackingProtectionSettingsBrowserAPI(this);
        }

        #endregion

        #region Properties


        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<CustomTrackingProtectionSettingsBrowserAPI> Parser => _parser;

        /// <summary>
        /// Gets the descriptor for this message type.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // Descriptor found by position 4 in the reflection message list, which must agree with
            // the schema's declaration order.
            get { return TrackingProtectionSettingsReflection.Descriptor.MessageTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }
        #endregion

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool PreventWebRtcIpLeak
        {
            get { return preventWebRtcIpLeak_; }
            set
            {
                preventWebRtcIpLeak_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool BlockBrowserPushApi
        {
            get { return blockBrowserPushApi_; }
            set
            {
                blockBrowserPushApi_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool BlockBrowserLocationApi
        {
            get { return blockBrowserLocationApi_; }
            set
            {
                blockBrowserLocationApi_ = value;
            }
        }

        #region Methods

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // A non-matching type or null turns into a false result through the typed overload.
            return Equals(other as CustomTrackingProtectionSettingsBrowserAPI);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsBrowserAPI other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (PreventWebRtcIpLeak != other.PreventWebRtcIpLeak) return false;
            if (BlockBrowserPushApi != other.BlockBrowserPushApi) return false;
            if (BlockBrowserLocationApi != other.BlockBrowserLocationApi) return false;
            // Known flags match at this point, so unknown fields read from input decide the
            // result.
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Two different flags set to true cancel each other out: 1 ^ 1 ^ 1 = 1, the same hash
            // as an all-false message.
            int hash = 1;
            if (PreventWebRtcIpLeak != false) hash ^= PreventWebRtcIpLeak.GetHashCode();
            if (BlockBrowserPushApi != false) hash ^= BlockBrowserPushApi.GetHashCode();
            if (BlockBrowserLocationApi != false) hash ^= BlockBrowserLocationApi.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            // The stream calls back into InternalWriteTo through the buffer-message interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Only true flags are written, in field-number order. With all three flags set the
            // output is six bytes: 8,1,16,1,24,1.
            if (PreventWebRtcIpLeak != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(PreventWebRtcIpLeak);
            }
            if (BlockBrowserPushApi != false)
            {
                output.WriteRawTag(16);
                output.WriteBool(BlockBrowserPushApi);
            }
            if (BlockBrowserLocationApi != false)
            {
                output.WriteRawTag(24);
                output.WriteBool(BlockBrowserLocationApi);
            }
            if (_unknownFields != null)
            {
                // Appends retained unknown fields after the known ones so they are preserved on
                // output.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Two bytes per true flag plus the unknown-field size. This must equal what
            // InternalWriteTo produces.
            int size = 0;
            if (PreventWebRtcIpLeak != false)
            {
                size += 1 + 1;
            }
            if (BlockBrowserPushApi != false)
            {
                size += 1 + 1;
            }
            if (BlockBrowserLocationApi != false)
            {
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsBrowserAPI other)
        {
            if (other == null)
            {
                return;
            }
            // A false source flag leaves the current value alone, so merging cannot switch a flag
            // off.
            if (other.PreventWebRtcIpLeak != false)
            {
                PreventWebRtcIpLeak = other.PreventWebRtcIpLeak;
            }
            if (other.BlockBrowserPushApi != false)
            {
                BlockBrowserPushApi = other.BlockBrowserPushApi;
            }
            if (other.BlockBrowserLocationApi != false)
            {
                BlockBrowserLocationApi = other.BlockBrowserLocationApi;
            }
            // Keeps the unknown fields of both messages.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            // Delegates to the stream, which drives InternalMergeFrom.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // An end-group wire type stops parsing of this message.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        // Tags other than 8, 16 and 24 go to the unknown-field set instead of
                        // being dropped.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            // Repeated occurrences of the tag overwrite each other, and the last
                            // one read wins.
                            PreventWebRtcIpLeak = input.ReadBool();
                            break;
                        }
                    case 16:
                        {
                            BlockBrowserPushApi = input.ReadBool();
                            break;
                        }
                    case 24:
                        {
                            BlockBrowserLocationApi = input.ReadBool();
                            break;
                        }
                }
            }
        }

        #endregion

    }
}
