/*
 * Holds a repeated list of ExtensionMeta messages as a protobuf message whose only known field is
 * number 1, implementing the Google.Protobuf message interfaces by hand. CodedOutputStream and
 * CodedInputStream call back into the IBufferMessage members, which walk the list with one shared
 * field codec. Fields the parser does not recognise are kept in an unknown-field set and written
 * back out after the list. The same list has two views: Extensions_ for protobuf and JSON, and a
 * copying List proxy for DataContract serialization.
 */
using Sollenix.Service.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    [DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
    public sealed class Extensions : IMessage<Extensions>, IEquatable<Extensions>, IDeepCloneable<Extensions>, IBufferMessage
    {
        /// <summary>
        /// Stays null until an unrecognised field is parsed or merged in; writing, sizing and
        /// hashing check for null first.
        /// </summary>
        private UnknownFieldSet _unknownFields;
        [DebuggerNonUserCode]
        public static MessageParser<Extensions> Parser
        {
            get
            {
                return Extensions._parser;
            }
        }

        [DebuggerNonUserCode]
        public static MessageDescriptor Descriptor
        {
            get
            {
                // Looks this type up by its index in the shared reflection descriptor's message
                // list; ExtensionsSettings reads index 0 from the same list.
                return ExtensionsSettingsReflection.Descriptor.MessageTypes[1];
            }
        }

        [DebuggerNonUserCode]
        MessageDescriptor IMessage.Descriptor
        {
            get
            {
                return Extensions.Descriptor;
            }
        }

        [DebuggerNonUserCode]
        public Extensions()
        {
        }

        [DebuggerNonUserCode]
        public Extensions(Extensions other)
            : this()
        {
            // Clones the collection so the copy and the source do not share one RepeatedField.
            this.extensions_ = other.extensions_.Clone();
            this._unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        public Extensions Clone()
        {
            return new Extensions(this);
        }

        /// <summary>
        /// Seen only by DataContract serializers: JsonIgnore keeps Newtonsoft from emitting the
        /// list twice, since Extensions_ carries JsonProperty.
        /// </summary>
        [DataMember]
        [JsonIgnore]
        public List<ExtensionMeta> Extensions_Proxy
        {
            get
            {
                if (this.extensions_ == null)
                    this.extensions_ = new RepeatedField<ExtensionMeta>();
                // Returns a new List on each call, so editing the returned list leaves the message
                // untouched; assign through the setter instead.
                return Enumerable.ToList<ExtensionMeta>((IEnumerable<ExtensionMeta>)this.extensions_);
            }
            set
            {
                if (this.extensions_ == null)
                    this.extensions_ = new RepeatedField<ExtensionMeta>();
                // Replaces rather than appends: with two entries stored and a three-entry list
                // assigned, the message ends up holding exactly those three.
                this.extensions_.Clear();
                this.extensions_.AddRange((IEnumerable<ExtensionMeta>)value);
            }
        }

        [JsonProperty]
        public RepeatedField<ExtensionMeta> Extensions_
        {
            get
            {
                return this.extensions_;
            }
        }

        [DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return this.Equals(other as Extensions);
        }

        [DebuggerNonUserCode]
        public bool Equals(Extensions other)
        {
            if (other == null)
                return false;
            if (object.ReferenceEquals((object)other, (object)this))
                return true;
            // Compares the lists element by element in order, so the same entries in a different
            // order make the messages unequal.
            if (!this.extensions_.Equals(other.extensions_))
                return false;
            return object.Equals((object)this._unknownFields, (object)other._unknownFields);
        }

        [DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int num = 1 ^ this.extensions_.GetHashCode();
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
            this.extensions_.WriteTo(ref output, Extensions._repeated_extensions_codec);
            if (this._unknownFields != null)
                this._unknownFields.WriteTo(ref output);
        }

        [DebuggerNonUserCode]
        public int CalculateSize()
        {
            int num = 0 + this.extensions_.CalculateSize(Extensions._repeated_extensions_codec);
            if (this._unknownFields != null)
                num += this._unknownFields.CalculateSize();
            return num;
        }

        [DebuggerNonUserCode]
        public void MergeFrom(Extensions other)
        {
            if (other == null)
                return;
            // Appends the other message's entries after the existing ones, with nothing replaced
            // or de-duplicated.
            this.extensions_.Add((IEnumerable<ExtensionMeta>)other.extensions_);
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
            // Reads until the input ends (tag 0) or an end-group tag arrives.
            while ((tag = input.ReadTag()) != 0U)
            {
                if (((int)tag & 7) == 4)
                    return;
                // Tag 10 is field 1 with the length-delimited wire type; each occurrence adds
                // entries, so a list split across several runs in the input is joined in order.
                if (tag == 10U)
                    this.extensions_.AddEntriesFrom(ref input, Extensions._repeated_extensions_codec);
                else
                    this._unknownFields = UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref input);
            }
        }

        private static readonly MessageParser<Extensions> _parser = new MessageParser<Extensions>((Func<Extensions>)(() => new Extensions()));
        /// <summary>
        /// Shared by parsing, writing and sizing, so the size always matches what is written;
        /// entries are built with ExtensionMeta.Parser.
        /// </summary>
        private static readonly FieldCodec<ExtensionMeta> _repeated_extensions_codec = FieldCodec.ForMessage<ExtensionMeta>(10U, ExtensionMeta.Parser);
        public const int Extensions_FieldNumber = 1;
        /// <summary>
        /// Created with each instance and replaced only by the copy constructor's clone, which is
        /// why the methods above use it without null checks.
        /// </summary>
        private RepeatedField<ExtensionMeta> extensions_ = new RepeatedField<ExtensionMeta>();
    }
}
