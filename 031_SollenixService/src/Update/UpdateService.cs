/*
 * Extends the shared updater service for this program in two ways. The constructor subscribes to
 * channel-change messages on the messenger hub, so a channel switch starts an update check at
 * once. Each installer download also touches the update flag file.
 */
using SolleNix.Updater;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Dev;
using TinyMessenger;
using Sollenix.Commons.Settings;
using Sollenix.Ipc.Events;
using Logger = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.Service.Update
{
    internal class UpdateService : global::SolleNix.Updater.UpdateService
    {
        public UpdateService(ITinyMessengerHub hub, IUpdateConfigurationService configurationService, UpdateConfiguration updateConfiguration, BaseDeveloperConfigUtils devUtilsClass = null) : base(configurationService, updateConfiguration, devUtilsClass)
        {
            hub.Subscribe<ServiceUpdateChannelChangedMessage>(HandleServiceUpdateChannelChanged);
        }

        private void HandleServiceUpdateChannelChanged(ServiceUpdateChannelChangedMessage _)
        {
            // The message content is ignored; any channel change leads to the same
            // CheckForUpdate(true) call.
            CheckForUpdate(true);
        }

        protected override void OnDownloadInstaller()
        {
            base.OnDownloadInstaller();

            // This runs after the base download step, so the flag file is touched only when that
            // call returns without throwing.
            FileUtils.Touch(Locations.UpdateFlagFile);
        }
    }
}
