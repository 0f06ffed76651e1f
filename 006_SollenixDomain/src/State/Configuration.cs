/*
 * Groups the five settings sections and the browser list into one serializable object that makes
 * up the program's configuration. Any section may be null: the text dump and the hash check each
 * section and the browser array before using it. Equality compares each section through its own
 * Equals and the browser arrays through CollectionUtils.ArraysEquals. The copy constructors of the
 * section classes read their values back out of this object's matching section.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

using Sollenix.Commons.Lang;
using Sollenix.Domain.ParentalControl;

namespace Sollenix.Domain.State
{
    #region Configuration

    /// <summary>
    /// Aggregates all configurations for windows size
    /// </summary>
    [DataContract]
    public class Configuration
    {
        #region Public properties

        /// <summary>
        /// Common configuration for windows size.
        /// </summary>
        [DataMember]
        public CommonConfiguration CommonConfiguration { get; set; }

        /// <summary>
        /// Network configuration for windows size
        /// </summary>
        [DataMember]
        public NetworkConfiguration NetworkConfiguration { get; set; }

        /// <summary>
        /// Antibanner configuration for windows size
        /// </summary>
        [DataMember]
        public AntibannerConfiguration AntibannerConfiguration { get; set; }

        /// <summary>
        /// Antiphishing configuration for windows size
        /// </summary>
        [DataMember]
        public AntiphishingConfiguration AntiphishingConfiguration { get; set; }

        /// <summary>
        /// Parental control configuration for client
        /// </summary>
        [DataMember]
        public ParentalControlConfiguration ParentalControlConfiguration { get; set; }

        /// <summary>
        /// Configuration of the browsers which is used for apps filtering
        /// </summary>
        [DataMember]
        public Browser[] Browsers { get; set; }
        #endregion

        #region Public methods

        /// <summary>
        /// Converts settings to string
        /// </summary>
        public override string ToString()
        {
            // Each section's own ToString supplies its text, and a null section prints as an empty
            // value after the '='.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("CommonConfiguration={0}", CommonConfiguration);
            sb.AppendLine();
            sb.AppendFormat("NetworkConfiguration={0}", NetworkConfiguration);
            sb.AppendLine();
            sb.AppendFormat("AntibannerConfiguration={0}", AntibannerConfiguration);
            sb.AppendLine();
            sb.AppendFormat("AntiphishingConfiguration={0}", AntiphishingConfiguration);
            // Only browser names are written, each preceded by a line break and followed by
            // another.
            if (this.Browsers != null)
            {
                foreach (var browser in this.Browsers)
                {
                    sb.AppendLine();
                    sb.AppendLine(browser.Name);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Checks whether objects are equal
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
            // An exact runtime type match is required, so a derived configuration never equals
            // this class.
            if (obj.GetType() != typeof(Configuration))
            {
                return false;
            }
            return Equals((Configuration)obj);
        }

        /// <summary>
        /// Returns objects hashcode
        /// </summary>
        public override int GetHashCode()
        {
            // Null sections are skipped without multiplying, so with only the antibanner section
            // set the result is (0*397)^h, which is just that section's hash h.
            int hashCode = 0;
            if (this.CommonConfiguration != null)
            {
                hashCode = this.CommonConfiguration.GetHashCode();
            }
            if (this.NetworkConfiguration != null)
            {
                hashCode = (hashCode * 397) ^ this.NetworkConfiguration.GetHashCode();
            }
            if (this.AntibannerConfiguration != null)
            {
                hashCode = (hashCode * 397) ^ this.AntibannerConfiguration.GetHashCode();
            }
            if (this.AntiphishingConfiguration != null)
            {
                hashCode = (hashCode * 397) ^ this.AntiphishingConfiguration.GetHashCode();
            }
            if (this.ParentalControlConfiguration != null)
            {
                hashCode = (hashCode * 397) ^ this.ParentalControlConfiguration.GetHashCode();
            }
            if (this.Browsers != null)
            {
                hashCode = (hashCode * 397) ^ this.Browsers.GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Checks whether objects are equal
        /// </summary>
        /// <param name="other">Object to compare</param>
        public bool Equals(Configuration other)
        {
            // Null is never equal and the same reference always is, before any section is
            // compared.
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals returns true when both sides are null, false when only one
            // is, and otherwise calls the section's own Equals, so a section that is null on both
            // instances counts as a match.
            return Equals(other.CommonConfiguration, this.CommonConfiguration)
                    && Equals(other.NetworkConfiguration, this.NetworkConfiguration)
                    && Equals(other.AntibannerConfiguration, this.AntibannerConfiguration)
                    && Equals(other.AntiphishingConfiguration, this.AntiphishingConfiguration)
                    && Equals(other.ParentalControlConfiguration, this.ParentalControlConfiguration)
                    && CollectionUtils.ArraysEquals(other.Browsers, this.Browsers);
        }

        #endregion
    }

    #endregion
}
