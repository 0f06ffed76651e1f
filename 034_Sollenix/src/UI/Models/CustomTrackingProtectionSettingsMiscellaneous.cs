/*
 * Defines two protobuf message classes for tracking-protection settings. The first is a
 * miscellaneous group with four optional nested settings messages and one flag. It owns the
 * second, an anti-DPI group with two flags and two optional nested messages, through its field 4.
 * Binary writes go through WriteTo into InternalWriteTo, which emits only non-default fields in
 * field-number order, and CalculateSize must count exactly the bytes that method emits. Reads go
 * through MergeFrom(CodedInputStream) into InternalMergeFrom, which dispatches on the raw tag and
 * keeps unrecognised fields in _unknownFields so they survive a round trip. Copying, merging,
 * equality, hashing, sizing and both wire paths each handle the same field set, so a new field has
 * to be added to all of them together.
 */
using System;
using System.Diagnostics;

using Google.Protobuf;
using Google.Protobuf.Reflection;

using pb = global::Google.Protobuf;

namespace Sollenix.UI.Models
{
    /// <summary>
    ///     Miscellaneous settings
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class CustomTrackingProtectionSettingsMiscellaneous : IMessage<CustomTrackingProtectionSettingsMiscellaneous>, pb::IBufferMessage
    {
        /// <summary>
        /// One parser shared by every caller; its factory only creates an empty instance, which the
        /// parser then fills through the merge path below.
        /// </summary>
        private static readonly pb::MessageParser<CustomTrackingProtectionSettingsMiscellaneous> _parser = new pb::MessageParser<CustomTrackingProtectionSettingsMiscellaneous>(() => new CustomTrackingProtectionSettingsMiscellaneous());
        /// <summary>
        /// Holds fields whose tags this class does not recognise; stays null until one is read, and
        /// when set it is written back after the known fields, counted in CalculateSize, compared
        /// in Equals and mixed into the hash.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<CustomTrackingProtectionSettingsMiscellaneous> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // Index 6 picks this message out of the generated file descriptor's message list, so
            // it must match the message's position in that schema, or reflection and JSON
            // formatting would describe a different message.
            get { return global::Sollenix.UI.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[6]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor pb::IMessage.Descriptor
        {
            // The explicit interface member forwards to the static property so instance and type
            // report one descriptor.
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsMiscellaneous()
        {
        }

        /// <summary>
        /// Calls Clone on each nested message instead of copying the reference, so changing a
        /// nested settings object on the copy does not reach the source; the flag is copied by
        /// value and unknown fields through the library's Clone.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsMiscellaneous(CustomTrackingProtectionSettingsMiscellaneous other) : this()
        {
            hideRefererSettings_ = other.hideRefererSettings_ != null ? other.hideRefererSettings_.Clone() : null;
            hideUserAgentSettings_ = other.hideUserAgentSettings_ != null ? other.hideUserAgentSettings_.Clone() : null;
            maskIpAddressSettings_ = other.maskIpAddressSettings_ != null ? other.maskIpAddressSettings_.Clone() : null;
            antiDpiConfiguration_ = other.antiDpiConfiguration_ != null ? other.antiDpiConfiguration_.Clone() : null;
            removeXClientDataHeader_ = other.removeXClientDataHeader_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public CustomTrackingProtectionSettingsMiscellaneous Clone()
        {
            // Delegates to the copy constructor, so cloning and copy construction always produce
            // the same result.
            return new CustomTrackingProtectionSettingsMiscellaneous(this);
        }

        /// <summary>Field number for the "hide_referer_settings" field.</summary>
        public const int HideRefererSettingsFieldNumber = 1;
        /// <summary>
        /// Null means field 1 is absent: InternalWriteTo skips it, CalculateSize adds nothing for
        /// it, and Equals treats two nulls as equal.
        /// </summary>
        private HideRefererSettings hideRefererSettings_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HideRefererSettings HideRefererSettings
        {
            get { return hideRefererSettings_; }
            set
            {
                // Stores the value as given with no null check, so assigning null clears the field
                // and drops it from serialized output.
                hideRefererSettings_ = value;
            }
        }

        /// <summary>Field number for the "hide_user_agent_settings" field.</summary>
        public const int HideUserAgentSettingsFieldNumber = 2;
        /// <summary>
        /// Null means field 2 is absent and is skipped on write, size and hash just like field 1.
        /// </summary>
        private HideUserAgentSettings hideUserAgentSettings_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HideUserAgentSettings HideUserAgentSettings
        {
            get { return hideUserAgentSettings_; }
            set
            {
                hideUserAgentSettings_ = value;
            }
        }

        /// <summary>Field number for the "mask_ip_address_settings" field.</summary>
        public const int MaskIpAddressSettingsFieldNumber = 3;
        /// <summary>
        /// Null means field 3 is absent; same handling as the other nested settings.
        /// </summary>
        private MaskIpAddressSettings maskIpAddressSettings_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public MaskIpAddressSettings MaskIpAddressSettings
        {
            get { return maskIpAddressSettings_; }
            set
            {
                maskIpAddressSettings_ = value;
            }
        }

        /// <summary>Field number for the "anti_dpi_configuration" field.</summary>
        public const int AntiDpiConfigurationFieldNumber = 4;
        /// <summary>
        /// Holds the AntiDpiConfiguration message declared below; null means field 4 is absent.
        /// </summary>
        private AntiDpiConfiguration antiDpiConfiguration_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AntiDpiConfiguration AntiDpiConfiguration
        {
            get { return antiDpiConfiguration_; }
            set
            {
                antiDpiConfiguration_ = value;
            }
        }

        /// <summary>Field number for the "remove_x_client_data_header" field.</summary>
        public const int RemoveXClientDataHeaderFieldNumber = 5;
        /// <summary>
        /// A plain proto3 bool: false is the default and is never written, so after a round trip a
        /// false value and a missing field cannot be told apart.
        /// </summary>
        private bool removeXClientDataHeader_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool RemoveXClientDataHeader
        {
            get { return removeXClientDataHeader_; }
            set
            {
                removeXClientDataHeader_ = value;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            // The as cast yields null for any other type, which the typed overload reports as
            // unequal.
            return Equals(other as CustomTrackingProtectionSettingsMiscellaneous);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(CustomTrackingProtectionSettingsMiscellaneous other)
        {
            // Null is never equal to an existing instance.
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            // Same reference is equal without comparing fields.
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // object.Equals treats two null nested messages as equal and one null against one set
            // as unequal; otherwise it defers to the nested message's own Equals.
            if (!object.Equals(HideRefererSettings, other.HideRefererSettings)) return false;
            if (!object.Equals(HideUserAgentSettings, other.HideUserAgentSettings)) return false;
            if (!object.Equals(MaskIpAddressSettings, other.MaskIpAddressSettings)) return false;
            if (!object.Equals(AntiDpiConfiguration, other.AntiDpiConfiguration)) return false;
            if (RemoveXClientDataHeader != other.RemoveXClientDataHeader) return false;
            // Preserved unknown fields take part too, so two messages with the same known fields
            // but different unknown data are unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Starts at 1 and XORs in the hash of each set field; unset nested messages and a
            // false flag add nothing, which keeps equal messages hashing alike. Example: with only
            // RemoveXClientDataHeader true, hash is 1 ^ true.GetHashCode(), which is 1 ^ 1 = 0.
            int hash = 1;
            if (hideRefererSettings_ != null) hash ^= HideRefererSettings.GetHashCode();
            if (hideUserAgentSettings_ != null) hash ^= HideUserAgentSettings.GetHashCode();
            if (maskIpAddressSettings_ != null) hash ^= MaskIpAddressSettings.GetHashCode();
            if (antiDpiConfiguration_ != null) hash ^= AntiDpiConfiguration.GetHashCode();
            if (RemoveXClientDataHeader != false) hash ^= RemoveXClientDataHeader.GetHashCode();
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
            // Produces the JSON-style diagnostic text that the DebuggerDisplay attribute on the
            // class shows.
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // WriteRawMessage routes into InternalWriteTo below, so that method holds the real
            // write logic.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            // Fields are written in ascending field-number order, each only when set, matching the
            // checks in CalculateSize.
            if (hideRefererSettings_ != null)
            {
                // Tag 10 is (1 << 3) | 2: field 1 with the length-delimited wire type;
                // WriteMessage then writes the length prefix and the nested body.
                output.WriteRawTag(10);
                output.WriteMessage(HideRefererSettings);
            }
            if (hideUserAgentSettings_ != null)
            {
                // Tag 18 is (2 << 3) | 2, field 2 length-delimited.
                output.WriteRawTag(18);
                output.WriteMessage(HideUserAgentSettings);
            }
            if (maskIpAddressSettings_ != null)
            {
                // Tag 26 is (3 << 3) | 2, field 3 length-delimited.
                output.WriteRawTag(26);
                output.WriteMessage(MaskIpAddressSettings);
            }
            if (antiDpiConfiguration_ != null)
            {
                // Tag 34 is (4 << 3) | 2, field 4 length-delimited.
                output.WriteRawTag(34);
                output.WriteMessage(AntiDpiConfiguration);
            }
            if (RemoveXClientDataHeader != false)
            {
                // Tag 40 is (5 << 3) | 0, field 5 as a varint; only true reaches this point, so
                // the value byte is always 1.
                output.WriteRawTag(40);
                output.WriteBool(RemoveXClientDataHeader);
            }
            if (_unknownFields != null)
            {
                // Unknown fields go last, after all known fields.
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Must equal the byte count InternalWriteTo produces; every tag used here is below
            // 128, so each costs one varint byte, which is the leading 1 in each sum.
            int size = 0;
            if (hideRefererSettings_ != null)
            {
                // ComputeMessageSize covers the length prefix plus the nested body. Example: a
                // nested message with a 3-byte body costs 1 tag + 1 length + 3 = 5 bytes.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(HideRefererSettings);
            }
            if (hideUserAgentSettings_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(HideUserAgentSettings);
            }
            if (maskIpAddressSettings_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(MaskIpAddressSettings);
            }
            if (antiDpiConfiguration_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(AntiDpiConfiguration);
            }
            if (RemoveXClientDataHeader != false)
            {
                // One tag byte plus one byte for the bool varint.
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                // The library computes the size of whatever unknown fields were kept.
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CustomTrackingProtectionSettingsMiscellaneous other)
        {
            // Merging null is a no-op rather than an error.
            if (other == null)
            {
                return;
            }
            if (other.hideRefererSettings_ != null)
            {
                // Creates an empty target only when this side has none, then merges into it, so
                // nested fields set here but unset in other survive, and other's nested object is
                // never shared.
                if (hideRefererSettings_ == null)
                {
                    HideRefererSettings = new HideRefererSettings();
                }
                HideRefererSettings.MergeFrom(other.HideRefererSettings);
            }
            // Field 2 is merged the same way: fill in, never replace.
            if (other.hideUserAgentSettings_ != null)
            {
                if (hideUserAgentSettings_ == null)
                {
                    HideUserAgentSettings = new HideUserAgentSettings();
                }
                HideUserAgentSettings.MergeFrom(other.HideUserAgentSettings);
            }
            // Field 3 is merged the same way.
            if (other.maskIpAddressSettings_ != null)
            {
                if (maskIpAddressSettings_ == null)
                {
                    MaskIpAddressSettings = new MaskIpAddressSettings();
                }
                MaskIpAddressSettings.MergeFrom(other.MaskIpAddressSettings);
            }
            // Field 4 is merged recursively through AntiDpiConfiguration.MergeFrom below.
            if (other.antiDpiConfiguration_ != null)
            {
                if (antiDpiConfiguration_ == null)
                {
                    AntiDpiConfiguration = new AntiDpiConfiguration();
                }
                AntiDpiConfiguration.MergeFrom(other.AntiDpiConfiguration);
            }
            // Only a true value is copied, so merging a message whose flag is false never clears a
            // true flag here.
            if (other.RemoveXClientDataHeader != false)
            {
                RemoveXClientDataHeader = other.RemoveXClientDataHeader;
            }
            // Combines both unknown sets through the library helper instead of replacing this
            // side's.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // ReadRawMessage routes into InternalMergeFrom; reading merges into the current state
            // without resetting it, so parse into a fresh instance to get only the input's values.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks an end-group tag; returning here leaves it to the enclosing
                // group reader.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Unrecognised tags, including a known field number with an unexpected
                        // wire type, are stored instead of dropped.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        {
                            // If field 1 appears more than once in the input, later occurrences
                            // merge into the same instance rather than replacing it.
                            if (hideRefererSettings_ == null)
                            {
                                HideRefererSettings = new HideRefererSettings();
                            }
                            input.ReadMessage(HideRefererSettings);
                            break;
                        }
                    case 18:
                        {
                            // Same create-then-merge handling for field 2.
                            if (hideUserAgentSettings_ == null)
                            {
                                HideUserAgentSettings = new HideUserAgentSettings();
                            }
                            input.ReadMessage(HideUserAgentSettings);
                            break;
                        }
                    case 26:
                        {
                            // Same create-then-merge handling for field 3.
                            if (maskIpAddressSettings_ == null)
                            {
                                MaskIpAddressSettings = new MaskIpAddressSettings();
                            }
                            input.ReadMessage(MaskIpAddressSettings);
                            break;
                        }
                    case 34:
                        {
                            // Same create-then-merge handling for field 4, which recurses into the
                            // anti-DPI reader.
                            if (antiDpiConfiguration_ == null)
                            {
                                AntiDpiConfiguration = new AntiDpiConfiguration();
                            }
                            input.ReadMessage(AntiDpiConfiguration);
                            break;
                        }
                    case 40:
                        {
                            // For the scalar flag the last occurrence in the input wins.
                            RemoveXClientDataHeader = input.ReadBool();
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    ///     Configuration of DPI anti-blocking
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class AntiDpiConfiguration : IMessage<AntiDpiConfiguration>, pb::IBufferMessage
    {
        /// <summary>
        /// Shared parser whose factory supplies an empty instance for each parse.
        /// </summary>
        private static readonly pb::MessageParser<AntiDpiConfiguration> _parser = new pb::MessageParser<AntiDpiConfiguration>(() => new AntiDpiConfiguration());
        /// <summary>
        /// Holds unrecognised fields for round-tripping; null until one is read.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<AntiDpiConfiguration> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // Index 7 must match this message's position in the generated descriptor's message
            // list.
            get { return global::Sollenix.UI.Models.TrackingProtectionSettingsReflection.Descriptor.MessageTypes[7]; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor pb::IMessage.Descriptor
        {
            // Forwards to the static descriptor.
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AntiDpiConfiguration()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AntiDpiConfiguration(AntiDpiConfiguration other) : this()
        {
            // Flags are copied by value; the two nested messages are cloned below rather than
            // shared.
            enabled_ = other.enabled_;
            httpSpaceJuggling_ = other.httpSpaceJuggling_;
            clientHelloSplitSettings_ = other.clientHelloSplitSettings_ != null ? other.clientHelloSplitSettings_.Clone() : null;
            httpSplitSettings_ = other.httpSplitSettings_ != null ? other.httpSplitSettings_.Clone() : null;
            // Unknown fields are cloned through the library so the copy keeps them.
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AntiDpiConfiguration Clone()
        {
            // Delegates to the copy constructor.
            return new AntiDpiConfiguration(this);
        }

        /// <summary>Field number for the "enabled" field.</summary>
        public const int EnabledFieldNumber = 1;
        /// <summary>
        /// False is the default and is not written, so an unset flag and an explicit false look the
        /// same on the wire.
        /// </summary>
        private bool enabled_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Enabled
        {
            get { return enabled_; }
            set
            {
                enabled_ = value;
            }
        }

        /// <summary>Field number for the "http_space_juggling" field.</summary>
        public const int HttpSpaceJugglingFieldNumber = 2;
        /// <summary>
        /// Same proto3 default rule as Enabled: only true is serialized.
        /// </summary>
        private bool httpSpaceJuggling_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool HttpSpaceJuggling
        {
            get { return httpSpaceJuggling_; }
            set
            {
                httpSpaceJuggling_ = value;
            }
        }

        /// <summary>Field number for the "client_hello_split_settings" field.</summary>
        public const int ClientHelloSplitSettingsFieldNumber = 3;
        /// <summary>
        /// Null means field 3 is absent and is skipped when writing, sizing and hashing.
        /// </summary>
        private ClientHelloSplitSettings clientHelloSplitSettings_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ClientHelloSplitSettings ClientHelloSplitSettings
        {
            get { return clientHelloSplitSettings_; }
            set
            {
                clientHelloSplitSettings_ = value;
            }
        }

        /// <summary>Field number for the "http_split_settings" field.</summary>
        public const int HttpSplitSettingsFieldNumber = 4;
        /// <summary>
        /// Null means field 4 is absent; handled like field 3.
        /// </summary>
        private HttpSplitSettings httpSplitSettings_;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HttpSplitSettings HttpSplitSettings
        {
            get { return httpSplitSettings_; }
            set
            {
                httpSplitSettings_ = value;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as AntiDpiConfiguration);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AntiDpiConfiguration other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Flags compare directly; nested messages use object.Equals so that two nulls count as
            // equal.
            if (Enabled != other.Enabled) return false;
            if (HttpSpaceJuggling != other.HttpSpaceJuggling) return false;
            if (!object.Equals(ClientHelloSplitSettings, other.ClientHelloSplitSettings)) return false;
            if (!object.Equals(HttpSplitSettings, other.HttpSplitSettings)) return false;
            // Unknown fields take part in equality as well.
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // XOR of each set field's hash, starting at 1. Example: with both flags true and
            // nothing else set, hash is 1 ^ 1 ^ 1 = 1, the same as an empty message; equal hashes
            // do not imply equal messages.
            int hash = 1;
            if (Enabled != false) hash ^= Enabled.GetHashCode();
            if (HttpSpaceJuggling != false) hash ^= HttpSpaceJuggling.GetHashCode();
            if (clientHelloSplitSettings_ != null) hash ^= ClientHelloSplitSettings.GetHashCode();
            if (httpSplitSettings_ != null) hash ^= HttpSplitSettings.GetHashCode();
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
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // Routes into InternalWriteTo below.
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Enabled != false)
            {
                // Tag 8 is (1 << 3) | 0, field 1 as a varint.
                output.WriteRawTag(8);
                output.WriteBool(Enabled);
            }
            if (HttpSpaceJuggling != false)
            {
                // Tag 16 is (2 << 3) | 0, field 2 as a varint.
                output.WriteRawTag(16);
                output.WriteBool(HttpSpaceJuggling);
            }
            if (clientHelloSplitSettings_ != null)
            {
                // Tag 26 is (3 << 3) | 2, field 3 length-delimited.
                output.WriteRawTag(26);
                output.WriteMessage(ClientHelloSplitSettings);
            }
            if (httpSplitSettings_ != null)
            {
                // Tag 34 is (4 << 3) | 2, field 4 length-delimited.
                output.WriteRawTag(34);
                output.WriteMessage(HttpSplitSettings);
            }
            if (_unknownFields != null)
            {
                // Unknown fields are written after the known ones.
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            // Mirrors InternalWriteTo. Example: Enabled true, HttpSpaceJuggling false, no nested
            // messages and no unknown fields gives 1 + 1 = 2 bytes.
            int size = 0;
            if (Enabled != false)
            {
                size += 1 + 1;
            }
            if (HttpSpaceJuggling != false)
            {
                size += 1 + 1;
            }
            if (clientHelloSplitSettings_ != null)
            {
                // One tag byte plus the length-prefixed nested size.
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClientHelloSplitSettings);
            }
            if (httpSplitSettings_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(HttpSplitSettings);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AntiDpiConfiguration other)
        {
            // A null source leaves this message unchanged.
            if (other == null)
            {
                return;
            }
            // Only true is copied, so a false in other never clears a true flag here.
            if (other.Enabled != false)
            {
                Enabled = other.Enabled;
            }
            if (other.HttpSpaceJuggling != false)
            {
                HttpSpaceJuggling = other.HttpSpaceJuggling;
            }
            if (other.clientHelloSplitSettings_ != null)
            {
                // Create an empty target only when missing, then merge, so existing nested values
                // that other leaves unset are kept.
                if (clientHelloSplitSettings_ == null)
                {
                    ClientHelloSplitSettings = new ClientHelloSplitSettings();
                }
                ClientHelloSplitSettings.MergeFrom(other.ClientHelloSplitSettings);
            }
            if (other.httpSplitSettings_ != null)
            {
                if (httpSplitSettings_ == null)
                {
                    // Same fill-in merge for the HTTP split settings.
                    HttpSplitSettings = new HttpSplitSettings();
                }
                HttpSplitSettings.MergeFrom(other.HttpSplitSettings);
            }
            // Unknown fields from both sides are combined.
            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // Reads merge into the current state rather than resetting it.
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            // A zero tag signals end of input and stops the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                // End-group wire type: return control to the caller reading the enclosing group.
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        // Tags not matched below are preserved in the unknown set.
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            // Repeated occurrences overwrite, so the last value read wins.
                            Enabled = input.ReadBool();
                            break;
                        }
                    case 16:
                        {
                            HttpSpaceJuggling = input.ReadBool();
                            break;
                        }
                    case 26:
                        {
                            // Repeated occurrences of field 3 merge into the existing instance.
                            if (clientHelloSplitSettings_ == null)
                            {
                                ClientHelloSplitSettings = new ClientHelloSplitSettings();
                            }
                            input.ReadMessage(ClientHelloSplitSettings);
                            break;
                        }
                    case 34:
                        {
                            // Same create-then-merge handling for field 4.
                            if (httpSplitSettings_ == null)
                            {
                                HttpSplitSettings = new HttpSplitSettings();
                            }
                            input.ReadMessage(HttpSplitSettings);
                            break;
                        }
                }
            }
        }
    }
}
