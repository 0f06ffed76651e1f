/*
 * Writes application list responses from the Sciter UI back into the applications list storage
 * through the base consumer's map-and-save path.
 */
namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.UI.SciterMapping.SourceModelStorage;

    using SolleNix.Sciter.Types;

    using G = Sollenix.Global.Model.Protobuf;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Instantiated via autowire")]
    public class GetApplicationsResponseConsumer
        : SciterModelConsumerBase<GetApplicationsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetApplicationsResponseConsumer" /> class.
        /// </summary>
        /// <param name="applicationsStorage">Applications storage.</param>
        public GetApplicationsResponseConsumer(IReloadableStorage<List<G.Application>> applicationsStorage)
        {
            // On each consume the stored list is read, filled from the response by the Sciter
            // conversion helper, and saved back.
            this.AddDestinationStorage(applicationsStorage);
        }
    }
}
