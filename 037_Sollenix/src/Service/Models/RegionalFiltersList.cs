using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace Sollenix.Service.Models
{
	[DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
	public sealed class RegionalFiltersList : Google.Protobuf.IMessage<RegionalFiltersList>, Google.Protobuf.IMessage, IEquatable<RegionalFiltersList>, Google.Protobuf.IDeepCloneable<RegionalFiltersList>, Google.Protobuf.IBufferMessage
	{
		private static readonly Google.Protobuf.MessageParser<RegionalFiltersList> _parser = new Google.Protobuf.MessageParser<RegionalFiltersList>(() => new RegionalFiltersList());
		private static readonly Google.Protobuf.FieldCodec<RegionalFilter> _regionalFilterCodec = Google.Protobuf.FieldCodec.ForMessage<RegionalFilter>(18U, Sollenix.Service.Models.RegionalFilter.Parser);
		private Google.Protobuf.UnknownFieldSet _unknownFields;
		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static Google.Protobuf.MessageParser<RegionalFiltersList> Parser
		{
			get
			{
				return RegionalFiltersList._parser;
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
		{
			get
			{
				return FilterReflection.Descriptor.MessageTypes[3];
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
		{
			get
			{
				return RegionalFiltersList.Descriptor;
			}
		}
		public const int EnabledFieldNumber = 1;
		private bool _enabled;
		public const int RegionalFilterFieldNumber = 2;
		private Google.Protobuf.Collections.RepeatedField<RegionalFilter> _regionalFilters = new Google.Protobuf.Collections.RepeatedField<RegionalFilter>();

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public RegionalFiltersList()
		{
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public RegionalFiltersList(RegionalFiltersList other)
			: this()
		{
			this._enabled = other._enabled;
			this._regionalFilters = other._regionalFilters.Clone();
			this._unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public RegionalFiltersList Clone()
		{
			return new RegionalFiltersList(this);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[DataMember]
		public bool Enabled
		{
			get
			{
				return this._enabled;
			}
			set
			{
                this._enabled = value;
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		private void EnsureRegionalFiltersInitialized()
		{
            if (this._regionalFilters != null)
            {
                return;
            }
			this._regionalFilters = new Google.Protobuf.Collections.RepeatedField<RegionalFilter>();
		}

		[Newtonsoft.Json.JsonIgnore]
		[DataMember]
		public List<RegionalFilter> RegionalFilterProxy
		{
			get
			{
				this.EnsureRegionalFiltersInitialized();
				return this._regionalFilters.ToList<RegionalFilter>();
			}
			set
			{
                this.EnsureRegionalFiltersInitialized();
				this._regionalFilters.Clear();
                this._regionalFilters.AddRange((IEnumerable<RegionalFilter>)value);
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public Google.Protobuf.Collections.RepeatedField<RegionalFilter> RegionalFilter
		{
			get
			{
				return this._regionalFilters;
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return this.Equals(other as RegionalFiltersList);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(RegionalFiltersList other)
		{
			if (other == null)
			{
				return false;
			}
			if (object.ReferenceEquals((object)other, (object)this))
			{
				return true;
			}
			if (this.Enabled != other.Enabled)
			{
				return false;
			}
			if (!this._regionalFilters.Equals((object)other._regionalFilters))
			{
				return false;
			}
			return object.Equals((object)this._unknownFields, (object)other._unknownFields);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int num = 1;
			if (this.Enabled)
			{
				num ^= this.Enabled.GetHashCode();
			}
			int hashCode = this._regionalFilters.GetHashCode();
			num ^= hashCode;
			if (this._unknownFields != null)
			{
				num ^= this._unknownFields.GetHashCode();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return Google.Protobuf.JsonFormatter.ToDiagnosticString((Google.Protobuf.IMessage)this);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(Google.Protobuf.CodedOutputStream output)
		{
			output.WriteRawMessage((Google.Protobuf.IMessage)this);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext context)
		{
			if (this.Enabled)
			{
				context.WriteRawTag((byte)8);
				context.WriteBool(this.Enabled);
			}
			this._regionalFilters.WriteTo(ref context, RegionalFiltersList._regionalFilterCodec);
			if (this._unknownFields == null)
			{
				return;
			}
			this._unknownFields.WriteTo(ref context);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int num = 0;
			if (this.Enabled)
			{
				num += 2;
			}
			num += this._regionalFilters.CalculateSize(RegionalFiltersList._regionalFilterCodec);
			if (this._unknownFields != null)
			{
				num += this._unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(RegionalFiltersList other)
		{
			if (other == null)
			{
				return;
			}
			if (other.Enabled)
			{
				this.Enabled = other.Enabled;
			}
			this._regionalFilters.Add((IEnumerable<RegionalFilter>)other._regionalFilters);
			this._unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(this._unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(Google.Protobuf.CodedInputStream input)
		{
			input.ReadRawMessage((Google.Protobuf.IMessage)this);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext context)
		{
			uint num;
			while ((num = context.ReadTag()) != 0U)
			{
				if ((num & 7U) == 4U)
				{
					break;
				}
				if (num == 8U)
				{
					this.Enabled = context.ReadBool();
				}
				else
				{
					if (num == 18U)
					{
						this._regionalFilters.AddEntriesFrom(ref context, RegionalFiltersList._regionalFilterCodec);
					}
					else
					{
						this._unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref context);
					}
				}
			}
		}
	}
}
