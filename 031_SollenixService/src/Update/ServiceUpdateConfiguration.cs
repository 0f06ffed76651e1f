/*
 * Replaces the update check interval with the developer job setting CheckUpdatesMin, in minutes,
 * but only when the developer config is an InstanceDeveloperConfigUtils and that value is set.
 * Otherwise the base class interval stays. For example, 5 gives a five-minute interval.
 */
using System;
using Sollenix.Commons;
using Sollenix.Commons.Settings;
using SolleNix.Updater;

namespace Sollenix.Service.Update
{
    public class ServiceUpdateConfiguration : CommonUpdateConfiguration
    {
        public ServiceUpdateConfiguration()
        {
            LoadDevJobSettings();
        }

        private void LoadDevJobSettings()
        {
            var devJobSettings = (DeveloperConfigUtils.Config as InstanceDeveloperConfigUtils)?.GetDevJobSettings();
            if (devJobSettings?.CheckUpdatesMin == null)
            {
                return;
            }

            CheckUpdateInterval = TimeSpan.FromMinutes(devJobSettings.CheckUpdatesMin.Value);
        }
    }
}
