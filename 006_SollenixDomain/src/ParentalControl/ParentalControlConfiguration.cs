using System.Runtime.Serialization;
using System.Text;

namespace Sollenix.Domain.ParentalControl
{
    /// <summary>
    /// Parental control configuration data structure
    /// </summary>
    [DataContract]
    public class ParentalControlConfiguration
    {
        /// <summary>
        /// Members marked DataMember are the ones the serializer writes; properties without the
        /// attribute are not transferred.
        /// </summary>
        [DataMember]
        public bool IsSafeSearchEnabled { get; set; }

        [DataMember]
        public bool IsBlockDownloadExecutable { get; set; }

        [DataMember]
        public ParentalControlSensitivity SelectedSensitivityLevel { get; set; }

        /// <summary>
        /// Serves to get string representing the object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each setting goes on its own line, with no line break after the last one.
            var sb = new StringBuilder();

            sb.AppendFormat("IsSafeSearchEnabled = {0}", IsSafeSearchEnabled);
            sb.AppendLine();
            sb.AppendFormat("IsBlockDownloadExecutable = {0}", IsBlockDownloadExecutable);
            sb.AppendLine();
            sb.AppendFormat("SelectedSensitivityLevel = {0}", SelectedSensitivityLevel);

            return sb.ToString();
        }

        /// <summary>
        /// Method for comparing current object with another object
        /// </summary>
        /// <param name="obj">Object with which need to compare</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type is required, so an instance of a derived class never equals a base
            // instance.
            if (obj.GetType() != typeof(ParentalControlConfiguration)) return false;
            return Equals((ParentalControlConfiguration) obj);
        }

        /// <summary>
        /// Method for comparing current object with another one
        /// </summary>
        /// <param name="other">Parental control data</param>
        /// <returns></returns>
        public bool Equals(ParentalControlConfiguration other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality covers all three settings, so a change to any of them makes two
            // configurations differ; a new setting must be added here and in GetHashCode.
            return other.IsSafeSearchEnabled.Equals(IsSafeSearchEnabled) && other.IsBlockDownloadExecutable.Equals(IsBlockDownloadExecutable) && Equals(other.SelectedSensitivityLevel, SelectedSensitivityLevel);
        }

        /// <summary>
        /// Method for getting hash code of the object
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the same three values that Equals compares, so equal configurations
                // always give equal hash codes; unchecked lets the multiplication by 397 wrap
                // instead of throwing.
                var result = IsSafeSearchEnabled.GetHashCode();
                result = (result*397) ^ IsBlockDownloadExecutable.GetHashCode();
                result = (result*397) ^ SelectedSensitivityLevel.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ParentalControlConfiguration()
        {
        }
    }
}
