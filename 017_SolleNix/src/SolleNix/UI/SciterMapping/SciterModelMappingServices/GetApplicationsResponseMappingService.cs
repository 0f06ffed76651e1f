/*
 * Maps the stored list of applications into the applications response model for the Sciter UI. The
 * only work is registering that list storage with the base class.
 */
using Sollenix.Global.Model.Protobuf;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using SolleNix.Sciter.Types;
using System.Collections.Generic;
using TinyMessenger;
using Application = Sollenix.Global.Model.Protobuf.Application;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public class GetApplicationsResponseMappingService : SciterModelMappingServiceBase<GetApplicationsResponse>
    {
        public GetApplicationsResponseMappingService(IConsumer<GetApplicationsResponse> consumer, ITinyMessengerHub hub, IReloadableStorage<List<Application>> getApplicationsStorage) : base(consumer, hub, true)
        {
            // Registers the list storage, which is this mapping's sole data source.
            this.UseReloadableStorage(getApplicationsStorage);
        }
    }
}
