using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Sollenix.TrafInsp.Plugin
{
    /// <summary>
    /// Описание файла работы с лицензией

    /// </summary>



    /// <summary>
    /// Итерфейс для доступа к параметрам текущей активации
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("9ACEA221-481A-4E59-9936-3FC863F01D74")]
    public interface ITIPlugInLic2
    {
        /// <summary>
        /// Проверка, что не можем работать с текущей актвиацией
        /// </summary>
        /// <returns>истина - нельзя, ложь - можно</returns>
        bool BlockByActivation();

        /// <summary>
        /// Проверка, что мы работаем в режиме триала
        /// </summary>
        /// <returns>true - в тестовом режиме</returns>
        bool IsTrial();

        /// <summary>
        /// Проверка на демо-режим
        /// </summary>
        /// <returns>true - работаем в демо-режиме</returns>
        bool IsDemo();

        /// <summary>
        /// Сколько дней осталось до истечения лицензии
        /// </summary>
        int DayExpired();

        /// <summary>
        /// Возвращает URL для открытия возможности приобрести актвицию. Используется в тех случаях,
        /// когда нельзя создать HTTP-клиента
        /// </summary>
        /// <returns>Описание в конфигурацию BuyURL</returns>
        string OpenURL();


        /// <summary>
        /// Имя продукта в которой запущен plugin
        /// </summary>
       string LicName();

    }
}
