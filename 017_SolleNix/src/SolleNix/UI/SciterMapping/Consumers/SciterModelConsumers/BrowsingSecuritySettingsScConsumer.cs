/*
 * Maps each browsing security settings message from the Sciter UI into the protection settings
 * storage, with nothing more than the base consumer's mapping.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Global.Model.Settings;
    using Sollenix.UI.SciterMapping.SourceModelStorage;

    using SolleNix.Sciter.Types;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Class is instantiated via autoinject")]
    public class BrowsingSecuritySettingsScConsumer
        : SciterModelConsumerBase<BrowsingSecuritySettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BrowsingSecuritySettingsScConsumer" /> class.
        /// </summary>
        /// <param name="protectionSettingsProvider">protection settings provider.</param>
        public BrowsingSecuritySettingsScConsumer(
            IReloadableStorage<ProtectionSettings> protectionSettingsProvider)
        {
            // This is the only destination: on each consume the stored value is read, the message
            // fields are copied into it, and it is saved back.
            this.AddDestinationStorage(protectionSettingsProvider);
        }
    }
}
