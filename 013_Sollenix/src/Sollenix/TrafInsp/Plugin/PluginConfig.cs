/*
 * Holds the plugin's user settings, filter list subscriptions, request statistics and proxy
 * settings, and moves them to and from XML. The constructor fills in defaults through SetDefault.
 * SetFromXML then lays the values found in a config element over those defaults, matching
 * subscriptions by FilterId, and GetToXML with SaveSubscriptions writes them back. Proxy settings
 * are loaded separately by LoadProxyFromXml under a private lock, which the Proxy getter also
 * takes and GetLockObject hands out. Both loaders raise Changed when they finish, even on failure,
 * and the counters are bumped with Interlocked so request threads can update them concurrently.
 */
using System;
using System.Collections.Generic;
using System.Net;
using TIPlugin;
using System.Xml;
using System.Threading;
using System.Text;
using ValbeTor.TrafInsp.Domain.Model;
using ValbeTor.TrafInsp.Plugin;
using Sollenix.TrafInsp.Plugin.Properties;
using TrafInsp;

namespace Sollenix.TrafInsp.Plugin
{
    public sealed class PluginConfig : XMLConfig
    {
        /// <summary>
        /// Guards the proxy fields so Proxy never builds a WebProxy from a half-loaded set of
        /// values; GetLockObject exposes it so outside code can hold the same lock.
        /// </summary>
        private object thisLock = new object();

        public PluginConfig(TIServicePlugin plugin)
            : base(plugin)
        {
            // Runs before any XML is read, so FilterListSubscriptions is non-null;
            // FindSubscription and SaveSubscriptions iterate it without a null check.
            SetDefault();
        }

        /// <summary>
        /// Resets every user setting and replaces the subscription list with the four built-in
        /// entries; counters and proxy fields are left as they are.
        /// </summary>
        public override void SetDefault()
        {
            m_Enabled = true;
            m_BlockBannersBySize = (BannerSize)15;
            m_ShowBlockedButton = false;
            m_BlockLinkedImages = false;
            m_UseJavascriptSollenixLibrary = true;
            m_UserFilterStartLevel = 1;
            m_UserFilterEndLevel = 4;

            // Only filter 1 starts enabled. TimeUpdated of DateTime.MinValue has a ToBinary of 0,
            // so SaveSubscriptions omits TimeUpdated for these entries until it is changed.
            var l = new List<FilterListSubscription>();

            l.Add(new FilterListSubscription
            {
                FilterId = 1,
                FilterName = Resources.Filter1Name,
                Description = Resources.Filter1Descr,
                Enabled = true,
                TimeUpdated = DateTime.MinValue,
                Version = "0.0"
            });

            l.Add(new FilterListSubscription
            {
                FilterId = 2,
                FilterName = Resources.Filter2Name,
                Description = Resources.Filter2Descr,
                Enabled = false,
                TimeUpdated = DateTime.MinValue,
                Version = "0.0"
            });

            l.Add(new FilterListSubscription
            {
                FilterId = 3,
                FilterName = Resources.Filter3Name,
                Description = Resources.Filter3Descr,
                Enabled = false,
                TimeUpdated = DateTime.MinValue,
                Version = "0.0"
            });

            l.Add(new FilterListSubscription
            {
                FilterId = 4,
                FilterName = Resources.Filter4Name,
                Description = Resources.Filter4Descr,
                Enabled = false,
                TimeUpdated = DateTime.MinValue,
                Version = "0.0"
            });

            // These four ids are the only ones SetFromXML can update, because it skips FilterData
            // elements whose id is not already in this list.
            this.FilterListSubscriptions = l;
        }


        #region usercfg
        private bool m_Enabled;

        /// <summary>
        /// Read-only from outside; only SetDefault and SetFromXML change this and the other user
        /// settings below.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
        }

        private BannerSize m_BlockBannersBySize;

        public BannerSize BlockBannersBySize
        {
            get
            {
                return m_BlockBannersBySize;
            }
        }

        private bool m_ShowBlockedButton;

        public bool ShowBlockedButton
        {
            get
            {
                return m_ShowBlockedButton;
            }
        }

        private bool m_BlockLinkedImages;

        public bool BlockLinkedImages
        {
            get
            {
                return m_BlockLinkedImages;
            }
        }

        private bool m_UseJavascriptSollenixLibrary;

        public bool UseJavascriptSollenixLibrary
        {
            get
            {
                return m_UseJavascriptSollenixLibrary;
            }
        }

        private List<FilterListSubscription> m_FilterListSubscriptions;

        public List<FilterListSubscription> FilterListSubscriptions
        {
            get
            {
                return m_FilterListSubscriptions;
            }

            set
            {
                m_FilterListSubscriptions = value;
            }
        }

        private int m_UserFilterStartLevel;
        /// <summary>
        /// The start and end levels are stored as given; nothing here checks that start is not
        /// above end.
        /// </summary>
        public int UserFilterStartLevel
        {
            get
            {
                return m_UserFilterStartLevel;
            }
        }

        private int m_UserFilterEndLevel;
        public int UserFilterEndLevel
        {
            get
            {
                return m_UserFilterEndLevel;
            }
        }

        private bool m_UseCustomProxy;

        /// <summary>
        /// Plain get/set with no lock and no Changed event, unlike the proxy and XML-loaded values.
        /// </summary>
        private PluginState m_State;

        public PluginState State
        {
            get
            {
                return m_State;
            }

            set
            {
                m_State = value;
            }
        }
        #endregion usercfg
        #region statistics
        private long m_AdvertsBlocked;
        public long AdvertsBlocked
        {
            get
            {
                return m_AdvertsBlocked;
            }
        }

        private long m_BandwidthSavedKb;

        public long BandwidthSavedKb
        {
            get
            {
                return m_BandwidthSavedKb;
            }
        }

        private long m_RequestsIssued;

        public long RequestsIssued
        {
            get
            {
                return m_RequestsIssued;
            }
        }

        private long m_WhiteListRequests;

        public long WhiteListRequests
        {
            get
            {
                return m_WhiteListRequests;
            }
        }

        private long m_UserPluginDisabledRequests;

        public long UserPluginDisabledRequests
        {
            get
            {
                return m_UserPluginDisabledRequests;
            }
        }

        /// <summary>
        /// Each counter is added atomically on its own, so a reader between the two calls can see
        /// adverts updated but bandwidth not yet.
        /// </summary>
        public void IncrementFilterStatistics(long advertsBlocked, long bandwidthSavedKb)
        {
            Interlocked.Add(ref m_AdvertsBlocked, advertsBlocked);
            Interlocked.Add(ref m_BandwidthSavedKb, bandwidthSavedKb);
        }

        public void IncrementRequestsIssued()
        {
            Interlocked.Increment(ref m_RequestsIssued);
        }

        public void IncrementWhiteListRequests()
        {
            Interlocked.Increment(ref m_WhiteListRequests);
        }

        public void IncrementUserPluginDisabledRequests()
        {
            Interlocked.Increment(ref m_UserPluginDisabledRequests);
        }
        #endregion statistics
        #region proxy
        private bool useCustomProxy;
        private string proxyServer;
        private int proxyPort;
        private bool proxyNeedsAuthentication;
        private string userName;
        private string password;

        /// <summary>
        /// Takes the lock and builds a new WebProxy on every call, so changes loaded later appear
        /// on the next read. It returns null when the custom proxy is off, and credentials are
        /// attached only when authentication is flagged.
        /// </summary>
        public IWebProxy Proxy
        {
            get
            {
                lock (thisLock)
                {
                    WebProxy proxy = null;
                    if (useCustomProxy)
                    {
                        proxy = new WebProxy(proxyServer, proxyPort);
                        if (proxyNeedsAuthentication)
                            proxy.Credentials = new NetworkCredential(userName, password);
                        proxy.BypassProxyOnLocal = false;
                    }
                    else
                        return null;
                    return proxy;
                }
            }
        }

        /// <summary>
        /// The field is reset to false first so a value from an earlier load does not carry over if
        /// this read does not assign it. When it ends up false, the server, port and credential
        /// fields keep their old values but Proxy and ToString ignore them.
        /// </summary>
        internal void LoadProxyFromXml(XmlElement xmlNode)
        {
            lock (thisLock)
            {
                try
                {
                    useCustomProxy = false;
                    XMLUtils.SetFromXMLAttr(xmlNode, "s6FbCQ9wq", ref useCustomProxy);
                    if (useCustomProxy)
                    {
                        XMLUtils.SetFromXMLAttr(xmlNode, "RnNbeM7jj", ref proxyServer);
                        XMLUtils.SetFromXMLAttr(xmlNode, "XKnbxDFrT", ref proxyPort);
                        XMLUtils.SetFromXMLAttr(xmlNode, "TlRbdkhVK", ref proxyNeedsAuthentication);
                        if (proxyNeedsAuthentication)
                        {
                            XMLUtils.SetFromXMLAttr(xmlNode, "DsmbD8JiJ", ref userName);
                            XMLUtils.SetFromXMLAttr(xmlNode, "Hw6bE13ZE", ref password);
                        }
                    }
                }
                finally
                {
                    // Raised inside the lock, so handlers run while thisLock is held. A handler on
                    // this thread may read Proxy because Monitor locks are re-entrant, but one
                    // waiting on another thread that needs the lock would block.
                    DoOnConfigChanged();
                }
            }
        }

        /// <summary>
        /// Callers can lock on this to read several proxy-related values as one consistent snapshot
        /// with LoadProxyFromXml.
        /// </summary>
        internal object GetLockObject()
        {
            return thisLock;
        }
        #endregion proxy

        #region events

        internal event EventHandler<EventArgs> Changed;

        /// <summary>
        /// Handlers are added only; nothing in this class removes them.
        /// </summary>
        internal void AddChangedHandler(EventHandler<EventArgs> handler)
        {
            Changed += handler;
        }

        #endregion//events

        private void DoOnConfigChanged()
        {
            // Copying to a local keeps the null check and the call on the same delegate even if a
            // subscriber is removed in between.
            EventHandler<EventArgs> h = Changed;

            // Event will be null if there are no subscribers
            if (h != null)
            {
                // Use the () operator to raise the event.
                h(this, new EventArgs());
            }
        }
        #region print
        /// <summary>
        /// Builds a status summary from resource format strings: the main settings, then the proxy
        /// host if a custom proxy is on, then one entry per subscription. The password is replaced
        /// by a fixed mask, and only the user name is shown.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(Resources.ConfigStatusFormat, m_Enabled, m_BlockBannersBySize, m_BlockLinkedImages, m_ShowBlockedButton, m_UseJavascriptSollenixLibrary, m_UserFilterStartLevel, m_UserFilterEndLevel);

            if (useCustomProxy)
            {
                sb.AppendLine();
                sb.AppendFormat(Resources.ProxyHostFormat, proxyServer, proxyPort);
                if (proxyNeedsAuthentication)
                    sb.AppendFormat(Resources.ProxyCredentialsFormat, userName, "******");
            }

            if (FilterListSubscriptions != null && FilterListSubscriptions.Count > 0)
            {
                sb.AppendLine();
                sb.AppendLine(Resources.SeparatorLine);
                foreach (FilterListSubscription item in FilterListSubscriptions)
                {
                    sb.AppendFormat(Resources.SubscriptionFormat, item.FilterId, item.FilterName, item.Version, item.Enabled ? "Enabled" : "(disabled)");
                }
            }
            return sb.ToString();
        }
        #endregion

        public override string GetXMLElName()
        {
            return "kBNa7C3v4r2";
        }

        /// <summary>
        /// Attributes overwrite the defaults one by one in order, so if a parse throws partway,
        /// earlier values are already applied. The exception still propagates after the finally
        /// block raises Changed.
        /// </summary>
        protected override void SetFromXML(XmlElement xmlNode)
        {
            try
            {
                XMLUtils.SetFromXMLAttr(xmlNode, "Enabled", ref m_Enabled);
                XMLUtils.SetFromXMLAttr(xmlNode, "ShowBlockedButton", ref m_ShowBlockedButton);
                XMLUtils.SetFromXMLAttr(xmlNode, "BlockLinkedImages", ref m_BlockLinkedImages);
                XMLUtils.SetFromXMLAttr(xmlNode, "UseJavascriptSollenixLibrary", ref m_UseJavascriptSollenixLibrary);
                XMLUtils.SetFromXMLAttr(xmlNode, "UserFilterStartLevel", ref m_UserFilterStartLevel);
                XMLUtils.SetFromXMLAttr(xmlNode, "UserFilterEndLevel", ref m_UserFilterEndLevel);
                XmlAttribute bannerSizeAttribute = xmlNode.GetAttributeNode("BannerSize");
                if (bannerSizeAttribute != null)
                    m_BlockBannersBySize = (BannerSize)Int32.Parse(bannerSizeAttribute.Value);
                // GetElementsByTagName searches all descendants, and only the first match is read.
                XmlNodeList subscriptionNodes = xmlNode.GetElementsByTagName("sollenixSubscriptions");
                if (subscriptionNodes.Count > 0)
                {
                    XmlNodeList filterNodes = ((XmlElement)subscriptionNodes.Item(0)).GetElementsByTagName("FilterData");
                    foreach (XmlElement filterNode in filterNodes)
                    {
                        string value;
                        // A missing FilterId attribute gives an empty string, which long.Parse
                        // rejects with an exception rather than skipping the element.
                        var subscription = FindSubscription(long.Parse(filterNode.GetAttribute("FilterId")));
                        if (subscription == null)
                            continue;

                        // Any value other than the serialized false counts as enabled, so a
                        // FilterData element with no Enabled attribute (empty string) turns the
                        // filter on.
                        subscription.Enabled = filterNode.GetAttribute("Enabled") != XMLUtils.BoolToAttr(false);

                        // Empty or missing text attributes leave the default from SetDefault in
                        // place instead of blanking it.
                        value = filterNode.GetAttribute("Description");
                        if (!string.IsNullOrEmpty(value))
                            subscription.Description = value;

                        value = filterNode.GetAttribute("FilterName");
                        if (!string.IsNullOrEmpty(value))
                            subscription.FilterName = value;

                        value = filterNode.GetAttribute("Version");
                        if (!string.IsNullOrEmpty(value))
                            subscription.Version = value;

                        value = filterNode.GetAttribute("TimeUpdated");
                        if (!string.IsNullOrEmpty(value))
                            subscription.TimeUpdated = (DateTime.ParseExact(value, "yyyy-MM-dd\\THH:mm:ss", null));
                    }
                }

                // This fills m_UseCustomProxy, which GetToXML writes back; the Proxy getter reads
                // the separate useCustomProxy loaded by LoadProxyFromXml.
                XMLUtils.SetFromXMLAttr(xmlNode, "useCustomProxy", ref m_UseCustomProxy);
            }
            finally
            {
                DoOnConfigChanged();
            }
        }

        /// <summary>
        /// Writes the same attribute names that SetFromXML reads, so a saved element loads back
        /// into the same settings; statistics and proxy details are not written.
        /// </summary>
        protected override void GetToXML(XmlElement xmlNode, object param1, Object param2, ConfigAttrLevelType attrLevel)
        {
            xmlNode.SetAttribute("Enabled", XMLUtils.BoolToAttr(m_Enabled));
            xmlNode.SetAttribute("BannerSize", ((int)m_BlockBannersBySize).ToString());
            xmlNode.SetAttribute("BlockLinkedImages", XMLUtils.BoolToAttr(m_BlockLinkedImages));
            xmlNode.SetAttribute("ShowBlockedButton", XMLUtils.BoolToAttr(m_ShowBlockedButton));
            xmlNode.SetAttribute("UseJavascriptSollenixLibrary", XMLUtils.BoolToAttr(m_UseJavascriptSollenixLibrary));
            xmlNode.SetAttribute("UserFilterStartLevel", m_UserFilterStartLevel.ToString());
            xmlNode.SetAttribute("UserFilterEndLevel", m_UserFilterEndLevel.ToString());
            // Version and TimeUpdated are written only for the save level, so other levels produce
            // subscription data without them.
            SaveSubscriptions(xmlNode, attrLevel == ConfigAttrLevelType.conf_AttrLevelForSave);
            xmlNode.SetAttribute("useCustomProxy", XMLUtils.BoolToAttr(m_UseCustomProxy));
        }

        /// <summary>
        /// Linear search returning the first entry with a matching id, or null when none matches;
        /// with the four default entries that is at most four comparisons.
        /// </summary>
        private FilterListSubscription FindSubscription(long filterId)
        {
            foreach (var i in FilterListSubscriptions)
            {
                if (i.FilterId == filterId)
                {
                    return i;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends a new sollenixSubscriptions child on each call without removing an existing one.
        /// Calling it twice on the same element leaves two, and SetFromXML would read only the
        /// first.
        /// </summary>
        internal void SaveSubscriptions(XmlElement xmlNode, bool forSave)
        {
            var subscriptionsNode = (XmlElement)xmlNode.AppendChild(xmlNode.OwnerDocument.CreateElement("sollenixSubscriptions"));
            foreach (var i in FilterListSubscriptions)
            {
                var p = (XmlElement)subscriptionsNode.AppendChild(xmlNode.OwnerDocument.CreateElement("FilterData"));

                p.SetAttribute("Description", i.Description);
                p.SetAttribute("FilterName", i.FilterName);
                p.SetAttribute("Enabled", XMLUtils.BoolToAttr(i.Enabled));
                p.SetAttribute("FilterId", i.FilterId.ToString());

                if (forSave)
                {
                    // Skips TimeUpdated for a never-updated entry: DateTime.MinValue with
                    // unspecified kind has ToBinary 0, while any real timestamp gives a non-zero
                    // value.
                    if (i.TimeUpdated.ToBinary() != 0)
                        p.SetAttribute("TimeUpdated", XMLUtils.DateTimeToXSD(i.TimeUpdated));
                    p.SetAttribute("Version", i.Version);
                }
            }
        }
    }
}
