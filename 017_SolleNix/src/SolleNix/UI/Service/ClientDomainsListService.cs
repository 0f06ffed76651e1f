/*
 * Forwards domains-list get, export and import calls to the UI application API client with before
 * and after logging, and keeps per-list-type observers that are told to refresh. The constructor
 * subscribes to ServiceDomainsListChangedMessage on the messenger hub. A change published
 * elsewhere therefore reaches OnDomainsListChanged, which fans out through ReloadDomainList to
 * every observer registered for that list type. Observers are kept in a dictionary keyed by list
 * type, with each list created on first registration. Dispose ends the hub subscription and
 * empties that dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;
using SciLog = SolleNix.Utils.Base.Logging.Logger;

namespace Sollenix.UI.Service
{
    internal class ClientDomainsListService : IClientDomainsListService, IDomainsListObservable
    {
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly TinyMessageSubscriptionToken m_DomainsListChangedMessageToken;
        /// <summary>
        /// One observer list per list type. A list exists only after the first RegisterObserver
        /// call for that type, and the same observer can be added more than once.
        /// </summary>
        private readonly Dictionary<DomainsListType, List<IDomainsListObserver>> m_Observers;
        private Dictionary<DomainsListType, List<IDomainsListObserver>> Observers
        {
            // Synchronized makes the getter lock on this instance, and the lock covers only the
            // return of the dictionary reference.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get => m_Observers;
        }
        public ClientDomainsListService(IUiApplicationApiClient apiClient, ITinyMessengerHub hub)
        {
            m_ApiClient = apiClient;
            // The token is the only handle to this subscription; Dispose releases it so no further
            // hub callbacks arrive.
            m_DomainsListChangedMessageToken = hub.Subscribe<ServiceDomainsListChangedMessage>(OnDomainsListChanged);
            m_Observers = new Dictionary<DomainsListType, List<IDomainsListObserver>>();
        }

        public DomainsList GetDomainsList(DomainsListType domainsListType)
        {
            Logger.InfoBeforeCall(message: nameof(GetDomainsList), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
            // The call is passed through unchanged. If the client throws, the exception propagates
            // and the after-call log line is not written.
            DomainsList toReturn = m_ApiClient.GetDomainsList(domainsListType);
            Logger.InfoAfterCall(message: nameof(GetDomainsList), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
            return toReturn;
        }

        public void ExportDomainsList(string path, DomainsListType domainsListType)
        {
            Logger.InfoBeforeCall(message: nameof(ExportDomainsList), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
            m_ApiClient.ExportDomainsList(path, domainsListType);
            Logger.InfoAfterCall(message: nameof(ExportDomainsList), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
        }

        public DomainsList ImportDomainsList(string path, DomainsListType domainsListType)
        {
            Logger.InfoBeforeCall(message: nameof(ImportDomainsList), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
            DomainsList toReturn = m_ApiClient.ImportDomainsList(path, domainsListType);
            Logger.InfoAfterCall(message: nameof(ImportDomainsList), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
            return toReturn;
        }

        public void ReloadDomainList(DomainsListType domainsListType)
        {
            // A list type with no registered observers is not treated as an error; the reload is
            // logged and ignored.
            if (!Observers.TryGetValue(domainsListType, out List<IDomainsListObserver> domainsListObservers))
            {
                SciLog.Verbose("No observers for domains list type {0}", domainsListType);
                return;
            }

            // Observers run synchronously on the caller's thread in registration order, so an
            // observer registered twice is notified twice.
            foreach (IDomainsListObserver observer in domainsListObservers)
            {
                observer.OnDomainsListUpdated(domainsListType);
            }
        }

        public void RegisterObserver(DomainsListType domainsListType, IDomainsListObserver observer)
        {
            if (!Observers.ContainsKey(domainsListType))
            {
                Observers[domainsListType] = new List<IDomainsListObserver>();
            }
            // Duplicates are not checked before adding.
            Observers[domainsListType].Add(observer);
        }

        public void UnregisterObserver(DomainsListType domainsListType, DomainsListObserver observer)
        {
            // Remove drops only the first matching entry. A list type that was never registered,
            // or an observer that is not found, falls through to the warning.
            if (Observers.TryGetValue(domainsListType, out List<IDomainsListObserver> observers) &&
                observers.Remove(observer))
            {
                Logger.Verbose("Observer for domains list type {0} was successfully removed", domainsListType);
            }
            else
            {
                Logger.Warn("Couldn't remove observer for domains list type {0}", domainsListType);
            }
        }

        private void OnDomainsListChanged(ServiceDomainsListChangedMessage msg)
        {
            // Hub callback: a list change announced elsewhere triggers the same observer refresh
            // as a direct ReloadDomainList call.
            ReloadDomainList(msg.DomainsListType);
        }

        public void Dispose()
        {
            // The subscription is ended before clearing, so no hub message can reach observers
            // while the dictionary is being emptied.
            m_DomainsListChangedMessageToken?.Dispose();
            Observers.Clear();
        }
    }
}
