/*
 * Holds the application's settings as a data-contract aggregate of five section objects plus a
 * browser array, and gives it value semantics. ToString builds a sectioned text dump, Equals
 * compares the sections pairwise and the browsers through a collection helper, and GetHashCode
 * folds the section hashes together in a fixed order. All properties are settable, so equality and
 * hash results follow whatever the sections hold at call time.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Lang;
using Sollenix.Domain.ParentalControl;

namespace Sollenix.Domain.Settings
{
    /// <summary>
    /// A data-contract serializer writes and reads only the properties marked as data members.
    /// </summary>
    [DataContract]
    public class Configuration
    {
        [DataMember]
        public CommonConfiguration CommonConfiguration { get; set; }
        [DataMember]
        public NetworkConfiguration NetworkConfiguration { get; set; }
        [DataMember]
        public AntibannerConfiguration AntibannerConfiguration { get; set; }
        [DataMember]
        public AntiphishingConfiguration AntiphishingConfiguration { get; set; }
        [DataMember]
        public ParentalControlConfiguration ParentalControlConfiguration { get; set; }
        [DataMember]
        public Browser[] Browsers { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            var sb = new StringBuilder();

            // Each section's own ToString fills the placeholder; a null section formats as an
            // empty string, leaving just the header.
            sb.AppendFormat("--- Common configuration ---\r\n{0}", this.CommonConfiguration);
            sb.AppendLine();

            sb.AppendFormat("--- Network configuration ---\r\n{0}", this.NetworkConfiguration);
            sb.AppendLine();

            sb.AppendFormat("--- Antibanner configuration ---\r\n{0}", this.AntibannerConfiguration);
            sb.AppendLine();

            sb.AppendFormat("--- Antiphishing configuration ---\r\n{0}", this.AntiphishingConfiguration);

            // When Browsers is null, nothing follows the antiphishing section; otherwise each name
            // goes on its own line after a line break.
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

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (ReferenceEquals(null, obj)) return false;
            // The exact type must match, so an instance of a derived type never equals a
            // Configuration.
            if (obj.GetType() != typeof(Configuration)) return false;
            return Equals((Configuration)obj);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(Configuration other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // The static object.Equals treats two null sections as equal and one null section as
            // unequal before it calls the section's own Equals.
            return Equals(other.CommonConfiguration, this.CommonConfiguration)
                   && Equals(other.AntiphishingConfiguration, this.AntiphishingConfiguration)
                   && Equals(other.NetworkConfiguration, this.NetworkConfiguration)
                   && Equals(other.ParentalControlConfiguration, ParentalControlConfiguration)
                   && Equals(other.AntibannerConfiguration, this.AntibannerConfiguration)
                   && CollectionUtils.ArraysEquals(other.Browsers, this.Browsers);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Each non-null part is mixed in as result * 397 xor its hash, and null parts are
            // skipped. For example, hashes 5 and 2 give 5, then 1985 ^ 2 = 1987. The
            // multiplication wraps on overflow in the default unchecked context.
            int result = 0;
            if (this.CommonConfiguration != null)
            {
                result = this.CommonConfiguration.GetHashCode();
            }
            if (this.NetworkConfiguration != null)
            {
                result = (result * 397) ^ this.NetworkConfiguration.GetHashCode();
            }
            if (this.AntibannerConfiguration != null)
            {
                result = (result * 397) ^ this.AntibannerConfiguration.GetHashCode();
            }
            if (this.AntiphishingConfiguration != null)
            {
                result = (result * 397) ^ this.AntiphishingConfiguration.GetHashCode();
            }
            if (this.ParentalControlConfiguration != null)
            {
                result = (result * 397) ^ this.ParentalControlConfiguration.GetHashCode();
            }
            if (Browsers != null)
            {
                result = (result * 397) ^ Browsers.GetHashCode();
            }

            return result;
        }
    }
}
