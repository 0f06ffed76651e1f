/*
 * Contracts for the assistant API: a start/stop lifecycle, enums for platform, extension kind and
 * command result, and a cache of app state.
 */
using System;
using Newtonsoft.Json;

namespace Sollenix.BrowserExtensionHost.AssistantApi
{
    public interface IAssistantApi : IDisposable
    {
        void Start();

        void Stop();
    }

    /// <summary>
    /// Lowercase member names come back unchanged from ToString, so renaming one changes that text.
    /// </summary>
    public enum PlatformType
    {
        windows,
        mac,
    }

    public enum ExtensionType
    {
        assistant,
        nativeAssistant
    }

    public enum CommandResult
    {
        ok,
        error
    }

    public interface IAppStateCacheService : IDisposable
    {
        string AppLocale { get; }

        bool IsProtectionEnabled { get; }

        bool IsAuthorized { get; }

        bool IsStoredLicenseExpired { get; }

        bool SetProtectionStatus(bool isEnabled);
    }
}
