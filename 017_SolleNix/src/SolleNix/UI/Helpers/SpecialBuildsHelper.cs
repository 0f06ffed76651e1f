/*
 * Maps the affiliate id reported by the client license service to a special-build status text and
 * link, and returns null for any other affiliate. The id is fetched lazily on first read of
 * AffIdNumber, under a lock, and then cached. It counts as loaded only once the service was
 * connected and answered, so a disconnected client is asked again on the next read. Parsing keeps
 * the text before the first underscore, trims it and converts it to an int.
 */
using System;
using Sollenix.Commons.Model.License;
using Sollenix.Commons.Settings;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using Sollenix.UI.Service;
using Sollenix.UI;

namespace Sollenix.UI.Helpers
{
    /// <summary>
    /// The helper class for work with special versions of sollenix
    /// </summary>
    public class SpecialBuildsHelper
    {
        private readonly IClientLicenseService m_ClientLicenseService;
        private readonly string OBRONIX_STATUS = UIConstants.special_build_obronix_status;
        /// <summary>
        /// Parsed affiliate id; stays null until a load parses one, and also when the id was empty
        /// or not a number.
        /// </summary>
        private int? m_AffIdNumber;
        /// <summary>
        /// Set as soon as the license service has answered, even when its answer was empty or
        /// cannot be parsed.
        /// </summary>
        private bool m_IsAffIdLoaded;
        private readonly object m_SyncRoot = new object();

        public SpecialBuildsHelper(IClientLicenseService clientLicenseService)
        {
            m_ClientLicenseService = clientLicenseService;
        }


        /// <summary>
        /// Get the OBRONIX version status by AID
        /// </summary>
        public string GetAffiliatedVersionStatusByAid()
        {
            try 
            {
                // A null id, meaning not loaded or not parsable, never equals the number, so the
                // method falls through to null.
                if (AffIdNumber == 18694)
                {
                    return OBRONIX_STATUS;
                }
            }
            catch (Exception ex)
            {
                Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.GetAffiliatedVersionStatusByAid error. AffId: {0}. Error: {1}.", AffIdNumber, StringUtils.FormatException(ex));
            }
            return null;
        }


        /// <summary>
        /// Get affiliated version wiki link by AID
        /// </summary>
        public string GetAffiliatedVersionLinkByAid()
        {
            try
            {
                // Same check as in GetAffiliatedVersionStatusByAid; both methods share the cached
                // id and load it at most once.
                if (AffIdNumber == 18694)
                {
                    return ForwardLinks.ObronixLink;
                }
            }
            catch (Exception ex)
            {
                Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.GetAffiliatedVersionLinkByAid error. AffId: {0}. Error: {1}.", AffIdNumber, StringUtils.FormatException(ex));
            }
            return null;
        }

        /// <summary>
        /// The lock lets only one caller run LoadAffId at a time; after the loaded flag is set,
        /// later reads return the cached value, null included.
        /// </summary>
        private int? AffIdNumber
        {
            get
            {
                lock (m_SyncRoot)
                {
                    if (m_IsAffIdLoaded)
                    {
                        return m_AffIdNumber;
                    }

                    LoadAffId();
                    return m_AffIdNumber;
                }
            }
        }

        private void LoadAffId()
        {
            try
            {
                Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.LoadAffId starting.");

                // Returning here leaves the loaded flag false, so the next read of AffIdNumber
                // tries the service again.
                if (!ClientServiceLocator.IsConnected)
                {
                    Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.LoadAffId. Client service is not connected.");
                    return;
                }

                var affId = m_ClientLicenseService.GetAffiliateId();
                // Set before any parsing, so an empty or unparsable id is cached as null and not
                // requested again.
                m_IsAffIdLoaded = true;

                if (string.IsNullOrEmpty(affId))
                {
                    Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.LoadAffId. AffId is empty.");
                    return;
                }

                if (affId.Contains(UIConstants.filter_id_separator))
                {
                    Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.LoadAffId. AffId contains id separator.");
                    // Only the text before the first underscore is kept, e.g. "12345_abc" gives
                    // "12345".
                    affId = affId.Split('_')[0];
                }

                affId = affId.Trim();
                // A non-numeric or out-of-range value makes Convert.ToInt32 throw; the catch below
                // logs it and the id stays null.
                m_AffIdNumber = Convert.ToInt32(affId);
                Logger.Verbose("[SolleNix.UI]SpecialBuildsHelper.LoadAffId ended. AffId: {0}.", m_AffIdNumber);
            }
            catch (Exception ex)
            {
                Logger.Warn("[SolleNix.UI]SpecialBuildsHelper.LoadAffId with error. Exception: {0}.", ex);
            }
        }
    }
}
