/*
 * Joins IReloadable and IStorage for one stored type and adds a Reloaded event carrying that type.
 */
using SolleNix.Utils.Annotations;
using Sollenix.UI.Service;
using Google.Protobuf;
using System;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
    public interface IReloadableStorage<TStored> : IReloadable, IStorage<TStored>
    {
        event EventHandler<TStored> Reloaded;
    }
}
