using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Utils;

namespace Sollenix.Domain.Settings
{
    /// <summary>
    /// Antibanner component configuration
    /// </summary>
    [DataContract]
    public class AntibannerConfiguration
    {
        private bool isFilterDetectionEnabled;
        private bool isAssistantEnabled;

        /// <summary>
        /// Initializes new instance of `AntibannerConfiguration` class 
        /// </summary>
        public AntibannerConfiguration()
        {
            
        }

        /// <summary>
        /// Initializes new instance of `AntibannerConfiguration` class using specified configuration
        /// </summary>
        public AntibannerConfiguration(Configuration configuration)
        {
            // This throws NullReferenceException when configuration or its AntibannerConfiguration
            // is null.
            IsFilterDetectionEnabled = configuration.AntibannerConfiguration.IsFilterDetectionEnabled;
            IsAssistantEnabled = configuration.AntibannerConfiguration.IsAssistantEnabled;
        }

        /// <summary>
        /// Flag specifying whether we should fetch filters list from GitHub
        /// to detect filters that should be enabled for a specific language
        /// </summary>
        [DataMember]
        public bool IsAssistantEnabled
        {
            get { return isAssistantEnabled; }
            set { isAssistantEnabled = value; }
        }

        /// <summary>
        /// Flag specifying whether we should find new rules in list of filters
        /// and send this data to OAG Filters Analyst
        /// </summary>
		[DataMember]
        public bool IsFilterDetectionEnabled
        {
            get { return isFilterDetectionEnabled; }
            set { isFilterDetectionEnabled = value; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a subclass instance never equals a base instance, which
            // keeps Equals symmetric.
            if (obj.GetType() != typeof (AntibannerConfiguration)) return false;
            return Equals((AntibannerConfiguration) obj);
        }

        public bool Equals(AntibannerConfiguration other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality compares the same two flags that GetHashCode mixes, so equal instances
            // always hash alike.
            return other.IsAssistantEnabled == IsAssistantEnabled && other.IsFilterDetectionEnabled.Equals(IsFilterDetectionEnabled);
        }

        /// <summary>
        /// Both flags are settable, so changing one after the object is used as a hash key makes it
        /// unreachable in that set.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
				var result = IsAssistantEnabled.GetHashCode();
                // The hash is order-sensitive. With Assistant true and detection false, Boolean
                // hashes 1 and 0, giving (1*397)^0 = 397.
                result = (result * 397) ^ IsFilterDetectionEnabled.GetHashCode();
                return result;
            }
        }

        public override string ToString()
        {
            // Each line starts with a tab and ends with a newline, so the text fits inside a
            // larger indented settings dump.
            var sb = new StringBuilder();
            sb.AppendFormat("\tFiltersDownloadPeriod: {0}", IsAssistantEnabled).AppendLine();
            sb.AppendFormat("\tFilterDetectionEnabled: {0}", IsFilterDetectionEnabled).AppendLine();
            return sb.ToString();
        }
    }
}
