/*
 * Defines two message types that carry on/off settings as protocol buffer booleans: one for three
 * browser API switches and one for five Windows tracking switches. Each type writes itself through
 * WriteTo, which hands off to InternalWriteTo, and reads through MergeFrom(CodedInputStream),
 * which hands off to InternalMergeFrom. CalculateSize must count exactly the bytes InternalWriteTo
 * emits. A flag left at false is not put on the wire and is skipped by the message-to-message
 * merge, so false acts as the default that a merge cannot restore. Fields with unrecognised tags
 * are kept in _unknownFields and written back out, so they survive a read-write round trip.
 */
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    /// <summary>
    /// TrackingProtectionSettingsBrowserAPI message
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class CustomTrackingProtectionSettingsBrowserAPI : pb::IMessage<CustomTrackingProtectionSettingsBrowserAPI>
        , pb::IBufferMessage
    {
        /// <summary>
        /// One parser is shared by all callers; its factory builds a fresh empty message for each
        /// parse, which MergeFrom then fills.
        /// </summary>
        private static readonly pb::MessageParser<CustomTrackingProtectionSettingsBrowserAPI> _parser = new pb::MessageParser<CustomTrackingProtectionSettingsBrowserAPI>(() => new CustomTrackingProtectionSettingsBrowserAPI());
        /// <summary>
        /// Stays null until an unrecognised field is read or merged in; Equals, GetHashCode,
        /// CalculateSize and InternalWriteTo each check for null before using it.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CustomTrackingProtectionSettingsBrowserAPI> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Takes the message type at index 4 of the shared file descriptor; the index must
            // match this message's position there, or reflection and ToString would report another
            // message's fields.
            get { return global::Sollenix.Service.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            // The interface view forwards to the static property, so both return the same
            // descriptor.
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsBrowserAPI() {
        }

        /// <summary>
        /// The three flags are copied by value; unknown fields go through UnknownFieldSet.Clone so
        /// the copy gets its own set rather than sharing this one.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsBrowserAPI(CustomTrackingProtectionSettingsBrowserAPI other) : this() {
            preventWebRtcIpLeak_ = other.preventWebRtcIpLeak_;
            blockBrowserPushApi_ = other.blockBrowserPushApi_;
            blockBrowserLocationApi_ = other.blockBrowserLocationApi_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsBrowserAPI Clone() {
            // Delegates to the copy constructor.
            return new CustomTrackingProtectionSettingsBrowserAPI(this);
        }

        /// <summary>Field number for the "PreventWebRtcIpLeak" field.</summary>
        public const int PreventWebRtcIpLeakFieldNumber = 1;
        /// <summary>
        /// Backing value for field number 1; false is both the starting value and the value left
        /// off the wire.
        /// </summary>
        private bool preventWebRtcIpLeak_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PreventWebRtcIpLeak {
            get { return preventWebRtcIpLeak_; }
            set {
                preventWebRtcIpLeak_ = value;
            }
        }

        /// <summary>Field number for the "BlockBrowserPushApi" field.</summary>
        public const int BlockBrowserPushApiFieldNumber = 2;
        private bool blockBrowserPushApi_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BlockBrowserPushApi {
            get { return blockBrowserPushApi_; }
            set {
                blockBrowserPushApi_ = value;
            }
        }

        /// <summary>Field number for the "BlockBrowserLocationApi" field.</summary>
        public const int BlockBrowserLocationApiFieldNumber = 3;
        private bool blockBrowserLocationApi_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BlockBrowserLocationApi {
            get { return blockBrowserLocationApi_; }
            set {
                blockBrowserLocationApi_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // The as cast yields null for any other type, and the typed Equals then returns false.
            return Equals(other as CustomTrackingProtectionSettingsBrowserAPI);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsBrowserAPI other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Flags are compared in field-number order, and the first mismatch ends the check with
            // false.
            if (PreventWebRtcIpLeak != other.PreventWebRtcIpLeak) return false;
            if (BlockBrowserPushApi != other.BlockBrowserPushApi) return false;
            if (BlockBrowserLocationApi != other.BlockBrowserLocationApi) return false;
            // Both null counts as equal and one null as unequal, so a message that carried an
            // unknown field differs from one that did not, even with matching flags.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // False flags are skipped and bool.GetHashCode gives 1 for true, so with no unknown
            // fields, one true flag gives 1 ^ 1 = 0 and two true flags give 1 again.
            int hash = 1;
            if (PreventWebRtcIpLeak != false) hash ^= PreventWebRtcIpLeak.GetHashCode();
            if (BlockBrowserPushApi != false) hash ^= BlockBrowserPushApi.GetHashCode();
            if (BlockBrowserLocationApi != false) hash ^= BlockBrowserLocationApi.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Produces the JSON diagnostic text, which the DebuggerDisplay attribute on the class
            // also shows.
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // WriteRawMessage calls back into InternalWriteTo through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // A false flag is skipped entirely, so a message with every flag false and no unknown
            // fields writes zero bytes.
            if (PreventWebRtcIpLeak != false) {
                // Tag 8 is field 1 shifted left three bits with wire type 0 (varint); the cases
                // below use 16 and 24 for fields 2 and 3.
                output.WriteRawTag(8);
                output.WriteBool(PreventWebRtcIpLeak);
            }
            if (BlockBrowserPushApi != false) {
                output.WriteRawTag(16);
                output.WriteBool(BlockBrowserPushApi);
            }
            if (BlockBrowserLocationApi != false) {
                output.WriteRawTag(24);
                output.WriteBool(BlockBrowserLocationApi);
            }
            if (_unknownFields != null) {
                // Unknown fields are written after the known ones, carrying through any data this
                // class does not understand.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (PreventWebRtcIpLeak != false) {
                // One byte for the tag, since tags below 128 fit in a single varint byte, and one
                // for the bool; with the first and third flags true the total is 4, matching the
                // bytes 08 01 18 01.
                size += 1 + 1;
            }
            if (BlockBrowserPushApi != false) {
                size += 1 + 1;
            }
            if (BlockBrowserLocationApi != false) {
                size += 1 + 1;
            }
            if (_unknownFields != null) {
                // Adds the unknown fields' own size so the total keeps matching what
                // InternalWriteTo writes.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsBrowserAPI other) {
            // Merging from null leaves this message unchanged.
            if (other == null) {
                return;
            }
            // Only true values are copied, so merging can turn a flag on but never off: if this
            // BlockBrowserPushApi is true and the other's is false, it stays true.
            if (other.PreventWebRtcIpLeak != false) {
                PreventWebRtcIpLeak = other.PreventWebRtcIpLeak;
            }
            if (other.BlockBrowserPushApi != false) {
                BlockBrowserPushApi = other.BlockBrowserPushApi;
            }
            if (other.BlockBrowserLocationApi != false) {
                BlockBrowserLocationApi = other.BlockBrowserLocationApi;
            }
            // Combines the unknown fields of both messages instead of replacing this one's set.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // ReadRawMessage routes into InternalMergeFrom; values read are set over existing ones
            // rather than starting from a cleared message.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 marks the end of a group, so parsing stops here and leaves the rest
                // of the input to the enclosing reader.
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        // Any other tag is kept, including a known field number sent with another
                        // wire type, such as field 1 as tag 10 (length-delimited), which does not
                        // match case 8.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        // If the same field appears more than once, the last value read wins.
                        PreventWebRtcIpLeak = input.ReadBool();
                        break;
                    }
                    case 16: {
                        BlockBrowserPushApi = input.ReadBool();
                        break;
                    }
                    case 24: {
                        BlockBrowserLocationApi = input.ReadBool();
                        break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// TrackingProtectionSettingsWindowsTracking message
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
    public sealed class CustomTrackingProtectionSettingsWindowsTracking : pb::IMessage<CustomTrackingProtectionSettingsWindowsTracking>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Shares the same pattern as the browser API message: one parser whose factory returns an
        /// empty instance to be filled by MergeFrom.
        /// </summary>
        private static readonly pb::MessageParser<CustomTrackingProtectionSettingsWindowsTracking> _parser = new pb::MessageParser<CustomTrackingProtectionSettingsWindowsTracking>(() => new CustomTrackingProtectionSettingsWindowsTracking());
        /// <summary>
        /// Null until an unrecognised field arrives; every user of it checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CustomTrackingProtectionSettingsWindowsTracking> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
            // Index 5 in the shared file descriptor; it has to line up with this message's
            // position there.
            get { return global::Sollenix.Service.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsWindowsTracking() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsWindowsTracking(CustomTrackingProtectionSettingsWindowsTracking other) : this() {
            // All five flags are copied by value, and the unknown fields are cloned so the two
            // instances do not share a set.
            disableWindowsTelemetry_ = other.disableWindowsTelemetry_;
            disableWindowsRecall_ = other.disableWindowsRecall_;
            turnOffAdvertisingId_ = other.turnOffAdvertisingId_;
            disableWindowsDefender_ = other.disableWindowsDefender_;
            disableWapPushMessageRoutingService_ = other.disableWapPushMessageRoutingService_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsWindowsTracking Clone() {
            return new CustomTrackingProtectionSettingsWindowsTracking(this);
        }

        /// <summary>Field number for the "DisableWindowsTelemetry" field.</summary>
        public const int DisableWindowsTelemetryFieldNumber = 1;
        /// <summary>
        /// First of five flags numbered 1 to 5; each starts false and is omitted from the wire
        /// while false.
        /// </summary>
        private bool disableWindowsTelemetry_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableWindowsTelemetry {
            get { return disableWindowsTelemetry_; }
            set {
                disableWindowsTelemetry_ = value;
            }
        }

        /// <summary>Field number for the "DisableWindowsRecall" field.</summary>
        public const int DisableWindowsRecallFieldNumber = 2;
        private bool disableWindowsRecall_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableWindowsRecall {
            get { return disableWindowsRecall_; }
            set {
                disableWindowsRecall_ = value;
            }
        }

        /// <summary>Field number for the "TurnOffAdvertisingId" field.</summary>
        public const int TurnOffAdvertisingIdFieldNumber = 3;
        private bool turnOffAdvertisingId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool TurnOffAdvertisingId {
            get { return turnOffAdvertisingId_; }
            set {
                turnOffAdvertisingId_ = value;
            }
        }

        /// <summary>Field number for the "DisableWindowsDefender" field.</summary>
        public const int DisableWindowsDefenderFieldNumber = 4;
        private bool disableWindowsDefender_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableWindowsDefender {
            get { return disableWindowsDefender_; }
            set {
                disableWindowsDefender_ = value;
            }
        }

        /// <summary>Field number for the "DisableWapPushMessageRoutingService" field.</summary>
        public const int DisableWapPushMessageRoutingServiceFieldNumber = 5;
        private bool disableWapPushMessageRoutingService_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool DisableWapPushMessageRoutingService {
            get { return disableWapPushMessageRoutingService_; }
            set {
                disableWapPushMessageRoutingService_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // A null or differently typed argument becomes null after the cast, giving false.
            return Equals(other as CustomTrackingProtectionSettingsWindowsTracking);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsWindowsTracking other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // Each of the five flags must match before the unknown fields are compared.
            if (DisableWindowsTelemetry != other.DisableWindowsTelemetry) return false;
            if (DisableWindowsRecall != other.DisableWindowsRecall) return false;
            if (TurnOffAdvertisingId != other.TurnOffAdvertisingId) return false;
            if (DisableWindowsDefender != other.DisableWindowsDefender) return false;
            if (DisableWapPushMessageRoutingService != other.DisableWapPushMessageRoutingService) return false;
            // A null set on both sides compares equal; a set on only one side makes the messages
            // unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Each true flag XORs in 1, so with no unknown fields all five flags true gives 0
            // after five toggles, and all false leaves 1.
            int hash = 1;
            if (DisableWindowsTelemetry != false) hash ^= DisableWindowsTelemetry.GetHashCode();
            if (DisableWindowsRecall != false) hash ^= DisableWindowsRecall.GetHashCode();
            if (TurnOffAdvertisingId != false) hash ^= TurnOffAdvertisingId.GetHashCode();
            if (DisableWindowsDefender != false) hash ^= DisableWindowsDefender.GetHashCode();
            if (DisableWapPushMessageRoutingService != false) hash ^= DisableWapPushMessageRoutingService.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // Hands off to InternalWriteTo through WriteRawMessage.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // False flags produce no bytes, the same default-skipping rule as the browser API
            // message.
            if (DisableWindowsTelemetry != false) {
                output.WriteRawTag(8);
                output.WriteBool(DisableWindowsTelemetry);
            }
            if (DisableWindowsRecall != false) {
                output.WriteRawTag(16);
                output.WriteBool(DisableWindowsRecall);
            }
            if (TurnOffAdvertisingId != false) {
                output.WriteRawTag(24);
                output.WriteBool(TurnOffAdvertisingId);
            }
            if (DisableWindowsDefender != false) {
                // Tag 32 is field 4 with wire type 0; the next flag uses tag 40 for field 5.
                output.WriteRawTag(32);
                output.WriteBool(DisableWindowsDefender);
            }
            if (DisableWapPushMessageRoutingService != false) {
                output.WriteRawTag(40);
                output.WriteBool(DisableWapPushMessageRoutingService);
            }
            if (_unknownFields != null) {
                // Written last so fields this class does not know still reach the output.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            // Each true flag costs two bytes, one for the tag and one for the bool; with all five
            // true and no unknown fields the size is 10.
            if (DisableWindowsTelemetry != false) {
                size += 1 + 1;
            }
            if (DisableWindowsRecall != false) {
                size += 1 + 1;
            }
            if (TurnOffAdvertisingId != false) {
                size += 1 + 1;
            }
            if (DisableWindowsDefender != false) {
                size += 1 + 1;
            }
            if (DisableWapPushMessageRoutingService != false) {
                size += 1 + 1;
            }
            if (_unknownFields != null) {
                // Unknown fields add their own encoded size, keeping the total equal to the bytes
                // InternalWriteTo writes.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsWindowsTracking other) {
            // A null argument is ignored.
            if (other == null) {
                return;
            }
            // A false value in the other message is treated as unset and skipped, so this merge
            // cannot clear a flag that is already true here.
            if (other.DisableWindowsTelemetry != false) {
                DisableWindowsTelemetry = other.DisableWindowsTelemetry;
            }
            if (other.DisableWindowsRecall != false) {
                DisableWindowsRecall = other.DisableWindowsRecall;
            }
            if (other.TurnOffAdvertisingId != false) {
                TurnOffAdvertisingId = other.TurnOffAdvertisingId;
            }
            if (other.DisableWindowsDefender != false) {
                DisableWindowsDefender = other.DisableWindowsDefender;
            }
            if (other.DisableWapPushMessageRoutingService != false) {
                DisableWapPushMessageRoutingService = other.DisableWapPushMessageRoutingService;
            }
            // Unknown fields from both messages are merged together.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // Reads through ReadRawMessage into InternalMergeFrom, setting values over whatever
            // this instance already holds.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // Reads tags until ReadTag returns 0 at the end of the input.
            while ((tag = input.ReadTag()) != 0) {
                // Stops at an end-group tag (wire type 4) so an enclosing parser can continue.
                if ((tag & 7) == 4) {
                    return;
                }
                switch (tag) {
                    default:
                        // Tags other than 8, 16, 24, 32 and 40 are stored as unknown fields rather
                        // than dropped.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        DisableWindowsTelemetry = input.ReadBool();
                        break;
                    }
                    case 16: {
                        DisableWindowsRecall = input.ReadBool();
                        break;
                    }
                    case 24: {
                        TurnOffAdvertisingId = input.ReadBool();
                        break;
                    }
                    // Tag 32 carries field 4; a repeated occurrence overwrites the earlier value.
                    case 32: {
                        DisableWindowsDefender = input.ReadBool();
                        break;
                    }
                    // Tag 40 carries field 5, the highest field number this message reads.
                    case 40: {
                        DisableWapPushMessageRoutingService = input.ReadBool();
                        break;
                    }
                }
            }
        }
    }
}
