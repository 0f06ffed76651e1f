namespace ValbeTor.TrafInsp.Domain.Service
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.IO;
    using System.Net;
    using System.Threading;
    using System.Timers;

    using Sollenix.Commons.Lang;
    using Sollenix.Commons.Orm;
    using SolleNix.Utils.Orm;

    using ValbeTor.TrafInsp.Database;
    using ValbeTor.TrafInsp.Domain.Client;
    using ValbeTor.TrafInsp.Domain.Dto;
    using ValbeTor.TrafInsp.Domain.Model;

    using Timer = System.Timers.Timer;

    #endregion

    /// <summary>
    /// Represents application service.
    /// </summary>
    public class ApplicationService : IApplicationService
    {
        #region Constants
        /// <summary>
        /// Period of maintenance worker execution.
        /// </summary>
        private static readonly TimeSpan MaintenanceWorkerPeriod = new TimeSpan(3, 0, 0); // 3 hours

        #endregion

        #region Synchronization

        /// <summary>
        /// Object for lock.
        /// </summary>
        private readonly object generalLockObject;

        #endregion
        #region Fields

        /// <summary>
        /// Client instance for communicating with server (filter updates).
        /// </summary>
        private IClient client; 

        /// <summary>
        /// Data mapper for filter rules.
        /// </summary>
        private DataMapper<FilterListRule> filterRuleMapper;

        /// <summary>
        /// Time of last execution of maintenance worker.
        /// </summary>
        private DateTime lastMaintenanceRun;

        /// <summary>
        /// Timer instance for maintenance worker.
        /// </summary>
        private Timer maintenanceTimer;

        /// <summary>
        /// Configuration.
        /// </summary>
        private Configuration pluginConfiguration;

        /// <summary>
        /// The filter version changed event.
        /// </summary>
        private EventHandler<FilterVersionChangedEventArgs> filterVersionChanged;

        /// <summary>
        /// Event occurring when application configuration changed.
        /// </summary>
        private EventHandler<EventArgs> configurationChanged;

        /// <summary>
        /// Event occurring when exception in maintenance worker occurs.
        /// </summary>
        private EventHandler<UnhandledExceptionEventArgs> maintenanceException;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationService"/> class.
        /// </summary>
        internal ApplicationService()
        {
            this.generalLockObject = new object();
            this.lastMaintenanceRun = DateTime.MinValue;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when filter version has been changed.
        /// </summary>
        public event EventHandler<FilterVersionChangedEventArgs> FilterVersionChanged
        {
            add
            {
                EventHandler<FilterVersionChangedEventArgs> initial;
                EventHandler<FilterVersionChangedEventArgs> changed;
                do
                {
                    initial = filterVersionChanged;
                    changed = (EventHandler<FilterVersionChangedEventArgs>)Delegate.Combine(initial, value);
                }
                while (initial != Interlocked.CompareExchange(ref filterVersionChanged, changed, initial));
            }

            remove
            {
                EventHandler<FilterVersionChangedEventArgs> initial;
                EventHandler<FilterVersionChangedEventArgs> changed;
                do
                {
                    initial = filterVersionChanged;
                    changed = (EventHandler<FilterVersionChangedEventArgs>)Delegate.Remove(initial, value);
                }
                while (initial != Interlocked.CompareExchange(ref filterVersionChanged, changed, initial));
            }
        }

        /// <summary>
        /// Occurs when configuration changed.
        /// </summary>
        public event EventHandler<EventArgs> ConfigurationChanged
        {
            add
            {
                EventHandler<EventArgs> initial;
                EventHandler<EventArgs> changed;
                do
                {
                    initial = configurationChanged;
                    changed = (EventHandler<EventArgs>)Delegate.Combine(initial, value);
                }
                while (initial != Interlocked.CompareExchange(ref configurationChanged, changed, initial));
            }

            remove
            {
                EventHandler<EventArgs> initial;
                EventHandler<EventArgs> changed;
                do
                {
                    initial = configurationChanged;
                    changed = (EventHandler<EventArgs>)Delegate.Remove(initial, value);
                }
                while (initial != Interlocked.CompareExchange(ref configurationChanged, changed, initial));
            }
        }

        /// <summary>
        /// Occurs when there is an exception during maintenance.
        /// </summary>
        public event EventHandler<UnhandledExceptionEventArgs> MaintenanceException
        {
            add
            {
                EventHandler<UnhandledExceptionEventArgs> initial;
                EventHandler<UnhandledExceptionEventArgs> changed;
                do
                {
                    initial = maintenanceException;
                    changed = (EventHandler<UnhandledExceptionEventArgs>)Delegate.Combine(initial, value);
                }
                while (initial != Interlocked.CompareExchange(ref maintenanceException, changed, initial));
            }

            remove
            {
                EventHandler<UnhandledExceptionEventArgs> initial;
                EventHandler<UnhandledExceptionEventArgs> changed;
                do
                {
                    initial = maintenanceException;
                    changed = (EventHandler<UnhandledExceptionEventArgs>)Delegate.Remove(initial, value);
                }
                while (initial != Interlocked.CompareExchange(ref maintenanceException, changed, initial));
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the client instance for communicating with server (filter updates).
        /// </summary>
        protected IClient Client
        {
            get
            {
                lock (generalLockObject)
                {
                    return client;
                }
            }
            set
            {
                lock (generalLockObject)
                {
                    client = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the data mapper for filter rules.
        /// </summary>
        protected DataMapper<FilterListRule> FilterRuleMapper
        {
            get
            {
                lock (generalLockObject)
                {
                    return filterRuleMapper;
                }
            }
            set
            {
                lock (generalLockObject)
                {
                    filterRuleMapper = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets configuration.
        /// </summary>
        public Configuration PluginConfiguration
        {
            get
            {
                lock (generalLockObject)
                {
                    return pluginConfiguration;
                }
            }

            set
            {
                lock (generalLockObject)
                {
                    pluginConfiguration = value;
                    OnConfigurationChanged();
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts maintenance worker.
        /// </summary>
        /// <remarks>
        /// Does nothing if worker has already been started.
        /// Worker will be run periodically (see <see cref="MaintenanceWorkerPeriod"/> constant).
        /// </remarks>
        public void StartMaintenanceWorker()
        {
            lock (generalLockObject)
            {
                // Do not start another worker if
                // at least one has already been started
                if (this.maintenanceTimer != null)
                {
                    return;
                }

                // Start timer for updating filters and other needed tasks
                // Check every 10 seconds when we can to run maintenance worker
                const int checkPeriod = 10000;
                Logger.Info("Starting maintenance worker with check period {0} ms", checkPeriod);
                this.maintenanceTimer = new Timer { AutoReset = true, Enabled = true, Interval = checkPeriod };
                this.maintenanceTimer.Elapsed += MaintenanceTimerElapsed;
                this.maintenanceTimer.Start();
                Logger.Info("Maintenance worker has been started");
            }
        }

        /// <summary>
        /// Stops maintenance worker.
        /// </summary>
        /// <remarks>
        /// Does nothing if worker has not been started.
        /// </remarks>
        public void StopMaintenanceWorker()
        {
            lock (generalLockObject)
            {
                if (maintenanceTimer != null)
                {
                    Logger.Info("Stopping maintenance worker");
                    this.maintenanceTimer.Stop();
                    this.maintenanceTimer.Close();
                    this.maintenanceTimer = null;
                    Logger.Info("Plugin has been deinitialized");
                }
            }
        }

        #endregion
        #region Protected Methods and Operators

        /// <summary>
        /// Called when filter versions have been changed.
        /// </summary>
        /// <param name="updatedSubscriptions">Filters which have been updated.</param>
        protected void OnFilterVersionChanged(IEnumerable<FilterListSubscription> updatedSubscriptions)
        {
            if (this.filterVersionChanged != null)
            {
                this.filterVersionChanged(this, new FilterVersionChangedEventArgs(updatedSubscriptions));
            }
        }

        /// <summary>
        /// Called when configuration has been changed.
        /// </summary>
        protected void OnConfigurationChanged()
        {
            lock (generalLockObject)
            {
                Client = new ServiceClient("http://localhost:25001", "open-api", pluginConfiguration.ContractId, pluginConfiguration.LicenseName, pluginConfiguration.DaysBeforeExpiration);
                var databaseManager = new DatabaseManager(pluginConfiguration.GetPluginDataFolder());
                FilterRuleMapper = MappingController.GetInstance(databaseManager.ConnectionString, databaseManager.DbProviderFactory).GetMapper<FilterListRule>(null, null);

                if (this.configurationChanged != null)
                {
                    this.configurationChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Called when exception in maintenance worker occurs.
        /// </summary>
        /// <param name="ex">Exception instance.</param>
        protected void OnMaintenanceException(Exception ex)
        {
            var handler = this.maintenanceException;
            if (handler == null)
            {
                // No subscribers
                return;
            }

            var args = new UnhandledExceptionEventArgs(ex, false);
            handler(this, args);
        }

        /// <summary>
        /// Called when maintenance timer has been elapsed.
        /// </summary>
        /// <param name="sender">
        /// Sender instance.
        /// </param>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        protected void MaintenanceTimerElapsed(object sender, ElapsedEventArgs e)
        {
            lock (generalLockObject)
            {
                // Let's update all filters once in 3 hours
                if (DateTime.Now.Subtract(lastMaintenanceRun) > MaintenanceWorkerPeriod &&
                    Client != null && FilterRuleMapper != null && pluginConfiguration != null && pluginConfiguration.IsPluginActive)
                {
                    try
                    {
                        Logger.Info("Updating filters (scheduled)");

                        // Update filters
                        UpdateFilterVersions();

                        // Save reserve copy of the white IP list
                        DownloadWhiteIpList();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Maintenance failure: {0}", StringUtils.FormatException(ex));
                        OnMaintenanceException(ex);
                    }
                    finally
                    {
                        lastMaintenanceRun = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Updates filter rules from service.
        /// </summary>
        /// <param name="filter">
        /// Filter subscription.
        /// </param>
        private void UpdateFilter(FilterListSubscription filter)
        {
            lock (generalLockObject)
            {
                Logger.Info("Updating filter {0} '{1}'", filter.FilterId, filter.FilterName);

                var transaction = FilterRuleMapper.BeginTransaction();
                try
                {
                    // Downloading rules from the service -->
                    var filterInfo = Client.GetFilter(filter.FilterId);

                    // <--

                    Logger.Info("Got filter {0} with version '{1}' and size: {2}", filter.FilterId, filter.FilterName, filter.Version);

                    // Query all existing rules from the database
                    HashSet<string> existingRules = SearchExistingRulesText(filter.FilterId);

                    // Delete all existing filter rules

                    FilterRuleMapper.DeleteWhere(string.Format("FilterId = {0}", filter.FilterId));

                    FilterListRule filterRule;

                    // Parse the file line-by-line and insert all rules into the rules table
                    if (filterInfo.Rules != null)
                    {
                        int count = 1;
                        foreach (string ruleText in filterInfo.Rules)
                        {
                            filterRule = new FilterListRule();
                            filterRule.Enabled = !existingRules.Contains(ruleText);
                            filterRule.FilterId = filter.FilterId;
                            filterRule.RuleId = count;
                            filterRule.RuleText = ruleText;

                            FilterRuleMapper.Insert(filterRule);
                            count++;
                        }

                        Logger.Info("Inserted {0} new filter rules for filter {1}", count - 1, filter.FilterId);
                    }

                    transaction.Commit();

                    // After filter has been updated we need to save current version in the table
                    filter.Version = filterInfo.Version;
                    filter.TimeUpdated = DateTime.Now;
                }
                finally
                {
                    if (transaction != null)
                    {
                        transaction.Dispose();
                    }
                }

                Logger.Info("Updating filter completed");
            }
        }

        /// <summary>
        /// Checks filter versions on the server, adds new filters and updates filters
        /// which have newer versions.
        /// </summary>
        /// <remarks>
        /// Raises an event about the filters which have been added or updated.
        /// </remarks>
        private void UpdateFilterVersions()
        {
            var updatedSubscriptions = new List<FilterListSubscription>();
            if (this.filterRuleMapper == null)
            {
                return;
            }

            if (this.pluginConfiguration.FilterListSubscriptions == null)
            {
                return;
            }

            var filterInfoList = this.Client.GetFilters();
            if (filterInfoList == null || filterInfoList.FilterInfoList == null)
            {
                Logger.Warn("Filter list received from the server is empty");
                return;
            }

            foreach (var filterInfo in filterInfoList.FilterInfoList)
            {
                var filter = this.pluginConfiguration.FindFilterListSubscription(filterInfo.FilterId);
                if (filter == null)
                {
                    Logger.Info("Found new filter '{0}' ({1})", filterInfo.Name, filterInfo.FilterId);

                    // It's new filter for user, need to add to DB
                    filter = new FilterListSubscription
                        {
                            Description = filterInfo.Description, 
                            Enabled = false, 
                            FilterId = filterInfo.FilterId, 
                            FilterName = filterInfo.Name, 
                            TimeUpdated = DateTime.Now, 
                            Version = "0.0.0.0"
                        };
                    this.pluginConfiguration.FilterListSubscriptions.Add(filter);
                    UpdateFilter(filter);
                    updatedSubscriptions.Add(filter);
                    Logger.Info("New filter '{0}' ({1}) has been added", filterInfo.Name, filterInfo.FilterId);
                    continue;
                }

                // Check filter version on server
                var filterVersionInfo = Client.CheckFilterVersion(filterInfo.FilterId);
                Logger.Info("Checking version of filter {0} '{1}'", filterInfo.FilterId, filterInfo.Name);

                var currentVersion = new Version(filter.Version);
                var serverVersion = new Version(filterVersionInfo.Version);
                if (!(serverVersion > currentVersion))
                {
                    continue;
                }

                Logger.Info("New filter version is available: {0}", serverVersion);
                filter.FilterName = filterInfo.Name;
                filter.Description = filterInfo.Description;
                UpdateFilter(filter);
                updatedSubscriptions.Add(filter);
                Logger.Info("Filter {0} '{1}' has been updated", filterInfo.FilterId, filterInfo.Name);
            }

            if (updatedSubscriptions.Count > 0)
            {
                OnFilterVersionChanged(updatedSubscriptions);
            }
        }

        /// <summary>
        /// Gets text of filter rules from the database by the specified filter identifier.
        /// </summary>
        /// <param name="filterId">
        /// Filter identifier.
        /// </param>
        /// <returns>
        /// Set of rule texts.
        /// </returns>
        private HashSet<string> SearchExistingRulesText(long filterId)
        {
            var ruleTexts = new HashSet<string>();
            List<FilterListRule> rules = FilterRuleMapper.SelectWhere(string.Format("FilterId = {0}", filterId));
            foreach (FilterListRule rule in rules)
            {
                ruleTexts.Add(rule.RuleText);
            }

            return ruleTexts;
        }

        /// <summary>
        /// Downloads the white IP list and saves its reserve copy to the plugin data file.
        /// </summary>
        private void DownloadWhiteIpList()
        {
            try
            {
                lock (generalLockObject)
                {
                    if (pluginConfiguration == null)
                    {
                        return;
                    }

                    var webClient = new WebClient();
                    if (pluginConfiguration.Proxy != null)
                    {
                        webClient.Proxy = pluginConfiguration.Proxy;
                    }

                    string whiteIpList = webClient.DownloadString("http://lists.example/white-ip-list.txt");
                    File.WriteAllText(pluginConfiguration.GetPluginDataFile(), whiteIpList);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed to create reserve copy of WHITE IP list:  {0}", StringUtils.FormatException(ex));
                throw;
            }
        }

        #endregion
      
    }
}
