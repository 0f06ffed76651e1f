#region

using Sollenix.Global.Model.Application;
using SolleNix.Updater;

#endregion

namespace Sollenix.Service.Update
{
    public interface IUpdateService
    {
        /// <summary>
        /// The force flag and an optional version string; appVersion defaults to null.
        /// </summary>
        UpdateInfo CheckForUpdate(bool force, string appVersion = null);

        /// <summary>
        /// Проверяет, был ли скачен апдейт. Если да, то значит его уже можно инсталлировать.
        /// </summary>
        UpdateInfo CheckIsUpdateDownloaded();

        /// <summary>
        /// The isManual flag separates a user-started download from an automatic one.
        /// </summary>
        void BeginDownloadUpdate(UpdateInfo updateInfo, bool isManual);

        void StartUpdate();

        bool CheckForAutoUpdate();

        void CleanupUpdateData();
    }
}
