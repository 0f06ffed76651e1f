using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Sollenix.TrafInsp.Plugin
{
    /// <summary>
    /// Файл содержит описание интерфейсов для доступа к активации ActPE
    /// </summary> 

    /// <summary>
    /// Интерфейс для доступа к эмулятору ActPE.
    /// </summary>
    [ComVisible(false)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("76543556-A459-4221-89E9-417737789934")]
    public interface IActivate
    {
        /// <summary>
        /// Получить режим лицензии (ACT_MODE_XXXX_VERIFY)
        /// </summary>
        int GetCurrLicMode();

        /// <summary>
        /// Проверка, что лицензия в режиме триал
        /// </summary>
        bool IsTrialMode();

        /// <summary>
        /// Типа контракта. CONTRACT_XXXXX_DEMO
        /// </summary>
        int GetContract();

        /// <summary>
        /// Получить значение любого атрибута из контейнера
        /// </summary>
        /// <param name="OID">Object Identifier атрибута</param>
        /// <returns>Значение атрибута</returns>
        string GetActAttribute(string OID);

        /// <summary>
        /// Получить значение любого атрибута из контейнера с расшифровкой
        /// </summary>
        /// <param name="OID">Object Identifier атрибута</param>
        /// <returns>Значение атрибута</returns>
        string GetActAttributeDecrypt(string OID);

        /// <summary>
        /// Thumbprint текущей активации
        /// </summary>
        /// <returns>Отпечаток</returns>
        string GetActThumbprint();

        /// <summary>
        /// Thumbprint корневого сертификата, которым подписан код
        /// </summary>
        /// <returns>Отпечаток</returns>
        string GetRootThumbprint();
    }

}
