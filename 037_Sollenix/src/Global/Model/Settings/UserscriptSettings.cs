/*
 * Wraps one userscript-detection flag with value equality and a reflective string form. Equals and
 * GetHashCode depend only on that flag, so any two instances with the same setting compare equal
 * and hash alike.
 */
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Sollenix.Commons.Utils;
using JetBrains.Annotations;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// Encapsulates all user settings related to userscripts.
    /// </summary>
    [DataContract]
    [PublicAPI]
    public class UserscriptSettings
    {
        /// <summary>
        /// True, when userscript detection is enabled and the ContentBlocker defends users user scripts.
        /// </summary>
        [DataMember]
        public bool IsUserscriptDetectionEnabled { get; set; }

        /// <summary>
        /// Passes every public property to StringBuilderUtils.AddPropertiesInfo, so a property
        /// added later is passed along without editing this method.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            PropertyInfo[] properties = GetType().GetProperties();
            StringBuilderUtils.AddPropertiesInfo(sb, properties, this);

            return sb.ToString();
        }

        protected bool Equals(UserscriptSettings other)
        {
            return IsUserscriptDetectionEnabled == other.IsUserscriptDetectionEnabled;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((UserscriptSettings) obj);
        }

        /// <summary>
        /// A bool hashes to 1 or 0, so every instance falls into one of only two hash values.
        /// </summary>
        public override int GetHashCode()
        {
            return IsUserscriptDetectionEnabled.GetHashCode();
        }
    }
}
