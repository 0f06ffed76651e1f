/*
 * Decides whether WFP-based filtering may be used: it needs OS version 6.2 or later and a
 * FilteringMode configuration value that allows it.
 */
using System;
using System.Collections.Generic;
using Sollenix.Commons.Lang;
using Sollenix.Commons.Windows;

namespace Sollenix.Commons
{
    public static class WfpUtils
    {
        private const string MODERN_FILTERING_CONFIGURATION_KEY = "FilteringMode";

        private const string FILTERING_MODE_WFP = "wfp";
        private const string FILTERING_MODE_AUTO = "auto";

        public static bool IsWfpFilteringPossible()
        {
            return Environment.OSVersion.Version >= new Version(6, 2)
                && CheckIsWfpModeAllowed();
        }

        private static readonly List<string> CONFLICTS_SERVICE_LIST = new List<string> {"AVP", "avast! Antivirus", "DrWebNetFilter", "DrWebFwSvc"};

        private static bool CheckIsWfpModeAllowed()
        {
            try 
            {
                if (!ConfigurationUtils.IsContainsKey(MODERN_FILTERING_CONFIGURATION_KEY))
                    return false;
                var res = ConfigurationUtils.ReadValue(MODERN_FILTERING_CONFIGURATION_KEY).ToLowerInvariant();
                // "wfp" enables the mode outright, and "auto" enables it only when none of the
                // listed services exists; any other value or a missing key yields false.
                if (res.Equals(FILTERING_MODE_WFP) || (res.Equals(FILTERING_MODE_AUTO) && !ServiceUtils.CheckIsServiceExist(CONFLICTS_SERVICE_LIST)))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                // Any configuration or service-query error counts as not allowed.
                Logger.Warn("Error on check id modern filtering allowed: {0}.", StringUtils.FormatException(ex));
                return false;
            }
        }

    }
}
