using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    #region Messages

    /// <summary>
    ///     Описывает домен, используемый в исключениях.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class Domain : IMessage<Domain>, IBufferMessage
    {
        /// <summary>Field number for the "uid" field.</summary>
        public const int UidFieldNumber = 1;

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 2;

        /// <summary>Field number for the "enabled" field.</summary>
        public const int EnabledFieldNumber = 3;

        /// <summary>
        /// The parser builds each message through the parameterless constructor, so a parsed Domain
        /// starts with an empty Uid and Name and Enabled false before fields are read.
        /// </summary>
        private static readonly MessageParser<Domain> _parser = new MessageParser<Domain>(() => new Domain());

        private Google.Protobuf.UnknownFieldSet _unknownFields;
        private bool enabled_;

        private string uid_ = "";
        private string name_ = "";

        #region Constructors

        /// <summary>
        ///     Инциализирует новый экземпляр.
        /// </summary>
        /// <param name="domainUrl">Доменная зона НЕ В <see cref="Constants.PunyCode">Punicode</see> кодировке</param>
        /// <param name="enabled">Состояние включенности</param>
        public Domain(string domainUrl, bool enabled)
        {
            // domainUrl must not be null. This assignment bypasses the Name setter's null check,
            // and the Length reads in GetHashCode, CalculateSize and InternalWriteTo would then
            // throw. The constructor does not chain to this(), but the field initializers still
            // run, so Uid starts as an empty string.
            name_ = domainUrl;
            enabled_ = enabled;
        }

        #endregion

        #region Properties

        /// <summary>Gets the parser.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<Domain> Parser
        {
            get { return _parser; }
        }

        /// <summary>Gets the descriptor for this message.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            // The index is this message's position in DomainReflection's file descriptor and must
            // stay in step with the order there. DomainsList uses 2 and DomainsListOperationResult
            // uses 3.
            get { return DomainReflection.Descriptor.MessageTypes[0]; }
        }

        /// <summary>Gets the descriptor for this message.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Constructor
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Domain()
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Domain(Domain other) : this()
        {
            uid_ = other.uid_;
            name_ = other.name_;
            enabled_ = other.enabled_;
            // UnknownFieldSet.Clone returns null for a null set, so a source without unknown
            // fields gives a copy without them.
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        ///     Creates a deep clone of this object.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Domain Clone()
        {
            return new Domain(this);
        }

        /// <summary>
        ///     uid
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Uid
        {
            get { return uid_; }
            // CheckNotNull throws ArgumentNullException for null. Use an empty string for no uid,
            // which is also the value left off the wire.
            set { uid_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>
        ///     name
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Name
        {
            get { return name_; }
            set { name_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>
        ///     enabled
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Enabled
        {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        /// <summary>
        ///     Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as Domain);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="Domain" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="Domain" /> to compare with this instance.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="Domain" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Domain other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Uid != other.Uid)
            {
                return false;
            }
            if (Name != other.Name)
            {
                return false;
            }
            if (Enabled != other.Enabled)
            {
                return false;
            }
            // Unknown fields take part in equality. Two values read from bytes that differ only in
            // unrecognised fields are therefore unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        ///     GetHashCode
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            // Defaults are skipped, mirroring the wire format. True hashes to 1, so when every
            // other part is default, XOR with the starting 1 gives 0.
            var hash = 1;
            if (Uid.Length != 0)
            {
                hash ^= Uid.GetHashCode();
            }
            if (Name.Length != 0)
            {
                hash ^= Name.GetHashCode();
            }
            if (Enabled)
            {
                hash ^= Enabled.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        ///     Преобразует данный объект в json-представление.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        ///     Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            // WriteRawMessage calls back into InternalWriteTo, so both entry points produce the
            // same bytes.
            output.WriteRawMessage(this);
        }

        /// <summary>
        ///     Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Fields holding their default value (empty string, false) are not written, so a
            // reader cannot tell an unset field from one set to its default. Each condition here
            // must match the one in CalculateSize, because a nested message is prefixed with that
            // computed length. Fields go out in ascending field number, with unknown fields last.
            if (Uid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Uid);
            }
            if (Name.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(Name);
            }
            if (Enabled != false)
            {
                output.WriteRawTag(24);
                output.WriteBool(Enabled);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        ///     Calculates the size of the data, in bytes, when written to a coded output stream.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (Uid.Length != 0)
            {
                // One byte for the tag (field numbers up to 15 fit in a single tag byte), plus the
                // varint length prefix and the UTF-8 bytes. For example, "a.ru" costs 1 + 1 + 4 =
                // 6 bytes.
                size += 1 + CodedOutputStream.ComputeStringSize(Uid);
            }
            if (Name.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Name);
            }
            if (Enabled != false)
            {
                // One tag byte plus one varint byte for true.
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        ///     Merges the given message into this one.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Domain other)
        {
            if (other == null)
            {
                return;
            }
            // Only non-default values overwrite. An empty Uid or Name and a false Enabled in other
            // are treated as absent, so a merge can never clear a string or switch Enabled from
            // true to false. Use the setters for that.
            if (other.Uid.Length != 0)
            {
                Uid = other.Uid;
            }
            if (other.Name.Length != 0)
            {
                Name = other.Name;
            }
            if (other.Enabled != false)
            {
                Enabled = other.Enabled;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        ///     Merges data from the given coded input stream into this message.
        /// </summary>
        /// <param name="input">The coded input stream from which to merge data. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        ///     Merges data from the given coded input stream into this message.
        /// </summary>
        /// <param name="input">The coded input stream from which to merge data. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group, so reading stops and control returns to
                // whoever is reading the enclosing group. A tag of 0 ends the loop at the end of
                // the input.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                default:
                    // Unrecognised fields are kept rather than dropped. InternalWriteTo writes
                    // them back out, so they survive a parse and write round trip.
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                // Each tag is (field number << 3) | wire type. So 10 is field 1 length-delimited
                // (1<<3|2), 18 is field 2 length-delimited (2<<3|2), and 24 is field 3 varint
                // (3<<3|0). These values must match the WriteRawTag calls in InternalWriteTo.
                case 10:
                    Uid = input.ReadString();
                    break;
                case 18:
                    Name = input.ReadString();
                    break;
                case 24:
                    Enabled = input.ReadBool();
                    break;
                }
            }
        }

        #endregion
    }

    /// <summary>
    ///     Описывает список доменов, используемый в исключениях.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DomainsList : IMessage<DomainsList>, IBufferMessage
    {
        /// <summary>Field number for the "uid" field.</summary>
        public const int UidFieldNumber = 1;

        /// <summary>Field number for the "enabled" field.</summary>
        public const int EnabledFieldNumber = 2;

        /// <summary>Field number for the "domains" field.</summary>
        public const int DomainsFieldNumber = 3;

        private static readonly MessageParser<DomainsList> _parser = new MessageParser<DomainsList>(() => new DomainsList());
        /// <summary>
        /// 26 = (3 &lt;&lt; 3) | 2, which is field 3, length-delimited. Each Domain is written as
        /// its own tag, length and body, and reading appends one entry per occurrence.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<Domain> _repeated_domains_codec = Google.Protobuf.FieldCodec.ForMessage(26, global::SolleNix.Sciter.Types.Domain.Parser);

        #region Fields

        private Google.Protobuf.UnknownFieldSet _unknownFields;
        private bool enabled_;

        private readonly RepeatedField<Domain> domains_ = new RepeatedField<Domain>();
        private string uid_ = "";

        #endregion

        #region Properties

        /// <summary>Gets the parser.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<DomainsList> Parser
        {
            get { return _parser; }
        }

        /// <summary>Gets the descriptor for this message.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return DomainReflection.Descriptor.MessageTypes[2]; }
        }

        /// <summary>Gets the descriptor for this message.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsList()
        {
        }

        /// <summary>
        ///     Инициализирует новый экземпляр.
        /// </summary>
        public DomainsList(bool enabled)
            : this()
        {
            this.enabled_ = enabled;
        }

        /// <summary>
        ///     Иницаилизирует новый экземпляр.
        /// </summary>
        /// <param name="domains">Домены <see cref="SolleNix.Sciter.Types.Domain">Типа</see></param>
        /// <param name="enabled">Состояние списка</param>
        public DomainsList(IEnumerable<Domain> domains, bool enabled)
            : this(enabled)
        {
            enabled_ = enabled;
            // A null sequence yields an empty list with the given state instead of throwing.
            if (domains == null)
            {
                return;
            }
            domains_.AddRange(domains);
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsList(DomainsList other) : this()
        {
            uid_ = other.uid_;
            enabled_ = other.enabled_;
            // The readonly field may still be assigned here because this is a constructor. Clone
            // copies each Domain, so edits to the copy's entries do not reach other.
            domains_ = other.domains_.Clone();
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        /// <summary>
        ///     Creates a deep clone of this object.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsList Clone()
        {
            return new DomainsList(this);
        }

        /// <summary>
        ///     uid
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string Uid
        {
            get { return uid_; }
            set { uid_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>
        ///     enabled
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Enabled
        {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        /// <summary>
        ///     domains
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public RepeatedField<Domain> Domains
        {
            get { return domains_; }
        }

        /// <summary>
        ///     Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DomainsList);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="DomainsList" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="DomainsList" /> to compare with this instance.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="DomainsList" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DomainsList other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (Uid != other.Uid)
            {
                return false;
            }
            if (Enabled != other.Enabled)
            {
                return false;
            }
            // RepeatedField equality compares element by element in order, so the same domains in
            // a different order are unequal.
            if (!domains_.Equals(other.domains_))
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        ///     GetHashCode
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            if (Uid.Length != 0)
            {
                hash ^= Uid.GetHashCode();
            }
            if (Enabled != false)
            {
                hash ^= Enabled.GetHashCode();
            }
            // The list's hash is always mixed in, even when the list is empty, matching Equals,
            // which always compares the lists.
            hash ^= domains_.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        ///     Преобразует данный объект в json-представление.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        ///     Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        /// <summary>
        ///     Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (Uid.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(Uid);
            }
            if (Enabled != false)
            {
                output.WriteRawTag(16);
                output.WriteBool(Enabled);
            }
            // Writes nothing for an empty list. Otherwise each entry goes out under tag 26, in
            // list order.
            domains_.WriteTo(ref output, _repeated_domains_codec);
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        ///     Calculates the size of the data, in bytes, when written to a coded output stream.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (Uid.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(Uid);
            }
            if (Enabled != false)
            {
                size += 1 + 1;
            }
            // Adds tag, length prefix and body for every entry, and gives zero for an empty list.
            size += domains_.CalculateSize(_repeated_domains_codec);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        ///     Merges the given message into this one.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DomainsList other)
        {
            if (other == null)
            {
                return;
            }
            // As in Domain.MergeFrom, an empty Uid or a false Enabled in other is treated as
            // absent, so merging cannot clear Uid or turn the list off.
            if (other.Uid.Length != 0)
            {
                Uid = other.Uid;
            }
            if (other.Enabled != false)
            {
                Enabled = other.Enabled;
            }
            // Appends other's entries after the existing ones. Nothing is de-duplicated, so
            // merging the same list twice lists every domain twice.
            domains_.Add(other.domains_);
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        ///     Merges data from the given coded input stream into this message.
        /// </summary>
        /// <param name="input">The coded input stream from which to merge data. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        ///     Merges data from the given coded input stream into this message.
        /// </summary>
        /// <param name="input">The coded input stream from which to merge data. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    Uid = input.ReadString();
                    break;
                // 16 is field 2 as a varint (2<<3|0). 26 is field 3 length-delimited (3<<3|2), the
                // same tag used by _repeated_domains_codec.
                case 16:
                    Enabled = input.ReadBool();
                    break;
                case 26:
                    domains_.AddEntriesFrom(ref input, _repeated_domains_codec);
                    break;
                }
            }
        }

        #endregion
    }

    /// <summary>
    ///     Результат одного из операций над <see cref="DomainsList">списком исключений</see>.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class DomainsListOperationResult : IMessage<DomainsListOperationResult>, IBufferMessage
    {
        /// <summary>Field number for the "operationResult" field.</summary>
        public const int OperationResultFieldNumber = 1;

        /// <summary>Field number for the "domainsList" field.</summary>
        public const int DomainsListFieldNumber = 2;

        /// <summary>
        /// Parsing starts from the parameterless constructor, so a parsed result always has both
        /// parts allocated, even when the input carries neither field.
        /// </summary>
        private static readonly MessageParser<DomainsListOperationResult> _parser = new MessageParser<DomainsListOperationResult>(() => new DomainsListOperationResult());

        #region Constructors

        /// <summary>
        ///     Constructor
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsListOperationResult()
        {
            OnConstruction();
        }

        /// <summary>
        ///     Инициализирует данные объекта
        /// </summary>
        /// <param name="operationResult">Состояние завершения операции</param>
        /// <param name="domainsList">Список доменов</param>
        public DomainsListOperationResult(OperationResult operationResult, DomainsList domainsList)
        {
            // This constructor does not chain to this(), so OnConstruction is skipped and a null
            // argument stays null. A null part is then left out of hashing, sizing and writing. A
            // message parsed back from those bytes gets a fresh empty instance from the
            // parameterless constructor, so the round-tripped copy no longer equals the original.
            this.operationResult_ = operationResult;
            this.domainsList_ = domainsList;
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsListOperationResult(DomainsListOperationResult other) : this()
        {
            // This constructor chains to this(), so OnConstruction allocates first and those
            // instances are replaced here. A null part in other stays null in the copy.
            operationResult_ = other.operationResult_ != null ? other.operationResult_.Clone() : null;
            domainsList_ = other.domainsList_ != null ? other.domainsList_.Clone() : null;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        #endregion

        #region Fields

        private Google.Protobuf.UnknownFieldSet _unknownFields;

        private OperationResult operationResult_;
        private DomainsList domainsList_;

        #endregion

        #region Properties

        /// <summary>Gets the parser.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<DomainsListOperationResult> Parser
        {
            get { return _parser; }
        }

        /// <summary>Gets the descriptor for this message.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return DomainReflection.Descriptor.MessageTypes[3]; }
        }

        /// <summary>Gets the descriptor for this message.</summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        #endregion

        #region Methods

        private void OnConstruction()
        {
            // Both parts start as empty instances, so a default-built result always writes fields
            // 1 and 2. Each costs two bytes (tag plus a zero length) even when the sub-message has
            // no content.
            operationResult_ = new OperationResult();
            domainsList_ = new DomainsList();
        }

        /// <summary>
        ///     Creates a deep clone of this object.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsListOperationResult Clone()
        {
            return new DomainsListOperationResult(this);
        }

        /// <summary>
        ///     Состяние завершения операции в <see cref="DomainsListOperationResult">листе</see>
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public OperationResult OperationResult
        {
            get { return operationResult_; }
            set { operationResult_ = value; }
        }

        /// <summary>
        ///     Список доменов
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DomainsList DomainsList
        {
            get { return domainsList_; }
            set { domainsList_ = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DomainsListOperationResult);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="DomainsListOperationResult" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="DomainsListOperationResult" /> to compare with this instance.</param>
        /// <returns>
        ///     <c>true</c> if the specified <see cref="DomainsListOperationResult" /> is equal to this instance; otherwise,
        ///     <c>false</c>.
        /// </returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DomainsListOperationResult other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // The static object.Equals handles null parts. Two nulls are equal, but null and an
            // empty instance are not, even though only the empty instance is written.
            if (!Equals(OperationResult, other.OperationResult))
            {
                return false;
            }
            if (!Equals(DomainsList, other.DomainsList))
            {
                return false;
            }
            return Equals(_unknownFields, other._unknownFields);
        }

        /// <summary>
        ///     GetHashCode
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            if (operationResult_ != null)
            {
                hash ^= OperationResult.GetHashCode();
            }
            if (domainsList_ != null)
            {
                hash ^= DomainsList.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        /// <summary>
        ///     Преобразует данный объект в json-представление.
        /// </summary>
        /// <returns></returns>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        /// <summary>
        ///     Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        /// <summary>
        ///     Writes the data to the given coded output stream.
        /// </summary>
        /// <param name="output">Coded output stream to write the data to. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (operationResult_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(OperationResult);
            }
            if (domainsList_ != null)
            {
                output.WriteRawTag(18);
                output.WriteMessage(DomainsList);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        ///     Calculates the size of the data, in bytes, when written to a coded output stream.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            var size = 0;
            if (operationResult_ != null)
            {
                // ComputeMessageSize includes the nested message's length prefix, so an empty
                // sub-message costs 1 + 1 = 2 bytes.
                size += 1 + CodedOutputStream.ComputeMessageSize(OperationResult);
            }
            if (domainsList_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(DomainsList);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        /// <summary>
        ///     Merges the given message into this one.
        /// </summary>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DomainsListOperationResult other)
        {
            if (other == null)
            {
                return;
            }
            // A sub-message is merged field by field into the existing one rather than replacing
            // it, and a null target is created first. A null part in other leaves the matching
            // part here untouched.
            if (other.operationResult_ != null)
            {
                if (operationResult_ == null)
                {
                    OperationResult = new OperationResult();
                }
                OperationResult.MergeFrom(other.OperationResult);
            }
            if (other.domainsList_ != null)
            {
                if (domainsList_ == null)
                {
                    DomainsList = new DomainsList();
                }
                DomainsList.MergeFrom(other.DomainsList);
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        /// <summary>
        ///     Merges data from the given coded input stream into this message.
        /// </summary>
        /// <param name="input">The coded input stream from which to merge data. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        ///     Merges data from the given coded input stream into this message.
        /// </summary>
        /// <param name="input">The coded input stream from which to merge data. Must not be null.</param>
        [DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                default:
                    _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                case 10:
                    {
                        // If field 1 appears more than once in the input, each occurrence is
                        // merged into the same OperationResult instead of replacing it, following
                        // the protobuf rule for embedded messages.
                        if (operationResult_ == null)
                        {
                            OperationResult = new OperationResult();
                        }
                        input.ReadMessage(OperationResult);
                        break;
                    }
                case 18:
                    {
                        if (domainsList_ == null)
                        {
                            DomainsList = new DomainsList();
                        }
                        input.ReadMessage(DomainsList);
                        break;
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
