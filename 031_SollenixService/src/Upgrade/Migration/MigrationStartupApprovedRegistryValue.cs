/*
 * On 64-bit Windows, moves the SolleNix startup entry from the StartupApproved Run32 key to the
 * Run key under the 64-bit view of HKEY_LOCAL_MACHINE, copying its data and then deleting the
 * Run32 value. Any exception is logged quietly and the migration ends without rethrowing.
 */
using System;
using System.Linq;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.SettingsUpgrade.Migration;
using SolleNix.Utils.Workaround;
using Microsoft.Win32;

namespace Sollenix.Service.Upgrade.Migration
{
    [MigrationConfig(MigrationId, nameof(MigrationStartupApprovedRegistryValue), AcceptableVersions, null, true, true, false, 0)]
    [TempWorkaround("We are transferring the values from Startup Approved registry, which was set for a 32-bit application, to the corresponding branch for a 64-bit one")]
    public class MigrationStartupApprovedRegistryValue : IMigration<Global.Settings.SettingsConfiguration>
    {
        private const float MigrationId = 20;
        private const string RegistryKeyName32 = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run32";
        private const string RunRegistryKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\StartupApproved\Run";
        private const string AcceptableVersions = "7.15.4462.0";

        /// <summary>
        /// Apply the migration
        /// </summary>
        /// <param name="currentSettingsConfiguration"><inheritdoc/></param>
        /// <param name="updatedSettingsConfiguration"><inheritdoc/></param>
        public void Apply(Global.Settings.SettingsConfiguration currentSettingsConfiguration, 
            Global.Settings.SettingsConfiguration updatedSettingsConfiguration)
        {
            // The move works only on the 64-bit registry view, so other architectures return at
            // once.
            if (WindowsTools.GetOsArchitecture() != ArchitectureLocal.X64Bit)
                return;
            
            var localMachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            try
            {
                var run = localMachine64.OpenSubKey(RegistryKeyName32, true);
                var values = run?.GetValueNames();
                // Exact, case-sensitive match against the registry mark; a missing Run32 key or an
                // absent value leaves value null and the method returns.
                var value = values?.Where(c => c.Equals(Service.Models.Dictionaries.StartupApproved.SolleNixRegistryMark)).FirstOrDefault();

                if (string.IsNullOrEmpty(value))
                    return;

                var startupKeyRun = run.GetValue(value);
                var newSubKey = localMachine64.OpenSubKey(RunRegistryKeyName, true);
                // The Run32 value is deleted on the next line whether or not the Run key could be
                // opened here.
                newSubKey?.SetValue(value, startupKeyRun);

                // Deleted only after the copy, so an exception thrown by SetValue leaves the entry
                // in Run32.
                run.DeleteValue(value);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Failed to transfer right part of registry");
            }
        }
    }
}
