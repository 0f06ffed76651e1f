/*
 * Describes two protocol buffer messages, KnownApplication and ApplicationInstalledCondition, and
 * defines ApplicationInstalledCondition, which holds a Pattern string and a ConditionType.
 * KnownApplicationReflection builds the shared file descriptor once, in its static constructor,
 * and the message's Descriptor property indexes into it. Data moves through
 * ApplicationInstalledCondition in two ways: WriteTo and CalculateSize emit only the fields that
 * differ from their defaults, and MergeFrom reads tagged fields from a stream or copies them from
 * another instance. Fields with unrecognised tags are kept in _unknownFields, so a read followed
 * by a write carries them through.
 */
using System;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{

    public static class KnownApplicationReflection
    {
        #region Descriptor

        public static pbr::FileDescriptor Descriptor
        {
            get { return descriptor; }
        }
        private static pbr::FileDescriptor descriptor;

        /// <summary>
        /// Joins the pieces that ka.ou returns, base64-decodes the result and builds a descriptor
        /// with no dependencies. The descriptor registers the ConditionType enum and two message
        /// types, and each name array lists properties in field order.
        /// </summary>
        static KnownApplicationReflection()
        {
            byte[] descriptorData =
                global::System.Convert.FromBase64String(
                    ka.ou.Gx() +
                    ka.ou.GY() +
                    ka.ou.Gy() +
                    ka.ou.GZ() +
                    ka.ou.Gz() +
                    ka.ou.gA() +
                    ka.ou.ga() +
                    ka.ou.gB() +
                    ka.ou.gb() +
                    ka.ou.gC() +
                    ka.ou.fx());
            // The order of the GeneratedClrTypeInfo entries sets the MessageTypes indexes, and
            // ApplicationInstalledCondition.Descriptor relies on this message being at index 0.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { },
                new pbr::GeneratedClrTypeInfo(new[] { typeof(global::Sollenix.Service.Models.ConditionType), }, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.ApplicationInstalledCondition), global::Sollenix.Service.Models.ApplicationInstalledCondition.Parser, new[]{ "Pattern", "Type" }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.KnownApplication), global::Sollenix.Service.Models.KnownApplication.Parser, new[]{ "Name", "Displayname", "Icon", "Path", "Actions", "Action", "Internal", "Conditions" }, null, null, null, null)
                }));
        }
        #endregion

    }
    #region Messages
    [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
	[global::System.Runtime.Serialization.DataContractAttribute()]
	public sealed class ApplicationInstalledCondition : pb::IMessage<ApplicationInstalledCondition>, pb::IMessage, IEquatable<ApplicationInstalledCondition>, pb::IDeepCloneable<ApplicationInstalledCondition>, pb::IBufferMessage
    {
        /// <summary>
        /// The parser's factory makes an empty instance and then merges parsed bytes into it.
        /// </summary>
        private static readonly pb::MessageParser<ApplicationInstalledCondition> _parser = new pb::MessageParser<ApplicationInstalledCondition>(() => new ApplicationInstalledCondition());
        /// <summary>
        /// Stays null until a field with an unknown tag is read or merged in, and every use of it
        /// checks for null first.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static pb::MessageParser<ApplicationInstalledCondition> Parser
		{
			get { return _parser; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static pbr::MessageDescriptor Descriptor
		{
			get { return global::Sollenix.Service.Models.KnownApplicationReflection.Descriptor.MessageTypes[0]; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		pbr::MessageDescriptor pb::IMessage.Descriptor
		{
			get { return Descriptor; }
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationInstalledCondition()
        {
        }
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationInstalledCondition(ApplicationInstalledCondition other) : this()
		{
			_pattern = other._pattern;
			_type = other._type;
			// Cloning the unknown-field set, rather than assigning it, keeps the copy from sharing
			// that set with the source. The string and enum fields can be copied directly.
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ApplicationInstalledCondition Clone()
		{
			return new ApplicationInstalledCondition(this);
        }

		/// <summary>Field number for the "pattern" field.</summary>
		public const int PatternFieldNumber = 1;
		
		/// <summary>
		/// The setter rejects null, so Pattern is never null, and the Length checks in hashing,
		/// writing and sizing depend on that.
		/// </summary>
		private string _pattern = ka.ou.e();

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[global::System.Runtime.Serialization.DataMember]
		public string Pattern
		{
			get { return _pattern; }
			set
			{
				// CheckNotNull throws ArgumentNullException for a null value, so the field keeps
				// its old value.
				_pattern = pb::ProtoPreconditions.CheckNotNull(value, ka.ou.F());
			}
		}

		/// <summary>Field number for the "type" field.</summary>
		public const int TypeFieldNumber = 2;
		/// <summary>
		/// RegistryKey is the value treated as unset: InternalWriteTo, CalculateSize and MergeFrom
		/// all skip it.
		/// </summary>
		private global::Sollenix.Service.Models.ConditionType _type = global::Sollenix.Service.Models.ConditionType.RegistryKey;

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		[global::System.Runtime.Serialization.DataMember]
		public global::Sollenix.Service.Models.ConditionType Type
		{
			get { return _type; }
			set
			{
				_type = value;
			}
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as ApplicationInstalledCondition);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(ApplicationInstalledCondition other)
		{
			if (ReferenceEquals(other, null))
			{
				return false;
			}
			if (ReferenceEquals(other, this))
			{
				return true;
			}
			if (Pattern != other.Pattern) return false;
			if (Type != other.Type) return false;
			// object.Equals treats two null unknown-field sets as equal, so messages that never
			// saw unknown tags still compare by their fields alone.
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int hash = 1;
			// Skips the empty default, which keeps the hash consistent with Equals for
			// default-valued fields.
			if (Pattern.Length != 0) hash ^= Pattern.GetHashCode();
			if (Type != 0) hash ^= Type.GetHashCode();
			if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
			return hash;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return pb::JsonFormatter.ToDiagnosticString(this);
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            // WriteRawMessage leads to InternalWriteTo through the IBufferMessage interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext context)
        {
            if (Pattern.Length != 0)
            {
				// Tag 10 is (1 << 3) | 2, meaning field 1 with the length-delimited wire type.
				context.WriteRawTag(10);
				context.WriteString(Pattern);
            }
            if (Type != global::Sollenix.Service.Models.ConditionType.RegistryKey)
            {
				// Tag 16 is (2 << 3) | 0, meaning field 2 as a varint.
				context.WriteRawTag(16);
				context.WriteEnum((int) Type);
            }
            if (_unknownFields != null) {
              _unknownFields.WriteTo(ref context);
            }
        }

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int size = 0;
			if (Pattern.Length != 0) {
				// The cost is one tag byte plus the length prefix and the UTF-8 bytes. For "abc"
				// that is 1 + 1 + 3 = 5.
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Pattern);
			}
			if (Type != global::Sollenix.Service.Models.ConditionType.RegistryKey) {
				size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Type);
			}
			if (_unknownFields != null) {
				// These checks must mirror InternalWriteTo exactly, or the computed size will not
				// match the bytes written.
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(ApplicationInstalledCondition other)
		{
			if (other == null)
			{
				return;
			}
			// Only non-default values overwrite, so a merge can never reset Pattern to empty or
			// Type back to RegistryKey.
			if (other.Pattern.Length != 0)
			{
				Pattern = other.Pattern;
			}
			if (other.Type != global::Sollenix.Service.Models.ConditionType.RegistryKey) {
				Type = other.Type;
			}
			_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            // ReadRawMessage calls back into InternalMergeFrom below.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext context)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = context.ReadTag()) != 0) {
            // Wire type 4 marks the end of a group, so parsing stops there and leaves the rest of
            // the input to the caller.
            if ((tag & 7) == 4) { return; } switch(tag) {
            default:
              // A tag that no case matches is stored, not dropped, so it is written back out
              // unchanged.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref context);
              break;
			case 10: {
              // A repeated occurrence of a field overwrites the earlier one, so the last value
              // wins.
              Pattern = context.ReadString();
              break;
            }
			case 16: {
              // The raw number is cast straight to ConditionType, so a value with no named member
              // is kept as that number.
              Type = (global::Sollenix.Service.Models.ConditionType) context.ReadEnum();
              break;
            }
				}
            }
        }
    }

    #endregion
}
