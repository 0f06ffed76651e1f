/*
 * Keeps a file system watcher on each custom filter subscription whose address is a local file
 * path, and reloads that filter when the file changes. The constructor queues StartInner on a
 * thread pool, which adds a watcher for each stored subscription; AddSubscriptionWatcher can also
 * be called later for new subscriptions. Every watcher event goes through OnFilterChanged, which
 * either drops the watcher on deletion or runs OnFilterUpdate. A successful update forces a reload
 * of that one filter, publishes a filters-changed message, and then replaces the watcher with a
 * fresh one after touching the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Ipc.Events;
using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Client;
using SolleNix.Utils.Rules;

namespace Sollenix.Service.FilterListManager
{
    /// <summary>
    /// The helper that is responsible for monitoring local filters.
    /// For local filters a filesystem watcher is created and it's regarded as the signal for filter updates
    /// </summary>
    public class LocalFilterTrackingHelper : ILocalFilterTrackingHelper
    {
        /// <summary>
        /// Source of subscriptions and stored filter metadata, read both at start-up and again on
        /// each file event.
        /// </summary>
        private readonly IFilterManagerStateService _filterManagerStateService;
        private readonly IFilterManagerService _filterManagerService;
        private readonly ICommunicationService _communicationService;

        // Elapsed time (in minutes) since the last file write operation. If no changes were detected since then - we don't handle the file change
        private const int FileChangeHandlingInterval = 2;

        /// <summary>
        /// Watchers are added on a pool thread, so they may not exist yet when the constructor
        /// returns.
        /// </summary>
        public LocalFilterTrackingHelper(IFilterManagerStateService filterManagerStateService, IFilterManagerService filterManagerService, ICommunicationService communicationService)
        {
            _filterManagerStateService = filterManagerStateService;
            _filterManagerService = filterManagerService;
            _communicationService = communicationService;

            FastThreadPool.SubmitTask(new Action(StartInner));
        }

        private void StartInner()
        {
            Logger.Info("Adding local filters watchers...");

            // Every subscription is passed on, and AddSubscriptionWatcher itself skips those that
            // are not local custom files.
            var subscriptions = _filterManagerStateService.GetFilterSubscriptions();
            Logger.Info("FilterSubscriptions: {0}", subscriptions.Count);

            foreach (var subscription in subscriptions)
            {
                AddSubscriptionWatcher(subscription);
            }
        }

        public void AddSubscriptionWatcher(FilterSubscription subscription)
        {
            try
            {
                var url = subscription.SubscriptionUrl;
                // Only custom subscriptions whose address is not a valid URL go on, so remote and
                // built-in lists get no watcher.
                if (!subscription.IsCustom || ValidationUtils.IsValidUrl(url))
                {
                    return;
                }

                Logger.Info("LocalFilterTrackingHelper.AddSubscriptionWatcher, url:{0}", url);
                // A missing file gets no watcher, and nothing here retries it later.
                if (!File.Exists(url))
                {
                    Logger.Info("File doesn't exist: {0}", url);
                    return;
                }

                // The watcher observes the parent directory with the file name as its filter, so
                // only events for that one file are raised. For example, C:\Filters\my.txt gives
                // the path C:\Filters and the filter my.txt.
                var path = Path.GetDirectoryName(url);
                var filter = Path.GetFileName(url);

                // A bare file name gives an empty directory part, so it is rejected here instead
                // of creating a watcher on the wrong target.
                if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(filter))
                {
                    Logger.Warn("Invalid local subscription url: {0}", url);
                    return;
                }

                // The watcher is not stored in a field, so it can only be reached again through
                // the sender argument of its own events.
                var watcher = new FileSystemWatcher(path, filter)
                {
                    NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastAccess
                };

                watcher.Changed += OnFilterChanged;
                watcher.Deleted += OnFilterChanged;
                watcher.Renamed += OnFilterChanged;
                watcher.Created += OnFilterChanged;
                watcher.Error += OnFileWatchingError;
                // Events start only after all handlers are attached.
                watcher.EnableRaisingEvents = true;

                Logger.Info("LocalFilterTrackingHelper.AddSubscriptionWatcher successful, path:{0}", url);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so one bad subscription does not stop
                // StartInner from adding the rest.
                Logger.Error("LocalFilterTrackingHelper.AddSubscriptionWatcher, filter:{0}, error:{1}", subscription.SubscriptionUrl, ex);
            }
        }

        private void OnFileWatchingError(object sender, ErrorEventArgs e)
        {
            Logger.Error("LocalFilterTrackingHelper.OnFileWatchingError, error: {0}", e.GetException());
            // After a watcher error the watcher is disposed and not re-created, so that file is no
            // longer tracked.
            RemoveWatcher(sender);
        }

        private void RemoveWatcher(object sender)
        {
            try
            {
                // Watcher events pass the raising watcher as the sender, and any other sender is
                // only logged.
                var watcher = sender as FileSystemWatcher;
                if (watcher == null)
                {
                    Logger.Error("LocalFilterTrackingHelper.RemoveWatcher, sender is invalid, actual type is {0}", sender.GetType());
                    return;
                }

                Logger.Info("LocalFilterTrackingHelper.RemoveWatcher for {0}", watcher.Filter);
                watcher.Changed -= OnFilterChanged;
                watcher.Deleted -= OnFilterChanged;
                watcher.Renamed -= OnFilterChanged;
                watcher.Error -= OnFileWatchingError;
                // Disposing stops this watcher from raising further events.
                watcher.Dispose();

                Logger.Info("LocalFilterTrackingHelper.RemoveWatcher successful, path");
            }
            catch (Exception ex)
            {
                Logger.Error("LocalFilterTrackingHelper.RemoveWatcher, error:{0}", ex);
            }
        }

        private void OnFilterUpdate(object sender, FileSystemEventArgs e)
        {
            Logger.Info("LocalFilterTrackingHelper.OnFilterUpdate, path: {0}", e.FullPath);

            // The subscription is matched by exact string equality between its address and the
            // event's full path. A path written with different casing or separators will not
            // match, and the watcher is then dropped.
            var localFilter = _filterManagerStateService.GetFilterSubscriptions().FirstOrDefault(x => x.SubscriptionUrl == e.FullPath);
            if (localFilter == null)
            {
                Logger.Info("LocalFilterTrackingHelper.OnFilterUpdate - filter has not been found");
                RemoveWatcher(sender);
                return;
            }

            // Events for a file whose last write time is outside FileChangeHandlingInterval are
            // ignored. This also covers events from a LastAccess change that come without a recent
            // write.
            if (!IsRecentlyChanged(e.FullPath))
            {
                Logger.Verbose("LocalFilterTrackingHelper.OnFilterUpdate - The file has not been modified recently");
                return;
            }

            var filterType = localFilter.FilterType.ToFilterListType();
            var storedFilterMetadata = _filterManagerStateService.GetStoredFilterMetadata(localFilter.FilterId, localFilter.FilterType.ToFilterListType());

            // No stored metadata means the filter is gone from the manager, so tracking ends.
            if (storedFilterMetadata == null)
            {
                Logger.Info("LocalFilterTrackingHelper.OnFilterUpdate - Filter {0} has been deleted", e.FullPath);
                RemoveWatcher(sender);
                return;
            }

            // Only this filter id is reloaded. If there is no entry for its type, result stays
            // null and the log shows an empty count.
            var results = _filterManagerService.ForceUpdateFilters(new List<int> { localFilter.FilterId }, filterType);
            results.TryGetValue(filterType, out var result);
            Logger.Info("LocalFilterTrackingHelper.OnFilterUpdate: Done: Remaining =  {0}", result?.RemainingFiltersCount);

            // Listeners are told that the filter set changed before the watcher is rebuilt.
            _communicationService.Publish(new ServiceFiltersChangedMessage());
            Logger.Info("LocalFilterTrackingHelper.OnFilterUpdate finished");
            // The old watcher is removed before the touch, so events raised by the touch do not
            // reach it. A new watcher for the same subscription is created afterwards.
            RemoveWatcher(sender);
            FileUtils.Touch(e.FullPath);
            AddSubscriptionWatcher(localFilter);
        }

        private void OnFilterChanged(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Created, Changed and Renamed all lead to a reload. Deleted only ends tracking,
                // so a file recreated later is not watched until AddSubscriptionWatcher is called
                // again.
                switch (e.ChangeType)
                {
                    case WatcherChangeTypes.Created:
                    case WatcherChangeTypes.Changed:
                    case WatcherChangeTypes.Renamed:
                        OnFilterUpdate(sender, e);
                        break;
                    case WatcherChangeTypes.Deleted:
                        Logger.Info("LocalFilterTrackingHelper.OnFilterChanged - {0}", e.FullPath);
                        RemoveWatcher(sender);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the update path are logged here, so none escapes the watcher's
                // event callback.
                Logger.Error("LocalFilterTrackingHelper.OnFilterChanged error: {0}", ex);
            }
        }

        /// <summary>
        /// Both sides of the comparison use local time, and Math.Abs also accepts write times up to
        /// the interval in the future. For example, a file written 1.5 minutes ago gives 1.5 &lt;=
        /// 2, which is true; a file written 3 minutes ago gives false.
        /// </summary>
        private bool IsRecentlyChanged(string path)
        {
            var lastWriteTime = File.GetLastWriteTime(path);
            var elapsed = DateTime.Now - lastWriteTime;
            return Math.Abs(elapsed.TotalMinutes) <= FileChangeHandlingInterval;
        }
    }
}
