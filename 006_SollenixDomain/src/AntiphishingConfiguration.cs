using System;
using System.Text;
using System.Runtime.Serialization;
using Sollenix.Domain.State;

namespace Sollenix.Domain
{
    #region Antiphishing configuration

    /// <summary>
    /// Antiphishing configuration
    /// </summary>
    [DataContract]
    public class AntiphishingConfiguration
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public AntiphishingConfiguration()
        {
            // A parameterless instance starts with all three notices enabled. This constructor
            // runs before any object-initializer assignments, so the defaults can still be
            // overridden.
            SendAnonymousStatistic = true;
            NeedToShowUnsafeRequestBlocked = true;
            IsSoundAlertsUsed = true;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="needToShowUnsafeRequestBlocked">Need to show warning when unsafe request is blocked flag</param>
        /// <param name="sendAnonymousStatistic">Send anonymous statistic flag</param>
        /// <param name="isSoundAlertsUsed">Is sound alerts used flag</param>
        public AntiphishingConfiguration(bool needToShowUnsafeRequestBlocked, bool sendAnonymousStatistic, bool isSoundAlertsUsed)
        {
            // Parameter order differs from the property declaration order. Callers must pass the
            // warning flag first.
            NeedToShowUnsafeRequestBlocked = needToShowUnsafeRequestBlocked;
            SendAnonymousStatistic = sendAnonymousStatistic;
            IsSoundAlertsUsed = isSoundAlertsUsed;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="configuration">Configuration to copy the data from</param>
        public AntiphishingConfiguration(Configuration configuration)
        {
            // Precondition: configuration.AntiphishingConfiguration must be non-null.
            NeedToShowUnsafeRequestBlocked = configuration.AntiphishingConfiguration.NeedToShowUnsafeRequestBlocked;
            SendAnonymousStatistic = configuration.AntiphishingConfiguration.SendAnonymousStatistic;
            IsSoundAlertsUsed = configuration.AntiphishingConfiguration.IsSoundAlertsUsed;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Need to show warning when unsafe request is blocked flag
        /// </summary>
        [DataMember]
        public bool NeedToShowUnsafeRequestBlocked
        {
            get; set;
        }

        /// <summary>
        /// Send anonymous statistic flag
        /// </summary>
        [DataMember]
        public bool SendAnonymousStatistic
        {
            get; set;
        }

        /// <summary>
        /// Is sound used flag
        /// </summary>
        [DataMember]
        public bool IsSoundAlertsUsed
        {
            get; set;
        }
        #endregion

        #region Object overrides

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="obj">Object to compare</param>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An exact type match is required.
            return obj.GetType() == typeof(AntiphishingConfiguration) && Equals((AntiphishingConfiguration)obj);
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // The fold starts from 1 or 0 (the bool hash). Example: all three true gives
                // ((1*397)^1)*397^1 = 157211.
                var result = NeedToShowUnsafeRequestBlocked.GetHashCode();

                result = (result * 397) ^ (SendAnonymousStatistic.GetHashCode());
                result = (result * 397) ^ (IsSoundAlertsUsed.GetHashCode());

                return result;
            }
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("NeedToShowUnsafeRequestBlocked={0}", NeedToShowUnsafeRequestBlocked);
            sb.AppendLine();
            sb.AppendFormat("SendAnonymousStatistic={0}", SendAnonymousStatistic);
            sb.AppendLine();
            // There is no trailing newline, unlike the antibanner text.
            sb.AppendFormat("IsSoundAlertsUsed={0}", IsSoundAlertsUsed);

            return sb.ToString();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(AntiphishingConfiguration other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // All three flags are compared, the same set GetHashCode uses.
            return other.SendAnonymousStatistic.Equals(SendAnonymousStatistic) && other.IsSoundAlertsUsed.Equals(IsSoundAlertsUsed) && other.NeedToShowUnsafeRequestBlocked.Equals(NeedToShowUnsafeRequestBlocked);
        }

        #endregion
    }

    #endregion
}
