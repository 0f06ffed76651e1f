/*
 * Holds license-related values whose setters call the abstract OnPropertyUpdate on each
 * assignment, even when the value is unchanged, so a subclass can react to every write.
 * InstallationDate is worked out once and cached: the creation time of the initialization flag
 * file, or the current time when that file is absent.
 */
using System;
using System.IO;
using SolleNix.Utils.Base.DateTimeProviders;
using Sollenix.Commons.Settings;

namespace Sollenix.UI.Model
{
    public abstract class LicenseParamsProxy
    {
        private int m_ExpirationNotifyStage;
        private bool m_TrialSeen;
        private DateTime? m_InstallationDate;

        /// <summary>
        /// Called after the new value of TrialSeen or ExpirationNotifyStage has already been
        /// stored.
        /// </summary>
        protected abstract void OnPropertyUpdate();

        public bool TrialSeen
        {
            get => m_TrialSeen;
            set
            {
                m_TrialSeen = value;
                OnPropertyUpdate();
            }
        }

        public int ExpirationNotifyStage
        {
            get => m_ExpirationNotifyStage;
            set
            {
                m_ExpirationNotifyStage = value;
                OnPropertyUpdate();
            }
        }

        public DateTime InstallationDate
        {
            get
            {
                if (m_InstallationDate.HasValue)
                {
                    return m_InstallationDate.Value;
                }
                var fileName = Locations.InitializeFlagFile;
                if (File.Exists(fileName))
                {
                    var fileInfo = new FileInfo(fileName);
                    m_InstallationDate = fileInfo.CreationTime;
                }
                else
                {
                    // Without the flag file, the time of the first read is cached, so later reads
                    // keep returning that same moment.
                    m_InstallationDate = DateTimeUtils.Now;
                }
                
                return m_InstallationDate.Value;
            }
        }
    }
}
