/*
 * Manages the HTTPS exclusions domain list for the UI. Domains are added, deleted, imported,
 * exported and checked through the UI application API client, and the latest DomainsViewState for
 * that list is cached. Incoming Sciter-side Domains are copied into a Sciter DomainsList and
 * converted by the list mapper into the API's protobuf list. Returned DomainsState values are
 * converted by the state mapper and stored in a lock-guarded property, which the methods hand back
 * via Clone. Each change asks the domains-list observable to reload the HttpsExclusions observers,
 * and most calls run through WrapCallWithLog, which logs entry, then logs and rethrows any
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using SolleNix.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Domains;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.UI.SciterMapping.Helpers.DomainsListObserver;
using Exception = System.Exception;

namespace Sollenix.UI.Service.Impl
{
    public class ClientHttpsExclusionsService : IClientHttpsExclusionsService
    {
        /// <summary>
        /// Fixed message text used for every exception logged by WrapCallWithLog.
        /// </summary>
        private static readonly string MESSAGE_ON_EXCEPTION = LogMessages.EXCEPTION_CATCHED_ON_CALL;
        private readonly IUiApplicationApiClient m_ApiClient;
        private readonly IMapper<Global.Model.Protobuf.DomainsList, SolleNix.Sciter.Types.DomainsList> m_DomainsListMapper;
        private readonly IMapper<Global.Model.Domains.DomainsState, DomainsViewState> m_DomainsStateMapper;
        /// <summary>
        /// Guards only the cached view-state field; API and mapper calls run outside it.
        /// </summary>
        private readonly object m_SyncRoot = new object();
        /// <summary>
        /// Null until a call stores a mapped state. While it is null, the page sent to the API
        /// falls back to 0.
        /// </summary>
        private DomainsViewState m_HttpsExclusionsDomainsViewState;
        private readonly IDomainsListObservable m_ClientDomainsListService;

        public ClientHttpsExclusionsService(IUiApplicationApiClient apiClient, IDomainsListObservable clientDomainsListService,
                                            IMapper<Global.Model.Protobuf.DomainsList, SolleNix.Sciter.Types.DomainsList> domainsListMapper,
                                            IMapper<Global.Model.Domains.DomainsState, DomainsViewState> domainsStateMapper)
        {
            m_ClientDomainsListService = clientDomainsListService;
            m_ApiClient = apiClient;
            m_DomainsListMapper = domainsListMapper;
            m_DomainsStateMapper = domainsStateMapper;
        }

        /// <summary>
        /// Each read and each write takes m_SyncRoot separately.
        /// </summary>
        public DomainsViewState HttpsExclusionsDomainsViewState
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_HttpsExclusionsDomainsViewState;
                }
            }
            private set
            {
                lock (m_SyncRoot)
                {
                    m_HttpsExclusionsDomainsViewState = value;
                }
            }
        }

        /// <summary>
        /// Not wrapped in WrapCallWithLog, so an exception here propagates without the error log
        /// entry.
        /// </summary>
        public void ExportHttpsExclusions(string path)
        {
            Logger.InfoBeforeCall(message: nameof(ExportHttpsExclusions),
                logTag: LogConstants.SOLLENIX_SERVICE_TAG);

            m_ApiClient.ExportDomainsList(path, DomainsListType.HttpsExclusions);

            Logger.InfoAfterCall(message: nameof(ExportHttpsExclusions),
                logTag: LogConstants.SOLLENIX_SERVICE_TAG);
        }

        public DomainsViewState AddOrUpdateExclusions(Domains domains)
        {
            return WrapCallWithLog(() =>
            {
                // A null request, a null list or zero domains sends nothing to the API and returns
                // a clone of the current cached state.
                if (domains == null || domains.Domains_ == null || domains.Domains_.Count == 0)
                {
                    Logger.Verbose("Empty request for adding exceptions.");
                    return HttpsExclusionsDomainsViewState.Clone();
                }

                // The Sciter list only carries the domains so the existing mapper can produce the
                // API's protobuf list.
                var protobufDomainsList = new SolleNix.Sciter.Types.DomainsList();
                protobufDomainsList.Domains.AddRange(domains.Domains_);

                Global.Model.Protobuf.DomainsList apiProtobufDomainList = m_DomainsListMapper.Map(protobufDomainsList);
                // Sends the cached current page, or 0 before any state has been cached.
                Global.Model.Domains.DomainsState updatedState =
                    m_ApiClient.AddOrUpdateDomains(apiProtobufDomainList,
                                                   (uint)(HttpsExclusionsDomainsViewState?.CurrentPage ?? 0),
                                                   DomainsListType.HttpsExclusions);
                // Observers are notified before the cache is updated, so one that reads
                // HttpsExclusionsDomainsViewState during the notification still sees the previous
                // state.
                m_ClientDomainsListService.ReloadDomainList(DomainsListType.HttpsExclusions);
                // A null reply from the API leaves the cached state unchanged.
                if (updatedState != null)
                {
                    HttpsExclusionsDomainsViewState = m_DomainsStateMapper.Map(updatedState);
                }

                Logger.InfoAfterCall(message: nameof(AddOrUpdateExclusions), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
                // Callers receive the result of Clone rather than the cached instance held behind
                // the lock.
                return HttpsExclusionsDomainsViewState.Clone();
            }, nameof(AddOrUpdateExclusions));
        }

        public DomainsViewState DeleteExclusions(Domains domains)
        {
            return WrapCallWithLog(() =>
            {
                // An empty delete request is handled differently from an empty add. It saves a
                // newly constructed list over the exclusions list, then fetches page 0 with no
                // search query and caches that state.
                if (domains == null || domains.Domains_ == null || domains.Domains_.Count == 0)
                {
                    Logger.Warn("Empty request for deleting exceptions.");

                    var toSave = new global::Sollenix.Global.Model.Protobuf.DomainsList(true);

                    m_ApiClient.SaveDomainsList(toSave, DomainsListType.HttpsExclusions);

                    Global.Model.Domains.DomainsState emptyState =
                        m_ApiClient.GetDomainsState(0, string.Empty, DomainsListType.HttpsExclusions);
                    m_ClientDomainsListService.ReloadDomainList(DomainsListType.HttpsExclusions);
                    if (emptyState != null)
                    {
                        HttpsExclusionsDomainsViewState = m_DomainsStateMapper.Map(emptyState);
                    }

                    return HttpsExclusionsDomainsViewState.Clone();
                }

                var protobufDomainsList = new SolleNix.Sciter.Types.DomainsList();
                protobufDomainsList.Domains.AddRange(domains.Domains_);

                Global.Model.Protobuf.DomainsList apiProtobufDomainList = m_DomainsListMapper.Map(protobufDomainsList);
                Global.Model.Domains.DomainsState updatedState =
                    m_ApiClient.DeleteDomains(apiProtobufDomainList,
                                              (uint)(HttpsExclusionsDomainsViewState?.CurrentPage ?? 0),
                                              DomainsListType.HttpsExclusions);
                // Same order as in AddOrUpdateExclusions: observers reload before the cache is
                // updated.
                m_ClientDomainsListService.ReloadDomainList(DomainsListType.HttpsExclusions);
                if (updatedState != null)
                {
                    HttpsExclusionsDomainsViewState = m_DomainsStateMapper.Map(updatedState);
                }

                Logger.InfoAfterCall(message: nameof(DeleteExclusions), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
                return HttpsExclusionsDomainsViewState.Clone();
            }, nameof(DeleteExclusions));
        }

        public Global.Model.Domains.DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType)
        {
            return WrapCallWithLog(() =>
            {
                Global.Model.Domains.DomainsState domainsState = m_ApiClient.GetDomainsState(page, searchQuery, domainsListType);
                // Only HttpsExclusions results are cached; other list types pass through without
                // touching the cached state.
                if (domainsState != null && domainsListType == DomainsListType.HttpsExclusions)
                {
                    HttpsExclusionsDomainsViewState = m_DomainsStateMapper.Map(domainsState);
                }

                Logger.InfoAfterCall(message: nameof(GetDomainsState), logTag: LogConstants.SOLLENIX_SERVICE_TAG);
                // Returns the API object itself, not the mapped view state.
                return domainsState;
            }, nameof(GetDomainsState));
        }

        public bool IsHttpsExclusionExists(string domain)
        {
            return WrapCallWithLog(() =>
            {
                // A blank or whitespace-only domain returns false without calling the API.
                if (string.IsNullOrWhiteSpace(domain))
                {
                    Logger.Info("Empty domain in request. Skipping processing.");
                    return false;
                }
                return m_ApiClient.IsDomainExists(domain, DomainsListType.HttpsExclusions);
            }, nameof(IsHttpsExclusionExists));
        }

        public DomainsViewState ImportHttpsExclusions(string path)
        {
            return WrapCallWithLog(() =>
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    Logger.Warn("Empty path in request. Return old state.");
                    // Here a null cache yields a new DomainsViewState instead of calling Clone on
                    // null.
                    return HttpsExclusionsDomainsViewState?.Clone() ?? new DomainsViewState();
                }
                // Import, observer reload and state fetch run in this order. The state is
                // requested with page uint.MaxValue and empty search text.
                m_ApiClient.ImportDomainsList(path, DomainsListType.HttpsExclusions);
                m_ClientDomainsListService.ReloadDomainList(DomainsListType.HttpsExclusions);
                Global.Model.Domains.DomainsState domainsState = m_ApiClient.GetDomainsState(uint.MaxValue,
                    string.Empty,
                    DomainsListType.HttpsExclusions);
                if (domainsState != null)
                {
                    HttpsExclusionsDomainsViewState = m_DomainsStateMapper.Map(domainsState);
                }

                Logger.InfoAfterCall(message: nameof(ImportHttpsExclusions),
                    logTag: LogConstants.SOLLENIX_SERVICE_TAG);
                return HttpsExclusionsDomainsViewState.Clone();
            }, nameof(ImportHttpsExclusions));
        }

        public Domains ComplementExclusions(Domains domains)
        {
            return WrapCallWithLog(() =>
            {
                // Only a null request is short-circuited; an empty domain list is still sent to
                // the API.
                if (domains == null)
                {
                    Logger.Verbose("Empty request for complementing exceptions.");
                    return new Domains();
                }
                var protobufDomainsList = new SolleNix.Sciter.Types.DomainsList();
                protobufDomainsList.Domains.AddRange(domains.Domains_);

                Global.Model.Protobuf.DomainsList apiProtobufDomainList = m_DomainsListMapper.Map(protobufDomainsList);
                Global.Model.Protobuf.DomainsList complementedList = m_ApiClient.ComplementExclusions(apiProtobufDomainList, DomainsListType.HttpsExclusions);

                // The same mapper converts the protobuf reply back into the Sciter list type.
                SolleNix.Sciter.Types.DomainsList clientDomainsList = m_DomainsListMapper.Map(complementedList);

                return new Domains()
                {
                    Domains_ = { clientDomainsList.Domains }
                };
            }, nameof(ComplementExclusions));
        }

        /// <summary>
        /// Every caller passes methodName explicitly with nameof; the CallerMemberName default
        /// applies only when it is omitted.
        /// </summary>
        private T WrapCallWithLog<T>(Func<T> action, [CallerMemberName] string methodName = "")
        {
            try
            {
                Logger.InfoBeforeCall(methodName, LogMessages.CALLING_METHOD, LogConstants.SOLLENIX_SERVICE_TAG);
                return action.Invoke();
            }
            catch (Exception e)
            {
                Logger.Error(MESSAGE_ON_EXCEPTION, e);
                // throw; rethrows the original exception with its stack trace after logging.
                throw;
            }
        }
    }
}
