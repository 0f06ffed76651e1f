/*
 * Serves IApplicationApiClient calls in-process, with no service connection. Filter subscriptions,
 * rules and settings are read from and written to a preferences store opened on dbPath in the
 * constructor. Userscripts, statistics, license and protection state live only in instance fields.
 * Most calls block the calling thread with Thread.Sleep before answering, for anywhere from 100 ms
 * to 15 s. A timer started in the constructor publishes a randomly filled log record to the
 * TinyMessenger hub every two seconds, and the Save methods raise SettingsSaved with the object
 * they were given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Sollenix.Commons.Network;
using Sollenix.Commons.Orm;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.AdBlocker;
using Sollenix.Global.Model.Application;
using Sollenix.Global.Model.FilteringLog;
using Sollenix.Global.Model.License;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models.Model.Update;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Ipc;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events;
using Sollenix.UI.Events;
using Sollenix.UI.Model;
using TinyMessenger;

namespace Sollenix.UI.ServiceStub
{
    public partial class StubApplicationApiClient : IApplicationApiClient
    {
        /// <summary>
        /// Holds a single notification whose window runs from DateTime.MinValue to
        /// DateTime.MaxValue. GetPushNotificationToShow returns this same instance on every call.
        /// </summary>
        private readonly List<PushNotification> pushNotifications;

        /// <summary>
        /// Starts false. Disconnect resets it, and IsConnected reports it.
        /// </summary>
        private bool isConnected;
        /// <summary>
        /// Starts true, so FixDriver skips its sleep unless this flag is cleared.
        /// </summary>
        private bool isApplicationExecuted = true;
        private bool isWantStopFiltering;
        private bool isDriverStart;
        private bool isFilteringLogStarted;
        /// <summary>
        /// Cumulative counters that GetTotalStatistics grows on each call. ResetStatistics swaps in
        /// a fresh instance.
        /// </summary>
        private Statistics statistics = new Statistics();
        /// <summary>
        /// In-memory userscript list that every userscript method reads and changes. Two of the
        /// seeded entries share the name "TestScript", which matters for the name-based lookups
        /// further down.
        /// </summary>
        private readonly List<UserscriptBaseInfo> userscripts;
        /// <summary>
        /// Null until GetLicenseInfo or ResetLicense assigns it.
        /// </summary>
        private LicenseInfo license;
        /// <summary>
        /// Returned by GetApplicationState and switched by StartProtection and StopProtection.
        /// </summary>
        private ProtectionState protectionState = ProtectionState.Running;
        private Mutex mutex;
        /// <summary>
        /// Keeping the timer in a field keeps it reachable; a System.Threading.Timer with no live
        /// reference can be collected and stop firing.
        /// </summary>
        private Timer timer;

        public event SettingsSavedEventHandler SettingsSaved;

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler that unsubscribes on
        /// another thread between the check and the call cannot cause a null invocation. Handlers
        /// run synchronously on the thread that called the Save method.
        /// </summary>
        protected virtual void OnSettingsSaved(object settings)
        {
            SettingsSavedEventHandler handler = this.SettingsSaved;
            if (handler != null)
            {
                handler(settings);
            }
        }

        public StubApplicationApiClient(string dbPath)
        {
            // Due time zero means the first callback can run on a thread-pool thread before the
            // constructor finishes. The random field is still ready then, because field
            // initializers run before the constructor body.
            this.timer = new Timer(this.OnMessageReceivedHandler, null, TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(2));

            // Seed data for GetUserscripts. InstallUserscript later names new items from this
            // list's Count, which starts at 4.
            userscripts = new List<UserscriptBaseInfo>
            {
                new UserscriptBaseInfo()
                {
                    Description = "Assistant Description",
                    IsEnabled=true,
                    LastUpdateTime=DateTime.Now,
                    Name="Assistant",
                    Path="somePath",
                    Version="1.0.0.0",
                    Homepage="vendor.example",
                    LocalizedNames = new List<UserscriptLocalizationItem>(),
                    LocalizedDescriptions = new List<UserscriptLocalizationItem>()
                },
                new UserscriptBaseInfo()
                {
                    Description = "Test script Description",
                    IsEnabled=true,
                    LastUpdateTime=DateTime.Now,
                    Name="TestScript",
                    Version="1.0.0.0",
                    Icon = "http://icons.iconarchive.com/icons/someartist/minecraft/128/Diamond-Sword-icon.png",
                    LocalizedNames = new List<UserscriptLocalizationItem>(),
                    LocalizedDescriptions = new List<UserscriptLocalizationItem>()
                },
                new UserscriptBaseInfo()
                {
                    Description = "Test script Description",
                    IsEnabled=true,
                    LastUpdateTime=DateTime.Now,
                    Name="TestScript",
                    Version="1.0.0.0",
                    Homepage = "http://yandex.ru",
                    Icon = "https://cdn4.iconfinder.com/data/icons/32x32-free-design-icons/32/Apply.png",
                    LocalizedNames = new List<UserscriptLocalizationItem>(),
                    LocalizedDescriptions = new List<UserscriptLocalizationItem>()
                },   
                new UserscriptBaseInfo()
                {
                    Description = "Test script Description tooooooooooooooo looooooooooooooooooooonnnnnnnnnnnnggggggggggggg",
                    IsEnabled=true,
                    LastUpdateTime=DateTime.Now,
                    Name="Test script Description tooooooooooooooo looooooooooooooooooooonnnnnnnnnnnnggggggggggggg",
                    Version="1.0.0.0",
                    Homepage = "http://yandex.ru",
                    Icon = "https://cdn4.iconfinder.com/data/icons/32x32-free-design-icons/32/Apply.png",
                    LocalizedNames = new List<UserscriptLocalizationItem>(),
                    LocalizedDescriptions = new List<UserscriptLocalizationItem>()
                }
            };

            // GetPushNotificationToShow calls First() on this list, so it must stay non-empty.
            pushNotifications = new List<PushNotification>()
                                          {
                                              new PushNotification()
                                                  {
                                                      NotificationId = "1",
                                                      StartTime = DateTime.MinValue,
                                                      EndTime = DateTime.MaxValue,
                                                      Title = "This is the test notification"
                                                  }
                                          };

            // The mutex is kept in a field for the lifetime of this client.
            mutex = IpcUtils.CreateSingletonMutex();
            // Every filter and settings method below reaches the store through
            // sqLiteDb.MappingController.GetPreferencesMapper().
            sqLiteDb = new StubSqLiteOpenHelper(dbPath);
        }

        /// <summary>
        /// Shared by the timer callback and GetRandomEnumValue. GetTotalStatistics uses its own
        /// Random instead.
        /// </summary>
        private readonly Random random = new Random();

        /// <summary>
        /// Timer callback that builds one fake log record per tick and publishes it asynchronously
        /// as a NewLogRecordUIMessage, so subscribers receive it off the timer thread.
        /// </summary>
        private void OnMessageReceivedHandler(object o)
        {
            // Next(0, 3) yields 0, 1 or 2, so roughly one record in three is marked third-party.
            bool isAddRecord = random.Next(0, 3) == 0;

            // The hub is held as object and cast to ITinyMessengerHub at the publish call.
            object hub = ClientServiceLocator.Hub;
            LogRecordUI logRecord = new LogRecordUI();
            logRecord.IsThirdParty = isAddRecord;
            logRecord.Rule = "||@@SomeRule";
            logRecord.Source = "Some source";
            logRecord.Url = "http://SomeRule/someAction/someImag.somePng";
            logRecord.LogRecordType = GetRandomEnumValue<LogRecordType>(random);
            logRecord.Type = GetRandomEnumValue<ContentType>(random);
            ((ITinyMessengerHub)hub).PublishAsync(new NewLogRecordUIMessage(logRecord));
        }

        /// <summary>
        /// Picks a uniformly random member of enum T. For an enum with 4 values, random.Next(4)
        /// gives an index from 0 to 3, and GetValue returns the member at that position in the
        /// order Enum.GetValues lists them.
        /// </summary>
        private T GetRandomEnumValue<T>(Random random)
        {
            Array array = Enum.GetValues(typeof(T));
            T value = (T)array.GetValue(random.Next(array.Length));
            return value;
        }

        #region IApplicationApiClient

        /// <summary>
        /// Has no public setter and is not assigned in the code shown, so it stays null unless set
        /// elsewhere in the class.
        /// </summary>
        public string ClientId { get; private set; }

        /// <summary>
        /// Throws unconditionally, so a caller using this client always goes down its
        /// connection-error handling path.
        /// </summary>
        public void Connect()
        {
            throw new Exception("Single or multiple error on connection scenario is enabled.");
        }

        /// <summary>
        /// Both parameters are ignored; the only effect is clearing isConnected.
        /// </summary>
        public void Disconnect(bool isWantStopFiltering = true, bool leaveServiceRunning = true)
        {
            this.isConnected = false;
        }

        /// <summary>
        /// Always returns true. It sleeps 100 ms first only when isApplicationExecuted has been
        /// cleared.
        /// </summary>
        public bool FixDriver()
        {
            if (!isApplicationExecuted)
            {
                Thread.Sleep(100);
            }
        
            return true;
        }

        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
        }

        public bool IsDriverStart
        {
            get
            {
                return this.isDriverStart;
            }
        }

        /// <summary>
        /// Always returns a new empty list after the delay.
        /// </summary>
        public List<ServiceMessage> GetApplicationMessages()
        {
            Thread.Sleep(100);
            return new List<ServiceMessage>();
        }

        public ProtectionState GetApplicationState()
        {
            Thread.Sleep(100);
            return protectionState;
        }

        public void ReloadMetaData()
        {
            Thread.Sleep(100);
        }

        /// <summary>
        /// Returns every FilterSubscription the preferences mapper holds for that type.
        /// </summary>
        public List<FilterSubscription> GetFilterSubscriptions()
        {
            Thread.Sleep(100);

            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();

            return db.GetValues<FilterSubscription>();
        }

        public List<FilterSubscriptionGroup> GetFilterSubscriptionGroups()
        {
            Thread.Sleep(100);

            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();

            return db.GetValues<FilterSubscriptionGroup>();
        }

        /// <summary>
        /// Read-modify-write on the record keyed by filterId. The result is dereferenced without a
        /// check, so a record for filterId is expected to exist.
        /// </summary>
        public void UpdateFilterSubscriptionState(int filterId, bool enabled)
        {
            Thread.Sleep(100);

            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            var filter = db.GetValue<FilterSubscription>(filterId);
            filter.IsEnabled = enabled;
            db.SetValue(filterId, filter);
        }

        /// <summary>
        /// Same read-modify-write pattern as UpdateFilterSubscriptionState; it only sets
        /// IsInstalled and leaves IsEnabled as stored.
        /// </summary>
        public void InstallFilterSubscription(int filterId)
        {
            Thread.Sleep(100);

            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            var filter = db.GetValue<FilterSubscription>(filterId);
            filter.IsInstalled = true;
            db.SetValue(filterId, filter);
        }

        /// <summary>
        /// This and the next two custom-filter methods throw NotSupportedException, so the UI has
        /// to handle that exception.
        /// </summary>
        public FilterSubscriptionMetaSet GetSubscriptionsMetaSet(string path)
        {
            throw new NotSupportedException();
        }

        public void InstallCustomFilter(FilterSubscriptionMetaSet subscriptionMetaSet)
        {
            throw new NotSupportedException();
        }

        public void InstallCustomUserFilter(string filterName, string filterDescription)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Marks the subscription as not installed rather than deleting its record, so it stays in
        /// GetFilterSubscriptions results.
        /// </summary>
        public void RemoveFilterSubscription(int filterId)
        {
            Thread.Sleep(100);

            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            var filter = db.GetValue<FilterSubscription>(filterId);
            filter.IsInstalled = false;
            db.SetValue(filterId, filter);
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must null-check before iterating.
        /// </summary>
        public List<UpdateResult<FilterSubscription>> CheckForFilterSubscriptionsUpdate(bool forced)
        {
            return null;
        }

        /// <summary>
        /// Builds a new UpdateInfo on each call with a fixed version, download URL and info URL,
        /// and ignores forced.
        /// </summary>
        public UpdateInfo CheckForApplicationUpdate(bool forced)
        {
            Thread.Sleep(100);

            UpdateInfo updateResult = new UpdateInfo()
                                          {
                                              MoreInfoUrl = "https://forum.vendor.example"
                                          };

            updateResult.Version = "6.9.5236.99999";
            updateResult.UpdateUrl =
                "https://images.vendor.example/public/App/SpecialBuild/Test/TestUpdateApp.exe";

            return updateResult;
        }

        /// <summary>
        /// Delegates with forced = false, so it pays the same 100 ms delay and returns an
        /// equivalent fresh object.
        /// </summary>
        public UpdateInfo CheckIsDownloaded()
        {
            return this.CheckForApplicationUpdate(false);
        }

        /// <summary>
        /// Blocks for 5 s and does nothing else; updateInfo and isManual are ignored.
        /// </summary>
        public void BeginDownloadUpdate(UpdateInfo updateInfo, bool isManual)
        {
            Thread.Sleep(5000);
        }

        /// <summary>
        /// Blocks 3 s, then shows a modal message box that keeps the calling thread blocked until
        /// it is dismissed.
        /// </summary>
        public void StartUpdate(UpdateInfo updateInfo, bool isManual)
        {
            Thread.Sleep(3000);
            MessageBox.Show("Update successfully installed.");
        }

        /// <summary>
        /// Takes 3 s and ignores its argument. It returns 26 entries: one with an oversized name
        /// and path, then App0 through App24 with path suffixes 0 through 24.
        /// </summary>
        public List<FilteredApplication> GetInstalledPrograms(ClientEnvironmentSettings clientEnvironmentSettings)
        {
            Thread.Sleep(3000);

            List<FilteredApplication> list = new List<FilteredApplication>()
                                                 {
                                                     new FilteredApplication
                                                         {
                                                             Name = "11VeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongNameVeryLongName",
                                                             AbsolutePath = "11VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\VeryLongPath\\"
                                                         }
                                                 };

            for (int i = 0; i < 25; i++)
            {
                list.Add(new FilteredApplication { Name = "App" + i, AbsolutePath = "C:\\SomePath\\weryoglnog" + i });
            }

            return list;
        }

        /// <summary>
        /// Blocks the caller for 15 s, the longest delay in this client.
        /// </summary>
        public void ReinstallSslCertificate()
        {
            Thread.Sleep(15000);
        }

        /// <summary>
        /// All settings getters read a single record stored under the key "default_key".
        /// </summary>
        public AdvancedSettings GetAdvancedSettings()
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            AdvancedSettings advancedSettings = db.GetValue<AdvancedSettings>("default_key");
            return advancedSettings;
        }

        /// <summary>
        /// Nothing is written to the store here; it only raises SettingsSaved with the entry list
        /// and logs. A later GetAdvancedSettings call still returns the stored record.
        /// </summary>
        public void SaveAdvancedSettings(List<AdvancedSettingsEntry> advancedSettings)
        {
            Thread.Sleep(100);
            this.OnSettingsSaved(advancedSettings);
            Logger.Info("Advanced settings saved");
        }

        /// <summary>
        /// First() throws if the list is empty; with the seeded single item it always returns that
        /// item.
        /// </summary>
        public PushNotification GetPushNotificationToShow()
        {
            return this.pushNotifications.First();
        }

        /// <summary>
        /// Other rule methods call this, so each of them pays its 100 ms delay on top of their own.
        /// </summary>
        public FilterSubscriptionRules GetFilterSubscriptionRules(int filterId)
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            return db.GetValue<FilterSubscriptionRules>(filterId);
        }

        /// <summary>
        /// Costs about 200 ms in total: its own sleep plus the one inside
        /// GetFilterSubscriptionRules. It appends to Rules and writes the whole record back under
        /// the same id.
        /// </summary>
        public void AddUserFilterRules(List<string> rules, int userFilterId)
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            FilterSubscriptionRules filterSubscriptionRules = GetFilterSubscriptionRules(userFilterId);
            foreach (var rule in rules)
            {
                filterSubscriptionRules.Rules.Add(rule);
            }
            db.SetValue(userFilterId, filterSubscriptionRules);
        }

        /// <summary>
        /// An edit is a removal followed by an addition, which means two full read-modify-write
        /// rounds of about 200 ms each.
        /// </summary>
        public void UpdateUserfilterRuleText(string oldRuleText, string newRuleText, int userFilterId)
        {
            RemoveUserFilterRules(new List<string> { oldRuleText }, userFilterId);
            AddUserFilterRules(new List<string> { newRuleText }, userFilterId);
        }

        /// <summary>
        /// Removes each rule from both Rules and DisabledRules, so a deleted rule does not stay
        /// behind in the disabled set.
        /// </summary>
        public void RemoveUserFilterRules(List<string> rules, int userFilterId)
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            FilterSubscriptionRules filterSubscriptionRules = GetFilterSubscriptionRules(userFilterId);
            foreach (var rule in rules)
            {
                filterSubscriptionRules.Rules.Remove(rule);
                filterSubscriptionRules.DisabledRules.Remove(rule);
            }
            db.SetValue(userFilterId, filterSubscriptionRules);
        }

        /// <summary>
        /// Only adds to DisabledRules; the rule text stays in Rules, so EnableFilterRules can
        /// restore it by removing it from DisabledRules again.
        /// </summary>
        public void DisableFilterRules(int filterId, List<string> rules)
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            FilterSubscriptionRules filterSubscriptionRules = GetFilterSubscriptionRules(filterId);
            foreach (var rule in rules)
            {
                filterSubscriptionRules.DisabledRules.Add(rule);
            }
            db.SetValue(filterId, filterSubscriptionRules);
        }

        public void EnableFilterRules(int filterId, List<string> rules)
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            FilterSubscriptionRules filterSubscriptionRules = GetFilterSubscriptionRules(filterId);
            foreach (var rule in rules)
            {
                filterSubscriptionRules.DisabledRules.Remove(rule);
            }
            db.SetValue(filterId, filterSubscriptionRules);
        }

        /// <summary>
        /// Writes one rule per line with the platform newline and overwrites any existing file.
        /// Only Rules is exported, so whether a rule was disabled is lost.
        /// </summary>
        public void ExportUserFilter(string filePath, int userFilterId)
        {
            Thread.Sleep(100);
            FilterSubscriptionRules filterSubscriptionRules = GetFilterSubscriptionRules(userFilterId);
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var rule in filterSubscriptionRules.Rules)
            {
                stringBuilder.AppendLine(rule);
            }
            File.WriteAllText(filePath, stringBuilder.ToString());
        }

        /// <summary>
        /// Reads the file as UTF-8 into an array with one rule per line.
        /// </summary>
        public void ImportUserFilter(string filePath, int userFilterId)
        {
            Thread.Sleep(100);
            string[] rules = File.ReadAllLines(filePath, Encoding.UTF8);
            FilterSubscriptionRules filterSubscriptionRules = GetFilterSubscriptionRules(userFilterId);
            filterSubscriptionRules.Rules.Clear();
            filterSubscriptionRules.DisabledRules.Clear();
            // Each line goes through AddUserFilterRules, which reads and writes the store per
            // line. A 10-line file therefore costs about 10 × 200 ms on top of the initial delays.
            for (int i = 0; i < rules.Length; i++)
            {
                string rule = rules[i];
                AddUserFilterRules(new List<string> { rule }, userFilterId);
            }
        }

        /// <summary>
        /// Changes only the in-memory state that GetApplicationState returns.
        /// </summary>
        public void StartProtection()
        {
            Thread.Sleep(100);
            this.protectionState = ProtectionState.Running;
        }

        public void StopProtection()
        {
            Thread.Sleep(100);
            this.protectionState = ProtectionState.Stopped;
        }

        /// <summary>
        /// Each call adds fresh random increments, with exclusive upper bounds. WebsitesChecked
        /// grows by 1 to 3, for example, so ten calls raise it by between 10 and 30.
        /// </summary>
        public Statistics GetTotalStatistics()
        {
            Thread.Sleep(100);
            Random random=new Random();

            this.statistics.TrafficSaved += random.Next(0, 3);
            this.statistics.AdsBlockedCount += random.Next(0, 10);
            this.statistics.TrackersBlockedCount += random.Next(0, 5);
            this.statistics.PhishingSitesBlockedCount += random.Next(0, 10);
            this.statistics.WebsitesChecked += random.Next(1, 4);
            this.statistics.AdultRequestBlockedCount += random.Next(1, 3);
            this.statistics.RequestsByParentalControlChecked += random.Next(1, 10);
            
            // Returns the shared instance, so any reference a caller already holds also sees later
            // increments. References taken before ResetStatistics keep the old object.
            return this.statistics;
        }

        public string GetAffiliateId()
        {
            return "2_test";
        }

        public string GetApplicationId()
        {
            return "app_Test";
        }

        public void ResetStatistics()
        {
            Thread.Sleep(100);
            this.statistics = new Statistics();
        }

        /// <summary>
        /// Adds a whitelist entry and a blacklist entry and replaces ManagedUsers on the loaded
        /// object before returning it. These changes are not written back here.
        /// </summary>
        public ProtectionSettings GetProtectionSettings()
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            ProtectionSettings settings = db.GetValue<ProtectionSettings>("default_key");
            settings.ParentalControlSettings.Whitelist.Add("whiteitem.com");
            settings.ParentalControlSettings.Blacklist.Add("blackitem.com");
            settings.ParentalControlSettings.ManagedUsers = new List<WindowsUser>()
                                                           {
                                                               new WindowsUser()
                                                                   {
                                                                        DisplayName = "User",
                                                                        Name="User"
                                                                   }
                                                           };
            return settings;
        }

        /// <summary>
        /// The only Save method that persists its argument: it stores under "default_key" first,
        /// sleeps, then raises SettingsSaved and logs.
        /// </summary>
        public void SaveProtectionSettings(ProtectionSettings protectionSettings)
        {
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            db.SetValue("default_key", protectionSettings);
            Thread.Sleep(100);

            this.OnSettingsSaved(protectionSettings);
            Logger.Info("Protection settings saved");
        }

        /// <summary>
        /// Unlike the other getters, it obtains the mapper before the delay; the result is the same
        /// record under "default_key".
        /// </summary>
        public NetworkSettings GetNetworkSettings()
        {
            
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            Thread.Sleep(100);
            var settings = db.GetValue<NetworkSettings>("default_key");
            return settings;
        }

        /// <summary>
        /// Only raises SettingsSaved and logs; the stored network settings stay unchanged.
        /// </summary>
        public void SaveNetworkSettings(NetworkSettings networkSettings)
        {
            Thread.Sleep(100);

            this.OnSettingsSaved(networkSettings);
            Logger.Info("Network settings saved");
        }

        public GeneralSettings GetGeneralSettings()
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            var settings = db.GetValue<GeneralSettings>("default_key");
            return settings;
        }

        /// <summary>
        /// Like SaveNetworkSettings, it raises the event and logs without touching the store.
        /// </summary>
        public void SaveGeneralSettings(GeneralSettings generalSettings)
        {
            Thread.Sleep(100);

            this.OnSettingsSaved(generalSettings);
            Logger.Info("General settings saved");
        }

        public UserscriptSettings GetUserscriptSettings()
        {
            Thread.Sleep(100);
            PreferencesMapper db = this.sqLiteDb.MappingController.GetPreferencesMapper();
            UserscriptSettings settings = db.GetValue<UserscriptSettings>("default_key");
            return settings;
        }

        /// <summary>
        /// Raises the event and logs; nothing is persisted.
        /// </summary>
        public void SaveUserscriptSettings(UserscriptSettings userscriptSettings)
        {
            Thread.Sleep(100);

            this.OnSettingsSaved(userscriptSettings);
            Logger.Info("Userscript settings saved");
        }

        /// <summary>
        /// Returns a new two-item list on each call. GetProtectionSettings sets ManagedUsers to a
        /// separate list holding only "User".
        /// </summary>
        public List<WindowsUser> GetAllWindowsUsers()
        {
            Thread.Sleep(100);
            return new List<WindowsUser>()
                                {
                                    new WindowsUser()
                                    {
                                        DisplayName = "Admin", 
                                        Name="Admin"
                                    },
                                    new WindowsUser()
                                    {
                                        DisplayName = "User", 
                                        Name="User"
                                    }
                                };
        }

        /// <summary>
        /// Always reports a valid proxy configuration.
        /// </summary>
        public bool CheckProxyConfiguration()
        {
            return true;
        }

        /// <summary>
        /// This and the two settings import/export methods below throw NotSupportedException
        /// unconditionally.
        /// </summary>
        public void ResetSettingsToDefaults()
        {
            throw new NotSupportedException();
        }

        public void ExportSettings(string exportPath)
        {
            throw new NotSupportedException();
        }

        public string ImportSettings(string importPath)
        {
            throw new NotSupportedException();
        }
        
        /// <summary>
        /// Returns the internal list itself, not a copy, so changes a caller makes to it change
        /// this client's state.
        /// </summary>
        public List<UserscriptBaseInfo> GetUserscripts()
        {
            Thread.Sleep(100);
            return this.userscripts;
        }

        /// <summary>
        /// The path is ignored. Count is read before Add, so with the four seeded scripts the first
        /// install is named "New item_4" and the next "New item_5". The returned UserscriptInfo is
        /// empty.
        /// </summary>
        public UserscriptInfo InstallUserscript(string path)
        {
            Thread.Sleep(100);
            this.userscripts.Add(new UserscriptBaseInfo()
            {
                Name = "New item_" + this.userscripts.Count,
                Description = "New item description",
                LastUpdateTime = DateTime.Now,
                IsEnabled = true,
                Version = "1.1.1.1"
            });

            return new UserscriptInfo();
        }

        /// <summary>
        /// Behaves exactly like InstallUserscript; the metadata argument is not used.
        /// </summary>
        public UserscriptInfo InstallUserscriptFromMeta(UserscriptMeta userscriptMeta)
        {
            Thread.Sleep(100);
            this.userscripts.Add(new UserscriptBaseInfo()
            {
                Name = "New item_" + this.userscripts.Count,
                Description = "New item description",
                LastUpdateTime = DateTime.Now,
                IsEnabled = true,
                Version = "1.1.1.1"
            });

            return new UserscriptInfo();
        }

        /// <summary>
        /// Takes its Name from the current Count, so it matches the name the next install call will
        /// generate: with 4 scripts it returns "New item_4".
        /// </summary>
        public UserscriptMeta GetUserscriptMeta(string path)
        {
            Thread.Sleep(100);
            return new UserscriptMeta
            {
                Description = "this is a test userscript",
                Name = "New item_" + this.userscripts.Count,
                DownloadUrl = "http://vendor.example/userscript/text.js",
                Version  = "1.1.1.1",
                Content = "New item description"
            };
        }

        /// <summary>
        /// Only the first entry with a matching name is removed, so the second "TestScript" needs
        /// another call. When nothing matches, Remove(null) returns false and the list is left as
        /// it was.
        /// </summary>
        public void RemoveUserscript(string name)
        {
            Thread.Sleep(100);

            this.userscripts.Remove(this.userscripts.FirstOrDefault(x => x.Name == name));
        }

        public void ReinstallUserscript(string name)
        {
            Thread.Sleep(100);
        }

        public void ResetUserscriptsToDefaults()
        {
            Thread.Sleep(100);
        }

        /// <summary>
        /// Returns null rather than an empty list after the delay.
        /// </summary>
        public List<UpdateResult<UserscriptInfo>> CheckForUserscriptsUpdates()
        {
            Thread.Sleep(100);
            return null;
        }

        public void UpdateUserscriptCode(string userscriptName, string newContent)
        {
            Thread.Sleep(100);
        }

        /// <summary>
        /// Returns fixed text whatever the name; UpdateUserscriptCode does not change what is
        /// returned here.
        /// </summary>
        public string GetUserscriptCode(string userscriptName)
        {
            Thread.Sleep(100);
            return "Some text";
        }

        public void UpdateUserscriptGmProperties(string userscriptName, string sGmProperties)
        {
            Thread.Sleep(100);
        }

        public string GetUserscriptGmProperties(string userscriptName)
        {
            Thread.Sleep(100);
            return "Some text";
        }

        /// <summary>
        /// Updates only the first entry with a matching name, and quietly does nothing when no
        /// script matches.
        /// </summary>
        public void SetUserscriptStatus(string userscriptName, bool isEnabled)
        {
            Thread.Sleep(100);
            UserscriptBaseInfo userscriptBaseInfo = this.userscripts.FirstOrDefault(x => x.Name == userscriptName);

            if (userscriptBaseInfo != null)
            {
                userscriptBaseInfo.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// Creates the license lazily on the first call: an active trial that expires three days
        /// after that call. Later calls return the same cached object.
        /// </summary>
        public LicenseInfo GetLicenseInfo()
        {
            Thread.Sleep(100);
            if (this.license == null)
            {
                this.license = new LicenseInfo()
                                   {
                                       ApplicationId = Guid.NewGuid().ToString("N"),
                                       ApplicationKey = "12345678",
                                       ExpirationDate = DateTime.Now.AddDays(3),
                                       LicenseType = LicenseType.Trial,
                                       Status = LicenseStatus.Active,
                                       MaxComputersCount = 3,
                                       LicensePrice = "19,95$"
                                   };
            }

            return this.license;
        }

        /// <summary>
        /// Dereferences license directly, so GetLicenseInfo or ResetLicense must have run first.
        /// The key is stored in the shared object that GetLicenseInfo returns.
        /// </summary>
        public void EnterLicenseKey(string licenseKey)
        {
            Thread.Sleep(100);
            this.license.ApplicationKey = licenseKey;
        }

        /// <summary>
        /// Replaces the license with an invalid trial that expires immediately and has no key.
        /// GetLicenseInfo then returns this object, because license is no longer null.
        /// </summary>
        public void ResetLicense()
        {
            Thread.Sleep(100);
            this.license = new LicenseInfo()
                               {
                                   ApplicationId = Guid.NewGuid().ToString("N"),
                                   ExpirationDate = DateTime.Now,
                                   LicenseType = LicenseType.Trial,
                                   Status = LicenseStatus.Invalid,
                                   MaxComputersCount = 1,
                               };
        }

        public void CheckLicenseStatus()
        {
            Thread.Sleep(100);
        }

        /// <summary>
        /// Throws NotSupportedException, so disposing this client raises an exception.
        /// </summary>
        public void Dispose()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The status argument is ignored; isFilteringLogStarted is not updated here.
        /// </summary>
        public void SetFilteringLogStatus(bool status)
        {
            Thread.Sleep(100);
        }

        #endregion

        #region Nested

        /// <summary>
        /// Takes the settings as object, so handlers receive whichever type the Save method passed
        /// (a ProtectionSettings, or a list of AdvancedSettingsEntry, for example) and must check
        /// the type themselves.
        /// </summary>
        public delegate void SettingsSavedEventHandler(object settings);

        #endregion
    }
}
