/*
 * Holds the plugin's settings, its runtime counters and its upstream proxy settings, and moves
 * them to and from XML. The constructor calls SetDefault, which fills the flags and a fixed list
 * of four filter subscriptions. SetFromXML then overwrites fields from a stored node but only
 * updates subscriptions whose FilterId is already in that list, while GetToXML and
 * SubscriptionsToXml write the same values back. Proxy settings arrive separately through
 * UpdateProxyConfiguration, and the Proxy getter turns them into a WebProxy; both hold the lock
 * that SynchronizationObject exposes. Both imports raise ConfigurationChanged even when parsing
 * throws, and the counters are updated with Interlocked so several threads can add to them at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using TIPlugin;
using TrafInsp;
using ValbeTor.TrafInsp.Domain.Model;
using ValbeTor.TrafInsp.Plugin;
using System.Text;
using System.Net;
using System.Threading;

namespace Sollenix.TrafInsp.Plugin
{
    /// <summary>
    /// Plugin configuration holder
    /// </summary>
    public sealed class PluginConfig : XMLConfig
    {
        #region  Constant values 

        /// <summary>
        /// Element name handed to the base class through GetXMLElName.
        /// </summary>
        private const string CONFIG_XML_ELEMENT_NAME = "Sollenix";

        private const string XML_ATTR_ENABLED = "Enabled";
        private const string XML_ATTR_BLOCK_BANNER_BY_SIZE = "BlockBannerBySizeFlag";
        private const string XML_ATTR_SHOW_BLOCKED_BUTTON = "ShowBlockedButton";
        private const string XML_ATTR_BLOCK_LINKED_IMAGES = "BlockLinkedImages";
        private const string XML_ATTR_USE_JAVASCRIPT_LIBRARAY = "UseJavascriptLibrary";
        private const string XML_ATTR_USE_PROXY = "UsedProxy";
        private const string XML_ATTR_USER_FILTER_START_LEVEL = "UserFilterStartLevel";
        private const string XML_ATTR_USER_FILTER_END_LEVEL = "UserFilterEndLevel";

        /// <summary>
        /// Unlike the flag names above, the Subscriptions and Item values name child elements
        /// rather than attributes; each Item element carries the attributes listed below it.
        /// </summary>
        private const string XML_ATTR_SUBSCRIPTIONS = "Subscriptions";
        private const string XML_ATTR_SUBSCRIPTIONS_ITEM = "Item";
        private const string XML_ATTR_SUBSCRIPTIONS_DESCRIPTION = "Description";
        private const string XML_ATTR_SUBSCRIPTIONS_ENABLED = "Enabled";
        private const string XML_ATTR_SUBSCRIPTIONS_FILTERID = "FilterId";
        private const string XML_ATTR_SUBSCRIPTIONS_FILTER_NAME = "FilterName";
        private const string XML_ATTR_SUBSCRIPTIONS_TIME_UPDATED = "TimeUpdated";
        private const string XML_ATTR_SUBSCRIPTIONS_VERSION = "Version";

        // Proxy config
        private const string XML_ATTR_PROXY_ENABLED = "ForwardProxyEn";
        /// <summary>
        /// These proxy attribute names are read only by UpdateProxyConfiguration; GetToXML never
        /// writes them, so proxy settings are not part of this element's saved form.
        /// </summary>
        private const string XML_ATTR_PROXY_HOST = "ForwardProxyHost";
        private const string XML_ATTR_PROXY_PORT = "ForwardProxyPort";
        private const string XML_ATTR_PROXY_AUTH_ENABLED = "ForwardProxyLoginEn";
        private const string XML_ATTR_PROXY_USERNAME = "ForwardProxyUserName";
        private const string XML_ATTR_PROXY_PASSWORD = "ForwardProxyPassword";


        // Default value for the banners elimination
        private const BannerSize DEFAULT_BANNER_SIZES = (BannerSize)15;

        // Default user filter start level
        private const int DEFAULT_START_USER_FILTER_LEVEL = 1;

        // Default user filter end level
        private const int DEFAULT_END_USER_FILTER_LEVEL = 4;

        // Minimal value for Version
        private const string MIN_VERSION = "0.0.0.0";

        // Text written in place of the proxy password
        private const string HIDDEN_PASSWORD = "******";

        #endregion

        #region Method sets configuration to default values 
        /// <summary>
        /// Sets configuration to default values
        /// </summary>
        public override void SetDefault()
        {
            // Baseline values that hold before any XML is read; the constructor runs this method,
            // so a fresh instance already has them.
            m_Enabled = true;
            m_BlockBannersBySize = DEFAULT_BANNER_SIZES;
            m_BlockLinkedImages = false;
            m_ShowBlockedButton = false;
            m_UseJavascriptSollenixLibrary = true;
            m_UserFilterStartLevel = DEFAULT_START_USER_FILTER_LEVEL;
            m_UserFilterEndLevel = DEFAULT_END_USER_FILTER_LEVEL;

            // Setting list of default filters

            var filters = new List<FilterListSubscription>();
            // Ids 1 to 4 make up the only subscriptions this configuration knows about: SetFromXML
            // looks up each stored Item by FilterId and skips any id that is not created here.
            // Only id 1 starts enabled.
            filters.Add(new FilterListSubscription
            {
                FilterId = 1,
                FilterName = Properties.Resources.Filter_StandardFilterName,
                Description = Properties.Resources.Filter_StandardFilterDescription,
                Enabled = true,
                TimeUpdated = DateTime.MinValue,
                Version = MIN_VERSION
            });

            // TimeUpdated of DateTime.MinValue has a ToBinary() of 0, which SubscriptionsToXml
            // treats as never updated and leaves out of the detailed export; Version starts at
            // MIN_VERSION.
            filters.Add(new FilterListSubscription
            {
                FilterId = 2,
                FilterName = Properties.Resources.Filter_EnStandardFilterName,
                Description = Properties.Resources.Filter_EnStandardFilterDescription,
                Enabled = false,
                TimeUpdated = DateTime.MinValue,
                Version = MIN_VERSION
            });

            filters.Add(new FilterListSubscription
            {
                FilterId = 3,
                FilterName = Properties.Resources.Filter_WidgetsFilterName,
                Description = Properties.Resources.Filter_WidgetsFilterDescription,
                Enabled = false,
                TimeUpdated = DateTime.MinValue,
                Version = MIN_VERSION
            });

            filters.Add(new FilterListSubscription
            {
                FilterId = 4,
                FilterName = Properties.Resources.Filter_SpywareFilterName,
                Description = Properties.Resources.Filter_SpywareFilterDescription,
                Enabled = false,
                TimeUpdated = DateTime.MinValue,
                Version = MIN_VERSION
            });

            // The setter replaces the whole list, and whichever list is assigned last is the one
            // SetFromXML matches ids against.
            FilterListSubscriptions = filters;
        }

        #endregion

        #region Public properties - configuration values used by AG classes

        /// <summary>
        /// Gets a value indicating whether Enabled
        /// </summary>
        public bool Enabled
        {
            get { return m_Enabled; }
        }

        /// <summary>
        /// Gets bannersize filter
        /// </summary>
        public BannerSize BlockBannersBySize
        {
            get { return m_BlockBannersBySize; }
        }

        /// <summary>
        /// Gets a value indicating whether Show blocked items button
        /// </summary>
        public bool ShowBlockedButton
        {
            get { return m_ShowBlockedButton; }
        }

        /// <summary>
        /// Gets a value indicating whether Block linked images
        /// </summary>
        public bool BlockLinkedImages
        {
            get { return m_BlockLinkedImages; }
        }

        /// <summary>
        /// Gets a value indicating whether Use javascript library
        /// </summary>
        public bool UseJavascriptSollenixLibrary
        {
            get { return m_UseJavascriptSollenixLibrary; }
        }

        /// <summary>
        /// Gets or sets filterlist subscriptions
        /// </summary>
        public List<FilterListSubscription> FilterListSubscriptions
        {
            // SetFromXML changes the items of this list in place and never replaces the list
            // itself.
            get;
            set;
        }

        /// <summary>
        /// Gets filterdefinition start level
        /// </summary>
        public int UserFilterStartLevel
        {
            get { return m_UserFilterStartLevel; }
        }

        /// <summary>
        /// Gets filterdefinition end level
        /// </summary>
        public int UserFilterEndLevel
        {
            get { return m_UserFilterEndLevel; }
        }

        /// <summary>
        /// Gets or sets plugin state
        /// </summary>
        public PluginState State
        {
            // The state is only stored here; this class neither reads it nor writes it to XML.
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// Gets advert blocked
        /// </summary>
        public long AdvertsBlocked
        {
            // The counters start at zero for each instance and are never written to XML, so they
            // cover only the lifetime of this object.
            get { return m_AdvertsBlocked; }
        }

        /// <summary>
        /// Gets savings in bandwith
        /// </summary>
        public long BandwidthSavedKb
        {
            get { return m_BandwidthSavedKb; }
        }

        /// <summary>
        /// Gets Requests issued
        /// </summary>
        public long RequestsIssued
        {
            get { return m_RequestsIssued; }
        }

        /// <summary>
        /// Gets WhiteListedRules requests
        /// </summary>
        public long WhiteListRequests
        {
            get { return m_WhiteListRequests; }
        }

        /// <summary>
        /// Gets PluginDisabled requests
        /// </summary>
        public long UserPluginDisabledRequests
        {
            get { return m_UserPluginDisabledRequests; }
        }

        /// <summary>
        /// Increments statistics variables responsible for filtering
        /// </summary>
        /// <param name="advertsBlocked">Number of blocked request</param>
        /// <param name="bandwidthSavedKb">Bandwidth savings sumarized</param>
        public void IncrementFilterStatistics(long advertsBlocked, long bandwidthSavedKb)
        {
            // Interlocked.Add keeps concurrent additions from losing updates, but the two totals
            // are updated one after the other, so a reader may see one already raised and the
            // other not yet.
            Interlocked.Add(ref m_AdvertsBlocked, advertsBlocked);
            Interlocked.Add(ref m_BandwidthSavedKb, bandwidthSavedKb);
        }

        /// <summary>
        /// Increments statistics variables
        /// </summary>
        public void IncrementRequestsIssued()
        {
            // Atomic increment, one for each call.
            Interlocked.Increment(ref m_RequestsIssued);
        }

        /// <summary>
        /// Increment statistics variables
        /// </summary>
        public void IncrementWhiteListRequests()
        {
            // Atomic increment, so whitelisted requests counted on different threads are not lost.
            Interlocked.Increment(ref m_WhiteListRequests);
        }

        /// <summary>
        /// Increment statistics variables
        /// </summary>
        public void IncrementUserPluginDisabledRequests()
        {
            // Atomic increment, one for each request on which the user has turned the plugin off.
            Interlocked.Increment(ref m_UserPluginDisabledRequests);
        }

        /// <summary>
        /// Gets proxy
        /// </summary>
        public IWebProxy Proxy
        {
            get
            {
                // Uses the same lock as UpdateProxyConfiguration, so host, port and credentials
                // are read as one set and never in the middle of an update.
                lock (thisLock)
                {
                    // When the proxy is disabled, callers get null instead of a proxy object.
                    if (!m_IsProxyEnabled)
                        return null;

                    // A new WebProxy is built on every read, so an import takes effect on the next
                    // read, while an instance obtained earlier keeps the old settings.
                    var proxy = new WebProxy(m_ProxyHost, m_ProxyPort);
                    // Credentials are attached only when the auth flag is set; otherwise any
                    // stored user name and password, possibly left from an earlier import, are
                    // ignored.
                    if (m_IsProxyAuthEnabled)
                    {
                        proxy.Credentials = new NetworkCredential(m_ProxyUserName, m_ProxyPass);
                    }

                    // With false, requests to local addresses also go through the proxy.
                    proxy.BypassProxyOnLocal = false;
                    return proxy;
                }
            }
        }

        /// <summary>
        /// Imports proxy configuration from xml
        /// </summary>
        /// <param name="xmlNode">Config node</param>
        internal void UpdateProxyConfiguration(XmlElement xmlNode)
        {
            // Holding the lock for the whole import keeps Proxy from seeing a half-updated set,
            // for example a new host together with the old port.
            lock (thisLock)
            {
                try
                {
                    // Cleared before reading, so a true left from an earlier import is not the
                    // starting value for this one.
                    m_IsProxyEnabled = false;
                    XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_PROXY_ENABLED, ref m_IsProxyEnabled);
                    if (m_IsProxyEnabled)
                    {
                        // Host, port and credentials are read only when the proxy is enabled;
                        // otherwise they keep their earlier values, which Proxy ignores while
                        // disabled. The port is 80 if it was never set.
                        XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_PROXY_HOST, ref m_ProxyHost);
                        XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_PROXY_PORT, ref m_ProxyPort);

                        XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_PROXY_AUTH_ENABLED, ref m_IsProxyAuthEnabled);
                        if (m_IsProxyAuthEnabled)
                        {
                            XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_PROXY_USERNAME, ref m_ProxyUserName);
                            XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_PROXY_PASSWORD, ref m_ProxyPass);
                        }
                    }
                }
                finally
                {
                    // Raised in finally so listeners hear of the change even if reading throws;
                    // the handlers run while the lock is still held.
                    OnConfigurationChanged();
                }
            }
        }

        #endregion

        // Banner sizes to be blocked
        private BannerSize m_BlockBannersBySize;

        // Block linked images
        private bool m_BlockLinkedImages;

        // Is plugin enabled
        private bool m_Enabled;

        // Is proxy to be used
        private bool m_IsProxyUsed;

        // Show blocked items button
        private bool m_ShowBlockedButton;

        // Use Sollenix javascript library
        private bool m_UseJavascriptSollenixLibrary;

        // User filter start level
        private int m_UserFilterStartLevel;

        // User filter end level
        private int m_UserFilterEndLevel;
            
        // Number of blocked adverts
        private long m_AdvertsBlocked = 0;

        // Size of bandwidth saved by blocking adverts
        private long m_BandwidthSavedKb = 0;

        // Number of requests issued
        private long m_RequestsIssued = 0;

        // Number of requests which were whitelisted
        private long m_WhiteListRequests = 0;

        // Number of requests for which the plugin was disabled by the user
        private long m_UserPluginDisabledRequests = 0;

        /// <summary>
        /// Proxy authenticate flag
        /// </summary>
        private bool m_IsProxyAuthEnabled;

        /// <summary>
        /// Proxy enabled flag
        /// </summary>
        private bool m_IsProxyEnabled;

        /// <summary>
        /// Proxy host
        /// </summary>
        private string m_ProxyHost;

        /// <summary>
        /// Proxy port 
        /// </summary>
        private int m_ProxyPort = 80;

        /// <summary>
        /// Proxy access password
        /// </summary>
        private string m_ProxyPass;

        /// <summary>
        /// Proxy access user name
        /// </summary>
        private string m_ProxyUserName;
        
        /// <summary>
        /// Raised when the plugin configuration has changed
        /// </summary>
        internal event EventHandler<EventArgs> ConfigurationChanged;

        /// <summary>
        /// Current plugin state
        /// </summary>
        private PluginState m_state;

        /// <summary>
        /// Initializes a new instance of the PluginConfig class.
        /// </summary>
        /// <param name="plugin">
        /// Plugin instance
        /// </param>
        public PluginConfig(TIServicePlugin plugin)
            : base(plugin)
        {
            SetDefault();
        }

        /// <summary>
        /// Exposes the lock object used by Proxy and UpdateProxyConfiguration, so outside code can
        /// hold it across several reads or updates.
        /// </summary>
        internal object SynchronizationObject
        {
            get
            {
                return thisLock;
            }
        }

        /// <summary>
        /// Raises ConfigurationChanged callback
        /// </summary>
        private void OnConfigurationChanged()
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot leave a null delegate to invoke.
            EventHandler<EventArgs> handler = ConfigurationChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #region Export and import

        /// <summary>
        /// Converts plugin configuration to the string representation
        /// </summary>
        public override string ToString()
        {
            // Builds log text: the main flags through a resource format string, then proxy and
            // filter sections only when they apply.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(
                Properties.Resources.LogInfo_SollenixConfiguration, 
                m_Enabled, 
                m_BlockBannersBySize, 
                m_BlockLinkedImages, 
                m_ShowBlockedButton, 
                m_UseJavascriptSollenixLibrary, 
                m_UserFilterStartLevel, 
                m_UserFilterEndLevel);

            if (m_IsProxyEnabled)
            {
                sb.AppendLine();
                sb.AppendFormat(Properties.Resources.LogInfo_SollenixConfigurationProxy, m_ProxyHost, m_ProxyPort);

                if (m_IsProxyAuthEnabled)
                {
                    // The password never enters the text; HIDDEN_PASSWORD is printed in its place.
                    sb.AppendFormat(Properties.Resources.LogInfo_SollenixConfigurationProxyAuth, m_ProxyUserName, HIDDEN_PASSWORD);
                }
            }

            // A null or empty list produces no filter section at all.
            if (FilterListSubscriptions != null && FilterListSubscriptions.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine(Properties.Resources.LogInfo_SollenixConfigurationFiltersHead);
                foreach (var subscription in FilterListSubscriptions)
                {
                    // The enabled flag is shown as the word Enabled or Disabled rather than as a
                    // bool.
                    sb.AppendFormat(
                        Properties.Resources.LogInfo_SollenixConfigurationFiltersLine, 
                        subscription.FilterId, 
                        subscription.FilterName, 
                        subscription.Version, 
                        subscription.Enabled ? "Enabled" : "Disabled");
                }
            }

            return sb.ToString();
        }

        public override string GetXMLElName()
        {
            return CONFIG_XML_ELEMENT_NAME;
        }

        /// <summary>
        /// Reads configuration object from XML source
        /// </summary>
        /// <param name="xmlNode">
        /// Source XML node
        /// </param>
        protected override void SetFromXML(XmlElement xmlNode)
        {
            // Because of the try/finally, ConfigurationChanged is raised even if parsing stops
            // partway, and fields read before the failure keep their new values.
            try
            {
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_ENABLED, ref m_Enabled);
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_SHOW_BLOCKED_BUTTON, ref m_ShowBlockedButton);
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_BLOCK_LINKED_IMAGES, ref m_BlockLinkedImages);
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_USE_JAVASCRIPT_LIBRARAY, ref m_UseJavascriptSollenixLibrary);
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_USER_FILTER_START_LEVEL, ref m_UserFilterStartLevel);
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_USER_FILTER_END_LEVEL, ref m_UserFilterEndLevel);

                // Read directly rather than through XMLUtils because it is stored as the enum's
                // integer value; int.Parse throws on text that is not a number, and a missing
                // attribute leaves the current sizes in place.
                var attr = xmlNode.GetAttributeNode(XML_ATTR_BLOCK_BANNER_BY_SIZE);
                if (attr != null)
                    m_BlockBannersBySize = (BannerSize)int.Parse(attr.Value);

                // GetElementsByTagName searches all descendants, and only the first Subscriptions
                // element is used; if there is none, the subscriptions stay as they are.
                var listNodes = xmlNode.GetElementsByTagName(XML_ATTR_SUBSCRIPTIONS);
                if (listNodes.Count > 0)
                {
                    var subscriptionNodes = ((XmlElement)listNodes.Item(0)).GetElementsByTagName(XML_ATTR_SUBSCRIPTIONS_ITEM);
                    foreach (XmlElement s in subscriptionNodes)
                    {
                        // A missing or non-numeric FilterId makes long.Parse throw, which ends the
                        // import at that item.
                        var filterListSubscription = FilterListSubscriptionById(
                            long.Parse(s.GetAttribute(XML_ATTR_SUBSCRIPTIONS_FILTERID)));

                        // Unknown ids are skipped, so stored XML can only adjust the subscriptions
                        // SetDefault created and can never add new ones.
                        if (filterListSubscription != null)
                        {
                            // GetAttribute returns an empty string for a missing attribute, and
                            // only the exact text "0" counts as disabled, so an Item with no
                            // Enabled attribute turns its subscription on.
                            filterListSubscription.Enabled = s.GetAttribute(XML_ATTR_ENABLED) != "0";

                            // An empty or missing text attribute keeps the current value, so an
                            // Item written in the non-detailed form, without Version or
                            // TimeUpdated, leaves those two untouched.
                            var v = s.GetAttribute(XML_ATTR_SUBSCRIPTIONS_DESCRIPTION);
                            if (!string.IsNullOrEmpty(v))
                                filterListSubscription.Description = v;
                            v = s.GetAttribute(XML_ATTR_SUBSCRIPTIONS_FILTER_NAME);
                            if (!string.IsNullOrEmpty(v))
                                filterListSubscription.FilterName = v;
                            v = s.GetAttribute(XML_ATTR_SUBSCRIPTIONS_VERSION);
                            if (!string.IsNullOrEmpty(v))
                                filterListSubscription.Version = v;
                            v = s.GetAttribute(XML_ATTR_SUBSCRIPTIONS_TIME_UPDATED);
                            // Parsed with the standard "s" pattern, yyyy-MM-ddTHH:mm:ss; text in
                            // any other shape throws FormatException.
                            if (!string.IsNullOrEmpty(v))
                                filterListSubscription.TimeUpdated = DateTime.ParseExact(v, "s", null);
                        }
                    }
                }

                // The UsedProxy flag is only carried through XML; the Proxy getter depends on
                // m_IsProxyEnabled, which UpdateProxyConfiguration sets.
                XMLUtils.SetFromXMLAttr(xmlNode, XML_ATTR_USE_PROXY, ref m_IsProxyUsed);
            }
            finally
            {
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Writes configuration object to XML destination node.
        /// </summary>
        /// <param name="xmlNode">
        /// Destination XML node
        /// </param>
        /// <param name="param1">
        /// Useless
        /// </param>
        /// <param name="param2">
        /// Useless
        /// </param>
        /// <param name="attrLevel">
        /// Determines whether this xml will be used to store settings or just for plugin commands
        /// </param>
        protected override void GetToXML(XmlElement xmlNode, object param1, object param2, ConfigAttrLevelType attrLevel)
        {
            // param1 and param2 are not used. Flags are written through XMLUtils.BoolToAttr, and
            // the banner sizes as a plain integer, which SetFromXML reads back with int.Parse.
            xmlNode.SetAttribute(XML_ATTR_ENABLED, XMLUtils.BoolToAttr(m_Enabled));
            xmlNode.SetAttribute(XML_ATTR_BLOCK_BANNER_BY_SIZE, ((int)m_BlockBannersBySize).ToString());
            xmlNode.SetAttribute(XML_ATTR_BLOCK_LINKED_IMAGES, XMLUtils.BoolToAttr(m_BlockLinkedImages));
            xmlNode.SetAttribute(XML_ATTR_SHOW_BLOCKED_BUTTON, XMLUtils.BoolToAttr(m_ShowBlockedButton));
            xmlNode.SetAttribute(XML_ATTR_USE_JAVASCRIPT_LIBRARAY, XMLUtils.BoolToAttr(m_UseJavascriptSollenixLibrary));
            xmlNode.SetAttribute(XML_ATTR_USER_FILTER_START_LEVEL, m_UserFilterStartLevel.ToString());
            xmlNode.SetAttribute(XML_ATTR_USER_FILTER_END_LEVEL, m_UserFilterEndLevel.ToString());
            // Only the save level gets the detailed form with Version and TimeUpdated; every other
            // level writes only id, name, description and the enabled flag.
            SubscriptionsToXml(xmlNode, attrLevel == ConfigAttrLevelType.conf_AttrLevelForSave);
            xmlNode.SetAttribute(XML_ATTR_USE_PROXY, XMLUtils.BoolToAttr(m_IsProxyUsed));
        }

        /// <summary>
        /// Linear search that returns the first subscription with the given id, or null when none
        /// matches.
        /// </summary>
        private FilterListSubscription FilterListSubscriptionById(long filterId)
        {
            foreach (var filterListSubscription in this.FilterListSubscriptions)
            {
                if (filterListSubscription.FilterId == filterId)
                    return filterListSubscription;
            }

            return null;
        }

        /// <summary>
        /// Export subscriptions configurations to XML
        /// </summary>
        /// <param name="xmlNode">XML destination node</param>
        /// <param name="detailed">Is detailed export to be done</param>
        internal void SubscriptionsToXml(XmlElement xmlNode, bool detailed)
        {
            // Appends a new Subscriptions child on every call without removing one that is already
            // there; SetFromXML reads only the first.
            XmlElement subscriptionsNode = (XmlElement)xmlNode.AppendChild(xmlNode.OwnerDocument.CreateElement(XML_ATTR_SUBSCRIPTIONS));
            foreach (var subscription in FilterListSubscriptions)
            {
                XmlElement element = (XmlElement)subscriptionsNode.AppendChild(xmlNode.OwnerDocument.CreateElement(XML_ATTR_SUBSCRIPTIONS_ITEM));
                element.SetAttribute(XML_ATTR_SUBSCRIPTIONS_DESCRIPTION, subscription.Description);
                element.SetAttribute(XML_ATTR_SUBSCRIPTIONS_FILTER_NAME, subscription.FilterName);
                element.SetAttribute(XML_ATTR_ENABLED, XMLUtils.BoolToAttr(subscription.Enabled));
                element.SetAttribute(XML_ATTR_SUBSCRIPTIONS_FILTERID, subscription.FilterId.ToString());
                if (detailed)
                {
                    // ToBinary() is 0 for the default DateTime.MinValue, so a subscription that
                    // was never updated gets no TimeUpdated attribute, and on reload SetFromXML
                    // keeps its current value.
                    if (subscription.TimeUpdated.ToBinary() != 0)
                        element.SetAttribute(XML_ATTR_SUBSCRIPTIONS_TIME_UPDATED, 
                            XMLUtils.DateTimeToXSD(subscription.TimeUpdated));
                    // In the detailed form the version is always written, even when it is still
                    // MIN_VERSION.
                    element.SetAttribute(XML_ATTR_SUBSCRIPTIONS_VERSION, subscription.Version);
                }
            }
        }
        #endregion
    }
}
