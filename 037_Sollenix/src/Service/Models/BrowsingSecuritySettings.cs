using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    /// <summary>Holder for reflection information generated from browsingSecuritySettings.proto</summary>
    public static class BrowsingSecuritySettingsReflection
    {
        #region Descriptor

        private static Google.Protobuf.Reflection.FileDescriptor descriptor;

        public static Google.Protobuf.Reflection.FileDescriptor Descriptor
        {
            get { return descriptor; }
        }

        static BrowsingSecuritySettingsReflection()
        {
            byte[] descriptorData = System.Convert.FromBase64String(
                string.Concat("BrowsingSecuritySettingsDescriptorData"));
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[]
                {
                    new pbr::GeneratedClrTypeInfo(typeof(BrowsingSecuritySettings), BrowsingSecuritySettings.Parser,
                        new[] { "Enabled", "NotifyAboutBlockedRequests", "EnableSoundNotifications", "SendAnonymousStats" },
                        null, null, null, null)
                }));
        }

        #endregion Descriptor
    }

    #region Messages

    [DataContract]
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class BrowsingSecuritySettings : pb::IMessage<BrowsingSecuritySettings>, IEquatable<BrowsingSecuritySettings>, pb::IDeepCloneable<BrowsingSecuritySettings>, pb::IBufferMessage
    {
        private static readonly pb::MessageParser<BrowsingSecuritySettings> _parser = new pb::MessageParser<BrowsingSecuritySettings>(() => new BrowsingSecuritySettings());

        private pb::UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pb::MessageParser<BrowsingSecuritySettings> Parser
        {
            get { return _parser; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor
        {
            get { return BrowsingSecuritySettingsReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BrowsingSecuritySettings()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BrowsingSecuritySettings(BrowsingSecuritySettings other) : this()
        {
            enabled_ = other.enabled_;
            notifyAboutBlockedRequests_ = other.notifyAboutBlockedRequests_;
            enableSoundNotifications_ = other.enableSoundNotifications_;
            sendAnonymousStats_ = other.sendAnonymousStats_;
            _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public BrowsingSecuritySettings Clone()
        {
            return new BrowsingSecuritySettings(this);
        }

        /// <summary>Field number for the "enabled" field.</summary>
        public const int EnabledFieldNumber = 1;

        private bool enabled_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool Enabled
        {
            get { return enabled_; }
            set { enabled_ = value; }
        }

        /// <summary>Field number for the "notifyAboutBlockedRequests" field.</summary>
        public const int NotifyAboutBlockedRequestsFieldNumber = 2;

        private bool notifyAboutBlockedRequests_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool NotifyAboutBlockedRequests
        {
            get { return notifyAboutBlockedRequests_; }
            set { notifyAboutBlockedRequests_ = value; }
        }

        /// <summary>Field number for the "enableSoundNotifications" field.</summary>
        public const int EnableSoundNotificationsFieldNumber = 3;

        private bool enableSoundNotifications_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool EnableSoundNotifications
        {
            get { return enableSoundNotifications_; }
            set { enableSoundNotifications_ = value; }
        }

        /// <summary>Field number for the "sendAnonymousStats" field.</summary>
        public const int SendAnonymousStatsFieldNumber = 4;

        private bool sendAnonymousStats_;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        [DataMember]
        public bool SendAnonymousStats
        {
            get { return sendAnonymousStats_; }
            set { sendAnonymousStats_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as BrowsingSecuritySettings);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(BrowsingSecuritySettings other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (Enabled != other.Enabled)
            {
                return false;
            }

            if (NotifyAboutBlockedRequests != other.NotifyAboutBlockedRequests)
            {
                return false;
            }

            if (EnableSoundNotifications != other.EnableSoundNotifications)
            {
                return false;
            }

            if (SendAnonymousStats != other.SendAnonymousStats)
            {
                return false;
            }

            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            var hash = 1;
            if (Enabled)
            {
                hash ^= Enabled.GetHashCode();
            }

            if (NotifyAboutBlockedRequests)
            {
                hash ^= NotifyAboutBlockedRequests.GetHashCode();
            }

            if (EnableSoundNotifications)
            {
                hash ^= EnableSoundNotifications.GetHashCode();
            }

            if (SendAnonymousStats)
            {
                hash ^= SendAnonymousStats.GetHashCode();
            }

            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }

            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output)
        {
            if (Enabled)
            {
                output.WriteRawTag(8);
                output.WriteBool(Enabled);
            }

            if (NotifyAboutBlockedRequests)
            {
                output.WriteRawTag(16);
                output.WriteBool(NotifyAboutBlockedRequests);
            }

            if (EnableSoundNotifications)
            {
                output.WriteRawTag(24);
                output.WriteBool(EnableSoundNotifications);
            }

            if (SendAnonymousStats)
            {
                output.WriteRawTag(32);
                output.WriteBool(SendAnonymousStats);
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
            var size = 0;
            if (Enabled)
            {
                size += 1 + 1;
            }

            if (NotifyAboutBlockedRequests)
            {
                size += 1 + 1;
            }

            if (EnableSoundNotifications)
            {
                size += 1 + 1;
            }

            if (SendAnonymousStats)
            {
                size += 1 + 1;
            }

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(BrowsingSecuritySettings other)
        {
            if (other == null)
            {
                return;
            }

            if (other.Enabled)
            {
                Enabled = other.Enabled;
            }

            if (other.NotifyAboutBlockedRequests)
            {
                NotifyAboutBlockedRequests = other.NotifyAboutBlockedRequests;
            }

            if (other.EnableSoundNotifications)
            {
                EnableSoundNotifications = other.EnableSoundNotifications;
            }

            if (other.SendAnonymousStats)
            {
                SendAnonymousStats = other.SendAnonymousStats;
            }

            _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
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
                        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 8:
                        {
                            Enabled = input.ReadBool();
                            break;
                        }

                    case 16:
                        {
                            NotifyAboutBlockedRequests = input.ReadBool();
                            break;
                        }

                    case 24:
                        {
                            EnableSoundNotifications = input.ReadBool();
                            break;
                        }

                    case 32:
                        {
                            SendAnonymousStats = input.ReadBool();
                            break;
                        }
                }
            }
        }
    }

    #endregion Messages
}
