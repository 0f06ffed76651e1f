using Sollenix.Global.Model.Settings;
using Sollenix.UI.Service;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Domains;
using SolleNix.Utils.Annotations;

namespace Sollenix.UI.SciterMapping.Helpers.DomainsListObserver
{
    /// <summary>
    /// Observable part of the DomainsList observer.
    /// </summary>
    public interface IDomainsListObservable
    {
        /// <summary>
        /// Adds observer to specific domains list.
        /// </summary>
        void RegisterObserver(DomainsListType domainsListType, IDomainsListObserver observer);

        /// <summary>
        /// Gets current DomainsList.
        /// </summary>
        DomainsList GetDomainsList(DomainsListType domainsListType);

        /// <summary>
        /// Removes observer from specific domains list.
        /// </summary>
        void UnregisterObserver(DomainsListType domainsListType, DomainsListObserver observer);

        /// <summary>
        /// Updates current DomainsList and fires appropriate signals.
        /// </summary>
        void ReloadDomainList(DomainsListType domainsListType);
    }
}
