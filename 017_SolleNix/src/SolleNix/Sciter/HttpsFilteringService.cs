/*
 * Connects the Sciter interface to the HTTPS exclusion and EV exclusion lists. Each public method
 * wraps its work in OperationHelper.Run and also passes a second lambda that builds a response
 * from the matching service's stored view state. Add and delete calls change the list first, then
 * pass the result through RebuildViewStateWithSearchQuery so an active search stays applied, and
 * finally build the reply with CreateResponse. View-state requests fetch a page as DomainsState
 * and convert it with the shared mapper. All three dependencies come from the service locator in
 * the constructor, so they are set before any method runs.
 */
using System;
using Sollenix.Commons;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Domains;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Service;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Sciter;
using SolleNix.Sciter.Types;
using SolleNix.Utils.Base.Logging;


using DomainsListType = Sollenix.Global.Model.Domains.DomainsListType;


namespace SolleNix.Sciter
{
    public class HttpsFilteringService : IHttpsFilteringService
    {
        /// <summary>
        /// Handles storage, paging, import and export of the HTTPS exclusion list.
        /// </summary>
        private IClientHttpsExclusionsService m_HttpsExclusionsService;
        /// <summary>
        /// Handles the EV exclusion list. It mirrors the HTTPS service, but its results are passed
        /// with DomainsListType.EvExclusions.
        /// </summary>
        private IClientEvExclusionsService m_EvExclusionsService;
        /// <summary>
        /// Converts a page fetched as DomainsState into the DomainsViewState the interface
        /// receives. Both exclusion lists use it.
        /// </summary>
        private IMapper<DomainsState, DomainsViewState> m_DomainsStateMapper;

        public CommonDomainsResponseOperationResult AddHttpsExclusions(CommonDomainsRequest obj)
        {
            // The second lambda builds its response from HttpsExclusionsDomainsViewState and reads
            // .Domains without a null check.
            return
                OperationHelper.Run(
                    () =>
                    {
                        // The request may be null, in which case null is passed on as the domain
                        // list. The change is applied before any rebuild, so a searched page that
                        // is fetched afterwards already contains the new entries.
                        var domainsViewState = m_HttpsExclusionsService.AddOrUpdateExclusions(obj?.Domains);
                        domainsViewState = RebuildViewStateWithSearchQuery(obj, domainsViewState,
                            (page, searchQuery) => m_HttpsExclusionsService.GetDomainsState(page, searchQuery, DomainsListType.HttpsExclusions));
                        // The reply's Domains field holds the domains sent in the request, not the
                        // domains of the rebuilt page. The page contents are in ViewState.
                        return CreateResponse(domainsViewState, obj);
                    },
                    () => new CommonDomainsResponse
                    {
                        ViewState = m_HttpsExclusionsService.HttpsExclusionsDomainsViewState,
                        Domains = { m_HttpsExclusionsService.HttpsExclusionsDomainsViewState.Domains }
                    });
        }

        public CommonDomainsResponseOperationResult DeleteHttpsExclusions(CommonDomainsRequest obj)
        {
            return
                OperationHelper.Run(
                    () =>
                    {
                        // Works like AddHttpsExclusions, except the service removes the given
                        // domains instead of adding them.
                        var domainsViewState = m_HttpsExclusionsService.DeleteExclusions(obj?.Domains);
                        domainsViewState = RebuildViewStateWithSearchQuery(obj, domainsViewState,
                            (page, searchQuery) => m_HttpsExclusionsService.GetDomainsState(page, searchQuery, DomainsListType.HttpsExclusions));
                        return CreateResponse(domainsViewState, obj);
                    },
                    () => new CommonDomainsResponse
                    {
                        ViewState = m_HttpsExclusionsService.HttpsExclusionsDomainsViewState,
                        Domains = { m_HttpsExclusionsService.HttpsExclusionsDomainsViewState.Domains }
                    });
        }

        public CommonDomainsResponseOperationResult GetHttpsExclusionsViewState(GetDomainsViewStateRequest obj)
        {
            return OperationHelper.Run(
                () =>
                {
                    // obj is not checked for null here, unlike in the import methods.
                    var currentPage = (uint)obj.Page;
                    // When no search query is present, an empty string is passed to the service.
                    var searchQuery = obj.HasSearchQuery ? obj.SearchQuery : string.Empty;

                    // Both the page and the list type are chosen explicitly here, so this request
                    // does not depend on whatever page the service last returned.
                    var newState = m_HttpsExclusionsService.GetDomainsState(currentPage, searchQuery, DomainsListType.HttpsExclusions);
                    var newViewState = m_DomainsStateMapper.Map(newState);

                    // ViewState is split on two parts, to reduce payload size
                    return new CommonDomainsResponse
                    {
                        ViewState = newViewState,
                        Domains = { newViewState.Domains }
                    };
                },
                () => new CommonDomainsResponse
                {
                    ViewState = m_HttpsExclusionsService.HttpsExclusionsDomainsViewState,
                    Domains = { m_HttpsExclusionsService.HttpsExclusionsDomainsViewState.Domains }
                });
        }

        public OperationResult ExportHttpsExclusions(StringValue obj)
        {
            // Nothing is returned on success. Only the OperationResult reports the outcome.
            return OperationHelper.Run(
                () =>
                {
                    // The path is passed on exactly as received. There is no blank check here,
                    // unlike in ImportHttpsExclusions.
                    var filePath = obj.Value;
                    m_HttpsExclusionsService.ExportHttpsExclusions(filePath);
                });
        }

        public CommonDomainsResponseOperationResult ImportHttpsExclusions(StringValue obj)
        {
            return
                OperationHelper.Run(
                    () =>
                    {
                        // A null or blank path returns an empty CommonDomainsResponse without
                        // calling the service. This returns from inside the first lambda.
                        if (obj == null || string.IsNullOrWhiteSpace(obj.Value))
                        {
                            Logger.Warn("Request value is null or empty.");
                            return new CommonDomainsResponse();
                        }

                        string filePath = obj.Value;
                        // The service returns a view state directly. Neither the mapper nor
                        // RebuildViewStateWithSearchQuery is used, so the result is not filtered
                        // by any search.
                        var exclusionsViewState = m_HttpsExclusionsService.ImportHttpsExclusions(filePath);
                        return new CommonDomainsResponse
                        {
                            ViewState = exclusionsViewState,
                            Domains = { exclusionsViewState.Domains }
                        };
                    },
                    () => new CommonDomainsResponse
                    {
                        ViewState = m_HttpsExclusionsService.HttpsExclusionsDomainsViewState,
                        Domains = { m_HttpsExclusionsService.HttpsExclusionsDomainsViewState?.Domains }
                    });
        }

        /// <summary>
        /// This method is not wrapped in OperationHelper.Run, so any exception from the service
        /// reaches the caller. A blank input gives false without querying the service.
        /// </summary>
        public BoolValue IsHttpsExclusionExists(StringValue obj)
        {
            if (obj == null || string.IsNullOrWhiteSpace(obj.Value))
            {
                Logger.Warn("Request value is null or empty.");
                return BoolValue.Wrap(false);
            }

            return BoolValue.Wrap(m_HttpsExclusionsService.IsHttpsExclusionExists(obj.Value));
        }

        /// <summary>
        /// Same flow as AddHttpsExclusions, but for the EV list. The work itself is in
        /// AddEvExclusionsInternal.
        /// </summary>
        public CommonDomainsResponseOperationResult AddEvExclusions(CommonDomainsRequest obj)
        {
            return
                OperationHelper.Run(
                    () => AddEvExclusionsInternal(obj),
                    () => new CommonDomainsResponse
                    {
                        ViewState = m_EvExclusionsService.EvExclusionsDomainsViewState,
                        Domains = { m_EvExclusionsService.EvExclusionsDomainsViewState.Domains }
                    });
        }

        private CommonDomainsResponse AddEvExclusionsInternal(CommonDomainsRequest obj)
        {
            // Applies the change, then rebuilds the view with the EV list type, so the searched
            // page comes from the same list that was just changed.
            var domainsViewState = m_EvExclusionsService.AddOrUpdateExclusions(obj?.Domains);
            domainsViewState = RebuildViewStateWithSearchQuery(obj, domainsViewState,
                (page, searchQuery) => m_EvExclusionsService.GetDomainsState(page, searchQuery, DomainsListType.EvExclusions));
            return CreateResponse(domainsViewState, obj);
        }

        public CommonDomainsResponseOperationResult DeleteEvExclusions(CommonDomainsRequest obj)
        {
            return
                OperationHelper.Run(
                    () =>
                    {
                        // Removes the given EV domains, then rebuilds the view and builds the
                        // reply the same way as the add path.
                        var domainsViewState = m_EvExclusionsService.DeleteExclusions(obj?.Domains);
                        domainsViewState = RebuildViewStateWithSearchQuery(obj, domainsViewState,
                            (page, searchQuery) => m_EvExclusionsService.GetDomainsState(page, searchQuery, DomainsListType.EvExclusions));
                        return CreateResponse(domainsViewState, obj);
                    },
                    () => new CommonDomainsResponse
                    {
                        ViewState = m_EvExclusionsService.EvExclusionsDomainsViewState,
                        Domains = { m_EvExclusionsService.EvExclusionsDomainsViewState.Domains }
                    });
        }


        public CommonDomainsResponseOperationResult GetEvExclusionsViewState(GetDomainsViewStateRequest obj)
        {
            return OperationHelper.Run(
                () =>
                {
                    // The page and search query are read exactly as in
                    // GetHttpsExclusionsViewState. Only the service and the list type differ.
                    var currentPage = (uint)obj.Page;
                    var searchQuery = obj.HasSearchQuery ? obj.SearchQuery : string.Empty;

                    var newState = m_EvExclusionsService.GetDomainsState(currentPage, searchQuery, DomainsListType.EvExclusions);
                    var newViewState = m_DomainsStateMapper.Map(newState);

                    // ViewState is split on two parts, to reduce payload size
                    return new CommonDomainsResponse
                    {
                        ViewState = newViewState,
                        Domains = { newViewState.Domains }
                    };
                },
                () => new CommonDomainsResponse
                {
                    ViewState = m_EvExclusionsService.EvExclusionsDomainsViewState,
                    Domains = { m_EvExclusionsService.EvExclusionsDomainsViewState.Domains }
                });
        }

        public OperationResult ExportEvExclusions(StringValue obj)
        {
            return OperationHelper.Run(
                () =>
                {
                    // The path is passed to the EV service without a null or blank check.
                    var filePath = obj.Value;
                    m_EvExclusionsService.ExportEvExclusions(filePath);
                });
        }

        public CommonDomainsResponseOperationResult ImportEvExclusions(StringValue obj)
        {
            return
                OperationHelper.Run(
                    () =>
                    {
                        // Returns an empty response for a null or blank path and does not call the
                        // service.
                        if (obj == null || string.IsNullOrWhiteSpace(obj.Value))
                        {
                            Logger.Warn("Request value is null or empty.");
                            return new CommonDomainsResponse();
                        }

                        string filePath = obj.Value;
                        // The imported view state is returned without being mapped or re-filtered
                        // by a search query.
                        var exclusionsViewState = m_EvExclusionsService.ImportEvExclusions(filePath);
                        return new CommonDomainsResponse
                        {
                            ViewState = exclusionsViewState,
                            Domains = { exclusionsViewState.Domains }
                        };
                    },
                    () => new CommonDomainsResponse
                    {
                        ViewState = m_EvExclusionsService.EvExclusionsDomainsViewState,
                        Domains = { m_EvExclusionsService.EvExclusionsDomainsViewState?.Domains }
                    });
        }

        /// <summary>
        /// Runs outside OperationHelper.Run. A blank value gives false and logs a warning.
        /// </summary>
        public BoolValue IsEvExclusionExists(StringValue obj)
        {
            if (obj == null || string.IsNullOrWhiteSpace(obj.Value))
            {
                Logger.Warn("Request value is null or empty.");
                return BoolValue.Wrap(false);
            }
            
            return BoolValue.Wrap(m_EvExclusionsService.IsEvExclusionExists(obj.Value));
        }

        /// <summary>
        /// Both branches call the HTTPS exclusions service. This method never uses the EV service.
        /// </summary>
        public Domains ComplementExclusions(Domains obj)
        {
            if (obj != null)
                return m_HttpsExclusionsService.ComplementExclusions(obj);

            // A null request is replaced with a new, empty Domains, so the service never receives
            // null. This case is logged at Info level, while the other methods use Warn.
            Logger.Info("Request value is null or empty.");
            obj = new Domains();
            return m_HttpsExclusionsService.ComplementExclusions(obj);
        }
        
        
        /// <summary>
        /// Returns currentViewState unchanged unless the request carries a non-empty search query.
        /// In that case it fetches the same page again with the query and maps the result. For
        /// example, after a delete on page 2 with the query "ads", it calls getDomainsState(2,
        /// "ads") and returns the mapped state.
        /// </summary>
        private DomainsViewState RebuildViewStateWithSearchQuery(
            CommonDomainsRequest request, 
            DomainsViewState currentViewState,
            Func<uint, string, DomainsState> getDomainsState)
        {
            if (request == null || !request.HasSearchQuery || string.IsNullOrEmpty(request.SearchQuery))
            {
                return currentViewState;
            }
            
            // If there is no current view state, the page falls back to 0.
            var currentPage = currentViewState?.CurrentPage ?? 0;
            var state = getDomainsState((uint)currentPage, request.SearchQuery);
            // If the fetch returns null, the unfiltered view state from the change is kept instead
            // of returning nothing.
            if (state == null)
            {
                return currentViewState;
            }
            
            var result = m_DomainsStateMapper.Map(state);
            return result;
        }

        /// <summary>
        /// ViewState and Domains carry different data: ViewState is the page, while Domains echoes
        /// the request's domains. A null request, or a request with null Domains, leaves the list
        /// empty.
        /// </summary>
        private static CommonDomainsResponse CreateResponse(DomainsViewState viewState, CommonDomainsRequest request)
        {
            var result = new CommonDomainsResponse { ViewState = viewState };
            if (request?.Domains != null)
            {
                result.Domains.Add(request.Domains.Domains_);
            }

            return result;
        }

        /// <summary>
        /// Each field is assigned here and nowhere else. The order of the three Resolve calls does
        /// not matter because none of them depends on another.
        /// </summary>
        private void ResolveServices()
        {
            m_HttpsExclusionsService = ClientServiceLocator.IoC.Resolve<IClientHttpsExclusionsService>();
            m_EvExclusionsService = ClientServiceLocator.IoC.Resolve<IClientEvExclusionsService>();
            m_DomainsStateMapper = ClientServiceLocator.IoC.Resolve<IMapper<DomainsState, DomainsViewState>>();
        }

        /// <summary>
        /// Services are resolved as soon as the object is created, so the service locator's
        /// container must already hold these registrations when this class is constructed.
        /// </summary>
        public HttpsFilteringService()
        {
            ResolveServices();
        }
    }
}
