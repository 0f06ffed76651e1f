/*
 * Keeps a UI-side cached view of the EV exclusions domain list in step with a backend reached
 * through an IPC API client. Add, delete and import forward the request to the client, map any
 * returned DomainsState into a DomainsViewState, store it as the shared cached state, and return a
 * clone to the caller. GetDomainsState refreshes that cache only when the EvExclusions list type
 * is asked for. Most calls run inside WrapCallWithLog, which logs entry and logs and rethrows any
 * exception.
 */
using System;
using System.Runtime.CompilerServices;
using Sollenix.Global.Model.Domains;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;
using Sollenix.Commons.Mapping;
using ProtoDomainsList = Sollenix.Global.Model.Protobuf.DomainsList;
using Exception = System.Exception;

namespace Sollenix.UI.Service.Impl
{
    public class ClientEvExclusionsService : IClientEvExclusionsService
    {
        public ClientEvExclusionsService(
            IUiApplicationApiClient apiClient,
            IMapper<ProtoDomainsList, DomainsList> domainsListMapper,
            IMapper<DomainsState, DomainsViewState> domainsStateMapper
        )
        {
            m_ApiClient = apiClient;
            m_DomainsListMapper = domainsListMapper;
            m_DomainsStateMapper = domainsStateMapper;
        }

        public DomainsViewState EvExclusionsDomainsViewState
        {
            get
            {
                // Reads and writes of the cached reference share one lock, so a thread sees the
                // latest stored state. The object itself is not guarded, so callers are handed
                // clones rather than this shared instance.
                lock (m_SyncRoot)
                {
                    return m_EvExclusionsDomainsViewState;
                }
            }
            private set
            {
                lock (m_SyncRoot)
                {
                    m_EvExclusionsDomainsViewState = value;
                }
            }
        }

        /// <summary>
        /// Unlike the other operations, this call is not wrapped in WrapCallWithLog, so an
        /// exception propagates without the error log line. It leaves the cached state untouched.
        /// </summary>
        public void ExportEvExclusions(string path)
        {
            Logger.InfoBeforeCall();

            m_ApiClient.ExportDomainsList(path, DomainsListType.EvExclusions);

            Logger.InfoAfterCall();
        }

        public DomainsViewState AddOrUpdateExclusions(Domains domains)
        {
            return WrapCallWithLog(() =>
            {
                // Null or empty input makes no backend call and only returns a copy of the current
                // cached state.
                if (domains == null || domains.Domains_ == null || domains.Domains_.Count == 0)
                {
                    Logger.Verbose(DomainsConst.NOTHING_TO_ADD_OR_UPDATE);

                    return EvExclusionsDomainsViewState.Clone();
                }

                var domainsList = new DomainsList
                {
                    Domains = { domains.Domains_ }
                };

                var protoDomainsList = m_DomainsListMapper.Map(domainsList);

                // The cached current page is sent so the backend answers with the page the user is
                // viewing. Page 0 is used when nothing is cached yet.
                var result = m_ApiClient.AddOrUpdateDomains(protoDomainsList, (uint)(EvExclusionsDomainsViewState?.CurrentPage ?? 0), DomainsListType.EvExclusions);

                // A null result keeps the previous cache, so the caller gets back the state from
                // before the call.
                if (result != null)
                {
                    EvExclusionsDomainsViewState = m_DomainsStateMapper.Map(result);
                }

                Logger.InfoAfterCall();

                return EvExclusionsDomainsViewState.Clone();
            });
        }

        public DomainsViewState DeleteExclusions(Domains domains)
        {
            return WrapCallWithLog(() =>
            {
                if (domains == null || domains.Domains_ == null || domains.Domains_.Count == 0)
                {
                    Logger.Warn(DomainsConst.NOTHING_TO_DELETE);

                    // An empty delete request is handled as clearing the whole list. An empty list
                    // is saved, and then page 0 with no search query is read back to refresh the
                    // cache.
                    var emptyDomainsList = new ProtoDomainsList(true);

                    m_ApiClient.SaveDomainsList(emptyDomainsList, DomainsListType.EvExclusions);

                    var emptyDomainsState = m_ApiClient.GetDomainsState(0, string.Empty, DomainsListType.EvExclusions);

                    if (emptyDomainsState != null)
                    {
                        EvExclusionsDomainsViewState = m_DomainsStateMapper.Map(emptyDomainsState);
                    }

                    return EvExclusionsDomainsViewState.Clone();
                }

                var domainsList = new DomainsList
                {
                    Domains = { domains.Domains_ }
                };

                var protoDomainsList = m_DomainsListMapper.Map(domainsList);

                // Deletes are sent with the cached current page, the same way as add or update.
                var result = m_ApiClient.DeleteDomains(protoDomainsList, (uint)(EvExclusionsDomainsViewState?.CurrentPage ?? 0), DomainsListType.EvExclusions);

                if (result != null)
                {
                    EvExclusionsDomainsViewState = m_DomainsStateMapper.Map(result);
                }

                Logger.InfoAfterCall();

                return EvExclusionsDomainsViewState.Clone();
            });
        }

        public DomainsState GetDomainsState(uint page, string searchQuery, DomainsListType domainsListType)
        {
            return WrapCallWithLog(() =>
            {
                var result = m_ApiClient.GetDomainsState(page, searchQuery, domainsListType);

                // Results for other list types pass through without touching the cache. The raw
                // DomainsState is returned, not the mapped view.
                if (result != null && domainsListType == DomainsListType.EvExclusions)
                {
                    EvExclusionsDomainsViewState = m_DomainsStateMapper.Map(result);
                }

                return result;
            });
        }

        public bool IsEvExclusionExists(string domain)
        {
            return WrapCallWithLog(() =>
            {
                // Blank or whitespace input gives false without a backend query.
                if (string.IsNullOrWhiteSpace(domain))
                {
                    Logger.Info(DomainsConst.DOMAIN_EMPTY_OR_WHITESPACE);
                    return false;
                }

                const DomainsListType domainType = DomainsListType.EvExclusions;

                var result = m_ApiClient.IsDomainExists(domain, domainType);

                return result;
            });
        }

        public DomainsViewState ImportEvExclusions(string path)
        {
            return WrapCallWithLog(() =>
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    Logger.Warn(DomainsConst.EMPTY_PATH);

                    // Here a missing cache is handled by returning a new empty DomainsViewState
                    // instead of a clone.
                    return EvExclusionsDomainsViewState?.Clone() ?? new DomainsViewState();
                }

                m_ApiClient.ImportDomainsList(path, DomainsListType.EvExclusions);

                // After an import the state is read with page uint.MaxValue and no search query,
                // instead of the cached page used by add and delete.
                var domainsState = m_ApiClient.GetDomainsState(uint.MaxValue, string.Empty, DomainsListType.EvExclusions);

                if (domainsState != null)
                {
                    EvExclusionsDomainsViewState = m_DomainsStateMapper.Map(domainsState);
                }

                Logger.InfoAfterCall();

                return EvExclusionsDomainsViewState.Clone();
            });
        }

        /// <summary>
        /// CallerMemberName supplies the calling method's name, such as "ImportEvExclusions", for
        /// both log lines. The bare throw rethrows the exception with its original stack trace.
        /// </summary>
        private T WrapCallWithLog<T>(Func<T> func, [CallerMemberName] string callerMemberName = "")
        {
            try
            {
                Logger.InfoBeforeCall(callerMemberName);

                return func();
            }
            catch (Exception ex)
            {
                Logger.Error($"{MESSAGE_ON_EXCEPTION}\"{callerMemberName}\": {ex}");

                throw;
            }
        }

        /// <summary>
        /// Gives error lines such as ClientEvExclusionsService."DeleteExclusions": followed by the
        /// exception text.
        /// </summary>
        private static readonly string MESSAGE_ON_EXCEPTION = $"{nameof(ClientEvExclusionsService)}.";

        private readonly IUiApplicationApiClient m_ApiClient;

        private readonly IMapper<ProtoDomainsList, DomainsList> m_DomainsListMapper;
        private readonly IMapper<DomainsState, DomainsViewState> m_DomainsStateMapper;

        /// <summary>
        /// Null until a backend result is first mapped, and only touched through the locked
        /// property.
        /// </summary>
        private DomainsViewState m_EvExclusionsDomainsViewState;

        private readonly object m_SyncRoot = new object();
    }
}
