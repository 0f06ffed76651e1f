using Sollenix.Global.Model.Application;
using UpdateInfo = SolleNix.Updater.UpdateInfo;

using System.ComponentModel;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Интерфейс клиентского сервиса обновлений
    /// </summary>
    public interface IClientUpdateService : INotifyPropertyChanged, IReloadable
    {
        /// <summary>
        /// Проверить наличие обновления
        /// </summary>
        /// <returns>Информацию о наличии обновления</returns>
        UpdateInfo CheckForUpdate();

        /// <summary>
        /// Начать загрузку обновления
        /// </summary>
        /// <param name="updateInfo">Информация об обновлении</param>
        void BeginDownloadUpdate(UpdateInfo updateInfo);

        /// <summary>
        /// Информация об устанавливаемом обновлении
        /// </summary>
        UpdateInfo DownloadedUpdateInfo { get; }

        /// <summary>
        /// Информация о доступном обновлении
        /// </summary>
        UpdateInfo AvailableUpdate { get; }

        /// <summary>
        /// Разрешить запуск обновления
        /// </summary>
        /// <param name="updateInfo">Информация об обновлении</param>
        void StartUpdate(UpdateInfo updateInfo);
    }
}
