using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.Commons;
using Sollenix.Commons.Application;
using Sollenix.Commons.Settings;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

namespace SolleNix.Sciter.Types
{
    [DebuggerDisplay("{ToString(),nq}")]
    public sealed class AppInfo : IMessage<AppInfo>, IEquatable<AppInfo>, IDeepCloneable<AppInfo>, IBufferMessage
    {
        /// <summary>
        /// Application constructor.
        /// </summary>
        /// <param name="librariesVersions">Libraries versions.</param>
        public AppInfo(LibrariesVersions librariesVersions)
            : this()
        {
            var redirectUri = string.Format(TEMPLATE_OAUTH_URL, AUTH_SERVER_URL, Urls.AuthUrl);

            osVersion_ = WindowsTools.GetWindowsVersionWithOsName();
            applicationId_ = ApplicationUtils.ApplicationId;
            applicationName_ = ApplicationUtils.ProductName;
            currentVersion_ = ApplicationUtils.ProductVersion;
            currentPrettyVersion_ = ApplicationUtils.ShownVersion;
            osName_ = Environment
                .OSVersion
                .Platform.ToString();
            platformType_ = PlatformType.Windows;
            osArchitecture_ = MapOsArchitecture(WindowsTools.GetOsArchitecture());
            redirectUri_ = redirectUri;
            if (librariesVersions != null)
            {
                librariesVersions_ = librariesVersions;
            }
        }
        /// <summary>
        /// Map <see cref="ArchitectureLocal"/> to <see cref="OsArchitecture"/>.
        /// (basically OsArchitecture is the same as ArchitectureLocal but for common non-driver use cases
        /// we need to use another one, common)
        /// </summary>
        /// <param name="architecture"><see cref="ArchitectureLocal"/>.</param>
        private static OsArchitecture MapOsArchitecture(ArchitectureLocal architecture)
        {
            if (OS_ARCHITECTURE_MAP.TryGetValue(architecture, out var convertedValue))
            {
                return convertedValue;
            }
            
            Logger.Warn($"OsArchitecture.Unknown was created from ArchitectureLocal.{architecture}");

            return OsArchitecture.Unknown;
        }
        private const string TEMPLATE_OAUTH_URL = "{0}/oauth/authorize?client_id=sollenix-windows&response_type=token&state=OAuth&scope=trust&redirect_uri={1}";
        private const string AUTH_SERVER_URL = "https://auth.example";
        /// <summary>
        /// Mapping from ArchitectureLocal to OsArchitecture
        /// </summary>
        private static readonly Dictionary<ArchitectureLocal, OsArchitecture> OS_ARCHITECTURE_MAP = new()
        {
            { ArchitectureLocal.X86, OsArchitecture.X86 },
            { ArchitectureLocal.X64, OsArchitecture.X64 },
            { ArchitectureLocal.Arm64, OsArchitecture.Arm64 }
        };

        private static readonly MessageParser<AppInfo> _parser = new MessageParser<AppInfo>(() => new AppInfo());
        private UnknownFieldSet _unknownFields;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<AppInfo> Parser { get { return _parser; } }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor
        {
            get { return AppInfoReflection.Descriptor.MessageTypes[0]; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AppInfo()
        {
            OnConstruction();
        }

        private void OnConstruction()
        {
            librariesVersions_ = new LibrariesVersions();
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AppInfo(AppInfo other) : this()
        {
            applicationId_ = other.applicationId_;
            platformType_ = other.platformType_;
            source_ = other.source_;
            currentVersion_ = other.currentVersion_;
            currentPrettyVersion_ = other.currentPrettyVersion_;
            updateVersion_ = other.updateVersion_;
            applicationName_ = other.applicationName_;
            redirectUri_ = other.redirectUri_;
            osName_ = other.osName_;
            osVersion_ = other.osVersion_;
            librariesVersions_ = other.librariesVersions_ != null ? other.librariesVersions_.Clone() : null;
            osArchitecture_ = other.osArchitecture_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public AppInfo Clone()
        {
            return new AppInfo(this);
        }

        public const int ApplicationIdFieldNumber = 1;
        private string applicationId_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string ApplicationId
        {
            get { return applicationId_; }
            set { applicationId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int PlatformTypeFieldNumber = 2;
        private PlatformType platformType_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public PlatformType PlatformType
        {
            get { return platformType_; }
            set { platformType_ = value; }
        }

        public const int SourceFieldNumber = 3;
        private string source_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string Source
        {
            get { return source_; }
            set { source_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int CurrentVersionFieldNumber = 4;
        private string currentVersion_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string CurrentVersion
        {
            get { return currentVersion_; }
            set { currentVersion_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int CurrentPrettyVersionFieldNumber = 5;
        private string currentPrettyVersion_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string CurrentPrettyVersion
        {
            get { return currentPrettyVersion_; }
            set { currentPrettyVersion_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int UpdateVersionFieldNumber = 6;
        private static readonly string UpdateVersionDefaultValue = "";
        private string updateVersion_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string UpdateVersion
        {
            get { return updateVersion_ ?? UpdateVersionDefaultValue; }
            set { updateVersion_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasUpdateVersion
        {
            get { return updateVersion_ != null; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearUpdateVersion()
        {
            updateVersion_ = null;
        }

        public const int ApplicationNameFieldNumber = 7;
        private string applicationName_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string ApplicationName
        {
            get { return applicationName_; }
            set { applicationName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int RedirectUriFieldNumber = 8;
        private string redirectUri_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string RedirectUri
        {
            get { return redirectUri_; }
            set { redirectUri_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int OsNameFieldNumber = 9;
        private string osName_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string OsName
        {
            get { return osName_; }
            set { osName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int OsVersionFieldNumber = 10;
        private string osVersion_ = "";
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string OsVersion
        {
            get { return osVersion_; }
            set { osVersion_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        public const int LibrariesVersionsFieldNumber = 11;
        private LibrariesVersions librariesVersions_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public LibrariesVersions LibrariesVersions
        {
            get { return librariesVersions_; }
            set { librariesVersions_ = value; }
        }

        public const int OsArchitectureFieldNumber = 12;
        private OsArchitecture osArchitecture_;
        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public OsArchitecture OsArchitecture
        {
            get { return osArchitecture_; }
            set { osArchitecture_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as AppInfo);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(AppInfo other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (ApplicationId != other.ApplicationId) return false;
            if (PlatformType != other.PlatformType) return false;
            if (Source != other.Source) return false;
            if (CurrentVersion != other.CurrentVersion) return false;
            if (CurrentPrettyVersion != other.CurrentPrettyVersion) return false;
            if (UpdateVersion != other.UpdateVersion) return false;
            if (ApplicationName != other.ApplicationName) return false;
            if (RedirectUri != other.RedirectUri) return false;
            if (OsName != other.OsName) return false;
            if (OsVersion != other.OsVersion) return false;
            if (!Equals(LibrariesVersions, other.LibrariesVersions)) return false;
            if (OsArchitecture != other.OsArchitecture) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (ApplicationId.Length != 0) hash ^= ApplicationId.GetHashCode();
            if (PlatformType != default(PlatformType)) hash ^= PlatformType.GetHashCode();
            if (Source.Length != 0) hash ^= Source.GetHashCode();
            if (CurrentVersion.Length != 0) hash ^= CurrentVersion.GetHashCode();
            if (CurrentPrettyVersion.Length != 0) hash ^= CurrentPrettyVersion.GetHashCode();
            if (HasUpdateVersion) hash ^= UpdateVersion.GetHashCode();
            if (ApplicationName.Length != 0) hash ^= ApplicationName.GetHashCode();
            if (RedirectUri.Length != 0) hash ^= RedirectUri.GetHashCode();
            if (OsName.Length != 0) hash ^= OsName.GetHashCode();
            if (OsVersion.Length != 0) hash ^= OsVersion.GetHashCode();
            if (librariesVersions_ != null) hash ^= LibrariesVersions.GetHashCode();
            if (OsArchitecture != default(OsArchitecture)) hash ^= OsArchitecture.GetHashCode();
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
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (ApplicationId.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(ApplicationId);
            }
            if (PlatformType != default(PlatformType))
            {
                output.WriteRawTag(16);
                output.WriteEnum((int)PlatformType);
            }
            if (Source.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(Source);
            }
            if (CurrentVersion.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(CurrentVersion);
            }
            if (CurrentPrettyVersion.Length != 0)
            {
                output.WriteRawTag(42);
                output.WriteString(CurrentPrettyVersion);
            }
            if (HasUpdateVersion)
            {
                output.WriteRawTag(50);
                output.WriteString(UpdateVersion);
            }
            if (ApplicationName.Length != 0)
            {
                output.WriteRawTag(58);
                output.WriteString(ApplicationName);
            }
            if (RedirectUri.Length != 0)
            {
                output.WriteRawTag(66);
                output.WriteString(RedirectUri);
            }
            if (OsName.Length != 0)
            {
                output.WriteRawTag(74);
                output.WriteString(OsName);
            }
            if (OsVersion.Length != 0)
            {
                output.WriteRawTag(82);
                output.WriteString(OsVersion);
            }
            if (librariesVersions_ != null)
            {
                output.WriteRawTag(90);
                output.WriteMessage(LibrariesVersions);
            }
            if (OsArchitecture != default(OsArchitecture))
            {
                output.WriteRawTag(96);
                output.WriteEnum((int)OsArchitecture);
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
            int size = 0;
            if (ApplicationId.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ApplicationId);
            if (PlatformType != default(PlatformType)) size += 1 + CodedOutputStream.ComputeEnumSize((int)PlatformType);
            if (Source.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Source);
            if (CurrentVersion.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(CurrentVersion);
            if (CurrentPrettyVersion.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(CurrentPrettyVersion);
            if (HasUpdateVersion) size += 1 + CodedOutputStream.ComputeStringSize(UpdateVersion);
            if (ApplicationName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(ApplicationName);
            if (RedirectUri.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(RedirectUri);
            if (OsName.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(OsName);
            if (OsVersion.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(OsVersion);
            if (librariesVersions_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(LibrariesVersions);
            if (OsArchitecture != default(OsArchitecture)) size += 1 + CodedOutputStream.ComputeEnumSize((int)OsArchitecture);
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(AppInfo other)
        {
            if (other == null)
            {
                return;
            }
            if (other.ApplicationId.Length != 0) ApplicationId = other.ApplicationId;
            if (other.PlatformType != default(PlatformType)) PlatformType = other.PlatformType;
            if (other.Source.Length != 0) Source = other.Source;
            if (other.CurrentVersion.Length != 0) CurrentVersion = other.CurrentVersion;
            if (other.CurrentPrettyVersion.Length != 0) CurrentPrettyVersion = other.CurrentPrettyVersion;
            if (other.HasUpdateVersion) UpdateVersion = other.UpdateVersion;
            if (other.ApplicationName.Length != 0) ApplicationName = other.ApplicationName;
            if (other.RedirectUri.Length != 0) RedirectUri = other.RedirectUri;
            if (other.OsName.Length != 0) OsName = other.OsName;
            if (other.OsVersion.Length != 0) OsVersion = other.OsVersion;
            if (other.librariesVersions_ != null)
            {
                if (librariesVersions_ == null)
                {
                    LibrariesVersions = new LibrariesVersions();
                }
                LibrariesVersions.MergeFrom(other.LibrariesVersions);
            }
            if (other.OsArchitecture != default(OsArchitecture)) OsArchitecture = other.OsArchitecture;
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                if ((tag & 7) == 4)
                {
                    return;
                }
                switch (tag)
                {
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10:
                        ApplicationId = input.ReadString();
                        break;
                    case 16:
                        PlatformType = (PlatformType)input.ReadEnum();
                        break;
                    case 26:
                        Source = input.ReadString();
                        break;
                    case 34:
                        CurrentVersion = input.ReadString();
                        break;
                    case 42:
                        CurrentPrettyVersion = input.ReadString();
                        break;
                    case 50:
                        UpdateVersion = input.ReadString();
                        break;
                    case 58:
                        ApplicationName = input.ReadString();
                        break;
                    case 66:
                        RedirectUri = input.ReadString();
                        break;
                    case 74:
                        OsName = input.ReadString();
                        break;
                    case 82:
                        OsVersion = input.ReadString();
                        break;
                    case 90:
                        if (librariesVersions_ == null)
                        {
                            LibrariesVersions = new LibrariesVersions();
                        }
                        input.ReadMessage(LibrariesVersions);
                        break;
                    case 96:
                        OsArchitecture = (OsArchitecture)input.ReadEnum();
                        break;
                }
            }
        }
    }
}
