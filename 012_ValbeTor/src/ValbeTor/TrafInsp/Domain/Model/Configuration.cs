/*
 * Holds the plugin's settings: display and blocking flags, the proxy, license fields and the list
 * of filter subscriptions. It also builds file paths under the plugin data directory and looks up
 * a subscription by its filter id.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace ValbeTor.TrafInsp.Domain.Model
{
    public class Configuration
    {
        public Configuration()
        {
        }

        public string PluginDataDirectoryPath { get; set; }

        public bool ShowBlockedButton { get; set; }
        public bool BlockLinkedImages { get; set; }
        public bool UseJavascriptSollenixLibrary { get; set; }
        public IWebProxy Proxy { get; set; }

        public List<FilterListSubscription> FilterListSubscriptions { get; set; }

        public int ContractId { get; set; }

        public string LicenseName { get; set; }

        public int DaysBeforeExpiration { get; set; }

        public bool IsPluginActive { get; set; }

        /// <summary>
        /// Returns the path of sollenix_rules.txt inside PluginDataDirectoryPath. Path.Combine
        /// throws if that directory path is null.
        /// </summary>
        internal String GetPluginDataFolder()
        {
            return Path.Combine(PluginDataDirectoryPath, "sollenix_rules.txt");
        }

        /// <summary>
        /// Returns the path of sollenix_license.dat inside the same data directory.
        /// </summary>
        internal String GetPluginDataFile()
        {
            return Path.Combine(PluginDataDirectoryPath, "sollenix_license.dat");
        }

        /// <summary>
        /// Scans the list in order and returns the first entry whose FilterId matches, so with
        /// duplicate ids later entries are never reached. Returns null when the list is null or
        /// nothing matches.
        /// </summary>
        internal FilterListSubscription FindFilterListSubscription(long filterListId)
        {
            if (FilterListSubscriptions != null)
            {
                foreach (var sub in this.FilterListSubscriptions)
                {
                    if (sub.FilterId == filterListId)
                    {
                        return sub;
                    }
                }
            }

            return null;
        }
    }
}
