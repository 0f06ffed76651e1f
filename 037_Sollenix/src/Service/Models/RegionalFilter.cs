using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace Sollenix.Service.Models
{
	[DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
	public sealed class RegionalFilter : Google.Protobuf.IMessage<RegionalFilter>, Google.Protobuf.IMessage, IEquatable<RegionalFilter>, Google.Protobuf.IDeepCloneable<RegionalFilter>, Google.Protobuf.IBufferMessage
	{
		private static readonly Google.Protobuf.MessageParser<RegionalFilter> _parser = new Google.Protobuf.MessageParser<RegionalFilter>(() => new RegionalFilter());
		private static readonly Google.Protobuf.FieldCodec<string> _filterNamesCodec = Google.Protobuf.FieldCodec.ForString(34U);
		private Google.Protobuf.UnknownFieldSet _unknownFields;
		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static Google.Protobuf.MessageParser<RegionalFilter> Parser
		{
			get
			{
				return RegionalFilter._parser;
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
		{
			get
			{
				return FilterReflection.Descriptor.MessageTypes[2];
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
		{
			get
			{
				return RegionalFilter.Descriptor;
			}
		}
		public const int UidFieldNumber = 1;
		public const int RegionFieldNumber = 2;
		public const int EnabledFieldNumber = 3;
		private bool _enabled;
		public const int FilterNamesFieldNumber = 4;
		private Google.Protobuf.Collections.RepeatedField<string> _filterNames = new Google.Protobuf.Collections.RepeatedField<string>();
		public const int LastUpdateTimeFieldNumber = 5;
		private Timestamp _lastUpdateTime;
		private string _uid = ka.ou.e();
		private string _region = ka.ou.e();

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public RegionalFilter()
		{
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public RegionalFilter(RegionalFilter other)
			: this()
		{
			this._uid = other._uid;
			this._region = other._region;
			this._enabled = other._enabled;
			this._filterNames = other._filterNames.Clone();
			this._lastUpdateTime = other._lastUpdateTime != null ? other._lastUpdateTime.Clone() : null;
			this._unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public RegionalFilter Clone()
		{
			return new RegionalFilter(this);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[DataMember]
		public string Uid
		{
			get
			{
				return this._uid;
			}
			set
			{
				this._uid = Google.Protobuf.ProtoPreconditions.CheckNotNull<string>(value, ka.ou.F());
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[DataMember]
		public string Region
		{
			get
			{
				return this._region;
			}
			set
			{
				this._region = Google.Protobuf.ProtoPreconditions.CheckNotNull<string>(value, ka.ou.F());
			}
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
		private void EnsureFilterNamesInitialized()
		{
            if (this._filterNames != null)
            {
                return;
            }
			this._filterNames = new Google.Protobuf.Collections.RepeatedField<string>();
		}

		[DataMember]
		[Newtonsoft.Json.JsonIgnore]
		public List<string> FilterNamesProxy
		{
			get
			{
				this.EnsureFilterNamesInitialized();
				return this._filterNames.ToList<string>();
			}
			set
			{
                this.EnsureFilterNamesInitialized();
				this._filterNames.Clear();
                this._filterNames.AddRange((IEnumerable<string>)value);
			}
		}

		[Newtonsoft.Json.JsonProperty]
		public Google.Protobuf.Collections.RepeatedField<string> FilterNames
		{
			get
			{
				return this._filterNames;
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[DataMember]
		public Timestamp LastUpdateTime
		{
			get
			{
				return this._lastUpdateTime;
			}
			set
			{
				this._lastUpdateTime = value;
			}
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return this.Equals(other as RegionalFilter);
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(RegionalFilter other)
		{
			if (other == null)
			{
				return false;
			}
			if (object.ReferenceEquals((object)other, (object)this))
			{
				return true;
			}
			if (this.Uid != other.Uid)
			{
				return false;
			}
			if (this.Region != other.Region)
			{
				return false;
			}
			if (this.Enabled != other.Enabled)
			{
				return false;
			}
			if (!this._filterNames.Equals((object)other._filterNames))
			{
				return false;
			}
			if (!object.Equals((object)this.LastUpdateTime, (object)other.LastUpdateTime))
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
			if (this.Uid.Length != 0)
			{
				num ^= this.Uid.GetHashCode();
			}
			if (this.Region.Length != 0)
			{
				num ^= this.Region.GetHashCode();
			}
			if (this.Enabled)
			{
				num ^= this.Enabled.GetHashCode();
			}
			int hashCode = this._filterNames.GetHashCode();
			num ^= hashCode;
			if (this._lastUpdateTime != null)
			{
				num ^= this.LastUpdateTime.GetHashCode();
			}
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
			if (this.Uid.Length != 0)
			{
				context.WriteRawTag((byte)10);
				context.WriteString(this.Uid);
			}
			if (this.Region.Length != 0)
			{
				context.WriteRawTag((byte)18);
				context.WriteString(this.Region);
			}
			if (this.Enabled)
			{
				context.WriteRawTag((byte)24);
				context.WriteBool(this.Enabled);
			}
			this._filterNames.WriteTo(ref context, RegionalFilter._filterNamesCodec);
			if (this._lastUpdateTime != null)
			{
				context.WriteRawTag((byte)42);
				context.WriteMessage((Google.Protobuf.IMessage)this.LastUpdateTime);
			}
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
			if (this.Uid.Length != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(this.Uid);
			}
			if (this.Region.Length != 0)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(this.Region);
			}
			if (this.Enabled)
			{
				num += 2;
			}
			num += this._filterNames.CalculateSize(RegionalFilter._filterNamesCodec);
			if (this._lastUpdateTime != null)
			{
				num += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize((Google.Protobuf.IMessage)this.LastUpdateTime);
			}
			if (this._unknownFields != null)
			{
				num += this._unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(RegionalFilter other)
		{
			if (other == null)
			{
				return;
			}
			if (other.Uid.Length != 0)
			{
				this.Uid = other.Uid;
			}
			if (other.Region.Length != 0)
			{
				this.Region = other.Region;
			}
			if (other.Enabled)
			{
				this.Enabled = other.Enabled;
			}
			this._filterNames.Add((IEnumerable<string>)other._filterNames);
			if (other._lastUpdateTime != null)
			{
				if (this._lastUpdateTime == null)
				{
					this.LastUpdateTime = new Timestamp();
				}
				this.LastUpdateTime.MergeFrom(other.LastUpdateTime);
			}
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
				if (num <= 18U)
				{
					if (num != 10U)
					{
						if (num == 18U)
						{
							this.Region = context.ReadString();
							continue;
						}
					}
					else
					{
						this.Uid = context.ReadString();
						continue;
					}
				}
				else
				{
					if (num != 24U)
					{
						if (num == 34U)
						{
							this._filterNames.AddEntriesFrom(ref context, RegionalFilter._filterNamesCodec);
							continue;
						}
						if (num == 42U)
						{
							if (this._lastUpdateTime == null)
							{
								this.LastUpdateTime = new Timestamp();
							}
							context.ReadMessage((Google.Protobuf.IMessage)this.LastUpdateTime);
							continue;
						}
					}
					else
					{
						this.Enabled = context.ReadBool();
						continue;
					}
				}
				this._unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(this._unknownFields, ref context);
			}
		}
	}
}
