/*
 * Defines two protobuf message classes for tracking-protection settings. The first holds four
 * on/off flags and a signed 32-bit counter; the second holds two nested cookie self-destruction
 * settings messages and two flags. Each class runs the same cycle: the static parser creates an
 * empty instance, InternalMergeFrom fills it tag by tag from a ParseContext, CalculateSize
 * predicts the encoded length, and InternalWriteTo emits only fields that differ from their
 * defaults, followed by any unknown fields kept from parsing. Equality, hashing, cloning and
 * object merging all walk the same field set, so a field added to one of these methods must be
 * added to all of them.
 */
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System.Diagnostics;
using System.Runtime.Serialization;
using System;
using Google.Protobuf.Collections;
using pb = global::Google.Protobuf;

namespace Sollenix.Service.Models
{
    /// <summary>
    /// Proto3 message with field numbers 1 to 5, where false and zero mean "not set": such values
    /// are never written and never overwrite anything during a merge.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class CustomTrackingProtectionSettingsGeneral : IMessage<CustomTrackingProtectionSettingsGeneral>, IMessage, IEquatable<CustomTrackingProtectionSettingsGeneral>, IDeepCloneable<CustomTrackingProtectionSettingsGeneral>, IBufferMessage {
        /// <summary>
        /// Shared parser whose factory returns a fresh empty instance for every parse, so parsed
        /// messages never share state.
        /// </summary>
        private static readonly MessageParser<CustomTrackingProtectionSettingsGeneral> _parser = new MessageParser<CustomTrackingProtectionSettingsGeneral>(() => new CustomTrackingProtectionSettingsGeneral());
        /// <summary>
        /// Holds fields whose tags this class does not recognise. It stays null until one is read
        /// or merged, and it is written back after the known fields so unrecognised data survives a
        /// parse-then-write round trip.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<CustomTrackingProtectionSettingsGeneral> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            // Takes position 2 in the message types of the reflection file descriptor; the index
            // has to follow the order of messages in that descriptor, or reflection and JSON
            // formatting would describe the wrong message.
            get { return global::Sollenix.Service.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[2]; }
        }
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsGeneral() {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsGeneral(CustomTrackingProtectionSettingsGeneral other) : this() {
            // All five fields are value types, so plain assignment already gives an independent
            // copy; only the unknown-field set needs an explicit clone.
            blockTrackers_ = other.blockTrackers_;
            stripUrl_ = other.stripUrl_;
            hideSearchQueries_ = other.hideSearchQueries_;
            sendDoNotTrackHeader_ = other.sendDoNotTrackHeader_;
            otherPrivacyFiltersCount_ = other.otherPrivacyFiltersCount_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsGeneral Clone() {
            // Deep copy through the copy constructor; changing the clone never affects this
            // instance.
            return new CustomTrackingProtectionSettingsGeneral(this);
        }

        /// <summary>Field number for the "BlockTrackers" field.</summary>
        public const int BlockTrackersFieldNumber = 1;
        /// <summary>
        /// Backing field whose default of false means the field is absent on the wire.
        /// </summary>
        private bool blockTrackers_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockTrackers {
            get { return blockTrackers_; }
            set {
                blockTrackers_ = value;
            }
        }

        /// <summary>Field number for the "StripUrl" field.</summary>
        public const int StripUrlFieldNumber = 2;
        private bool stripUrl_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool StripUrl {
            get { return stripUrl_; }
            set {
                stripUrl_ = value;
            }
        }

        /// <summary>Field number for the "HideSearchQueries" field.</summary>
        public const int HideSearchQueriesFieldNumber = 3;
        private bool hideSearchQueries_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool HideSearchQueries {
            get { return hideSearchQueries_; }
            set {
                hideSearchQueries_ = value;
            }
        }

        /// <summary>Field number for the "SendDoNotTrackHeader" field.</summary>
        public const int SendDoNotTrackHeaderFieldNumber = 4;
        private bool sendDoNotTrackHeader_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool SendDoNotTrackHeader {
            get { return sendDoNotTrackHeader_; }
            set {
                sendDoNotTrackHeader_ = value;
            }
        }

        /// <summary>Field number for the "OtherPrivacyFiltersCount" field.</summary>
        public const int OtherPrivacyFiltersCountFieldNumber = 5;
        /// <summary>
        /// Signed, so a negative count is accepted, but it costs a ten-byte varint when encoded
        /// (see CalculateSize).
        /// </summary>
        private int otherPrivacyFiltersCount_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public int OtherPrivacyFiltersCount {
            get { return otherPrivacyFiltersCount_; }
            set {
                otherPrivacyFiltersCount_ = value;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // The as cast yields null for null or for any other type, and the typed Equals then
            // returns false.
            return Equals(other as CustomTrackingProtectionSettingsGeneral);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsGeneral other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (BlockTrackers != other.BlockTrackers) return false;
            if (StripUrl != other.StripUrl) return false;
            if (HideSearchQueries != other.HideSearchQueries) return false;
            if (SendDoNotTrackHeader != other.SendDoNotTrackHeader) return false;
            if (OtherPrivacyFiltersCount != other.OtherPrivacyFiltersCount) return false;
            // The static Equals treats two null unknown-field sets as equal, so a message that
            // never saw unknown fields equals a fresh one with the same values.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            // Starts at 1 and XORs in only non-default fields, so any two instances that Equals
            // reports equal also hash the same; XOR makes the result independent of field order.
            int hash = 1;
            if (BlockTrackers != false) hash ^= BlockTrackers.GetHashCode();
            if (StripUrl != false) hash ^= StripUrl.GetHashCode();
            if (HideSearchQueries != false) hash ^= HideSearchQueries.GetHashCode();
            if (SendDoNotTrackHeader != false) hash ^= SendDoNotTrackHeader.GetHashCode();
            if (OtherPrivacyFiltersCount != 0) hash ^= OtherPrivacyFiltersCount.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            // Renders the JSON diagnostic form, which the DebuggerDisplay attribute on the class
            // also shows.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            // WriteRawMessage reaches InternalWriteTo below through the IBufferMessage interface.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Each tag is the field number shifted left by three, ORed with the wire type; 8, 16,
            // 24, 32 and 40 are fields 1 to 5 with varint wire type 0. Fields go out in ascending
            // field-number order, and default values are skipped entirely.
            if (BlockTrackers != false) {
                output.WriteRawTag(8);
                output.WriteBool(BlockTrackers);
            }
            if (StripUrl != false) {
                output.WriteRawTag(16);
                output.WriteBool(StripUrl);
            }
            if (HideSearchQueries != false) {
                output.WriteRawTag(24);
                output.WriteBool(HideSearchQueries);
            }
            if (SendDoNotTrackHeader != false) {
                output.WriteRawTag(32);
                output.WriteBool(SendDoNotTrackHeader);
            }
            if (OtherPrivacyFiltersCount != 0) {
                output.WriteRawTag(40);
                output.WriteInt32(OtherPrivacyFiltersCount);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            // Has to equal the byte count InternalWriteTo produces. Each true flag costs one tag
            // byte plus one value byte; for example, all four flags true and a count of 3 give 4×2
            // + 1 + 1 = 10 bytes.
            int size = 0;
            if (BlockTrackers != false) {
                size += 1 + 1;
            }
            if (StripUrl != false) {
                size += 1 + 1;
            }
            if (HideSearchQueries != false) {
                size += 1 + 1;
            }
            if (SendDoNotTrackHeader != false) {
                size += 1 + 1;
            }
            if (OtherPrivacyFiltersCount != 0) {
                // ComputeInt32Size gives 1 byte for 0 to 127 and up to 5 for large positives. Any
                // negative value is sign-extended to 64 bits and takes 10 bytes, so a count of -1
                // adds 11 bytes including its tag.
                size += 1 + pb::CodedOutputStream.ComputeInt32Size(OtherPrivacyFiltersCount);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsGeneral other) {
            // Merging from null leaves this instance unchanged.
            if (other == null) {
                return;
            }
            // Only non-default values from other are copied, so a merge can turn a flag on but
            // never back off, and a zero count in other leaves this count as it was.
            if (other.BlockTrackers != false) {
                BlockTrackers = other.BlockTrackers;
            }
            if (other.StripUrl != false) {
                StripUrl = other.StripUrl;
            }
            if (other.HideSearchQueries != false) {
                HideSearchQueries = other.HideSearchQueries;
            }
            if (other.SendDoNotTrackHeader != false) {
                SendDoNotTrackHeader = other.SendDoNotTrackHeader;
            }
            if (other.OtherPrivacyFiltersCount != 0) {
                OtherPrivacyFiltersCount = other.OtherPrivacyFiltersCount;
            }
            // Combines the unknown fields of both messages rather than replacing this set.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // ReadRawMessage sets up a parse context and calls InternalMergeFrom. Existing values
            // are not cleared first, so parsing into a populated instance merges into it.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // ReadTag returns 0 at the end of input or at the current length limit, which ends the
            // loop.
            while ((tag = input.ReadTag()) != 0) {
                // Wire type 4 marks the end of a group, so returning here hands control back to
                // whoever is reading the enclosing group.
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag) {
                    default:
                        // The switch matches whole tags, so unrecognised field numbers, and known
                        // field numbers arriving with an unexpected wire type, land here and are
                        // stored rather than dropped.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8: {
                        // If the same field appears more than once, each read overwrites the
                        // previous one, so the last occurrence wins.
                        BlockTrackers = input.ReadBool();
                        break;
                    }
                    case 16: {
                        StripUrl = input.ReadBool();
                        break;
                    }
                    case 24: {
                        HideSearchQueries = input.ReadBool();
                        break;
                    }
                    case 32: {
                        SendDoNotTrackHeader = input.ReadBool();
                        break;
                    }
                    case 40: {
                        // Reads a varint and keeps its low 32 bits as a signed value.
                        OtherPrivacyFiltersCount = input.ReadInt32();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Message with two nested message fields (1 and 2) and two flags (3 and 4). A nested field
    /// uses null to mean "not set", while an unset flag is simply false.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class CustomTrackingProtectionSettingsTrackingMethods : IMessage<CustomTrackingProtectionSettingsTrackingMethods>, IMessage, IEquatable<CustomTrackingProtectionSettingsTrackingMethods>, IDeepCloneable<CustomTrackingProtectionSettingsTrackingMethods>, IBufferMessage {
        /// <summary>
        /// Shared parser that creates a fresh empty instance per parse.
        /// </summary>
        private static readonly MessageParser<CustomTrackingProtectionSettingsTrackingMethods> _parser = new MessageParser<CustomTrackingProtectionSettingsTrackingMethods>(() => new CustomTrackingProtectionSettingsTrackingMethods());
        /// <summary>
        /// Unrecognised fields kept from parsing or merging, null until the first one appears.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<CustomTrackingProtectionSettingsTrackingMethods> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
            // Position 3 in the reflection file descriptor's message types; it must stay aligned
            // with that descriptor's message order.
            get { return global::Sollenix.Service.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[3]; }
        }
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsTrackingMethods() {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsTrackingMethods(CustomTrackingProtectionSettingsTrackingMethods other) : this() {
            // Nested messages are deep-cloned through their own Clone, so editing a copy's nested
            // settings leaves the original untouched; a null nested field stays null.
            selfDestructionOfThirdPartyCookiesSettings_ = other.selfDestructionOfThirdPartyCookiesSettings_ != null ? other.selfDestructionOfThirdPartyCookiesSettings_.Clone() : null;
            selfDestructionOfFirstPartyCookiesSettings_ = other.selfDestructionOfFirstPartyCookiesSettings_ != null ? other.selfDestructionOfFirstPartyCookiesSettings_.Clone() : null;
            disableThirdPartyCache_ = other.disableThirdPartyCache_;
            blockThirdPartyAuthorization_ = other.blockThirdPartyAuthorization_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsTrackingMethods Clone() {
            return new CustomTrackingProtectionSettingsTrackingMethods(this);
        }

        /// <summary>Field number for the "SelfDestructionOfThirdPartyCookiesSettings" field.</summary>
        public const int SelfDestructionOfThirdPartyCookiesSettingsFieldNumber = 1;
        /// <summary>
        /// Null means absent. Presence is tracked by reference, so an empty but non-null nested
        /// message is still written, as a tag plus a zero length.
        /// </summary>
        private global::Sollenix.Service.Models.SelfDestructionOfThirdPartyCookiesSettings selfDestructionOfThirdPartyCookiesSettings_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public global::Sollenix.Service.Models.SelfDestructionOfThirdPartyCookiesSettings SelfDestructionOfThirdPartyCookiesSettings {
            get { return selfDestructionOfThirdPartyCookiesSettings_; }
            set {
                selfDestructionOfThirdPartyCookiesSettings_ = value;
            }
        }

        /// <summary>Field number for the "SelfDestructionOfFirstPartyCookiesSettings" field.</summary>
        public const int SelfDestructionOfFirstPartyCookiesSettingsFieldNumber = 2;
        private global::Sollenix.Service.Models.SelfDestructionOfFirstPartyCookiesSettings selfDestructionOfFirstPartyCookiesSettings_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public global::Sollenix.Service.Models.SelfDestructionOfFirstPartyCookiesSettings SelfDestructionOfFirstPartyCookiesSettings {
            get { return selfDestructionOfFirstPartyCookiesSettings_; }
            set {
                selfDestructionOfFirstPartyCookiesSettings_ = value;
            }
        }

        /// <summary>Field number for the "DisableThirdPartyCache" field.</summary>
        public const int DisableThirdPartyCacheFieldNumber = 3;
        private bool disableThirdPartyCache_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool DisableThirdPartyCache {
            get { return disableThirdPartyCache_; }
            set {
                disableThirdPartyCache_ = value;
            }
        }

        /// <summary>Field number for the "BlockThirdPartyAuthorization" field.</summary>
        public const int BlockThirdPartyAuthorizationFieldNumber = 4;
        private bool blockThirdPartyAuthorization_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool BlockThirdPartyAuthorization {
            get { return blockThirdPartyAuthorization_; }
            set {
                blockThirdPartyAuthorization_ = value;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            // Returns false for null or any other type, through the typed overload.
            return Equals(other as CustomTrackingProtectionSettingsTrackingMethods);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsTrackingMethods other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            // object.Equals returns true when both are null, false when only one is, and otherwise
            // calls the nested Equals, so nested settings are compared by value.
            if (!object.Equals(SelfDestructionOfThirdPartyCookiesSettings, other.SelfDestructionOfThirdPartyCookiesSettings)) return false;
            if (!object.Equals(SelfDestructionOfFirstPartyCookiesSettings, other.SelfDestructionOfFirstPartyCookiesSettings)) return false;
            if (DisableThirdPartyCache != other.DisableThirdPartyCache) return false;
            if (BlockThirdPartyAuthorization != other.BlockThirdPartyAuthorization) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            // A nested hash is mixed in only when that field is present, which keeps the hash
            // consistent with Equals treating two nulls as equal.
            if (selfDestructionOfThirdPartyCookiesSettings_ != null) hash ^= SelfDestructionOfThirdPartyCookiesSettings.GetHashCode();
            if (selfDestructionOfFirstPartyCookiesSettings_ != null) hash ^= SelfDestructionOfFirstPartyCookiesSettings.GetHashCode();
            if (DisableThirdPartyCache != false) hash ^= DisableThirdPartyCache.GetHashCode();
            if (BlockThirdPartyAuthorization != false) hash ^= BlockThirdPartyAuthorization.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            // Tags 10 and 18 are fields 1 and 2 with wire type 2 (length-delimited); WriteMessage
            // writes the nested size followed by its bytes. Tags 24 and 32 are fields 3 and 4 as
            // varints.
            if (selfDestructionOfThirdPartyCookiesSettings_ != null) {
                output.WriteRawTag(10);
                output.WriteMessage(SelfDestructionOfThirdPartyCookiesSettings);
            }
            if (selfDestructionOfFirstPartyCookiesSettings_ != null) {
                output.WriteRawTag(18);
                output.WriteMessage(SelfDestructionOfFirstPartyCookiesSettings);
            }
            if (DisableThirdPartyCache != false) {
                output.WriteRawTag(24);
                output.WriteBool(DisableThirdPartyCache);
            }
            if (BlockThirdPartyAuthorization != false) {
                output.WriteRawTag(32);
                output.WriteBool(BlockThirdPartyAuthorization);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (selfDestructionOfThirdPartyCookiesSettings_ != null) {
                // ComputeMessageSize counts the length prefix plus the nested content, and the 1
                // adds the tag; an empty nested message therefore costs 1 + 1 = 2 bytes.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(SelfDestructionOfThirdPartyCookiesSettings);
            }
            if (selfDestructionOfFirstPartyCookiesSettings_ != null) {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(SelfDestructionOfFirstPartyCookiesSettings);
            }
            if (DisableThirdPartyCache != false) {
                // A true flag costs one tag byte and one value byte.
                size += 1 + 1;
            }
            if (BlockThirdPartyAuthorization != false) {
                size += 1 + 1;
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsTrackingMethods other) {
            if (other == null) {
                return;
            }
            // When other has a nested message, it is merged into this one field by field rather
            // than assigned by reference. An empty instance is created first if needed, so this
            // object never shares a nested instance with other.
            if (other.selfDestructionOfThirdPartyCookiesSettings_ != null) {
                if (selfDestructionOfThirdPartyCookiesSettings_ == null) {
                    SelfDestructionOfThirdPartyCookiesSettings = new global::Sollenix.Service.Models.SelfDestructionOfThirdPartyCookiesSettings();
                }
                SelfDestructionOfThirdPartyCookiesSettings.MergeFrom(other.SelfDestructionOfThirdPartyCookiesSettings);
            }
            if (other.selfDestructionOfFirstPartyCookiesSettings_ != null) {
                if (selfDestructionOfFirstPartyCookiesSettings_ == null) {
                    SelfDestructionOfFirstPartyCookiesSettings = new global::Sollenix.Service.Models.SelfDestructionOfFirstPartyCookiesSettings();
                }
                SelfDestructionOfFirstPartyCookiesSettings.MergeFrom(other.SelfDestructionOfFirstPartyCookiesSettings);
            }
            // Flags are copied only when true; a false in other never clears a flag here.
            if (other.DisableThirdPartyCache != false) {
                DisableThirdPartyCache = other.DisableThirdPartyCache;
            }
            if (other.BlockThirdPartyAuthorization != false) {
                BlockThirdPartyAuthorization = other.BlockThirdPartyAuthorization;
            }
            // Keeps unknown fields from both sides.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            // Fills this instance through InternalMergeFrom without clearing existing values
            // first.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            // Stops when ReadTag returns 0, at end of input or at the enclosing length limit.
            while ((tag = input.ReadTag()) != 0) {
                // An end-group tag ends this message and returns control to the reader of the
                // enclosing group.
                if ((tag & 7) == 4) {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag) {
                    default:
                        // Unrecognised tags are saved so that InternalWriteTo can emit them again.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // A second occurrence of tag 10 merges into the instance built from the
                        // first, since protobuf merges repeated occurrences of an embedded message
                        // field instead of replacing them.
                        if (selfDestructionOfThirdPartyCookiesSettings_ == null) {
                            SelfDestructionOfThirdPartyCookiesSettings = new global::Sollenix.Service.Models.SelfDestructionOfThirdPartyCookiesSettings();
                        }
                        input.ReadMessage(SelfDestructionOfThirdPartyCookiesSettings);
                        break;
                    }
                    case 18: {
                        // Same lazy creation as for field 1, so a nested message split across
                        // several occurrences accumulates into one instance.
                        if (selfDestructionOfFirstPartyCookiesSettings_ == null) {
                            SelfDestructionOfFirstPartyCookiesSettings = new global::Sollenix.Service.Models.SelfDestructionOfFirstPartyCookiesSettings();
                        }
                        input.ReadMessage(SelfDestructionOfFirstPartyCookiesSettings);
                        break;
                    }
                    case 24: {
                        // Repeated occurrences of a flag overwrite each other, and the last one
                        // read wins.
                        DisableThirdPartyCache = input.ReadBool();
                        break;
                    }
                    case 32: {
                        BlockThirdPartyAuthorization = input.ReadBool();
                        break;
                    }
                }
            }
        }
    }
}
