using System.Linq;
using System.Threading.Tasks;
using SolleNix.Utils.Base.Logging;
using Sollenix.Service.Models;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

namespace Sollenix
{
    public partial class App
    {
        /// <summary>
        /// The tray menu's "check filter updates": updates the filters and the extensions and shows how
        /// many were updated (or that the check failed) on the tray.
        /// </summary>
        public static void ShowFilterExtensionUpdateNotificationForTray()
        {
            Task.Run(() =>
            {
                var trayPopupManager = IoC.Resolve<TrayPopupManager>();
                try
                {
                    var filters = IoC.Resolve<IClientFilterSubscriptionService>().CheckForUpdates()
                        .Select(result => ToUpdateResultUI(result.ResultItem?.Name, result.EntityUpdateStatus))
                        .ToList();
                    var extensions = IoC.Resolve<IClientExtensionService>().UpdateExtensions()
                        .Select(result => ToUpdateResultUI(result.ResultItem?.Meta?.Name, result.EntityUpdateStatus))
                        .ToList();
                    trayPopupManager.ShowUpdatedFiltersAndExtensionsPopup(filters, extensions);
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Checking filter and extension updates failed: {0}", ex);
                    trayPopupManager.ShowCheckUpdateErrorPopup();
                }
            });
        }

        /// <summary>
        /// The tray menu's "check for update": checks for a program update and shows on the tray whether
        /// one is available (or that the check failed).
        /// </summary>
        public static void ShowProgramUpdateNotificationForTray()
        {
            Task.Run(() =>
            {
                var trayPopupManager = IoC.Resolve<TrayPopupManager>();
                try
                {
                    IoC.Resolve<IClientUpdateServiceLocal>().CheckForUpdate();
                    trayPopupManager.ShowUpdatedProgramPopup();
                }
                catch (System.Exception ex)
                {
                    Logger.Error("Checking for a program update failed: {0}", ex);
                    trayPopupManager.ShowCheckUpdateErrorPopup();
                }
            });
        }

        private static UpdateResultUI ToUpdateResultUI(string name, EntityUpdateStatus status)
        {
            return new UpdateResultUI
            {
                Name = name,
                Result = status.ToString(),
                Updated = status == EntityUpdateStatus.SuccessfullyUpdated
            };
        }
    }
}
