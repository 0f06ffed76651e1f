namespace SolleNix.Sciter.Types {

  #region Messages

  #region SetFilteringStatusRequest

  /// <summary>
  /// Represents request to set application filtering mode
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class SetFilteringStatusRequest : Google.Protobuf.IMessage<SetFilteringStatusRequest>, System.IEquatable<SetFilteringStatusRequest>, Google.Protobuf.IDeepCloneable<SetFilteringStatusRequest>, Google.Protobuf.IBufferMessage {
    private static readonly Google.Protobuf.MessageParser<SetFilteringStatusRequest> _parser = new Google.Protobuf.MessageParser<SetFilteringStatusRequest>(() => new SetFilteringStatusRequest());
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<SetFilteringStatusRequest> Parser { get { return _parser; } }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      get { return global::SolleNix.Sciter.Types.AppsManagementReflection.Descriptor.MessageTypes[6]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetFilteringStatusRequest() {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetFilteringStatusRequest(SetFilteringStatusRequest other) : this() {
      filteringStatus_ = other.filteringStatus_ != null ? other.filteringStatus_.Clone() : null;
      applicationUid_ = other.applicationUid_;
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetFilteringStatusRequest Clone() {
      return new SetFilteringStatusRequest(this);
    }

    /// <summary>Field number for the "FilteringStatus" field.</summary>
    public const int FilteringStatusFieldNumber = 1;
    private global::SolleNix.Sciter.Types.ApplicationFilteringStatus filteringStatus_;
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::SolleNix.Sciter.Types.ApplicationFilteringStatus FilteringStatus {
      get { return filteringStatus_; }
      set {
        filteringStatus_ = value;
      }
    }

    /// <summary>Field number for the "ApplicationUid" field.</summary>
    public const int ApplicationUidFieldNumber = 2;
    private string applicationUid_ = la.lb.A();
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ApplicationUid {
      get { return applicationUid_; }
      set {
        applicationUid_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, la.lb.b());
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SetFilteringStatusRequest);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SetFilteringStatusRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(FilteringStatus, other.FilteringStatus)) return false;
      if (ApplicationUid != other.ApplicationUid) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (filteringStatus_ != null) hash ^= FilteringStatus.GetHashCode();
      if (ApplicationUid.Length != 0) hash ^= ApplicationUid.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
      if (filteringStatus_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(FilteringStatus);
      }
      if (ApplicationUid.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ApplicationUid);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (filteringStatus_ != null) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(FilteringStatus);
      }
      if (ApplicationUid.Length != 0) {
        size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(ApplicationUid);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SetFilteringStatusRequest other) {
      if (other == null) {
        return;
      }
      if (other.filteringStatus_ != null) {
        if (filteringStatus_ == null) {
          FilteringStatus = new global::SolleNix.Sciter.Types.ApplicationFilteringStatus();
        }
        FilteringStatus.MergeFrom(other.FilteringStatus);
      }
      if (other.ApplicationUid.Length != 0) {
        ApplicationUid = other.ApplicationUid;
      }
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          return;
        }
        switch (tag) {
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            if (filteringStatus_ == null) {
              FilteringStatus = new global::SolleNix.Sciter.Types.ApplicationFilteringStatus();
            }
            input.ReadMessage(FilteringStatus);
            break;
          }
          case 18: {
            ApplicationUid = input.ReadString();
            break;
          }
        }
      }
    }

  }

  #endregion

  #region SetFilterAllStatusRequest

  /// <summary>
  /// Represents request to change whole filtering status for all apps
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class SetFilterAllStatusRequest : Google.Protobuf.IMessage<SetFilterAllStatusRequest>, System.IEquatable<SetFilterAllStatusRequest>, Google.Protobuf.IDeepCloneable<SetFilterAllStatusRequest>, Google.Protobuf.IBufferMessage {
    private static readonly Google.Protobuf.MessageParser<SetFilterAllStatusRequest> _parser = new Google.Protobuf.MessageParser<SetFilterAllStatusRequest>(() => new SetFilterAllStatusRequest());
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<SetFilterAllStatusRequest> Parser { get { return _parser; } }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      get { return global::SolleNix.Sciter.Types.AppsManagementReflection.Descriptor.MessageTypes[7]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetFilterAllStatusRequest() {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetFilterAllStatusRequest(SetFilterAllStatusRequest other) : this() {
      filterTraffic_ = other.filterTraffic_;
      ignoreFilterProblem_ = other.ignoreFilterProblem_;
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetFilterAllStatusRequest Clone() {
      return new SetFilterAllStatusRequest(this);
    }

    /// <summary>Field number for the "FilterTraffic" field.</summary>
    public const int FilterTrafficFieldNumber = 1;
    private bool filterTraffic_;
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool FilterTraffic {
      get { return filterTraffic_; }
      set {
        filterTraffic_ = value;
      }
    }

    /// <summary>Field number for the "IgnoreFilterProblem" field.</summary>
    public const int IgnoreFilterProblemFieldNumber = 2;
    private bool ignoreFilterProblem_;
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IgnoreFilterProblem {
      get { return ignoreFilterProblem_; }
      set {
        ignoreFilterProblem_ = value;
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SetFilterAllStatusRequest);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SetFilterAllStatusRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FilterTraffic != other.FilterTraffic) return false;
      if (IgnoreFilterProblem != other.IgnoreFilterProblem) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (FilterTraffic != false) hash ^= FilterTraffic.GetHashCode();
      if (IgnoreFilterProblem != false) hash ^= IgnoreFilterProblem.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
      if (FilterTraffic != false) {
        output.WriteRawTag(8);
        output.WriteBool(FilterTraffic);
      }
      if (IgnoreFilterProblem != false) {
        output.WriteRawTag(16);
        output.WriteBool(IgnoreFilterProblem);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (FilterTraffic != false) {
        size += 1 + 1;
      }
      if (IgnoreFilterProblem != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SetFilterAllStatusRequest other) {
      if (other == null) {
        return;
      }
      if (other.FilterTraffic != false) {
        FilterTraffic = other.FilterTraffic;
      }
      if (other.IgnoreFilterProblem != false) {
        IgnoreFilterProblem = other.IgnoreFilterProblem;
      }
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          return;
        }
        switch (tag) {
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            FilterTraffic = input.ReadBool();
            break;
          }
          case 16: {
            IgnoreFilterProblem = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  #endregion

  #region SetRouteAllStatusRequest

  /// <summary>
  /// Represents request to change whole filtering route for all apps
  /// </summary>
  [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class SetRouteAllStatusRequest : Google.Protobuf.IMessage<SetRouteAllStatusRequest>, System.IEquatable<SetRouteAllStatusRequest>, Google.Protobuf.IDeepCloneable<SetRouteAllStatusRequest>, Google.Protobuf.IBufferMessage {
    private static readonly Google.Protobuf.MessageParser<SetRouteAllStatusRequest> _parser = new Google.Protobuf.MessageParser<SetRouteAllStatusRequest>(() => new SetRouteAllStatusRequest());
    private Google.Protobuf.UnknownFieldSet _unknownFields;

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.MessageParser<SetRouteAllStatusRequest> Parser { get { return _parser; } }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
      get { return global::SolleNix.Sciter.Types.AppsManagementReflection.Descriptor.MessageTypes[8]; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
      get { return Descriptor; }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetRouteAllStatusRequest() {
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetRouteAllStatusRequest(SetRouteAllStatusRequest other) : this() {
      routeTraffic_ = other.routeTraffic_;
      ignoreRouteProblem_ = other.ignoreRouteProblem_;
      _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SetRouteAllStatusRequest Clone() {
      return new SetRouteAllStatusRequest(this);
    }

    /// <summary>Field number for the "RouteTraffic" field.</summary>
    public const int RouteTrafficFieldNumber = 1;
    private bool routeTraffic_;
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool RouteTraffic {
      get { return routeTraffic_; }
      set {
        routeTraffic_ = value;
      }
    }

    /// <summary>Field number for the "IgnoreRouteProblem" field.</summary>
    public const int IgnoreRouteProblemFieldNumber = 2;
    private bool ignoreRouteProblem_;
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool IgnoreRouteProblem {
      get { return ignoreRouteProblem_; }
      set {
        ignoreRouteProblem_ = value;
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SetRouteAllStatusRequest);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SetRouteAllStatusRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (RouteTraffic != other.RouteTraffic) return false;
      if (IgnoreRouteProblem != other.IgnoreRouteProblem) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (RouteTraffic != false) hash ^= RouteTraffic.GetHashCode();
      if (IgnoreRouteProblem != false) hash ^= IgnoreRouteProblem.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(Google.Protobuf.CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
      if (RouteTraffic != false) {
        output.WriteRawTag(8);
        output.WriteBool(RouteTraffic);
      }
      if (IgnoreRouteProblem != false) {
        output.WriteRawTag(16);
        output.WriteBool(IgnoreRouteProblem);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (RouteTraffic != false) {
        size += 1 + 1;
      }
      if (IgnoreRouteProblem != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SetRouteAllStatusRequest other) {
      if (other == null) {
        return;
      }
      if (other.RouteTraffic != false) {
        RouteTraffic = other.RouteTraffic;
      }
      if (other.IgnoreRouteProblem != false) {
        IgnoreRouteProblem = other.IgnoreRouteProblem;
      }
      _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Google.Protobuf.CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          return;
        }
        switch (tag) {
          default:
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            RouteTraffic = input.ReadBool();
            break;
          }
          case 16: {
            IgnoreRouteProblem = input.ReadBool();
            break;
          }
        }
      }
    }

  }

  #endregion

  #endregion

}
