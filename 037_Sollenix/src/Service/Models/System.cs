using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;

namespace Sollenix.Service.Models
{
	[DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
	public sealed class Filter : IMessage<Filter>, IBufferMessage
	{
		#region Properties
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<Filter> Parser
		{
			get
			{
				return _parser;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor
		{
			get
			{
				return FilterReflection.Descriptor.MessageTypes[0];
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor
		{
			get
			{
				return Filter.Descriptor;
			}
		}
		#endregion

		#region Fields
		private UnknownFieldSet _unknownFields;
		private static readonly MessageParser<Filter> _parser = new MessageParser<Filter>(() => new Filter());

		public const int UidFieldNumber = 1;
		private string uid_ = "";

		public const int FilterIdFieldNumber = 2;
		private int filterId_;

		public const int EnabledFieldNumber = 3;
		private bool enabled_;

		public const int NameFieldNumber = 4;
		private string name_ = "";

		public const int DescriptionFieldNumber = 5;
		private string description_ = "";

		public const int HomepageFieldNumber = 6;
		private string homepage_ = "";

		public const int SubscriptionUrlFieldNumber = 7;
		private string subscriptionUrl_ = "";

		public const int VersionFieldNumber = 8;
		private string version_ = "";

		public const int ExpiresFieldNumber = 9;
		private long expires_;

		public const int LastUpdateTimeFieldNumber = 10;
		private Timestamp lastUpdateTime_;

		public const int IsTrustedFieldNumber = 11;
		private bool isTrusted_;

		public const int FilterTypeFieldNumber = 12;
		private FilterType filterType_;
		#endregion

		#region Constructors
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public Filter()
		{
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public Filter(Filter other): this()
		{
			uid_ = other.uid_;
			filterId_ = other.filterId_;
			enabled_ = other.enabled_;
			name_ = other.name_;
			description_ = other.description_;
			homepage_ = other.homepage_;
			subscriptionUrl_ = other.subscriptionUrl_;
			version_ = other.version_;
			expires_ = other.expires_;
			lastUpdateTime_ = ((other.lastUpdateTime_ != null) ? other.lastUpdateTime_.Clone() : null);
			isTrusted_ = other.isTrusted_;
			filterType_ = other.filterType_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public Filter Clone()
		{
			return new Filter(this);
		}
		#endregion

		#region Public properties
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string Uid
		{
			get
			{
				return uid_;
			}
			set
			{
				uid_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public int FilterId
		{
			get
			{
				return filterId_;
			}
			set
			{
				filterId_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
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

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string Name
		{
			get
			{
				return name_;
			}
			set
			{
				name_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string Description
		{
			get
			{
				return description_;
			}
			set
			{
				description_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string Homepage
		{
			get
			{
				return homepage_;
			}
			set
			{
				homepage_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string SubscriptionUrl
		{
			get
			{
				return subscriptionUrl_;
			}
			set
			{
				subscriptionUrl_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string Version
		{
			get
			{
				return version_;
			}
			set
			{
				version_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public long Expires
		{
			get
			{
				return expires_;
			}
			set
			{
				expires_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public Timestamp LastUpdateTime
		{
			get
			{
				return lastUpdateTime_;
			}
			set
			{
				lastUpdateTime_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public bool IsTrusted
		{
			get
			{
				return isTrusted_;
			}
			set
			{
				isTrusted_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public FilterType FilterType
		{
			get
			{
				return filterType_;
			}
			set
			{
				filterType_ = value;
			}
		}
		#endregion

		#region Public methods
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return this.Equals(other as Filter);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(Filter other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (Uid != other.Uid)
			{
				return false;
			}
			if (FilterId != other.FilterId)
			{
				return false;
			}
			if (Enabled != other.Enabled)
			{
				return false;
			}
			if (Name != other.Name)
			{
				return false;
			}
			if (Description != other.Description)
			{
				return false;
			}
			if (Homepage != other.Homepage)
			{
				return false;
			}
			if (SubscriptionUrl != other.SubscriptionUrl)
			{
				return false;
			}
			if (Version != other.Version)
			{
				return false;
			}
			if (Expires != other.Expires)
			{
				return false;
			}
			if (!object.Equals(LastUpdateTime, other.LastUpdateTime))
			{
				return false;
			}
			if (IsTrusted != other.IsTrusted)
			{
				return false;
			}
			if (FilterType != other.FilterType)
			{
				return false;
			}
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int num = 1;
			if (Uid.Length != 0)
			{
				num ^= Uid.GetHashCode();
			}
			if (FilterId != 0)
			{
				num ^= FilterId.GetHashCode();
			}
			if (Enabled)
			{
				num ^= Enabled.GetHashCode();
			}
			if (Name.Length != 0)
			{
				num ^= Name.GetHashCode();
			}
			if (Description.Length != 0)
			{
				num ^= Description.GetHashCode();
			}
			if (Homepage.Length != 0)
			{
				num ^= Homepage.GetHashCode();
			}
			if (SubscriptionUrl.Length != 0)
			{
				num ^= SubscriptionUrl.GetHashCode();
			}
			if (Version.Length != 0)
			{
				num ^= Version.GetHashCode();
			}
			if (Expires != 0L)
			{
				num ^= Expires.GetHashCode();
			}
			if (lastUpdateTime_ != null)
			{
				num ^= LastUpdateTime.GetHashCode();
			}
			if (IsTrusted)
			{
				num ^= IsTrusted.GetHashCode();
			}
			if (FilterType != FilterType.Unknown)
			{
				num ^= FilterType.GetHashCode();
			}
			if (_unknownFields != null)
			{
				num ^= _unknownFields.GetHashCode();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return JsonFormatter.ToDiagnosticString(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void WriteTo(CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output)
		{
			if (Uid.Length != 0)
			{
				output.WriteRawTag(10);
				output.WriteString(Uid);
			}
			if (FilterId != 0)
			{
				output.WriteRawTag(16);
				output.WriteInt32(FilterId);
			}
			if (Enabled)
			{
				output.WriteRawTag(24);
				output.WriteBool(Enabled);
			}
			if (Name.Length != 0)
			{
				output.WriteRawTag(34);
				output.WriteString(Name);
			}
			if (Description.Length != 0)
			{
				output.WriteRawTag(42);
				output.WriteString(Description);
			}
			if (Homepage.Length != 0)
			{
				output.WriteRawTag(50);
				output.WriteString(Homepage);
			}
			if (SubscriptionUrl.Length != 0)
			{
				output.WriteRawTag(58);
				output.WriteString(SubscriptionUrl);
			}
			if (Version.Length != 0)
			{
				output.WriteRawTag(66);
				output.WriteString(Version);
			}
			if (Expires != 0L)
			{
				output.WriteRawTag(72);
				output.WriteInt64(Expires);
			}
			if (lastUpdateTime_ != null)
			{
				output.WriteRawTag(82);
				output.WriteMessage(LastUpdateTime);
			}
			if (IsTrusted)
			{
				output.WriteRawTag(88);
				output.WriteBool(IsTrusted);
			}
			if (FilterType != FilterType.Unknown)
			{
				output.WriteRawTag(96);
				output.WriteEnum((int)this.FilterType);
			}
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int num = 0;
			if (Uid.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(Uid);
			}
			if (FilterId != 0)
			{
				num += 1 + CodedOutputStream.ComputeInt32Size(FilterId);
			}
			if (Enabled)
			{
				num += 2;
			}
			if (Name.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(Name);
			}
			if (Description.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(Description);
			}
			if (Homepage.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(Homepage);
			}
			if (SubscriptionUrl.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(SubscriptionUrl);
			}
			if (Version.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(Version);
			}
			if (Expires != 0L)
			{
				num += 1 + CodedOutputStream.ComputeInt64Size(Expires);
			}
			if (lastUpdateTime_ != null)
			{
				num += 1 + CodedOutputStream.ComputeMessageSize(LastUpdateTime);
			}
			if (IsTrusted)
			{
				num += 2;
			}
			if (FilterType != FilterType.Unknown)
			{
				num += 1 + CodedOutputStream.ComputeEnumSize((int)this.FilterType);
			}
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(Filter other)
		{
			if (other == null)
			{
				return;
			}
			if (other.Uid.Length != 0)
			{
				Uid = other.Uid;
			}
			if (other.FilterId != 0)
			{
				FilterId = other.FilterId;
			}
			if (other.Enabled)
			{
				Enabled = other.Enabled;
			}
			if (other.Name.Length != 0)
			{
				Name = other.Name;
			}
			if (other.Description.Length != 0)
			{
				Description = other.Description;
			}
			if (other.Homepage.Length != 0)
			{
				Homepage = other.Homepage;
			}
			if (other.SubscriptionUrl.Length != 0)
			{
				SubscriptionUrl = other.SubscriptionUrl;
			}
			if (other.Version.Length != 0)
			{
				Version = other.Version;
			}
			if (other.Expires != 0L)
			{
				Expires = other.Expires;
			}
			if (other.lastUpdateTime_ != null)
			{
				if (lastUpdateTime_ == null)
				{
					LastUpdateTime = new Timestamp();
				}
				LastUpdateTime.MergeFrom(other.LastUpdateTime);
			}
			if (other.IsTrusted)
			{
				IsTrusted = other.IsTrusted;
			}
			if (other.FilterType != FilterType.Unknown)
			{
				FilterType = other.FilterType;
			}
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				if ((num & 7u) == 4u)
				{
					break;
				}
				switch (num)
				{
					default:
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 10u:
						Uid = input.ReadString();
						break;
					case 16u:
						FilterId = input.ReadInt32();
						break;
					case 24u:
						Enabled = input.ReadBool();
						break;
					case 34u:
						Name = input.ReadString();
						break;
					case 42u:
						Description = input.ReadString();
						break;
					case 50u:
						Homepage = input.ReadString();
						break;
					case 58u:
						SubscriptionUrl = input.ReadString();
						break;
					case 66u:
						Version = input.ReadString();
						break;
					case 72u:
						Expires = input.ReadInt64();
						break;
					case 82u:
						if (lastUpdateTime_ == null)
						{
							LastUpdateTime = new Timestamp();
						}
						input.ReadMessage(LastUpdateTime);
						break;
					case 88u:
						IsTrusted = input.ReadBool();
						break;
					case 96u:
						FilterType = (FilterType)input.ReadEnum();
						break;
				}
			}
		}
		#endregion
	}

	[DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
	public sealed class FilterRules : IMessage<FilterRules>, IBufferMessage
	{
		#region Properties
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<FilterRules> Parser
		{
			get
			{
				return _parser;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor
		{
			get
			{
				return FilterReflection.Descriptor.MessageTypes[1];
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor
		{
			get
			{
				return FilterRules.Descriptor;
			}
		}
		#endregion

		#region Fields
		private UnknownFieldSet _unknownFields;
		private static readonly MessageParser<FilterRules> _parser = new MessageParser<FilterRules>(() => new FilterRules());
		private static readonly FieldCodec<string> _repeated_rules_codec = FieldCodec.ForString(26u);
		private static readonly FieldCodec<string> _repeated_disabledRules_codec = FieldCodec.ForString(34u);

		public const int FilterUidFieldNumber = 1;
		private string filterUid_ = "";

		public const int FilterTypeFieldNumber = 2;
		private FilterType filterType_;

		public const int RulesFieldNumber = 3;
		private RepeatedField<string> rules_ = new RepeatedField<string>();

		public const int DisabledRulesFieldNumber = 4;
		private RepeatedField<string> disabledRules_ = new RepeatedField<string>();
		#endregion

		#region Constructors
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public FilterRules()
		{
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public FilterRules(FilterRules other): this()
		{
			filterUid_ = other.filterUid_;
			filterType_ = other.filterType_;
			rules_ = other.rules_.Clone();
			disabledRules_ = other.disabledRules_.Clone();
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public FilterRules Clone()
		{
			return new FilterRules(this);
		}
		#endregion

		#region Public properties
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public string FilterUid
		{
			get
			{
				return filterUid_;
			}
			set
			{
				filterUid_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public FilterType FilterType
		{
			get
			{
				return filterType_;
			}
			set
			{
				filterType_ = value;
			}
		}
		#endregion

		#region Public mapping properties
		[DataMember, JsonIgnore]
		public List<string> RulesProxy
		{
			get
			{
				if (this.rules_ == null)
				{
					this.rules_ = new RepeatedField<string>();
				}
				return this.rules_.ToList<string>();
			}
			set
			{
				if (this.rules_ == null)
				{
					this.rules_ = new RepeatedField<string>();
				}
				this.rules_.Clear();
				this.rules_.AddRange(value);
			}
		}

		[JsonProperty]
		public RepeatedField<string> Rules
		{
			get
			{
				return this.rules_;
			}
		}

		[DataMember, JsonIgnore]
		public List<string> DisabledRulesProxy
		{
			get
			{
				if (this.disabledRules_ == null)
				{
					this.disabledRules_ = new RepeatedField<string>();
				}
				return this.disabledRules_.ToList<string>();
			}
			set
			{
				if (this.disabledRules_ == null)
				{
					this.disabledRules_ = new RepeatedField<string>();
				}
				this.disabledRules_.Clear();
				this.disabledRules_.AddRange(value);
			}
		}

		[JsonProperty]
		public RepeatedField<string> DisabledRules
		{
			get
			{
				return this.disabledRules_;
			}
		}
		#endregion

		#region Public methods
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return this.Equals(other as FilterRules);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(FilterRules other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (FilterUid != other.FilterUid)
			{
				return false;
			}
			if (FilterType != other.FilterType)
			{
				return false;
			}
			if (!rules_.Equals(other.rules_))
			{
				return false;
			}
			if (!disabledRules_.Equals(other.disabledRules_))
			{
				return false;
			}
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int num = 1;
			if (FilterUid.Length != 0)
			{
				num ^= FilterUid.GetHashCode();
			}
			if (FilterType != FilterType.Unknown)
			{
				num ^= FilterType.GetHashCode();
			}
			num ^= rules_.GetHashCode();
			num ^= disabledRules_.GetHashCode();
			if (_unknownFields != null)
			{
				num ^= _unknownFields.GetHashCode();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return JsonFormatter.ToDiagnosticString(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void WriteTo(CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output)
		{
			if (FilterUid.Length != 0)
			{
				output.WriteRawTag(10);
				output.WriteString(FilterUid);
			}
			if (FilterType != FilterType.Unknown)
			{
				output.WriteRawTag(16);
				output.WriteEnum((int)this.FilterType);
			}
			this.rules_.WriteTo(ref output, FilterRules._repeated_rules_codec);
			this.disabledRules_.WriteTo(ref output, FilterRules._repeated_disabledRules_codec);
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int num = 0;
			if (FilterUid.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(FilterUid);
			}
			if (FilterType != FilterType.Unknown)
			{
				num += 1 + CodedOutputStream.ComputeEnumSize((int)this.FilterType);
			}
			num += this.rules_.CalculateSize(FilterRules._repeated_rules_codec);
			num += this.disabledRules_.CalculateSize(FilterRules._repeated_disabledRules_codec);
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(FilterRules other)
		{
			if (other == null)
			{
				return;
			}
			if (other.FilterUid.Length != 0)
			{
				FilterUid = other.FilterUid;
			}
			if (other.FilterType != FilterType.Unknown)
			{
				FilterType = other.FilterType;
			}
			this.rules_.Add(other.rules_);
			this.disabledRules_.Add(other.disabledRules_);
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint num;
			while ((num = input.ReadTag()) != 0u)
			{
				if ((num & 7u) == 4u)
				{
					break;
				}
				switch (num)
				{
					default:
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 10u:
						FilterUid = input.ReadString();
						break;
					case 16u:
						FilterType = (FilterType)input.ReadEnum();
						break;
					case 26u:
						rules_.AddEntriesFrom(ref input, FilterRules._repeated_rules_codec);
						break;
					case 34u:
						disabledRules_.AddEntriesFrom(ref input, FilterRules._repeated_disabledRules_codec);
						break;
				}
			}
		}
		#endregion
	}
}
