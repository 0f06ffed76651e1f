/*
 * Acts as a COM-visible proxy filter plugin that runs ad filtering through the ad-block and
 * application services taken from the service locator, with licensing delegated to an activation
 * manager. Init connects to the host admin interface, installs and checks the host lists the
 * plugin depends on, loads proxy settings, subscribes to service events and pushes a Configuration
 * snapshot to the application service. The snapshot is rebuilt under both the config lock and the
 * activation manager's lock whenever configuration or activation state changes, but only once Init
 * has finished. The traffic handlers share one gate sequence, directly or through
 * ProcessResponseBody: the user must register with the activation manager, the session filter
 * level must fall inside the configured range, and neither the URL nor the referrer may be
 * whitelisted. Requests that pass are tagged with the plugin's content rating, and response bodies
 * that pass are rewritten with the bytes returned by the ad-block service.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using ValbeTor.TrafInsp.Domain.Model;
using ValbeTor.TrafInsp.Domain.Service;
using ValbeTor.TrafInsp.Plugin;
using Sollenix.Commons.Lang;
using Sollenix.TrafInsp.Plugin.Properties;
using Licensing;
using StringTables;
using TIPlugin;
using TrafInsp;
using Configuration = ValbeTor.TrafInsp.Domain.Model.Configuration;

namespace Sollenix.TrafInsp.Plugin
{
    // ReSharper disable once InconsistentNaming
    [Guid("B66DC77F-1234-41C5-A49C-9626364155C9")]
    [ComVisible(true)]
    public partial class SollenixPlugin : ProxyFilterPlugin, ValbeTor.TrafInsp.Plugin.ISollenixPlugin, ITIPlugIn, ITIPlugInLic3, ITIPlugInLic2
    {
        /// <summary>
        /// Returned by PluginID to identify this plugin to the host.
        /// </summary>
        public const int PLUGIN_ID = 9;

        /// <summary>
        /// The only list id for which GetConfigList hands out the plugin configuration; every other
        /// id yields null.
        /// </summary>
        public const int CONFIG_ID = 9000;
        public const int STATE_ID = 9001;

        /// <summary>
        /// Parsed once at type initialization from resource strings; a malformed string makes the
        /// Guid constructor throw and the type fail to initialize. The content rating GUID is both
        /// the rating added to sessions and a list entry CanDelete refuses to remove.
        /// </summary>
        private static readonly Guid AdminPluginGuid = new Guid(LookupString(1442));
        private static readonly Guid SollenixContentRatingType = new Guid(LookupString(1518));

        /// <summary>
        /// Created in the constructor; its SyncRoot is the second lock taken in
        /// generateConfiguration.
        /// </summary>
        private readonly ActivationManager activationManager;
        /// <summary>
        /// Both services stay null until Init assigns them, which is why the change handlers test
        /// appService before using it.
        /// </summary>
        private IAdBlockService adBlockService;
        private IApplicationService appService;

        /// <summary>
        /// Set true only at the end of a successful Init; until then configuration and activation
        /// changes do not push a new snapshot.
        /// </summary>
        private bool firstRun;
        /// <summary>
        /// Holds the plugin path passed to Init and is copied into every configuration snapshot.
        /// </summary>
        private string pluginDataPath;
        /// <summary>
        /// COM admin interface created in Init and released in StopPrepare; the list checks, proxy
        /// loading and whitelist lookups all go through it.
        /// </summary>
        private ITrafInspAdmin trafInspAdmin;

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SollenixPlugin()
        {
            InitializeBase(this);
            Logger.Level = TraceLevel.Off;

            GetPluginAssemblyInfo(Assembly.GetExecutingAssembly());

            // Config and activation manager are built before their change handlers are attached;
            // those handlers do nothing until Init has set appService and firstRun.
            config = new PluginConfig(this);
            activationManager = new ActivationManager(this);
            config.AddChangedHandler(OnConfigChanged);
            activationManager.AddStateChanged(OnActivationStateChanged);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds the snapshot under the config lock and then the activation manager's lock; any
        /// other code that takes both should keep this order to avoid deadlock. IsPluginActive is
        /// simply the inverse of IsExpired.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Configuration generateConfiguration()
        {
            Configuration pluginConfig;
            lock (config.GetLockObject())
            {
                lock (activationManager.SyncRoot)
                {
                    pluginConfig = new Configuration
                    {
                        BlockLinkedImages = config.BlockLinkedImages,
                        FilterListSubscriptions = config.FilterListSubscriptions,
                        ShowBlockedButton = config.ShowBlockedButton,
                        UseJavascriptSollenixLibrary = config.UseJavascriptSollenixLibrary,
                        PluginDataDirectoryPath = pluginDataPath,
                        Proxy = config.Proxy,
                        ContractId = activationManager.GetContractType(),
                        DaysBeforeExpiration = activationManager.GetDaysLeft(),
                        LicenseName = activationManager.GetStatusText(),
                        IsPluginActive = !activationManager.IsExpired()
                    };
                }
            }
            return pluginConfig;
        }

        /// <summary>
        /// Maps a numeric id to a resource string; the cast throws InvalidCastException if the
        /// resource lookup returns a non-string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string LookupString(int id)
        {
            return (string)ResourceStrings.ThClyatOSJ(id);
        }

        #endregion

        #region Export methods

        #region ITIServicePlugin implementation

        #region Plugin installation methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int PluginID()
        {
            return PLUGIN_ID;
        }

        /// <summary>
        /// Order matters: the admin interface must exist before the package, list checks and proxy
        /// settings, which all use it, and the snapshot is pushed before firstRun is set. Any
        /// failure logs the error, sets state Fatal so IsDisabled reports true, and rethrows to the
        /// host.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Init(ITIService aService, string pluginPath)
        {
            try
            {
                adminGUID = AdminPluginGuid;
                adminFileName = @"Sollenix.Plugin.TIAdmin.dll";

                LogMessage(string.Format(Resources.F2tlAO3OsS(), pluginPath), EventType.Information);

                InitializeService(this, aService, pluginPath);
                pluginDataPath = pluginPath;

                // Configuration is loaded before the proxy settings are read from the host and
                // before the first snapshot is built.
                config.Load();

                // crate the interface for work with Admin Plugin
                trafInspAdmin = (ITrafInspAdmin)aService.CreateAPIIntf();

                CreateFilterListConfiguration();
                FillContentRatingsXml();
                LoadProxySettings();

                appService = ServiceLocator.Instance.ApplicationService;
                adBlockService = ServiceLocator.Instance.AdBlockService;
                appService.FilterVersionChanged += HandleAppServiceOnFilterVersionChanged;
                adBlockService.AdvertsBlocked += HandleAdvertsBlocked;
                appService.MaintenanceException += HandleMaintenanceException;
                // The first snapshot is pushed directly here because the change handlers are still
                // gated by firstRun.
                appService.PluginConfiguration = generateConfiguration();

                config.State = PluginState.Ok;
                LogMessage(config.ToString(), EventType.Information);

                firstRun = true;

                LogMessage(Resources.r4jlu7ntRC(), EventType.Information);

                return true;
            }
            catch (Exception e)
            {
                LogMessage(string.Format(Resources.BCrlRTl53K(), StringUtils.FormatException(e)), EventType.Error, 1);
                config.State = PluginState.Fatal;
                throw;
            }
        }

        /// <summary>
        /// Decodes a resource byte array as UTF-8 text, builds a package from it and applies it
        /// without overwriting existing host configuration. Errors are only logged, so Init
        /// continues; the COM builder is released in finally even when applying fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateFilterListConfiguration()
        {
            IPackageBuilder builder = null;

            try
            {
                builder = trafInspAdmin.CreatePackage(Encoding.UTF8.GetString(Resources.AQTaWb2vk7()));

                builder.ApplyConfigNotOverwrite();
            }
            catch (Exception e)
            {
                LogMessage(string.Format(Resources.LTRafC6UgC(), StringUtils.FormatException(e)), EventType.Error, 1);
            }
            finally
            {
                if (builder != null)
                    Marshal.ReleaseComObject(builder);
            }
        }

        /// <summary>
        /// Verifies that two host lists exist and are non-empty: the content rating type list for
        /// the plugin's rating GUID, and the URL description list named by resource 362. A null
        /// result, unparsable XML, missing root or root without children all end as an
        /// ApplicationException that Init turns into a Fatal state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillContentRatingsXml()
        {
            string xmlContent;

            try
            {
                // The "B" format writes the GUID as 32 hex digits with hyphens enclosed in braces.
                xmlContent = trafInspAdmin.GetList(APIListType.itContentRatingType, SollenixContentRatingType.ToString("B"), null, ConfigAttrLevelType.conf_AttrLevelCaption) as string;
                XmlDocument xml;

                if (xmlContent == null
                    || (xml = new XmlDocument() {InnerXml = xmlContent}).DocumentElement == null
                    || xml.DocumentElement.ChildNodes.Count == 0)
                {
                    throw new ApplicationException();
                }
            }
            catch
            {
                // The bare catch also catches the ApplicationException thrown just above and
                // replaces it with one carrying a formatted message.
                throw new ApplicationException(string.Format(Resources.vY7azqdQyu(), SollenixContentRatingType.ToString("B")));
            }

            try
            {
                xmlContent = trafInspAdmin.GetList(APIListType.itURLDesc, LookupString(362), null, ConfigAttrLevelType.conf_AttrLevelCaption) as string;
                XmlDocument xml;

                if (xmlContent == null
                    || (xml = new XmlDocument() {InnerXml = xmlContent}).DocumentElement == null
                    || xml.DocumentElement.ChildNodes.Count == 0)
                {
                    throw new ApplicationException();
                }
            }
            catch
            {
                throw new ApplicationException(string.Format(Resources.nEilaJALjQ(), LookupString(362)));
            }
        }

        /// <summary>
        /// LoadXml throws on a null or invalid document and nothing here catches it, so the error
        /// reaches Init's handler or the caller of Notification.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadProxySettings()
        {
            var xml = new XmlDocument();
            xml.LoadXml((string)trafInspAdmin.GetConfig(ConfigRequestType.confMainConfig, null, null));
            config.LoadProxyFromXml(xml.DocumentElement);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [ComRegisterFunction]
        public static void RegisterFunction(Type t)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [ComUnregisterFunction]
        public static void UnregisterFunction(Type t)
        {
        }

        #endregion

        #region Event handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnConfigChanged(object sender, EventArgs args)
        {
            // Pushes a fresh snapshot only after Init has completed; earlier changes are ignored.
            if (firstRun && appService != null)
            {
                LogMessage(string.Format(Resources.L9Nl9dqrTn(), config), EventType.Information);
                appService.PluginConfiguration = generateConfiguration();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnActivationStateChanged(object sender, EventArgs args)
        {
            if (firstRun && appService != null)
            {
                appService.PluginConfiguration = generateConfiguration();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleMaintenanceException(object sender, UnhandledExceptionEventArgs args)
        {
            // ExceptionObject is passed through an as-cast, so a non-Exception object reaches
            // FormatException as null.
            LogMessage(string.Format(Resources.wFPaHZfNMc(), StringUtils.FormatException(args.ExceptionObject as Exception)), EventType.Warning);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleAdvertsBlocked(object sender, AdvertsBlockedEventArgs e)
        {
            // Accumulates blocked-advert counts and saved kilobytes into the plugin
            // configuration's statistics.
            config.IncrementFilterStatistics(e.AdvertsBlocked, e.BandwidthSavedKb);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleAppServiceOnFilterVersionChanged(object sender, FilterVersionChangedEventArgs e)
        {
            // Copies the subscriptions from the service's current configuration back into the
            // plugin configuration under its lock and requests a save, so updated filter versions
            // persist.
            lock (config.GetLockObject())
            {
                config.FilterListSubscriptions = appService.PluginConfiguration.FilterListSubscriptions;
                config.SaveRequest();
            }

            var sb = new StringBuilder();

            sb.AppendLine(Resources.sH0l2bpHZg());
            // Logs one formatted line per updated subscription with its id, name and version.
            foreach (var subscription in e.UpdatedSubscriptions)
            {
                sb.AppendFormat(Resources.EXflVXAEU3(), subscription.FilterId, subscription.FilterName, subscription.Version);
            }
            LogMessage(sb.ToString(), EventType.Information);
        }

        #endregion

        #region Service lifecycle

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void NetworkNotif()
        {
            base.NetworkNotif();
            // Starts the maintenance worker after the base handling; appService is only set by
            // Init, so this relies on Init having succeeded.
            appService.StartMaintenanceWorker();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StopPrepare()
        {
            LogMessage(Resources.h0Vl0kHWl1(), EventType.Information);
            // Disposes the shared services from the service locator before releasing the admin COM
            // object.
            ServiceLocator.Instance.Dispose();
            Marshal.ReleaseComObject(trafInspAdmin);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Stop()
        {
            base.Stop();
            LogMessage(Resources.PlJlWKauNU(), EventType.Information);
            GC.Collect();
            GC.Collect();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Notification(int notifType, int list, string obj, object param)
        {
            // Only notification type 3 on list 18 triggers a reload of proxy settings; all other
            // notifications are ignored.
            if (list == 18 && notifType == 3)
            {
                LoadProxySettings();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Save(bool force, string savePath, object callback)
        {
            // Nothing is saved if the configuration was never created.
            if (config == null)
                return;

            config.Save(force, savePath);
        }

        #endregion

        #region Configuration lists

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override XMLConfig GetConfigList(APIListType listId)
        {
            if ((int)listId == CONFIG_ID)
                return config;

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool CanDelete(int list, string obj)
        {
            // Entries of list 22 can be deleted unless they equal the description list GUID from
            // resource 362, and entries of list 41 unless they equal the plugin's content rating
            // type. A non-GUID obj makes the Guid constructor throw FormatException.
            if (list == 22)
                return new Guid(obj) != new Guid(LookupString(362));

            if (list == 41)
                return new Guid(obj) != SollenixContentRatingType;

            return true;
        }

        #endregion

        #region Traffic handlers

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SupportHandler(ref bool requestAll, ref bool requestUser, ref bool response, ref bool responseData, ref bool responseCache, ref bool clearHandler)
        {
            // Subscribes to the user request, response header, response data, response cache and
            // clear callbacks; requestAll is left as the host passed it.
            requestUser = true;
            response = true;
            responseData = true;
            responseCache = true;
            clearHandler = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void RequestUserHandler(IProxySess proxySess, HTTPRequest request, ref bool dataRequest, ref bool clearRequest)
        {
            try
            {
                // Counted for every request, before the licensing and filter-level gates.
                config.IncrementRequestsIssued();

                // Unregistered users are skipped without any further counters or filtering.
                if (!activationManager.RegisterUser(proxySess.UserGUID))
                    return;

                int filterLevel = proxySess.FilterLevel;
                if (!IsFilterLevelEnabled(filterLevel))
                {
                    config.IncrementUserPluginDisabledRequests();
                    return;
                }

                string url = GetUrl(request);
                string referrer = request.HeaderGetValueByName(LookupString(756));

                if (IsWhiteListed(url, referrer))
                {
                    config.IncrementWhiteListRequests();
                    return;
                }

                // clearRequest is set only for requests that passed every gate.
                clearRequest = true;

                // A request judged blockable is marked by adding the plugin's content rating to
                // the session.
                if (ShouldBlockRequest(adBlockService, url, referrer, request))
                {
                    proxySess.RatingAdd(SollenixContentRatingType);
                }
            }
            catch (Exception e)
            {
                // Errors, including a malformed URL from GetUrl, are logged as warnings and not
                // rethrown.
                LogMessage(string.Format(LookupString(774), request.URL, StringUtils.FormatException(e)), EventType.Warning);
            }
        }

        /// <summary>
        /// Applies the same gates as the request handler, then asks for the response body only when
        /// the ad-block service filters this status code and content type. On an early return
        /// dataRequest stays as the host passed it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ResponseHeaderHandler(IProxySess proxySess, HTTPRequest request, HTTPResponse response, ref bool dataRequest, ref bool clearRequest)
        {
            try
            {
                if (!activationManager.RegisterUser(proxySess.UserGUID))
                    return;

                int filterLevel = proxySess.FilterLevel;
                if (!IsFilterLevelEnabled(filterLevel))
                    return;

                string url = GetUrl(request);
                string referrer = request.HeaderGetValueByName(LookupString(756));

                if (IsWhiteListed(url, referrer))
                    return;

                clearRequest = true;

                int statusCode = response.StatusCode;
                string contentType = response.HeaderGetValueByName(LookupString(860));

                dataRequest = adBlockService.ShouldFilter(statusCode, contentType);
            }
            catch (Exception e)
            {
                LogMessage(string.Format(LookupString(888), request.URL, StringUtils.FormatException(e)), EventType.Warning);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ResponseDataHandler(IProxySess proxySess, HTTPRequest request, HTTPResponse response, IPluginDataBuffer messageBody, ref bool clearRequest)
        {
            try
            {
                // The result is discarded; the call makes a malformed URL throw here, so body
                // processing is skipped and the error logged.
                GetUrl(request);
                clearRequest = true;
                ProcessResponseBody(true, proxySess, request, response, messageBody);
            }
            catch (Exception e)
            {
                LogMessage(string.Format(LookupString(1004), request.URL, StringUtils.FormatException(e)), EventType.Warning);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void ResponseCacheHandler(IProxySess proxySess, HTTPRequest request, HTTPResponse response, IPluginDataBuffer messageBody, ref bool clearRequest)
        {
            try
            {
                // The cache path runs the same body processing as the data path but with
                // isDataHandler false.
                clearRequest = true;
                ProcessResponseBody(false, proxySess, request, response, messageBody);
            }
            catch (Exception e)
            {
                LogMessage(string.Format(LookupString(1098), request.URL, StringUtils.FormatException(e)), EventType.Warning);
            }
        }

        /// <summary>
        /// Repeats the licensing, filter-level and whitelist gates because the cache handler
        /// reaches this method without earlier checks. A null or empty body, or a status and
        /// content type the service does not filter, leaves the body untouched; otherwise the
        /// filtered bytes replace it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessResponseBody(bool isDataHandler, IProxySess proxySess, HTTPRequest request, HTTPResponse response, IPluginDataBuffer messageBody)
        {
            try
            {
                if (!activationManager.RegisterUser(proxySess.UserGUID))
                    return;

                int filterLevel = proxySess.FilterLevel;
                if (!IsFilterLevelEnabled(filterLevel))
                    return;

                if (messageBody == null)
                    return;

                int statusCode = response.StatusCode;
                string contentType = response.HeaderGetValueByName(LookupString(860));

                if (!adBlockService.ShouldFilter(statusCode, contentType))
                    return;

                byte[] content = messageBody.AsSafeArray;
                if (content.Length == 0)
                    return;

                string url = GetUrl(request);
                string referrer = request.HeaderGetValueByName(LookupString(756));

                if (IsWhiteListed(url, referrer))
                    return;

                byte[] filtered = adBlockService.FilterContent(url, referrer, content, statusCode, contentType, isDataHandler);
                messageBody.AsSafeArray = filtered;
            }
            catch (Exception e)
            {
                LogMessage(string.Format(LookupString(1194), StringUtils.FormatException(e)), EventType.Warning);
            }
        }

        /// <summary>
        /// Inclusive range check: with start 1 and end 3, levels 1, 2 and 3 are filtered while 0
        /// and 4 are not. If start exceeds end, no level passes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsFilterLevelEnabled(int filterLevel)
        {
            int startLevel = config.UserFilterStartLevel;
            int endLevel = config.UserFilterEndLevel;

            return filterLevel >= startLevel && filterLevel <= endLevel;
        }

        /// <summary>
        /// A request counts as whitelisted when either its URL or its referrer matches the
        /// description list from resource 362; CheckDesc returning an index of 0 or more means a
        /// match, and an absent referrer uses -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsWhiteListed(string url, string referrer)
        {
            try
            {
                if (string.IsNullOrEmpty(url) || trafInspAdmin == null)
                    return false;

                int urlIndex = string.IsNullOrEmpty(url)
                    ? -1
                    : trafInspAdmin.CheckDesc(APIListType.itURLDesc, LookupString(362), url);
                int referrerIndex = string.IsNullOrEmpty(referrer)
                    ? -1
                    : trafInspAdmin.CheckDesc(APIListType.itURLDesc, LookupString(362), referrer);

                return urlIndex >= 0 || referrerIndex >= 0;
            }
            catch (Exception e)
            {
                // A lookup failure is logged and treated as not whitelisted, so filtering goes
                // ahead.
                LogMessage(string.Format(Resources.XxVlxlFKIX(), LookupString(362), e.Message, url), EventType.Warning);
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Normalizes the request URL through GetPath. Every failure surfaces as a
        /// UriFormatException: the one thrown for an empty path is itself caught and wrapped, as is
        /// any error from GetPath.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetUrl(HTTPRequest request)
        {
            try
            {
                string path = GetPath(request.URL);

                if (!string.IsNullOrEmpty(path))
                {
                    return path;
                }
                else
                {
                    throw new UriFormatException(LookupString(1264) + request.URL);
                }
            }
            catch (Exception e)
            {
                throw new UriFormatException(LookupString(1264) + request.URL, e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetPath(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;

            if (url.Contains(@"://"))
                return url;

            int pos = url.IndexOf(@":", StringComparison.Ordinal);
            if (pos > 0)
            {
                url = url.Substring(0, pos);
            }

            return string.Concat(@"http://", url);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsDisabled()
        {
            // A missing configuration or a Fatal state, as set by a failed Init, disables the
            // plugin.
            return config == null || config.State == PluginState.Fatal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsWorkState()
        {
            // The cast is needed because BlockByActivation is implemented explicitly; the plugin
            // works only when not disabled, enabled in config and not blocked by activation.
            ITIPlugInLic2 acl = this;
            return !IsDisabled() && config.Enabled && !acl.BlockByActivation();
        }

        #endregion

        #region ITIPlugInLic2 implementation
        /// <summary>
        /// Activation blocks the plugin exactly when the activation manager reports expiry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ITIPlugInLic2.BlockByActivation()
        {
            return activationManager.IsExpired();
        }
        /// <summary>
        /// Reports the activation manager's activated state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ITIPlugInLic2.IsTrial()
        {
            return activationManager.IsActivated();
        }
        /// <summary>
        /// Reports the activation manager's rejected state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ITIPlugInLic2.IsDemo()
        {
            return activationManager.IsRejected();
        }
        /// <summary>
        /// Returns the same day count that the configuration snapshot carries as
        /// DaysBeforeExpiration.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        int ITIPlugInLic2.DayExpired()
        {
            return activationManager.GetDaysLeft();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        string ITIPlugInLic2.OpenURL()
        {
            return @"https://vendor.example/##utm_source=trafinsp2##utm_medium=referral##utm_campaign=purchase";
        }
        /// <summary>
        /// Returns the activation manager's state description, not the status text used as
        /// LicenseName in the snapshot.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string ITIPlugInLic2.LicName()
        {
            return activationManager.GetStateDescription();
        }

        /// <summary>
        /// Forwards to the activation manager; if that raises its state-changed event,
        /// OnActivationStateChanged pushes a new snapshot once Init has completed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateLicMode(IActivate aService)
        {
            activationManager.Activate(aService);
        }

        #endregion

        #endregion
    }
}
