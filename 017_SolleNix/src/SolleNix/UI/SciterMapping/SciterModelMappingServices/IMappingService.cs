/*
 * Adds ApplyChanges, which takes an action over the contained value, to a reloadable storage; the
 * constraint limits TContained to protobuf message types.
 */
using SolleNix.Utils.Annotations;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.Helpers.MappingProvider;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Google.Protobuf;
using System;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    public interface IMappingService<TContained> : IReloadableStorage<TContained>
        where TContained : IMessage<TContained>
    {
        void ApplyChanges(Action<TContained> changeAction);
    }
}
