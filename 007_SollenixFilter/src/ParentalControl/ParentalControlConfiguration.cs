using System.Collections.Generic;

namespace Sollenix.Filter.ParentalControl
{
    /// <summary>
    /// Parental control settings the service hands to the filtering engine (FilteringConfiguration).
    /// </summary>
    public class ParentalControlConfiguration
    {
        public bool IsSafeSearchEnabled { get; set; }

        public bool IsBlockExecutablesDownloadEnabled { get; set; }

        /// <summary>
        /// Sensitivity as the integer value of ParentalControlSensitivity.
        /// </summary>
        public int SensitivityLevel { get; set; }

        /// <summary>
        /// Password that lifts a block for the session; null or empty when none is set.
        /// </summary>
        public string Password { get; set; }

        public List<string> Whitelist { get; set; }

        public List<string> Blacklist { get; set; }

        /// <summary>
        /// Windows users the filter applies to; with none the filter checks nobody.
        /// </summary>
        public List<string> ManagedUsers { get; set; }

        public override string ToString()
        {
            return string.Format("IsSafeSearchEnabled = {0}, IsBlockExecutablesDownloadEnabled = {1}, SensitivityLevel = {2}, Whitelist = {3}, Blacklist = {4}, ManagedUsers = {5}",
                IsSafeSearchEnabled, IsBlockExecutablesDownloadEnabled, SensitivityLevel,
                Whitelist == null ? 0 : Whitelist.Count, Blacklist == null ? 0 : Blacklist.Count,
                ManagedUsers == null ? string.Empty : string.Join(",", ManagedUsers));
        }
    }
}
