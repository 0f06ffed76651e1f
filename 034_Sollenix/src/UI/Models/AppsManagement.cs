using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;

// ReSharper disable All

namespace Sollenix.UI.Models
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ApplicationFilteringStatus : IMessage<ApplicationFilteringStatus>, IMessage, IEquatable<ApplicationFilteringStatus>, IDeepCloneable<ApplicationFilteringStatus>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<ApplicationFilteringStatus> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return global::Sollenix.UI.Models.AppsManagementReflection.Descriptor.MessageTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationFilteringStatus()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationFilteringStatus(ApplicationFilteringStatus other) : this()
        {
            routeTraffic_ = other.routeTraffic_;
            filterTraffic_ = other.filterTraffic_;
            filterHttps_ = other.filterHttps_;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationFilteringStatus Clone()
        {
            return new ApplicationFilteringStatus(this);
        }

        /// <summary>Field number for the "route_traffic" field.</summary>
        public const int RouteTrafficFieldNumber = 1;

        private bool routeTraffic_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool RouteTraffic
        {
            get { return routeTraffic_; }
            set { routeTraffic_ = value; }
        }

        /// <summary>Field number for the "filter_traffic" field.</summary>
        public const int FilterTrafficFieldNumber = 2;

        private bool filterTraffic_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool FilterTraffic
        {
            get { return filterTraffic_; }
            set { filterTraffic_ = value; }
        }

        /// <summary>Field number for the "filter_https" field.</summary>
        public const int FilterHttpsFieldNumber = 3;

        private bool filterHttps_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool FilterHttps
        {
            get { return filterHttps_; }
            set { filterHttps_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ApplicationFilteringStatus);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(ApplicationFilteringStatus other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (RouteTraffic != other.RouteTraffic) return false;
            if (FilterTraffic != other.FilterTraffic) return false;
            if (FilterHttps != other.FilterHttps) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (RouteTraffic != false) hash ^= RouteTraffic.GetHashCode();
            if (FilterTraffic != false) hash ^= FilterTraffic.GetHashCode();
            if (FilterHttps != false) hash ^= FilterHttps.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }

            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (RouteTraffic != false)
            {
                output.WriteRawTag(8);
                output.WriteBool(RouteTraffic);
            }

            if (FilterTraffic != false)
            {
                output.WriteRawTag(16);
                output.WriteBool(FilterTraffic);
            }

            if (FilterHttps != false)
            {
                output.WriteRawTag(24);
                output.WriteBool(FilterHttps);
            }

            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (RouteTraffic != false)
            {
                size += 1 + 1;
            }

            if (FilterTraffic != false)
            {
                size += 1 + 1;
            }

            if (FilterHttps != false)
            {
                size += 1 + 1;
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(ApplicationFilteringStatus other)
        {
            if (other == null)
            {
                return;
            }

            if (other.RouteTraffic != false)
            {
                RouteTraffic = other.RouteTraffic;
            }

            if (other.FilterTraffic != false)
            {
                FilterTraffic = other.FilterTraffic;
            }

            if (other.FilterHttps != false)
            {
                FilterHttps = other.FilterHttps;
            }

            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                    {
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    }

                    case 8:
                    {
                        RouteTraffic = input.ReadBool();
                        break;
                    }

                    case 16:
                    {
                        FilterTraffic = input.ReadBool();
                        break;
                    }

                    case 24:
                    {
                        FilterHttps = input.ReadBool();
                        break;
                    }
                }
            }
        }

        static readonly MessageParser<ApplicationFilteringStatus> _parser =
            new MessageParser<ApplicationFilteringStatus>(() => new ApplicationFilteringStatus());
    }

    /// <summary>
    ///  Problem info by filtering status
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ApplicationFilteringProblemStatus : IMessage<ApplicationFilteringProblemStatus>, IMessage, IEquatable<ApplicationFilteringProblemStatus>, IDeepCloneable<ApplicationFilteringProblemStatus>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<ApplicationFilteringProblemStatus> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return global::Sollenix.UI.Models.AppsManagementReflection.Descriptor.MessageTypes[4]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationFilteringProblemStatus()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationFilteringProblemStatus(ApplicationFilteringProblemStatus other) : this()
        {
            routeProblem_ = other.routeProblem_ != null ? other.routeProblem_.Clone() : null;
            filterProblem_ = other.filterProblem_ != null ? other.filterProblem_.Clone() : null;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ApplicationFilteringProblemStatus Clone()
        {
            return new ApplicationFilteringProblemStatus(this);
        }

        /// <summary>Field number for the "route_problem" field.</summary>
        public const int RouteProblemFieldNumber = 1;

        private ProblemInfo routeProblem_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ProblemInfo RouteProblem
        {
            get { return routeProblem_; }
            set { routeProblem_ = value; }
        }

        /// <summary>Field number for the "filter_problem" field.</summary>
        public const int FilterProblemFieldNumber = 2;

        private ProblemInfo filterProblem_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ProblemInfo FilterProblem
        {
            get { return filterProblem_; }
            set { filterProblem_ = value; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ApplicationFilteringProblemStatus);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(ApplicationFilteringProblemStatus other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (!Equals(RouteProblem, other.RouteProblem)) return false;
            if (!Equals(FilterProblem, other.FilterProblem)) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (routeProblem_ != null) hash ^= RouteProblem.GetHashCode();
            if (filterProblem_ != null) hash ^= FilterProblem.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }

            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (routeProblem_ != null)
            {
                output.WriteRawTag(10);
                output.WriteMessage(RouteProblem);
            }

            if (filterProblem_ != null)
            {
                output.WriteRawTag(18);
                output.WriteMessage(FilterProblem);
            }

            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (routeProblem_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(RouteProblem);
            }

            if (filterProblem_ != null)
            {
                size += 1 + pb::CodedOutputStream.ComputeMessageSize(FilterProblem);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(ApplicationFilteringProblemStatus other)
        {
            if (other == null)
            {
                return;
            }

            if (other.routeProblem_ != null)
            {
                if (routeProblem_ == null)
                {
                    RouteProblem = new ProblemInfo();
                }

                RouteProblem.MergeFrom(other.RouteProblem);
            }

            if (other.filterProblem_ != null)
            {
                if (filterProblem_ == null)
                {
                    FilterProblem = new ProblemInfo();
                }

                FilterProblem.MergeFrom(other.FilterProblem);
            }

            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                    {
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    }

                    case 10:
                    {
                        if (routeProblem_ == null)
                        {
                            RouteProblem = new ProblemInfo();
                        }

                        input.ReadMessage(RouteProblem);
                        break;
                    }

                    case 18:
                    {
                        if (filterProblem_ == null)
                        {
                            FilterProblem = new ProblemInfo();
                        }

                        input.ReadMessage(FilterProblem);
                        break;
                    }
                }
            }
        }

        static readonly MessageParser<ApplicationFilteringProblemStatus> _parser =
            new MessageParser<ApplicationFilteringProblemStatus>(() => new ApplicationFilteringProblemStatus());
    }

    /// <summary>
    ///  Problem info
    /// </summary>
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class ProblemInfo : IMessage<ProblemInfo>, IMessage, IEquatable<ProblemInfo>, IDeepCloneable<ProblemInfo>, IBufferMessage
    {
        private UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<ProblemInfo> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static global::Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return global::Sollenix.UI.Models.AppsManagementReflection.Descriptor.MessageTypes[5]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ProblemInfo()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ProblemInfo(ProblemInfo other) : this()
        {
            issueUrl_ = other.issueUrl_;
            _unknownFields = global::Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public ProblemInfo Clone()
        {
            return new ProblemInfo(this);
        }

        /// <summary>Field number for the "issue_url" field.</summary>
        public const int IssueUrlFieldNumber = 1;

        private string issueUrl_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string IssueUrl
        {
            get { return issueUrl_ ?? IssueUrlDefaultValue; }
            set { issueUrl_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        /// <summary>Gets whether the issue_url field is set</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasIssueUrl
        {
            get { return issueUrl_ != null; }
        }

        /// <summary>Clears the value of the issue_url field</summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearIssueUrl()
        {
            issueUrl_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as ProblemInfo);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(ProblemInfo other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (IssueUrl != other.IssueUrl) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (HasIssueUrl) hash ^= IssueUrl.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }

            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (HasIssueUrl)
            {
                output.WriteRawTag(10);
                output.WriteString(IssueUrl);
            }

            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (HasIssueUrl)
            {
                size += 1 + pb::CodedOutputStream.ComputeStringSize(IssueUrl);
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(ProblemInfo other)
        {
            if (other == null)
            {
                return;
            }

            if (other.HasIssueUrl)
            {
                IssueUrl = other.IssueUrl;
            }

            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input)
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
                    {
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    }

                    case 10:
                    {
                        IssueUrl = input.ReadString();
                        break;
                    }
                }
            }
        }

        static readonly MessageParser<ProblemInfo> _parser = new MessageParser<ProblemInfo>(() => new ProblemInfo());
        private static readonly string IssueUrlDefaultValue = "";
    }
}
