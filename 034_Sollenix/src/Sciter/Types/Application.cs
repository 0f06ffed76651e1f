/*
 * Holds one application record as a protobuf message with eight fields, and serializes, parses,
 * compares, clones and merges it. Seven fields follow proto3 rules: an empty string, a zero
 * category or a false flag counts as unset, so it is neither written nor hashed. Icon tracks
 * presence through a null backing field, which HasIcon and ClearIcon expose. WriteTo and
 * MergeFrom(CodedInputStream) hand off to the library, which calls back into InternalWriteTo and
 * InternalMergeFrom. Tags that are read but not recognised land in _unknownFields, so they survive
 * a round trip and count toward equality, hashing and size.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types
{
    /// <summary>
    /// The debugger shows the JSON diagnostic text from ToString instead of the bare type name.
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class Application : IMessage<Application>, IMessage, IEquatable<Application>, IDeepCloneable<Application>, IBufferMessage
    {
        /// <summary>
        /// Stays null until parsing or merging meets an unrecognised field, and every member that
        /// reads it checks for null first.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        public Application()
        {

        }

        /// <summary>
        /// Strings are immutable, so copying the references is enough. Only the unknown-field set
        /// is cloned, so the copy and the source never share that mutable state.
        /// </summary>
        public Application(Application other) : this()
        {
            uid_ = other.uid_;
            name_ = other.name_;
            description_ = other.description_;
            icon_ = other.icon_;
            path_ = other.path_;
            version_ = other.version_;
            category_ = other.category_;
            removed_ = other.removed_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        public Application Clone()
        {
            return new Application(this);
        }

        /// <summary>Field number for the "uid" field.</summary>
        public const int UidFieldNumber = 1;

        /// <summary>
        /// The application identifier in system
        /// </summary>
        public string Uid
        {
            get { return uid_; }
            // CheckNotNull throws ArgumentNullException on null, so the string fields never hold
            // null and the Length checks elsewhere cannot fail on them.
            set { uid_ = ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "name" field.</summary>
        public const int NameFieldNumber = 2;

        /// <summary>
        /// The application name
        /// </summary>
        public string Name
        {
            get { return name_; }
            set { name_ = ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "description" field.</summary>
        public const int DescriptionFieldNumber = 3;

        /// <summary>
        /// The application description
        /// </summary>
        public string Description
        {
            get { return description_; }
            set { description_ = ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "icon" field.</summary>
        public const int IconFieldNumber = 4;
        /// <summary>
        /// Null means "not set". Unlike the other strings, this field starts as null, so HasIcon
        /// can tell an unset icon apart from one set to an empty string.
        /// </summary>
        private string icon_;

        public string Icon
        {
            // Reading an unset icon returns the empty default, so callers never get null back.
            get { return icon_ ?? IconDefaultValue; }
            set { icon_ = ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }
        /// <summary>Gets whether the "icon" field is set</summary>
        public bool HasIcon => icon_ != null;
        /// <summary>Clears the value of the "icon" field</summary>
        public void ClearIcon()
        {
            icon_ = null;
        }

        /// <summary>Field number for the "path" field.</summary>
        public const int PathFieldNumber = 5;

        /// <summary>
        /// The full path to application
        /// </summary>
        public string Path
        {
            get { return path_; }
            set { path_ = ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "version" field.</summary>
        public const int VersionFieldNumber = 6;

        /// <summary>
        /// The application version
        /// </summary>
        public string Version
        {
            get { return version_; }
            set { version_ = ProtoPreconditions.CheckNotNull(value, nameof(value)); }
        }

        /// <summary>Field number for the "category" field.</summary>
        public const int CategoryFieldNumber = 7;
        /// <summary>
        /// Zero is the default enum value and is treated as unset when writing, hashing and
        /// merging.
        /// </summary>
        private ApplicationCategory category_ = 0;

        public ApplicationCategory Category
        {
            get { return category_; }
            set { category_ = value; }
        }

        /// <summary>Field number for the "removed" field.</summary>
        public const int RemovedFieldNumber = 8;
        private bool removed_;

        /// <summary>
        /// Whether the application is removed
        /// </summary>
        public bool Removed
        {
            get { return removed_; }
            set { removed_ = value; }
        }

        public override bool Equals(object other) 
            => Equals(other as Application);

        public bool Equals(Application other)
        {
            if(other == null) 
                return false;
            
            if(ReferenceEquals(other, this)) 
                return true;
            
            // Compares each field through its property, then compares the unknown fields last.
            if(Uid != other.Uid) 
                return false;
            
            if(Name != other.Name) 
                return false;
            
            if(Description != other.Description) 
                return false;
            
            if(Icon != other.Icon) 
                return false;
            
            if(Path != other.Path) 
                return false;
            
            if(Version != other.Version) 
                return false;
            
            if(Category != other.Category) 
                return false;
            
            if(Removed != other.Removed) 
                return false;

            // The static object.Equals returns true when both sets are null, and otherwise defers
            // to the set's own Equals.
            return Equals(_unknownFields, other._unknownFields);
        }

        public override int GetHashCode()
        {
            // XORs in the hash of each non-default field, starting from 1. An all-default message
            // with no unknown fields therefore hashes to 1.
            var hash = 1;

            if(Uid.Length != 0)
                hash ^= Uid.GetHashCode();

            if(Name.Length != 0)
                hash ^= Name.GetHashCode();

            if(Description.Length != 0)
                hash ^= Description.GetHashCode();

            if(HasIcon)
                hash ^= Icon.GetHashCode();

            if(Path.Length != 0)
                hash ^= Path.GetHashCode();

            if(Version.Length != 0)
                hash ^= Version.GetHashCode();

            if(Category != 0)
                hash ^= Category.GetHashCode();

            if(Removed)
                hash ^= Removed.GetHashCode();

            if(_unknownFields != null)
                hash ^= _unknownFields.GetHashCode();

            return hash;
        }

        public override string ToString() 
            => JsonFormatter.ToDiagnosticString(this);

        public void WriteTo(CodedOutputStream output)
        {
            // WriteRawMessage routes back into InternalWriteTo through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            // Each tag byte is (field number << 3) | wire type. For example, Uid is field 1 with
            // length-delimited wire type 2, which gives 8 + 2 = 10. Fields go out in ascending
            // field-number order, and only when they are non-default.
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
            if (Description.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Description);
            }
            if (HasIcon)
            {
                output.WriteRawTag(34);
                output.WriteString(Icon);
            }
            if (Path.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(Path);
            }
            if (Version.Length != 0)
            {
                output.WriteRawTag(50);
                output.WriteString(Version);
            }
            if (Category != 0)
            {
                // Category is field 7 with varint wire type 0, so its tag is 7 << 3 = 56.
                output.WriteRawTag(56);
                output.WriteEnum((int)Category);
            }
            if (Removed)
            {
                output.WriteRawTag(64);
                output.WriteBool(Removed);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        /// <summary>
        /// Must agree byte for byte with InternalWriteTo. Each present field adds one tag byte,
        /// because field numbers up to 15 fit in a single varint byte, plus the size of its encoded
        /// value.
        /// </summary>
        public int CalculateSize()
        {
            var size = 0;
            if (Uid.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Uid);

            if (Name.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Name);

            if (Description.Length != 0) 
                size += 1 + CodedOutputStream.ComputeStringSize(Description);

            if (HasIcon) 
                size += 1 + CodedOutputStream.ComputeStringSize(Icon);

            if (Path.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Path);

            if (Version.Length != 0)
                size += 1 + CodedOutputStream.ComputeStringSize(Version);

            if (Category != 0)
                size += 1 + CodedOutputStream.ComputeEnumSize(((int)Category));

            // A true bool encodes as one varint byte, so Removed always costs exactly two bytes:
            // one for the tag and one for the value.
            if (Removed)
                size += 1 + 1;

            if (_unknownFields != null)
                size += _unknownFields.CalculateSize();

            return size;
        }

        /// <summary>
        /// Only non-default values in other overwrite this message. A merge therefore cannot clear
        /// a string back to empty, reset Category to zero or turn Removed from true to false.
        /// </summary>
        public void MergeFrom(Application other)
        {
            if (other == null) return;

            if (other.Uid.Length != 0)
                Uid = other.Uid;

            if (other.Name.Length != 0)
                Name = other.Name;

            if (other.Description.Length != 0)
                Description = other.Description;

            if (other.HasIcon)
                Icon = other.Icon;

            if (other.Path.Length != 0)
                Path = other.Path;

            if (other.Version.Length != 0)
                Version = other.Version;

            if (other.Category != 0)
                Category = other.Category;

            if (other.Removed)
                Removed = other.Removed;

            // The library merges the two unknown-field sets and creates one when this message has
            // none yet.
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0 at the end of input. If a field number repeats, the
        /// later value overwrites the earlier one, so the last occurrence wins.
        /// </summary>
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                // Wire type 4 marks the end of a group. Returning here leaves that tag for an
                // enclosing group parser to consume.
                if ((tag & 7) == 4)
                {
                    // Abort on any end group tag.
                    return;
                }
                switch (tag)
                {
                    default:
                        // Unrecognised tags are kept instead of dropped. This includes a known
                        // field number that arrives with an unexpected wire type.
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        Uid = input.ReadString();
                        break;
                    case 18:
                        Name = input.ReadString();
                        break;
                    case 26:
                        Description = input.ReadString();
                        break;
                    case 34:
                        Icon = input.ReadString();
                        break;
                    case 42:
                        Path = input.ReadString();
                        break;
                    case 50:
                        Version = input.ReadString();
                        break;
                    case 56:
                        {
                            // The cast accepts any integer, so a number not defined in
                            // ApplicationCategory is kept as a raw enum value.
                            Category = (ApplicationCategory) input.ReadEnum();
                            break;
                        }
                    case 64:
                        Removed = input.ReadBool();
                        break;
                }
            }
        }

        /// <summary>
        /// The parser creates a fresh Application for each parse and merges the input into it.
        /// </summary>
        private static readonly MessageParser<Application> _parser = new MessageParser<Application>(() => new Application());
        private string uid_ = string.Empty;
        private string name_ = string.Empty;
        private string description_ = string.Empty;
        private string path_ = string.Empty;
        private string version_ = string.Empty;

        /// <summary>
        /// Icon returns this value while the icon is unset.
        /// </summary>
        private static readonly string IconDefaultValue = "";

        public static MessageParser<Application> Parser => _parser;
        /// <summary>
        /// Points at the second message type declared in ApplicationReflection's file descriptor.
        /// </summary>
        public static MessageDescriptor Descriptor => ApplicationReflection.Descriptor.MessageTypes[1];
        MessageDescriptor IMessage.Descriptor => Descriptor;
    }
}
