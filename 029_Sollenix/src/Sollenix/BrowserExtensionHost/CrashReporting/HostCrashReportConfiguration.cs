using System;
using System.Collections.Generic;
using SolleNix.CrashReporter;
using SolleNix.CrashReporter.Service;
using Sollenix.Commons;
using Sollenix.Commons.Settings;

namespace Sollenix.BrowserExtensionHost.CrashReporting
{
    /// <summary>
    /// The extension host's crash configuration: the common product values, with no settings of its own to dump.
    /// </summary>
    public class HostCrashReportConfiguration : CommonCrashReportConfiguration, IProgramConfigurationService
    {
        public List<Type> IgnorableExceptionTypes { get; } = new List<Type>();

        /// <summary>The host has no native engines to hand the configuration to.</summary>
        public void SetUnhandledExceptionConfiguration(UnhandledExceptionConfiguration unhandledExceptionConfiguration)
        {
        }

        string ICrashConfigurationService.Logger => Constants.ExtensionHost.SolleNixExtensionHostExeName;

        public string GetCommonSettings()
        {
            return null;
        }
    }
}
