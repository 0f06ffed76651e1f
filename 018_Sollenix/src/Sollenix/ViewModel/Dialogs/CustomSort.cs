using Sollenix.UI.Model;
using System.Collections;
using System.Collections.Generic;

namespace Sollenix.ViewModel.Dialogs
{
    /// <summary>
    /// Non-generic IComparer, the form WPF's ListCollectionView.CustomSort accepts.
    /// </summary>
    public class CustomSort : IComparer
    {
        // Ключи сверяются со свойством Key имеющихся уставок
        private static readonly List<string> orderOfClasses = new List<string>
        {
            // TCP fast open
            "AdvancedSettingsTcpFastOpenBlock",
            // Исключения фильтрации
            "AdvancedSettingsFilteringExcludePath",
            // Всплывающие уведомления
            "AdvancedSettingsEnablePopupNotifications",
            // Детектирование положительных срабатываний
            "AdvancedSettingsIsAbpFiltersDetectionEnabled",
            // Использовать TLS 1.3
            "AdvancedSettingsUseTls13",
            // Редиректить драйвером
            "AdvancedSettingsUseRedirectDriver",
            // Запуск при входе в систему
            "AdvancedSettingsShowOnStart",
            // Фильтровать при запуске службы
            "AdvancedSettingsFilterOnServiceStart",
            // Фильтровать localhost
            "AdvancedSettingsFilterLocalhost",
            // Включить запись Http архива
            "AdvancedSettingsEnableHarWriting",
            // Показывать QUIC
            "AdvancedSettingsShowQuic",
            // Блокировать установку и запуск Java в браузере
            "AdvancedSettingsBlockBrowserJava",
            
            // DNS фильтрация
            // Закрепленные Dns серверы, таймаут запросов DNS
            "AdvancedSettingsDnsCustomTimeout",
            // Режим для блокируемых адресов
            "AdvancedSettingsDnsBlockingMode",
            // Фильтровать Secure DNS
            "AdvancedSettingsFilterSecureDns",
            // Кастомный IPv4 адрес прокси
            "AdvancedSettingsDnsCustomIPv4Address",
            // Кастомный IPv6 адрес прокси
            "AdvancedSettingsDnsCustomIPv6Address",
            // Режим для запросов при острой необходимости
            "AdvancedSettingsDnsFallbackMode",
            // Блокировать ECH
            "AdvancedSettingsDnsBlockEch",
            // Запасные DNS-серверы
            "AdvancedSettingsDnsCustomFallbacks",
            // DNS-серверы для первоначального запроса
            "AdvancedSettingsDnsCustomBootstraps",
            // Исключения DNS
            "AdvancedSettingsDnsExclusions",
        };

        /// <summary>
        /// Maps each key to its position in orderOfClasses, so lookups during sorting avoid
        /// scanning the list.
        /// </summary>
        private static readonly Dictionary<string, int> keyOrderByHash;

        static CustomSort()
        {
            keyOrderByHash = new Dictionary<string, int>();

            for (var i = 0; i < orderOfClasses.Count; i++)
            {
                // Add throws on a repeated key, so every entry in orderOfClasses must be unique or
                // type initialization fails. Values run from 0 for
                // "AdvancedSettingsTcpFastOpenBlock" to 21 for "AdvancedSettingsDnsExclusions".
                keyOrderByHash.Add(orderOfClasses[i], i);
            }
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be AdvancedSettingUI; any other type yields null here and the
            // Key access below throws.
            var classA = x as AdvancedSettingUI;
            var classB = y as AdvancedSettingUI;

            var foundA = keyOrderByHash.TryGetValue(classA.Key, out var orderA);
            var foundB = keyOrderByHash.TryGetValue(classB.Key, out var orderB);

            if (foundA || foundB)
            {
                // Lower list position sorts first: TcpFastOpenBlock (0) against UseTls13 (4) gives
                // a negative result.
                return orderA.CompareTo(orderB);
            }

            return -1;
        }
    }
}
