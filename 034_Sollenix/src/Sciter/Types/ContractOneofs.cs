/*
 * Defines three protocol buffer messages: an auth state with an email, a rule with id, text and
 * enabled flag, and a typed rules operation request. Writing runs WriteTo → WriteRawMessage →
 * InternalWriteTo, emitting set fields in ascending field number, then unknown fields;
 * CalculateSize must test the same conditions so length prefixes match. Parsing runs through
 * Parser or MergeFrom(CodedInputStream) → ReadRawMessage → InternalMergeFrom, which switches on
 * the raw tag and keeps unrecognized tags in _unknownFields so they survive a round trip. The
 * first two messages treat empty or zero values as absent; the request tracks string presence with
 * null.
 */
namespace SolleNix.Sciter.Types
{
	/// <summary>
	/// Message with a single string field; an empty Email counts as unset, so it is neither
	/// written, hashed nor merged over another value.
	/// </summary>
	[global::Sollenix.Commons.Mapping.CreatesMappingFor(typeof(UserAuthState))]
	[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
	public sealed class UserAuthState : global::Google.Protobuf.IMessage<UserAuthState>, global::Google.Protobuf.IMessage, global::System.IEquatable<UserAuthState>, global::Google.Protobuf.IDeepCloneable<UserAuthState>, global::Google.Protobuf.IBufferMessage
	{
		/// <summary>
		/// Stays null until parsing or merging meets a tag this class does not handle; writing,
		/// sizing and hashing all skip it while null.
		/// </summary>
		private global::Google.Protobuf.UnknownFieldSet _unknownFields;
		/// <summary>
		/// Field 1 with the length-delimited wire type 2 gives the tag (1 &lt;&lt; 3) | 2 = 10 that
		/// both InternalWriteTo and InternalMergeFrom use.
		/// </summary>
		public const int EmailFieldNumber = 1;
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.MessageParser<UserAuthState> Parser { get { return _parser; } }
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
			// Resolves to the first message type in AuthReflection's file descriptor; the explicit
			// IMessage.Descriptor below forwards here, and JSON formatting in ToString relies on
			// it.
			get { return global::SolleNix.Sciter.Types.AuthReflection.Descriptor.MessageTypes[0]; }
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
			get { return Descriptor; }
		}
		/// <summary>
		/// Starts as an empty string, not null, so the Length checks in writing, sizing, hashing
		/// and merging never see null.
		/// </summary>
		private string email_ = "";
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserAuthState() {
			OnConstruction();
		}
		/// <summary>
		/// Runs from the parameterless constructor, and so also from the copy constructor through
		/// this(), before the copy overwrites the field.
		/// </summary>
		private void OnConstruction() {
			email_ = string.Empty;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserAuthState(UserAuthState other) : this() {
			// Sharing the string reference is enough because C# strings are immutable; unknown
			// fields go through UnknownFieldSet.Clone rather than plain assignment.
			email_ = other.email_;
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserAuthState Clone() {
			return new UserAuthState(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public string Email {
			get { return email_; }
			set {
				// ProtoPreconditions.CheckNotNull throws ArgumentNullException on null, so the
				// field keeps its non-null rule after any assignment.
				email_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other) {
			return Equals(other as UserAuthState);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(UserAuthState other) {
			if (ReferenceEquals(other, null)) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			// String != compares by ordinal value; the static Equals then handles the case where
			// one or both unknown-field sets are null.
			if (Email != other.Email) return false;
			return Equals(_unknownFields, other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode() {
			// Starts at 1 and XORs in only non-default fields, so a fresh instance with no unknown
			// fields hashes to 1, matching the way serialization skips defaults.
			int hash = 1;
			if (Email.Length != 0) hash ^= Email.GetHashCode();
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString() {
			return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(global::Google.Protobuf.CodedOutputStream output) {
			output.WriteRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output) {
			// An empty Email writes nothing. For Email "ab" the output is tag byte 10, length byte
			// 2, then the two UTF-8 bytes.
			if (Email.Length != 0) {
				output.WriteRawTag(10);
				output.WriteString(Email);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize() {
			int size = 0;
			if (Email.Length != 0) {
				// The leading 1 is the tag, which fits in one varint byte because 10 is below 128;
				// ComputeStringSize adds the length prefix and UTF-8 bytes, so "ab" gives 1 + 1 +
				// 2 = 4.
				size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Email);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(UserAuthState other) {
			if (other == null) {
				return;
			}
			// Only a non-empty Email overwrites, so merging a default message can never clear an
			// existing value; unknown fields from both sides are combined.
			if (other.Email.Length != 0) {
				Email = other.Email;
			}
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(global::Google.Protobuf.CodedInputStream input) {
			// Hands the stream to the buffer-based reader, which ends up calling InternalMergeFrom
			// below.
			input.ReadRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input) {
			uint tag;
			// ReadTag yields 0 when the input or the current length limit is exhausted, which ends
			// the loop.
			while ((tag = input.ReadTag()) != 0) {
				if ((tag & 7) == 4) {
					// Abort on any end group tag.
					return;
				}
				switch(tag) {
					// Any tag not listed, including field 1 arriving with a different wire type,
					// is kept as an unknown field instead of being dropped.
					default:
						_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 10: {
						Email = input.ReadString();
						break;
					}
				}
			}
		}
		/// <summary>
		/// Each parse call uses this factory to create a fresh, empty instance to merge into.
		/// </summary>
		private static readonly global::Google.Protobuf.MessageParser<UserAuthState> _parser = new global::Google.Protobuf.MessageParser<UserAuthState>(() => new UserAuthState());
	}

	/// <summary>
	/// Message for one rule: a 64-bit id, rule text and an enabled flag, each treated as unset when
	/// it holds 0, "" or false.
	/// </summary>
	[global::Sollenix.Commons.Mapping.CreatesMappingFor(typeof(UserRule))]
	[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
	public sealed class UserRule : global::Google.Protobuf.IMessage<UserRule>, global::Google.Protobuf.IMessage, global::System.IEquatable<UserRule>, global::Google.Protobuf.IDeepCloneable<UserRule>, global::Google.Protobuf.IBufferMessage
	{
		private global::Google.Protobuf.UnknownFieldSet _unknownFields;
		/// <summary>
		/// Tags follow (field &lt;&lt; 3) | wire type: Id is 1 varint → 8, Rule is 2
		/// length-delimited → 18, Enabled is 3 varint → 24.
		/// </summary>
		public const int IdFieldNumber = 1;
		private long id_;
		public const int RuleFieldNumber = 2;
		public const int EnabledFieldNumber = 3;
		private bool enabled_;
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.MessageParser<UserRule> Parser { get { return _parser; } }
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
			// Comes from UserRuleReflection, a different descriptor file from the one
			// UserAuthState uses.
			get { return global::SolleNix.Sciter.Types.UserRuleReflection.Descriptor.MessageTypes[0]; }
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
			get { return Descriptor; }
		}
		private string rule_ = "";
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserRule() {
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserRule(UserRule other) : this() {
			// All three values are immutable types, so plain assignment gives an independent copy
			// of the fields.
			id_ = other.id_;
			rule_ = other.rule_;
			enabled_ = other.enabled_;
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserRule Clone() {
			return new UserRule(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public long Id {
			get { return id_; }
			set {
				id_ = value;
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public string Rule {
			get { return rule_; }
			set {
				rule_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Enabled {
			get { return enabled_; }
			set {
				enabled_ = value;
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other) {
			return Equals(other as UserRule);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(UserRule other) {
			if (ReferenceEquals(other, null)) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (Id != other.Id) return false;
			if (Rule != other.Rule) return false;
			if (Enabled != other.Enabled) return false;
			return Equals(_unknownFields, other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode() {
			int hash = 1;
			// Only non-default fields contribute, so a rule with Id 0, empty Rule and Enabled
			// false hashes like an empty message.
			if (Id != 0L) hash ^= Id.GetHashCode();
			if (Rule.Length != 0) hash ^= Rule.GetHashCode();
			if (Enabled != false) hash ^= Enabled.GetHashCode();
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString() {
			return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(global::Google.Protobuf.CodedOutputStream output) {
			output.WriteRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output) {
			// Id is written as a plain int64 varint, so any negative Id takes the full ten bytes
			// on the wire.
			if (Id != 0L) {
				output.WriteRawTag(8);
				output.WriteInt64(Id);
			}
			if (Rule.Length != 0) {
				output.WriteRawTag(18);
				output.WriteString(Rule);
			}
			if (Enabled != false) {
				output.WriteRawTag(24);
				output.WriteBool(Enabled);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize() {
			int size = 0;
			if (Id != 0L) {
				// Example: Id 300 needs two varint bytes (0xAC 0x02), so this adds 1 + 2 = 3.
				size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeInt64Size(Id);
			}
			if (Rule.Length != 0) {
				size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Rule);
			}
			if (Enabled != false) {
				// One tag byte plus a single byte for true; false is never written.
				size += 1 + 1;
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(UserRule other) {
			if (other == null) {
				return;
			}
			// Zero, empty and false in the source are skipped, so a merge cannot reset Id to 0 or
			// Enabled from true to false.
			if (other.Id != 0L) {
				Id = other.Id;
			}
			if (other.Rule.Length != 0) {
				Rule = other.Rule;
			}
			if (other.Enabled != false) {
				Enabled = other.Enabled;
			}
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(global::Google.Protobuf.CodedInputStream input) {
			input.ReadRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input) {
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				if ((tag & 7) == 4) {
					// Abort on any end group tag.
					return;
				}
				switch(tag) {
					default:
						_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					// Each case sets the field through its property; a later occurrence of the
					// same tag replaces the earlier value.
					case 8: {
						Id = input.ReadInt64();
						break;
					}
					case 18: {
						Rule = input.ReadString();
						break;
					}
					case 24: {
						Enabled = input.ReadBool();
						break;
					}
				}
			}
		}
		private static readonly global::Google.Protobuf.MessageParser<UserRule> _parser = new global::Google.Protobuf.MessageParser<UserRule>(() => new UserRule());
	}

	/// <summary>
	/// Request message carrying a UserRulesType plus two optional strings, Rules and FilePath,
	/// whose presence is tracked separately from their content.
	/// </summary>
	[global::Sollenix.Commons.Mapping.CreatesMappingFor(typeof(UserRulesTypedOperationRequest))]
	[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
	public sealed class UserRulesTypedOperationRequest : global::Google.Protobuf.IMessage<UserRulesTypedOperationRequest>, global::Google.Protobuf.IMessage, global::System.IEquatable<UserRulesTypedOperationRequest>, global::Google.Protobuf.IDeepCloneable<UserRulesTypedOperationRequest>, global::Google.Protobuf.IBufferMessage
	{
		private global::Google.Protobuf.UnknownFieldSet _unknownFields;
		public const int TypeFieldNumber = 1;
		/// <summary>
		/// Starts as the enum's zero value; the code treats UserRulesType.Unknown as unset when
		/// writing, sizing, hashing and merging.
		/// </summary>
		private global::SolleNix.Sciter.Types.UserRulesType type_;
		public const int RulesFieldNumber = 2;
		public const int FilePathFieldNumber = 3;
		/// <summary>
		/// Null means file_path is absent; unlike the strings in UserRule there is no ""
		/// initializer.
		/// </summary>
		private string filePath_;
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.MessageParser<UserRulesTypedOperationRequest> Parser { get { return _parser; } }
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor {
			get { return global::SolleNix.Sciter.Types.UserRuleReflection.Descriptor.MessageTypes[8]; }
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		global::Google.Protobuf.Reflection.MessageDescriptor global::Google.Protobuf.IMessage.Descriptor {
			get { return Descriptor; }
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserRulesTypedOperationRequest() {
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserRulesTypedOperationRequest(UserRulesTypedOperationRequest other) : this() {
			type_ = other.type_;
			// Copying the raw fields, including null, keeps HasRules and HasFilePath the same in
			// the copy.
			rules_ = other.rules_;
			filePath_ = other.filePath_;
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public UserRulesTypedOperationRequest Clone() {
			return new UserRulesTypedOperationRequest(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public global::SolleNix.Sciter.Types.UserRulesType Type {
			get { return type_; }
			set {
				type_ = value;
			}
		}
		private static readonly string RulesDefaultValue = "";

		private string rules_;
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public string Rules {
			// Reading an unset field returns "", but because the setter rejects null, only
			// ClearRules can make the field unset again.
			get { return rules_ ?? RulesDefaultValue; }
			set {
				rules_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
			}
		}
		/// <summary>Gets whether the "rules" field is set</summary>
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool HasRules {
			// True even when Rules was set to "", which still gets written.
			get { return rules_ != null; }
		}
		/// <summary>Clears the value of the "rules" field</summary>
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void ClearRules() {
			rules_ = null;
		}
		private static readonly string FilePathDefaultValue = "";

		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public string FilePath {
			get { return filePath_ ?? FilePathDefaultValue; }
			set {
				filePath_ = global::Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
			}
		}
		/// <summary>Gets whether the "file_path" field is set</summary>
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool HasFilePath {
			get { return filePath_ != null; }
		}
		/// <summary>Clears the value of the "file_path" field</summary>
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void ClearFilePath() {
			filePath_ = null;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other) {
			return Equals(other as UserRulesTypedOperationRequest);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(UserRulesTypedOperationRequest other) {
			if (ReferenceEquals(other, null)) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (Type != other.Type) return false;
			if (Rules != other.Rules) return false;
			if (FilePath != other.FilePath) return false;
			return Equals(_unknownFields, other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode() {
			int hash = 1;
			// Whether the strings contribute depends on presence, not on their being non-empty.
			if (Type != global::SolleNix.Sciter.Types.UserRulesType.Unknown) hash ^= Type.GetHashCode();
			if (HasRules) hash ^= Rules.GetHashCode();
			if (HasFilePath) hash ^= FilePath.GetHashCode();
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString() {
			return global::Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(global::Google.Protobuf.CodedOutputStream output) {
			output.WriteRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalWriteTo(ref global::Google.Protobuf.WriteContext output) {
			if (Type != global::SolleNix.Sciter.Types.UserRulesType.Unknown) {
				output.WriteRawTag(8);
				output.WriteEnum((int) Type);
			}
			// Present strings are written even when empty: FilePath "" yields tag byte 26 and
			// length byte 0, two bytes in all.
			if (HasRules) {
				output.WriteRawTag(18);
				output.WriteString(Rules);
			}
			if (HasFilePath) {
				output.WriteRawTag(26);
				output.WriteString(FilePath);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize() {
			int size = 0;
			if (Type != global::SolleNix.Sciter.Types.UserRulesType.Unknown) {
				// ComputeEnumSize sizes the value like an int32 varint, so a negative enum number
				// counts as ten bytes.
				size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Type);
			}
			if (HasRules) {
				size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(Rules);
			}
			if (HasFilePath) {
				size += 1 + global::Google.Protobuf.CodedOutputStream.ComputeStringSize(FilePath);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(UserRulesTypedOperationRequest other) {
			if (other == null) {
				return;
			}
			if (other.Type != global::SolleNix.Sciter.Types.UserRulesType.Unknown) {
				Type = other.Type;
			}
			// Presence decides the merge, so an explicitly empty Rules in other replaces a
			// non-empty value here.
			if (other.HasRules) {
				Rules = other.Rules;
			}
			if (other.HasFilePath) {
				FilePath = other.FilePath;
			}
			_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(global::Google.Protobuf.CodedInputStream input) {
			input.ReadRawMessage(this);
		}
		[global::System.Diagnostics.DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void global::Google.Protobuf.IBufferMessage.InternalMergeFrom(ref global::Google.Protobuf.ParseContext input) {
			uint tag;
			while ((tag = input.ReadTag()) != 0) {
				if ((tag & 7) == 4) {
					// Abort on any end group tag.
					return;
				}
				switch(tag) {
					default:
						_unknownFields = global::Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
					case 8: {
						// A number with no named UserRulesType member is still cast and kept in
						// type_, not moved to unknown fields.
						type_ = (global::SolleNix.Sciter.Types.UserRulesType) input.ReadEnum();
						break;
					}
					case 18: {
						// Assigning through the property marks the field present even when the
						// payload is an empty string.
						Rules = input.ReadString();
						break;
					}
					case 26: {
						FilePath = input.ReadString();
						break;
					}
				}
			}
		}
		private static readonly global::Google.Protobuf.MessageParser<UserRulesTypedOperationRequest> _parser = new global::Google.Protobuf.MessageParser<UserRulesTypedOperationRequest>(() => new UserRulesTypedOperationRequest());
	}

}
