/*
 * Downloads updates for a set of lists and stores them through SafebrowsingDao. CheckForUpdates
 * groups the lists by service point and builds one DataRequest per point from the chunk numbers
 * already stored. It then sends each request, fetches the chunk data behind every redirect URL,
 * and saves it per list before raising SafebrowsingListUpdated. If the server asks for a reset,
 * the stored data is cleared and one more full update pass is made.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sollenix.Commons.Utils;

namespace Sollenix.Safebrowsing
{
    internal class MaintenanceService
    {
        private readonly SafebrowsingDao m_SafebrowsingDao;

        internal MaintenanceService(SafebrowsingDao safebrowsingDao)
        {
            if (safebrowsingDao == null)
            {
                throw new ArgumentNullException("safebrowsingDao");
            }
            m_SafebrowsingDao = safebrowsingDao;
        }

        public event EventHandler<SafebrowsingListUpdatedEventArgs> SafebrowsingListUpdated;

        protected void OnSafebrowsingListUpdated(SafebrowsingList list)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // handler set, even if a subscriber detaches in between.
            var eventHandler = SafebrowsingListUpdated;
            if (eventHandler != null)
            {
                eventHandler(this, new SafebrowsingListUpdatedEventArgs(list));    
            }
        }

        private readonly object m_SyncRoot = new object();

        public void CheckForUpdates(List<SafebrowsingList> lists)
        {
            // The lock lets only one update run at a time. Handlers of SafebrowsingListUpdated
            // also run inside it, because the event is raised synchronously during the update.
            lock (m_SyncRoot)
            {
                bool reset;
                if (lists == null || lists.Count == 0)
                {
                    Logger.Info("No lists to update, exiting");
                    return;
                }

                UpdateSafebrowsingDatabase(lists, out reset);

                if (reset)
                {
                    Logger.Info("Reset safebrowsing database and try again");
                    m_SafebrowsingDao.Reset();
                    // The reset flag from this second pass is not acted on, so at most one reset
                    // and retry happen per call.
                    UpdateSafebrowsingDatabase(lists, out reset);
                }
            }
        }


        private void UpdateSafebrowsingDatabase(IEnumerable<SafebrowsingList> lists, out bool reset)
        {
            reset = false;
            var dataRequests = CreateDataRequests(lists);
            // Each service point is tried independently: an exception is logged and the next point
            // is still processed. A reset stops the loop at once, so the remaining points are
            // skipped.
            foreach (var apiServicePointDataRequest in dataRequests)
            {
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    var dataResponse = ProcessDataRequest(apiServicePointDataRequest.Key, apiServicePointDataRequest.Value);

                    if (dataResponse.Reset)
                    {
                        reset = true;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Error doing maintenance: {0}", ex);
                }
                finally
                {
                    stopwatch.Stop();
                    Logger.Info("{0} ms. on request to {1}", stopwatch.ElapsedMilliseconds, apiServicePointDataRequest.Key);
                }
            }
        }

        private DataResponse ProcessDataRequest(SafebrowsingApiServicePoint servicePoint, DataRequest dataRequest)
        {
            var safebrowsingApiClient = new SafebrowsingApiClient(servicePoint);
            var dataResponse = safebrowsingApiClient.RequestData(dataRequest);

            Logger.Info("Get response {0}, begin process it.", dataResponse);

            if (dataResponse.Reset)
            {
                Logger.Info("Reset command received from service.");
                return dataResponse;
            }

            foreach (var dataList in dataResponse.DataLists)
            {
                Logger.Info("Begin processing datalist {0}", dataList);

                var redirectResponses = new List<RedirectResponse>();
                // All redirect data for a list is fetched before anything is saved, so the DAO
                // receives the deletions and the chunks together in one call.
                foreach (var redirectUrl in dataList.RedirectUrls)
                {
                    redirectResponses.Add(
                        safebrowsingApiClient.RequestRedirectData(redirectUrl));
                }

                m_SafebrowsingDao.SaveApiResponse(dataList, redirectResponses);

                OnSafebrowsingListUpdated(dataList.List);
            }
            return dataResponse;
        }

        /// <summary>
        /// Lists that share a service point, as dictionary keys, end up in one DataRequest with one
        /// line each.
        /// </summary>
        private Dictionary<SafebrowsingApiServicePoint, DataRequest> CreateDataRequests(IEnumerable<SafebrowsingList> lists)
        {
            Logger.Info("Creating data requests");
            var servicePointRequests = new Dictionary<SafebrowsingApiServicePoint, DataRequest>();

            foreach (var list in lists)
            {
                var addChunksNumbers = m_SafebrowsingDao.GetAddChunksNumbers(list);
                var subChunksNumbers = m_SafebrowsingDao.GetSubChunksNumbers(list);

                var apiServicePoint = list.ApiServicePoint;

                if (!servicePointRequests.ContainsKey(apiServicePoint))
                {
                    servicePointRequests.Add(apiServicePoint, new DataRequest());
                }

                servicePointRequests[apiServicePoint].AddDataListRequest(list, addChunksNumbers, subChunksNumbers);

                // The preferred size of 512 is requested for a service point as soon as any of its
                // lists already has add chunks stored.
                if (addChunksNumbers.Count > 0)
                {
                    servicePointRequests[apiServicePoint].PreferredSize = SafebrowsingConstants.PREFERRED_RESPONSE_SIZE;
                }

                Logger.Info("Data request added for list: {0}", list);
            }

            return servicePointRequests;
        }
    }
}
