/*
 * Models a protobuf message with no declared fields, so every field read from the wire goes into
 * the unknown-field set. Writing, sizing, equality, hashing and merging all work on that set
 * alone. Parsing runs through Parser or MergeFrom(CodedInputStream), which call back into
 * InternalMergeFrom. Writing runs through WriteTo, which calls back into InternalWriteTo.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace SolleNix.Sciter.Types {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class EmptyValue : pb::IMessage<EmptyValue>, pb::IBufferMessage {
    /// <summary>
    /// Single shared parser. Its factory builds a new EmptyValue for each parse, so a parsed result
    /// is never the shared Instance below.
    /// </summary>
    private static readonly pb::MessageParser<EmptyValue> _parser = new pb::MessageParser<EmptyValue>(() => new EmptyValue());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged in. Every method here treats null
    /// as holding no fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<EmptyValue> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Resolves to the first message type declared in the PrimitivesWrappersReflection
      // descriptor, so it depends on that declaration order.
      get { return global::SolleNix.Sciter.Types.PrimitivesWrappersReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EmptyValue() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EmptyValue(EmptyValue other) : this() {
      // The unknown-field set is the only state, so cloning it is the entire copy.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EmptyValue Clone() {
      return new EmptyValue(this);
    }

    /// <summary>
    /// One shared instance, created when the type is first used, for places where any EmptyValue
    /// will do.
    /// </summary>
    [global::Sollenix.Commons.Mapping.CreatesMappingFor(new[] { typeof(EmptyValue) })]
    public static readonly EmptyValue Instance = new EmptyValue();
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of any other type becomes null through the cast and compares unequal.
      return Equals(other as EmptyValue);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(EmptyValue other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // This resolves to the static object.Equals, so two instances whose sets are both null
      // compare equal, while null against a non-null set does not.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // An instance with no unknown fields hashes to 1, which agrees with the rule above that all
      // such instances are equal.
      int hash = 1;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes to the buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Only unknown fields exist to write, so an instance without them serialises to zero bytes,
      // the same size CalculateSize reports.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(EmptyValue other) {
      if (other == null) {
        return;
      }
      // Combines the other instance's unknown fields into this one's set, creating the set if
      // needed.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag yields 0 at the end of the current input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 (the low three bits of the tag) marks the end of a group, which is left for an
      // enclosing parse to consume.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // With no declared fields, every tag of any number is kept here, so it survives a later
      // write.
      _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
  }
  #endregion
}

#endregion


#pragma warning restore 1591, 0612, 3021
