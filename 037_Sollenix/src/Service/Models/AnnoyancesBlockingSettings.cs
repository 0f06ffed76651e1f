/*
 * Holds the annoyance-blocking settings as a protobuf message. It has one master Enabled flag and
 * six optional sub-settings, each an AnnoyancesFiltersConsentSettings. Binary I/O goes through the
 * IBufferMessage pair: InternalWriteTo emits each set field as a tag followed by its value, and
 * InternalMergeFrom reads tags back into the same fields. CalculateSize must count exactly the
 * bytes that InternalWriteTo writes. Tags this version does not know are kept in _unknownFields
 * and written out again, so a round trip keeps them. Copying, equality and merging all walk the
 * same seven fields plus the unknown-field set.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using pb = global::Google.Protobuf;

#region Designer generated code

namespace Sollenix.Service.Models
{
    /// <summary>
    /// Mutable and not thread-safe: every property has a plain setter, and both MergeFrom overloads
    /// change the instance in place.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class AnnoyancesBlockingSettings : IMessage<AnnoyancesBlockingSettings>, IEquatable<AnnoyancesBlockingSettings>, IDeepCloneable<AnnoyancesBlockingSettings>, pb::IBufferMessage
    {
        /// <summary>
        /// A single shared parser whose factory makes empty instances, so Parser.ParseFrom starts
        /// from all defaults and merges the input into them.
        /// </summary>
        private static readonly MessageParser<AnnoyancesBlockingSettings> _parser = new MessageParser<AnnoyancesBlockingSettings>(() => new AnnoyancesBlockingSettings());

        /// <summary>
        /// Stays null until an unrecognised tag is read or merged in; every consumer below checks
        /// for null first.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<AnnoyancesBlockingSettings> Parser
        {
            get
            {
                return _parser;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get
            {
                // The index matches this message's position in the shared descriptor file;
                // AnnoyancesFiltersConsentSettings takes index 1 of the same file.
                return AnnoyancesBlockingSettingsReflection.Descriptor.MessageTypes[0];
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get
            {
                return Descriptor;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AnnoyancesBlockingSettings()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AnnoyancesBlockingSettings(AnnoyancesBlockingSettings other) : this()
        {
            enabled_ = other.enabled_;
            // A null sub-setting stays null in the copy, so "absent" is kept distinct from
            // "present but empty".
            BlockCookieNotices = other.BlockCookieNotices != null ? other.BlockCookieNotices.Clone() : null;
            BlockPopups = other.BlockPopups != null ? other.BlockPopups.Clone() : null;
            BlockMobileAppBanners = other.BlockMobileAppBanners != null ? other.BlockMobileAppBanners.Clone() : null;
            BlockWidgets = other.BlockWidgets != null ? other.BlockWidgets.Clone() : null;
            BlockOtherAnnoyances = other.BlockOtherAnnoyances != null ? other.BlockOtherAnnoyances.Clone() : null;
            BlockSupportChatsAndAssistantWindows = other.BlockSupportChatsAndAssistantWindows != null ? other.BlockSupportChatsAndAssistantWindows.Clone() : null;
            // Unknown fields are cloned as well, so a copy serializes to the same bytes as its
            // source.
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AnnoyancesBlockingSettings Clone()
        {
            return new AnnoyancesBlockingSettings(this);
        }

        /// <summary>Field number for the "enabled" field.</summary>
        public const int EnabledFieldNumber = 1;
        /// <summary>
        /// Default false; proto3 treats false as "not set", so false is never written and reads
        /// back as false.
        /// </summary>
        private bool enabled_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool Enabled
        {
            get
            {
                return enabled_;
            }
            set
            {
                enabled_ = value;
            }
        }

        /// <summary>Field number for the "blockCookieNotices" field.</summary>
        public const int BlockCookieNoticesFieldNumber = 2;
        /// <summary>
        /// Null means the sub-setting is absent. It is then left out of serialization, hashing and
        /// merging, and is compared as null in Equals.
        /// </summary>
        private AnnoyancesFiltersConsentSettings blockCookieNotices_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public AnnoyancesFiltersConsentSettings BlockCookieNotices
        {
            get
            {
                return blockCookieNotices_;
            }
            set
            {
                blockCookieNotices_ = value;
            }
        }

        /// <summary>Field number for the "blockPopups" field.</summary>
        public const int BlockPopupsFieldNumber = 3;
        private AnnoyancesFiltersConsentSettings blockPopups_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public AnnoyancesFiltersConsentSettings BlockPopups
        {
            get
            {
                return blockPopups_;
            }
            set
            {
                blockPopups_ = value;
            }
        }

        /// <summary>Field number for the "blockMobileAppBanners" field.</summary>
        public const int BlockMobileAppBannersFieldNumber = 4;
        private AnnoyancesFiltersConsentSettings blockMobileAppBanners_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public AnnoyancesFiltersConsentSettings BlockMobileAppBanners
        {
            get
            {
                return blockMobileAppBanners_;
            }
            set
            {
                blockMobileAppBanners_ = value;
            }
        }

        /// <summary>Field number for the "blockWidgets" field.</summary>
        public const int BlockWidgetsFieldNumber = 5;
        private AnnoyancesFiltersConsentSettings blockWidgets_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public AnnoyancesFiltersConsentSettings BlockWidgets
        {
            get
            {
                return blockWidgets_;
            }
            set
            {
                blockWidgets_ = value;
            }
        }

        /// <summary>Field number for the "blockOtherAnnoyances" field.</summary>
        public const int BlockOtherAnnoyancesFieldNumber = 6;
        private AnnoyancesFiltersConsentSettings blockOtherAnnoyances_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public AnnoyancesFiltersConsentSettings BlockOtherAnnoyances
        {
            get
            {
                return blockOtherAnnoyances_;
            }
            set
            {
                blockOtherAnnoyances_ = value;
            }
        }

        /// <summary>Field number for the "blockSupportChatsAndAssistantWindows" field.</summary>
        public const int BlockSupportChatsAndAssistantWindowsFieldNumber = 7;
        private AnnoyancesFiltersConsentSettings blockSupportChatsAndAssistantWindows_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public AnnoyancesFiltersConsentSettings BlockSupportChatsAndAssistantWindows
        {
            get
            {
                return blockSupportChatsAndAssistantWindows_;
            }
            set
            {
                blockSupportChatsAndAssistantWindows_ = value;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // Any object that is not this type, including null, gives false through the typed
            // overload.
            return Equals(other as AnnoyancesBlockingSettings);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AnnoyancesBlockingSettings other)
        {
            // Null is never equal; the reference check that follows skips the field comparison
            // when both sides are the same object.
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Enabled != other.Enabled) return false;
            // object.Equals treats two nulls as equal, and otherwise uses the sub-message's value
            // equality rather than reference identity.
            if (!object.Equals(BlockCookieNotices, other.BlockCookieNotices)) return false;
            if (!object.Equals(BlockPopups, other.BlockPopups)) return false;
            if (!object.Equals(BlockMobileAppBanners, other.BlockMobileAppBanners)) return false;
            if (!object.Equals(BlockWidgets, other.BlockWidgets)) return false;
            if (!object.Equals(BlockOtherAnnoyances, other.BlockOtherAnnoyances)) return false;
            if (!object.Equals(BlockSupportChatsAndAssistantWindows, other.BlockSupportChatsAndAssistantWindows)) return false;
            // Unknown fields take part too, so two messages with the same known values but
            // different unknown tags are not equal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in only non-default fields, so an empty message hashes to 1.
            // This matches Equals, which compares the same fields.
            int hash = 1;
            if (Enabled != false) hash ^= Enabled.GetHashCode();
            if (blockCookieNotices_ != null) hash ^= BlockCookieNotices.GetHashCode();
            if (blockPopups_ != null) hash ^= BlockPopups.GetHashCode();
            if (blockMobileAppBanners_ != null) hash ^= BlockMobileAppBanners.GetHashCode();
            if (blockWidgets_ != null) hash ^= BlockWidgets.GetHashCode();
            if (blockOtherAnnoyances_ != null) hash ^= BlockOtherAnnoyances.GetHashCode();
            if (blockSupportChatsAndAssistantWindows_ != null) hash ^= BlockSupportChatsAndAssistantWindows.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            // Produces protobuf JSON; the DebuggerDisplay attribute above the class shows this
            // text in the debugger.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Sends the stream through the buffer-based path below (InternalWriteTo) rather than
            // writing fields here.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Tag 8 is (field 1 << 3) | wire type 0 (varint). It is written only when true, so a
            // false flag costs no bytes.
            if (Enabled != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(Enabled);
            }
            if (blockCookieNotices_ != null)
            {
                // Tag 18 is (field 2 << 3) | wire type 2 (length-delimited). WriteMessage writes
                // the sub-message's length and then its bytes.
                output.WriteRawTag(18);
                output.WriteMessage(BlockCookieNotices);
            }
            if (blockPopups_ != null)
            {
                output.WriteRawTag(26);
                output.WriteMessage(BlockPopups);
            }
            if (blockMobileAppBanners_ != null)
            {
                output.WriteRawTag(34);
                output.WriteMessage(BlockMobileAppBanners);
            }
            if (blockWidgets_ != null)
            {
                output.WriteRawTag(42);
                output.WriteMessage(BlockWidgets);
            }
            if (blockOtherAnnoyances_ != null)
            {
                output.WriteRawTag(50);
                output.WriteMessage(BlockOtherAnnoyances);
            }
            if (blockSupportChatsAndAssistantWindows_ != null)
            {
                // Fields are written in ascending field-number order; tags 26 through 58 follow
                // the same (n << 3) | 2 rule for fields 3 through 7.
                output.WriteRawTag(58);
                output.WriteMessage(BlockSupportChatsAndAssistantWindows);
            }
            if (_unknownFields != null)
            {
                // Unknown fields go last, after all known fields, so their original bytes are
                // kept.
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Must mirror InternalWriteTo branch for branch, or the length prefix a parent writes
            // for this message will be wrong.
            int size = 0;
            if (Enabled != false)
            {
                // One byte for tag 8 plus one byte for the bool varint; a true Enabled alone makes
                // the total 2.
                size += 1 + 1;
            }
            if (blockCookieNotices_ != null)
            {
                // One tag byte, then ComputeMessageSize, which already counts the length prefix
                // plus the sub-message body. For example, an empty sub-message adds 1 + 1 = 2.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockCookieNotices);
            }
            if (blockPopups_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockPopups);
            }
            if (blockMobileAppBanners_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockMobileAppBanners);
            }
            if (blockWidgets_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockWidgets);
            }
            if (blockOtherAnnoyances_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockOtherAnnoyances);
            }
            if (blockSupportChatsAndAssistantWindows_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(BlockSupportChatsAndAssistantWindows);
            }
            if (_unknownFields != null)
            {
                // Adds the exact byte count of the kept unknown tags, matching what
                // InternalWriteTo writes for them.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AnnoyancesBlockingSettings other)
        {
            // Merging null changes nothing.
            if (other == null)
            {
                return;
            }
            // Only a true value is copied over, so merging can set Enabled but never clear it back
            // to false.
            if (other.Enabled != false)
            {
                Enabled = other.Enabled;
            }
            if (other.blockCookieNotices_ != null)
            {
                // When the target lacks this sub-setting, an empty one is made first and the
                // source is merged into it. When both have it, the existing child is merged field
                // by field instead of being replaced.
                if (blockCookieNotices_ == null)
                {
                    BlockCookieNotices = new AnnoyancesFiltersConsentSettings();
                }
                BlockCookieNotices.MergeFrom(other.BlockCookieNotices);
            }
            if (other.blockPopups_ != null)
            {
                if (blockPopups_ == null)
                {
                    BlockPopups = new AnnoyancesFiltersConsentSettings();
                }
                BlockPopups.MergeFrom(other.BlockPopups);
            }
            if (other.blockMobileAppBanners_ != null)
            {
                if (blockMobileAppBanners_ == null)
                {
                    BlockMobileAppBanners = new AnnoyancesFiltersConsentSettings();
                }
                BlockMobileAppBanners.MergeFrom(other.BlockMobileAppBanners);
            }
            if (other.blockWidgets_ != null)
            {
                if (blockWidgets_ == null)
                {
                    BlockWidgets = new AnnoyancesFiltersConsentSettings();
                }
                BlockWidgets.MergeFrom(other.BlockWidgets);
            }
            if (other.blockOtherAnnoyances_ != null)
            {
                if (blockOtherAnnoyances_ == null)
                {
                    BlockOtherAnnoyances = new AnnoyancesFiltersConsentSettings();
                }
                BlockOtherAnnoyances.MergeFrom(other.BlockOtherAnnoyances);
            }
            if (other.blockSupportChatsAndAssistantWindows_ != null)
            {
                if (blockSupportChatsAndAssistantWindows_ == null)
                {
                    BlockSupportChatsAndAssistantWindows = new AnnoyancesFiltersConsentSettings();
                }
                BlockSupportChatsAndAssistantWindows.MergeFrom(other.BlockSupportChatsAndAssistantWindows);
            }
            // Combines both unknown-field sets; either side may be null.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Reading goes through the ref-struct path below (InternalMergeFrom). Data is merged
            // into the current values, not put in their place.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop normally.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group, so parsing stops and hands control back to
                // the caller that opened the group.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        // Any tag not matched below, including a known field number sent with an
                        // unexpected wire type, is kept as unknown.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            // If tag 8 appears more than once, the last value read wins.
                            Enabled = input.ReadBool();
                            break;
                        }
                    case 18:
                        {
                            // A repeated tag 18 merges into the sub-setting already read instead
                            // of replacing it, following protobuf rules for embedded messages.
                            if (blockCookieNotices_ == null)
                            {
                                BlockCookieNotices = new AnnoyancesFiltersConsentSettings();
                            }
                            input.ReadMessage(BlockCookieNotices);
                            break;
                        }
                    case 26:
                        {
                            if (blockPopups_ == null)
                            {
                                BlockPopups = new AnnoyancesFiltersConsentSettings();
                            }
                            input.ReadMessage(BlockPopups);
                            break;
                        }
                    case 34:
                        {
                            if (blockMobileAppBanners_ == null)
                            {
                                BlockMobileAppBanners = new AnnoyancesFiltersConsentSettings();
                            }
                            input.ReadMessage(BlockMobileAppBanners);
                            break;
                        }
                    case 42:
                        {
                            if (blockWidgets_ == null)
                            {
                                BlockWidgets = new AnnoyancesFiltersConsentSettings();
                            }
                            input.ReadMessage(BlockWidgets);
                            break;
                        }
                    case 50:
                        {
                            if (blockOtherAnnoyances_ == null)
                            {
                                BlockOtherAnnoyances = new AnnoyancesFiltersConsentSettings();
                            }
                            input.ReadMessage(BlockOtherAnnoyances);
                            break;
                        }
                    case 58:
                        {
                            if (blockSupportChatsAndAssistantWindows_ == null)
                            {
                                BlockSupportChatsAndAssistantWindows = new AnnoyancesFiltersConsentSettings();
                            }
                            input.ReadMessage(BlockSupportChatsAndAssistantWindows);
                            break;
                        }
                }
            }
        }
    }
}

#endregion Designer generated code
