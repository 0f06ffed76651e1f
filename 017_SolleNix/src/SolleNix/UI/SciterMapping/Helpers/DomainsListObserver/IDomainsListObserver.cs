using System;
using Sollenix.Global.Model.Settings;
using Sollenix.UI.Service;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Domains;
using SolleNix.Utils.Annotations;

namespace Sollenix.UI.SciterMapping.Helpers.DomainsListObserver
{
    /// <summary>
    /// Observing Part of the DomainsListObserver.
    /// </summary>
    public interface IDomainsListObserver : IDisposable
    {
        /// <summary>
        /// OnDomainsListUpdate signal handler.
        /// </summary>
        void OnDomainsListUpdated(DomainsListType domainsListType);

        /// <summary>
        /// Sets handler for DomainList observable that will be executed on OnDomainsListUpdate signal.
        /// </summary>
        void Observe(DomainsListType domainsListType, [NotNull] Action<DomainsList> handler);

        /// <summary>
        /// Sets handler for DomainList observable to default storage update handler.
        /// </summary>
        void StopObserving(DomainsListType domainsListType);

        /// <summary>
        /// Returns the current DomainsList value.
        /// If handler for this DomainsList was not set, the DomainsList would not be returned.
        /// <see cref="Observe(DomainsListType, Action{DomainsList})"/>
        /// </summary>
        void PullCurrentValues();

    }
}
