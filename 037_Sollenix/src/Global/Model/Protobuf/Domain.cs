using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Sollenix.Global.Model.Protobuf {
	[DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
	public sealed class Domain : IMessage<Domain>, IMessage, IEquatable<Domain>, IDeepCloneable<Domain>, IBufferMessage {
		private static readonly MessageParser<Domain> _parser = new MessageParser<Domain>(() => new Domain());
		private UnknownFieldSet _unknownFields;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<Domain> Parser => _parser;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		// DomainReflection's descriptor bytes do not parse; the shared-settings descriptor, which the domains
		// lists holding this message come from, describes the same three fields.
		public static MessageDescriptor Descriptor => SharedSettingsReflection.Descriptor.MessageTypes.First(m => m.ClrType == typeof(Domain));

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		public const int UidFieldNumber = 1;

		private string uid_ = "";

		public const int NameFieldNumber = 2;

		private string name_ = "";

		public const int EnabledFieldNumber = 3;

		private bool enabled_;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public Domain() {
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public Domain(Domain other) : this() {
			uid_ = other.uid_;
			name_ = other.name_;
			enabled_ = other.enabled_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public Domain Clone() {
			return new Domain(this);
		}

		[DataMember]
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string Uid {
			get {
				return uid_;
			}
			set {
				uid_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DataMember]
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public string Name {
			get {
				return name_;
			}
			set {
				name_ = ProtoPreconditions.CheckNotNull<string>(value, "value");
			}
		}

		[DataMember]
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Enabled {
			get {
				return enabled_;
			}
			set {
				enabled_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other) {
			return Equals(other as Domain);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(Domain other) {
			if (other == null) {
				return false;
			}
			if (Object.ReferenceEquals(other, this)) {
				return true;
			}
			if (Uid != other.Uid) {
				return false;
			}
			if (Name != other.Name) {
				return false;
			}
			if (Enabled != other.Enabled) {
				return false;
			}
			return Object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode() {
			int num = 1;
			if (Uid.Length != 0) {
				num ^= Uid.GetHashCode();
			}
			if (Name.Length != 0) {
				num ^= Name.GetHashCode();
			}
			if (Enabled) {
				num ^= Enabled.GetHashCode();
			}
			if (_unknownFields != null) {
				num ^= _unknownFields.GetHashCode();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override string ToString() {
			return JsonFormatter.ToDiagnosticString(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void WriteTo(CodedOutputStream output) {
			output.WriteRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output) {
			if (Uid.Length != 0) {
				output.WriteRawTag(10);
				output.WriteString(Uid);
			}
			if (Name.Length != 0) {
				output.WriteRawTag(18);
				output.WriteString(Name);
			}
			if (Enabled) {
				output.WriteRawTag(24);
				output.WriteBool(Enabled);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int CalculateSize() {
			int num = 0;
			if (Uid.Length != 0) {
				num += 1 + CodedOutputStream.ComputeStringSize(Uid);
			}
			if (Name.Length != 0) {
				num += 1 + CodedOutputStream.ComputeStringSize(Name);
			}
			if (Enabled) {
				num += 2;
			}
			if (_unknownFields != null) {
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(Domain other) {
			if (other == null) {
				return;
			}
			if (other.Uid.Length != 0) {
				Uid = other.Uid;
			}
			if (other.Name.Length != 0) {
				Name = other.Name;
			}
			if (other.Enabled) {
				Enabled = other.Enabled;
			}
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input) {
			input.ReadRawMessage(this);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
			uint num;
			while ((num = input.ReadTag()) != 0) {
				if ((num & 7u) == 4) {
					break;
				}
				switch (num) {
				default:
					_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
				case 10u:
					Uid = input.ReadString();
					break;
				case 18u:
					Name = input.ReadString();
					break;
				case 24u:
					Enabled = input.ReadBool();
					break;
				}
			}
		}
	}
}
