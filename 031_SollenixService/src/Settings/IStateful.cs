namespace Sollenix.Service.Settings
{    
    /// <summary>
    /// Интерфейс для всех сервисов, которые имеют Reset. 
    /// В текущей реализации используется при импорте настроек. 
    /// Сервисы, реализующие интерфейс IStateful при импорте настроек 
    /// получают возможность обновить свое внутреннее состояние.
    /// </summary>
    public interface IStateful
    {
        /// <summary>
        /// Called during settings import so the service can refresh its internal state.
        /// </summary>
        void Reset();
    }
}
