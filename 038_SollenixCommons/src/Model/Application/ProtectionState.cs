using System.Runtime.Serialization;

namespace Sollenix.Commons.Model.Application
{
    /// <summary>
    /// Enabling, Disabling and Restarting are transitional states between the steady ones; all
    /// numbers are explicit.
    /// </summary>
    [DataContract]
    public enum ProtectionState
    {
        [EnumMember]
        Enabled = 0,

        [EnumMember]
        Enabling = 1,

        [EnumMember]
        Disabled = 2,

        [EnumMember]
        Disabling = 3,

        [EnumMember]
        Error = 4,

        [EnumMember]
        Restarting = 5,

        /// <summary>
        /// No state known: what the UI's IPC client (027) returns when its call to the service fails.
        /// </summary>
        [EnumMember]
        Undefined = 6,

        [EnumMember]
        Unknown = 7,

        [EnumMember]
        Started = 8,

        [EnumMember]
        ApplyingSettings = 9,

        [EnumMember]
        StopProtectionRequested = 10,

        [EnumMember]
        AttemptToStopProtection = 11,

        [EnumMember]
        Stopped = 12,

        /// <summary>
        /// Appended for 031 ApplicationService's state table (filtering paused; filtering needs a restart)
        /// and the states 031 ExtensionHostService tests for that no other member names.
        /// </summary>
        [EnumMember]
        ApplicationIsPaused = 13,

        [EnumMember]
        NeedRestart = 14,

        [EnumMember]
        ApplicationNotInitialized = 15,

        [EnumMember]
        ApplicationShuttingDown = 16,
    }
}
