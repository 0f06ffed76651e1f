using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace Sollenix.Global.Model.Protobuf {
	[DebuggerDisplay("{ToString(),nq}")]
	[DataContract]
	public sealed class AntiDpiConfiguration : IMessage<AntiDpiConfiguration>, IMessage, IEquatable<AntiDpiConfiguration>, IDeepCloneable<AntiDpiConfiguration>, IBufferMessage {
		private static readonly MessageParser<AntiDpiConfiguration> _parser = new MessageParser<AntiDpiConfiguration>(() => new AntiDpiConfiguration());
		private UnknownFieldSet _unknownFields;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageParser<AntiDpiConfiguration> Parser => _parser;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => TrackingProtectionSettingsReflection.Descriptor.MessageTypes[2];

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		public const int EnabledFieldNumber = 1;

		private bool enabled_;

		public const int HttpSpaceJugglingFieldNumber = 2;

		private bool httpSpaceJuggling_;

		public const int ClientHelloSplitFragmentSizeFieldNumber = 3;

		private uint clientHelloSplitFragmentSize_;

		public const int HttpSplitFragmentSizeFieldNumber = 4;

		private uint httpSplitFragmentSize_;

		public const int ClientHelloSplitStrategyFieldNumber = 5;

		private ClientHelloSplitStrategy clientHelloSplitStrategy_;

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public AntiDpiConfiguration() {
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public AntiDpiConfiguration(AntiDpiConfiguration other) : this() {
			enabled_ = other.enabled_;
			httpSpaceJuggling_ = other.httpSpaceJuggling_;
			clientHelloSplitFragmentSize_ = other.clientHelloSplitFragmentSize_;
			httpSplitFragmentSize_ = other.httpSplitFragmentSize_;
			clientHelloSplitStrategy_ = other.clientHelloSplitStrategy_;
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public AntiDpiConfiguration Clone() {
			return new AntiDpiConfiguration(this);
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

		[DataMember]
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool HttpSpaceJuggling {
			get {
				return httpSpaceJuggling_;
			}
			set {
				httpSpaceJuggling_ = value;
			}
		}

		[DataMember]
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public uint ClientHelloSplitFragmentSize {
			get {
				return clientHelloSplitFragmentSize_;
			}
			set {
				clientHelloSplitFragmentSize_ = value;
			}
		}

		[DataMember]
		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public uint HttpSplitFragmentSize {
			get {
				return httpSplitFragmentSize_;
			}
			set {
				httpSplitFragmentSize_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		[DataMember]
		public ClientHelloSplitStrategy ClientHelloSplitStrategy {
			get {
				return clientHelloSplitStrategy_;
			}
			set {
				clientHelloSplitStrategy_ = value;
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override bool Equals(object other) {
			return Equals(other as AntiDpiConfiguration);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public bool Equals(AntiDpiConfiguration other) {
			if (other == null) {
				return false;
			}
			if (Object.ReferenceEquals(other, this)) {
				return true;
			}
			if (Enabled != other.Enabled) {
				return false;
			}
			if (HttpSpaceJuggling != other.HttpSpaceJuggling) {
				return false;
			}
			if (ClientHelloSplitFragmentSize != other.ClientHelloSplitFragmentSize) {
				return false;
			}
			if (HttpSplitFragmentSize != other.HttpSplitFragmentSize) {
				return false;
			}
			if (ClientHelloSplitStrategy != other.ClientHelloSplitStrategy) {
				return false;
			}
			return Object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public override int GetHashCode() {
			int num = 1;
			if (Enabled) {
				num ^= Enabled.GetHashCode();
			}
			if (HttpSpaceJuggling) {
				num ^= HttpSpaceJuggling.GetHashCode();
			}
			if (ClientHelloSplitFragmentSize != 0) {
				num ^= ClientHelloSplitFragmentSize.GetHashCode();
			}
			if (HttpSplitFragmentSize != 0) {
				num ^= HttpSplitFragmentSize.GetHashCode();
			}
			if (ClientHelloSplitStrategy != 0) {
				num ^= ClientHelloSplitStrategy.GetHashCode();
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
			if (Enabled) {
				output.WriteRawTag(8);
				output.WriteBool(Enabled);
			}
			if (HttpSpaceJuggling) {
				output.WriteRawTag(16);
				output.WriteBool(HttpSpaceJuggling);
			}
			if (ClientHelloSplitFragmentSize != 0) {
				output.WriteRawTag(24);
				output.WriteUInt32(ClientHelloSplitFragmentSize);
			}
			if (HttpSplitFragmentSize != 0) {
				output.WriteRawTag(32);
				output.WriteUInt32(HttpSplitFragmentSize);
			}
			if (ClientHelloSplitStrategy != 0) {
				output.WriteRawTag(40);
				output.WriteEnum((int)ClientHelloSplitStrategy);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public int CalculateSize() {
			int num = 0;
			if (Enabled) {
				num += 2;
			}
			if (HttpSpaceJuggling) {
				num += 2;
			}
			if (ClientHelloSplitFragmentSize != 0) {
				num += 1 + CodedOutputStream.ComputeUInt32Size(ClientHelloSplitFragmentSize);
			}
			if (HttpSplitFragmentSize != 0) {
				num += 1 + CodedOutputStream.ComputeUInt32Size(HttpSplitFragmentSize);
			}
			if (ClientHelloSplitStrategy != 0) {
				num += 1 + CodedOutputStream.ComputeEnumSize((int)ClientHelloSplitStrategy);
			}
			if (_unknownFields != null) {
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[GeneratedCode("protoc", null)]
		public void MergeFrom(AntiDpiConfiguration other) {
			if (other == null) {
				return;
			}
			if (other.Enabled) {
				Enabled = other.Enabled;
			}
			if (other.HttpSpaceJuggling) {
				HttpSpaceJuggling = other.HttpSpaceJuggling;
			}
			if (other.ClientHelloSplitFragmentSize != 0) {
				ClientHelloSplitFragmentSize = other.ClientHelloSplitFragmentSize;
			}
			if (other.HttpSplitFragmentSize != 0) {
				HttpSplitFragmentSize = other.HttpSplitFragmentSize;
			}
			if (other.ClientHelloSplitStrategy != 0) {
				ClientHelloSplitStrategy = other.ClientHelloSplitStrategy;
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
				case 8u:
					Enabled = input.ReadBool();
					break;
				case 16u:
					HttpSpaceJuggling = input.ReadBool();
					break;
				case 24u:
					ClientHelloSplitFragmentSize = input.ReadUInt32();
					break;
				case 32u:
					HttpSplitFragmentSize = input.ReadUInt32();
					break;
				case 40u:
					ClientHelloSplitStrategy = (ClientHelloSplitStrategy)input.ReadEnum();
					break;
				}
			}
		}
	}
}
