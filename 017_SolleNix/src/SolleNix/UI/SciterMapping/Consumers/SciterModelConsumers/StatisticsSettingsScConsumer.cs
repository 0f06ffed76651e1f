/*
 * Maps statistics settings from the Sciter UI into the statistics settings storage. The two types
 * share a name but live in different namespaces, and the base consumer copies the fields from one
 * to the other.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.UI.SciterMapping.SourceModelStorage;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Instantiated via autowire")]
    public class StatisticsSettingsScConsumer
        : SciterModelConsumerBase<SolleNix.Sciter.Types.StatisticsSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsSettingsScConsumer"/> class.
        /// </summary>
        /// <param name="statisticsSettingsStorage">Statistics settings storage.</param>
        public StatisticsSettingsScConsumer(IReloadableStorage<Sollenix.Global.Model.Statistics.StatisticsSettings> statisticsSettingsStorage)
        {
            // This storage is the sole destination.
            this.AddDestinationStorage(statisticsSettingsStorage);
        }
    }
}
