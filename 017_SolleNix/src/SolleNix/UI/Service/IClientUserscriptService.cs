using Sollenix.Service.Models.Model.Update;
using Sollenix.Global.Model.Userscripts;
using Sollenix.UI.Model;
using UserscriptUI = Sollenix.UI.Model.ExtensionUI;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Интерфейс клиентского сервиса пользовательских скриптов
    /// </summary>
    public interface IClientUserscriptService : INotifyPropertyChanged, IReloadable
    {
        /// <summary>
        /// Установить пользовательский скрипт из метаданных
        /// </summary>
        /// <param name="userscriptMeta">Метаданные скрипта</param>
        void InstallUserscriptFromMeta(UserscriptMeta userscriptMeta);

        /// <summary>
        /// Получить метаданные пользовательского скрипта
        /// </summary>
        /// <param name="path">Путь к скрипту</param>
        /// <returns>Метаданные скрипта</returns>
        UserscriptMeta GetUserscriptMeta(string path);

        /// <summary>
        /// Удалить пользовательский скрипт
        /// </summary>
        /// <param name="userscript">Пользовательский скрипт</param>
        void RemoveUserscript(UserscriptUI userscript);

        /// <summary>
        /// Переустновить пользовательский скрипт
        /// </summary>
        /// <param name="userscript">Пользовательский скрипт</param>
        void ReinstallUserscript(UserscriptUI userscript);

        /// <summary>
        /// Сбросить настройки пользовательских скриптов
        /// </summary>
        void ResetUserscriptsToDefaults();

        /// <summary>
        /// Проверить обновления пользовательских скриптов
        /// </summary>
        List<UpdateResult<UserscriptInfo>> CheckForUserscriptsUpdates();

        /// <summary>
        /// Обновить код пользовательского скрипта
        /// </summary>
        /// <param name="userscriptName">Имя пользовательского скрипта</param>
        /// <param name="newContent">Новый код пользовательского скрипта</param>
        void UpdateUserscriptCode(string userscriptName, string newContent);

        /// <summary>
        /// Получить код пользовательского скрипта
        /// </summary>
        /// <param name="userscriptName">Имя пользовательского скрипта</param>
        string GetUserscriptCode(string userscriptName);

        /// <summary>
        /// Обновить GM-свойства пользовательского скрипта
        /// </summary>
        /// <param name="userscriptName">Имя пользовательского скрипта</param>
        /// <param name="sGmProperties">Сериализованные GM-свойства</param>
        void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties);

        /// <summary>
        /// Получить GM-свойства пользовательского скрипта
        /// </summary>
        /// <param name="userscriptName">Имя пользовательского скрипта</param>
        string GetUserscriptGmProperties(string userscriptName);

        /// <summary>
        /// Коллекция моделей пользовательских скриптов
        /// </summary>
        ObservableCollection<UserscriptUI> Userscripts { get; }

        /// <summary>
        /// Идёт ли обновление
        /// </summary>
        bool IsUpdateInProcess { get; }
    }
}
