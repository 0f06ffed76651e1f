/*
 * Exposes statistics settings directly from a reloadable storage, with no mapping to another type
 * and no consumer or message hub. Reads, saves and reloads go to the storage. The storage's
 * Reloaded event is raised again with this service as the sender. ApplyChanges reads the value,
 * runs the change on it and saves it back.
 */
using System;
using SolleNix.Utils.Base.Logging;
using Sollenix.UI.Models;
using Sollenix.UI.SciterMapping.SourceModelStorage;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    /// <summary>
    /// Maps <see cref="StatisticsSettings"/> to <see cref="StatisticsSettings"/>.
    /// Consume changes of dependencies.
    /// NOTE! Does not consume changes of itself.
    /// </summary>
    public class ProtoStatisticsSettingsMappingService : IMappingService<StatisticsSettings>
    {
        /// <summary>
        /// Subscribed in the constructor and unsubscribed in Dispose.
        /// </summary>
        private readonly IReloadableStorage<StatisticsSettings> m_Storage;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ProtoStatisticsSettingsMappingService(
            IReloadableStorage<StatisticsSettings> storage)
        {
            m_Storage = storage;
            m_Storage.Reloaded += OnStorageReloaded;
        }

        /// <inheritdoc/>
        public StatisticsSettings GetValue()
        {
            return m_Storage.GetValue();
        }

        /// <inheritdoc/>
        public void SaveValue(StatisticsSettings value)
        {
            // A null value is dropped with a warning and the storage is not touched.
            if (value is null)
            {
                Logger.Warn("[ProtoStatisticsSettingsMappingService.SaveValue]: value is null");
                return;
            }

            m_Storage.SaveValue(value);
        }

        /// <inheritdoc/>
        public void Reload()
        {
            m_Storage.Reload();
        }

        /// <inheritdoc/>
        public event EventHandler<StatisticsSettings> Reloaded;

        /// <inheritdoc/>
        public void ApplyChanges(Action<StatisticsSettings> changeAction)
        {
            var value = GetValue();

            // If the storage has no value, the change action is not run and nothing is saved.
            if (value is null)
            {
                Logger.Warn("[ProtoStatisticsSettingsMappingService.ApplyChanges]: value is null");
                return;
            }

            // The action mutates the object returned by GetValue, and that same object is passed
            // to SaveValue.
            changeAction(value);
            SaveValue(value);
        }

        public void Dispose()
        {
            m_Storage.Reloaded -= OnStorageReloaded;
        }

        private void OnStorageReloaded(object sender, StatisticsSettings value)
        {
            // The sender becomes this service rather than the storage; the value is passed on as
            // received.
            Reloaded?.Invoke(this, value);
        }
    }
}
