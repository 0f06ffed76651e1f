/*
 * Carries two on/off flags and an optional nested Extensions message as a protobuf message with
 * fields 1, 2 and 3, implementing the Google.Protobuf interfaces by hand. Stream reads and writes
 * are routed back into the IBufferMessage members, which handle each field by its wire tag and
 * keep unrecognised fields for writing out again. A false flag or a null nested message counts as
 * unset: it is not written, not counted in the size, not hashed and not copied by merging.
 */
using Sollenix.Service.Models;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    [DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
    public sealed class ExtensionsSettings : IMessage<ExtensionsSettings>, IEquatable<ExtensionsSettings>, IDeepCloneable<ExtensionsSettings>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;
        [DebuggerNonUserCode]
        public static MessageParser<ExtensionsSettings> Parser
        {
            get
            {
                return ExtensionsSettings._parser;
            }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            get
            {
                // Index 0 in the same reflection descriptor list where Extensions sits at index 1.
                return ExtensionsSettingsReflection.Descriptor.MessageTypes[0];
            }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get
            {
                return ExtensionsSettings.Descriptor;
            }
        }

        [DebuggerNonUserCode]
        public ExtensionsSettings()
        {
        }

        [DebuggerNonUserCode]
        public ExtensionsSettings(ExtensionsSettings other)
            : this()
        {
            this.enabled_ = other.enabled_;
            this.automaticallyDetectExtensions_ = other.automaticallyDetectExtensions_;
            // Deep-copies the nested message when present and keeps null as null, so an unset
            // Extensions stays unset in the clone.
            this.extensions_ = other.extensions_ != null ? other.extensions_.Clone() : (Extensions)null;
            this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public ExtensionsSettings Clone()
        {
            return new ExtensionsSettings(this);
        }

        [DebuggerNonUserCode]
        [DataMember]
        public bool Enabled
        {
            get
            {
                return this.enabled_;
            }
            set
            {
                this.enabled_ = value;
            }
        }

        [DebuggerNonUserCode]
        [DataMember]
        public bool AutomaticallyDetectExtensions
        {
            get
            {
                return this.automaticallyDetectExtensions_;
            }
            set
            {
                this.automaticallyDetectExtensions_ = value;
            }
        }

        [DebuggerNonUserCode]
        [DataMember]
        public Extensions Extensions
        {
            get
            {
                return this.extensions_;
            }
            set
            {
                // Accepts null, which marks field 3 as unset; writing, sizing and hashing then
                // skip it.
                this.extensions_ = value;
            }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return this.Equals(other as ExtensionsSettings);
        }

        [DebuggerNonUserCode]
        public bool Equals(ExtensionsSettings other)
        {
            if (other == null)
                return false;
            if (object.ReferenceEquals((object)other, (object)this))
                return true;
            if (this.Enabled != other.Enabled)
                return false;
            if (this.AutomaticallyDetectExtensions != other.AutomaticallyDetectExtensions)
                return false;
            // Two null nested messages count as equal, one null against one set as unequal;
            // otherwise Extensions.Equals compares the lists.
            if (!object.Equals((object)this.Extensions, (object)other.Extensions))
                return false;
            return object.Equals((object)this._unknownFields, (object)other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int num = 1;
            // Only true flags and present members change the hash, matching the fields that Equals
            // and writing treat as set.
            if (this.Enabled)
                num ^= this.Enabled.GetHashCode();
            if (this.AutomaticallyDetectExtensions)
                num ^= this.AutomaticallyDetectExtensions.GetHashCode();
            if (this.extensions_ != null)
                num ^= this.Extensions.GetHashCode();
            if (this._unknownFields != null)
                num ^= this._unknownFields.GetHashCode();
            return num;
        }

        [DebuggerNonUserCode]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString((IMessage)this);
        }

        [DebuggerNonUserCode]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage((IMessage)this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (this.Enabled)
            {
                // Tag 8 is field 1 as a varint, followed by a one-byte bool; field 2 uses tag 16
                // the same way.
                output.WriteRawTag((byte)8);
                output.WriteBool(this.Enabled);
            }
            if (this.AutomaticallyDetectExtensions)
            {
                output.WriteRawTag((byte)16);
                output.WriteBool(this.AutomaticallyDetectExtensions);
            }
            if (this.extensions_ != null)
            {
                // Tag 26 is field 3, length-delimited; WriteMessage writes the nested size then
                // its bytes, so an empty but non-null Extensions is still written as a zero-length
                // field.
                output.WriteRawTag((byte)26);
                output.WriteMessage((IMessage)this.Extensions);
            }
            if (this._unknownFields != null)
                this._unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int num = 0;
            // Each true flag costs two bytes, one tag and one value; both flags true and no nested
            // message gives 4.
            if (this.Enabled)
                num += 2;
            if (this.AutomaticallyDetectExtensions)
                num += 2;
            if (this.extensions_ != null)
                num += 1 + CodedOutputStream.ComputeMessageSize((IMessage)this.Extensions);
            if (this._unknownFields != null)
                num += this._unknownFields.CalculateSize();
            return num;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(ExtensionsSettings other)
        {
            if (other == null)
                return;
            // A false flag in other cannot clear a true one here: merging Enabled=false into
            // Enabled=true leaves true, since false means unset.
            if (other.Enabled)
                this.Enabled = other.Enabled;
            if (other.AutomaticallyDetectExtensions)
                this.AutomaticallyDetectExtensions = other.AutomaticallyDetectExtensions;
            if (other.extensions_ != null)
            {
                // Creates an empty nested message first so the other's entries have somewhere to
                // go; an existing nested list keeps its entries and gains the other's after them.
                if (this.extensions_ == null)
                    this.Extensions = new Extensions();
                this.Extensions.MergeFrom(other.Extensions);
            }
            this._unknownFields = UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage((IMessage)this);
        }

        [DebuggerNonUserCode]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0U)
            {
                // Wire type 4 is an end group, which ends this message's fields.
                if (((int)tag & 7) == 4)
                    return;
                switch (tag)
                {
                    case 8:
                        // A later occurrence of the same flag overwrites an earlier one, so the
                        // last value in the input wins.
                        this.Enabled = input.ReadBool();
                        continue;
                    case 16:
                        this.AutomaticallyDetectExtensions = input.ReadBool();
                        continue;
                    case 26:
                        // Repeated occurrences of field 3 merge into one nested message instead of
                        // replacing it, so their entries accumulate.
                        if (this.extensions_ == null)
                            this.Extensions = new Extensions();
                        input.ReadMessage((IMessage)this.Extensions);
                        continue;
                    default:
                        // Unrecognised tags are kept so writing this instance again reproduces
                        // them after the known fields.
                        this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
                        continue;
                }
            }
        }

        private static readonly MessageParser<ExtensionsSettings> _parser = new MessageParser<ExtensionsSettings>((Func<ExtensionsSettings>)(() => new ExtensionsSettings()));
        public const int EnabledFieldNumber = 1;
        private bool enabled_;
        public const int AutomaticallyDetectExtensionsFieldNumber = 2;
        private bool automaticallyDetectExtensions_;
        public const int ExtensionsFieldNumber = 3;
        /// <summary>
        /// Null means field 3 is absent; unlike the list inside Extensions it is not created up
        /// front, so every use checks it.
        /// </summary>
        private Extensions extensions_;
    }
}
