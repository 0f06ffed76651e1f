/*
 * Holds six boolean switches for the ad-blocking assistant and for filter detection as a
 * data-contract object, so they can be serialized and compared as one settings section. A copy can
 * be built from the antibanner section of a State.Configuration. Value equality, hashing and the
 * text dump all cover the same six properties, so two instances with matching flags count as equal
 * and hash alike whatever their references.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using Sollenix.Domain.State;

namespace Sollenix.Domain
{
    #region Antibanner configuration

    /// <summary>
    /// Antibanner configuration
    /// </summary>
    [DataContract]
    public class AntibannerConfiguration
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public AntibannerConfiguration()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configuration">Configuration to copy the data from</param>
        public AntibannerConfiguration(Configuration configuration)
        {
            // Reads each flag from configuration.AntibannerConfiguration, so both the
            // configuration and its antibanner section must be non-null or a
            // NullReferenceException is thrown; the source is only read, and later changes to it
            // do not reach this copy.
            IsAssistantEnabled = configuration.AntibannerConfiguration.IsAssistantEnabled;
            IsFilterDetectionEnabled = configuration.AntibannerConfiguration.IsFilterDetectionEnabled;
            IsAssistantUpOriented = configuration.AntibannerConfiguration.IsAssistantUpOriented;
            IsAssistantLeftOriented = configuration.AntibannerConfiguration.IsAssistantLeftOriented;
            IsAssistantLargeIcon = configuration.AntibannerConfiguration.IsAssistantLargeIcon;
            IsAssistantFirstStart = configuration.AntibannerConfiguration.IsAssistantFirstStart;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Is sollenix help enabled
        /// </summary>
        [DataMember]
        public bool IsAssistantEnabled
        {
            get; set;
        }

        /// <summary>
        /// Is ads filter detection enabled
        /// </summary>
        [DataMember]
        public bool IsFilterDetectionEnabled
        {
            get; set;
        }

        /// <summary>
        /// Gets whether assistant is used in up-oriented mode
        /// </summary>
        [DataMember]
        public bool IsAssistantUpOriented { get; set; }

        /// <summary>
        /// Gets whether assistant is used in left-oriented mode
        /// </summary>
        [DataMember]
        public bool IsAssistantLeftOriented { get; set; }

        /// <summary>
        /// Gets whether assistant icon is large
        /// </summary>
        [DataMember]
        public bool IsAssistantLargeIcon { get; set; }

        /// <summary>
        /// Gets whether this assistant is executed for the first time
        /// </summary>
        [DataMember]
        public bool IsAssistantFirstStart { get; set; }

        #endregion

        #region Object overrides

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public override bool Equals(object obj)
        {
            // Null is never equal and the same reference always is; the exact runtime type test
            // that follows means an instance of a derived class is never equal to a plain
            // AntibannerConfiguration.
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return obj.GetType() == typeof(AntibannerConfiguration) && Equals((AntibannerConfiguration)obj);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Folds the six flags in declaration order by multiplying by 397 and XOR-ing in the
            // next flag; bool.GetHashCode gives 1 for true and 0 for false, so with the first two
            // flags true the value goes 1, then (1*397)^1 = 396. Unchecked lets later
            // multiplications wrap instead of throwing.
            unchecked
            {
                var result = IsAssistantEnabled.GetHashCode();

                result = (result * 397) ^ IsFilterDetectionEnabled.GetHashCode();
                result = (result * 397) ^ IsAssistantUpOriented.GetHashCode();
                result = (result * 397) ^ IsAssistantLeftOriented.GetHashCode();
                result = (result * 397) ^ IsAssistantLargeIcon.GetHashCode();
                result = (result * 397) ^ IsAssistantFirstStart.GetHashCode();

                return result;
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Writes one Name=Value line per flag, each followed by a line break, including the
            // last one.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("IsAssistantEnabled={0}", IsAssistantEnabled);
            sb.AppendLine();
            sb.AppendFormat("IsFilterDetectionEnabled={0}", IsFilterDetectionEnabled);
            sb.AppendLine();
            sb.AppendFormat("IsAssistantUpOriented={0}", IsAssistantUpOriented);
            sb.AppendLine();
            sb.AppendFormat("IsAssistantLeftOriented={0}", IsAssistantLeftOriented);
            sb.AppendLine();
            sb.AppendFormat("IsAssistantLargeIcon={0}", IsAssistantLargeIcon);
            sb.AppendLine();
            sb.AppendFormat("IsAssistantFirstStart={0}", IsAssistantFirstStart);
            sb.AppendLine();
            return sb.ToString();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(AntibannerConfiguration other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Compares the same six flags that the hash folds in, so equal instances always
            // produce the same hash code.
            return other.IsAssistantEnabled == IsAssistantEnabled && other.IsFilterDetectionEnabled.Equals(IsFilterDetectionEnabled) && other.IsAssistantUpOriented == IsAssistantUpOriented && other.IsAssistantLeftOriented == IsAssistantLeftOriented && other.IsAssistantFirstStart == IsAssistantFirstStart && other.IsAssistantLargeIcon == IsAssistantLargeIcon;
        }

        #endregion
    }

    #endregion
}
