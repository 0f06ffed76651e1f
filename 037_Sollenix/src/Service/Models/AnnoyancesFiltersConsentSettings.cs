/*
 * Holds one annoyance category's settings as a protobuf message: an Enabled flag, a Consented flag
 * and a repeated list of AnnoyancesFilter entries. Write, size, merge and parse all cover the same
 * three fields; for example, both flags true plus one filter of n bytes serialize to 2 + 2 + (1 +
 * length prefix + n) bytes. The list is exposed two ways. Filters is the protobuf RepeatedField
 * that Newtonsoft JSON uses, and FiltersProxy is a List copy marked DataMember for DataContract
 * serialization. Unrecognised tags are kept in _unknownFields and written back out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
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
    [DebuggerDisplay("{ToString(),nq}")]
    [DataContract]
    public sealed class AnnoyancesFiltersConsentSettings : IMessage<AnnoyancesFiltersConsentSettings>, IEquatable<AnnoyancesFiltersConsentSettings>, IDeepCloneable<AnnoyancesFiltersConsentSettings>, pb::IBufferMessage
    {
        private static readonly MessageParser<AnnoyancesFiltersConsentSettings> _parser = new MessageParser<AnnoyancesFiltersConsentSettings>(() => new AnnoyancesFiltersConsentSettings());

        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<AnnoyancesFiltersConsentSettings> Parser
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
                // Index 1 of the same descriptor file that holds AnnoyancesBlockingSettings at
                // index 0.
                return AnnoyancesBlockingSettingsReflection.Descriptor.MessageTypes[1];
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
        public AnnoyancesFiltersConsentSettings()
        {
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AnnoyancesFiltersConsentSettings(AnnoyancesFiltersConsentSettings other) : this()
        {
            enabled_ = other.enabled_;
            consented_ = other.consented_;
            // The copy gets its own RepeatedField, so adding or removing filters on one instance
            // does not affect the other.
            filters_ = other.filters_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public AnnoyancesFiltersConsentSettings Clone()
        {
            return new AnnoyancesFiltersConsentSettings(this);
        }

        /// <summary>Field number for the "enabled" field.</summary>
        public const int EnabledFieldNumber = 1;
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

        /// <summary>Field number for the "consented" field.</summary>
        public const int ConsentedFieldNumber = 2;
        private bool consented_;
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        [DataMember]
        public bool Consented
        {
            get
            {
                return consented_;
            }
            set
            {
                consented_ = value;
            }
        }

        /// <summary>Field number for the "filters" field.</summary>
        public const int FiltersFieldNumber = 3;
        /// <summary>
        /// Tag 26 is (field 3 &lt;&lt; 3) | wire type 2. Each filter is written as its own tag,
        /// length and body, and read back with AnnoyancesFilter.Parser.
        /// </summary>
        private static readonly FieldCodec<AnnoyancesFilter> _repeated_filters_codec
            = FieldCodec.ForMessage(26, AnnoyancesFilter.Parser);

        /// <summary>
        /// Makes sure filters_ is non-null before FiltersProxy reads or writes it.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        private void LazyInit()
        {
            if (filters_ != null) return;

            filters_ = new RepeatedField<AnnoyancesFilter>();
        }

        /// <summary>
        /// Hidden from Newtonsoft JSON by JsonIgnore but visible to DataContract serializers. The
        /// getter returns a new List each time, so edits to that list do not reach filters_.
        /// </summary>
        [DataMember]
        [JsonIgnore()]
        public List<AnnoyancesFilter> FiltersProxy
        {
            get
            {
                LazyInit();

                /* Materializing to a list to make the serialization easier */
                return filters_.ToList();
            }
            set
            {
                LazyInit();

                // Setting replaces the whole filter list: existing entries are cleared and then
                // the given ones are added in order.
                filters_.Clear();
                filters_.AddRange(value);
            }
        }
        private RepeatedField<AnnoyancesFilter> filters_ = new RepeatedField<AnnoyancesFilter>();
        /// <summary>
        /// Has no setter. Callers change the RepeatedField itself, and Newtonsoft serializes it
        /// through JsonProperty.
        /// </summary>
        [JsonProperty()]
        public RepeatedField<AnnoyancesFilter> Filters
        {
            get
            {
                return filters_;
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as AnnoyancesFiltersConsentSettings);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(AnnoyancesFiltersConsentSettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Enabled != other.Enabled) return false;
            if (Consented != other.Consented) return false;
            // RepeatedField equality compares count and each element in order, so the same filters
            // in a different order are not equal.
            if(!filters_.Equals(other.filters_)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (Enabled != false) hash ^= Enabled.GetHashCode();
            if (Consented != false) hash ^= Consented.GetHashCode();
            // The list is always hashed, even when empty, unlike the flags, which are skipped when
            // false.
            hash ^= filters_.GetHashCode();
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
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Enabled != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(Enabled);
            }
            if (Consented != false)
            {
                // Tag 16 is (field 2 << 3) | wire type 0; it is written only when Consented is
                // true.
                output.WriteRawTag(16);
                output.WriteBool(Consented);
            }
            // Writes one tag-26 record per filter, in list order; an empty list writes nothing.
            filters_.WriteTo(ref output, _repeated_filters_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Enabled != false)
            {
                size += 1 + 1;
            }
            if (Consented != false)
            {
                size += 1 + 1;
            }
            // Adds, for each filter, one tag byte plus its length-prefixed size; an empty list
            // adds 0.
            size += filters_.CalculateSize(_repeated_filters_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(AnnoyancesFiltersConsentSettings other)
        {
            if (other == null)
            {
                return;
            }
            // As with Enabled in AnnoyancesBlockingSettings, merging can set these flags to true
            // but never reset them to false.
            if (other.Enabled != false)
            {
                Enabled = other.Enabled;
            }
            if (other.Consented != false)
            {
                Consented = other.Consented;
            }
            // Filters are appended, not replaced or de-duplicated. Merging a message with the same
            // two filters twice leaves four entries.
            filters_.Add(other.filters_);
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Stops at an end-group tag (wire type 4) and returns to the enclosing reader.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            Enabled = input.ReadBool();
                            break;
                        }
                    case 16:
                        {
                            Consented = input.ReadBool();
                            break;
                        }
                    case 26:
                        {
                            // Each tag-26 record appends one filter, so entries keep the order
                            // they had on the wire.
                            filters_.AddEntriesFrom(ref input, _repeated_filters_codec);
                            break;
                        }
                }
            }
        }
    }
}

#endregion Designer generated code
