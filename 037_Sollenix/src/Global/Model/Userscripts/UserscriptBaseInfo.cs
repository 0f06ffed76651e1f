using System;
using System.Collections.Generic;
using SolleNix.Utils.Base.Collections;

namespace Sollenix.Global.Model.Userscripts
{
    /// <summary>
    /// Basic userscript info class.
    /// DO NOT add DataMember attribute to props in this class! - These props should be json-ignored in the SettingsConfiguration.Userscripts:
    /// Their serialization will result in errors while saving/restoring profile settings.
    /// </summary>
    public class UserscriptBaseInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserscriptBaseInfo" /> class.
        /// </summary>
        public UserscriptBaseInfo()
        {
            // Both localization lists start empty rather than null, so Equals can compare them
            // without null checks on a freshly built instance.
            LocalizedNames = new List<UserscriptLocalizationItem>();
            LocalizedDescriptions = new List<UserscriptLocalizationItem>();
        }

        /// <summary>
        /// Userscript name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the localized names.
        /// </summary>
        /// <value>
        /// The localized names.
        /// </value>
        public List<UserscriptLocalizationItem> LocalizedNames { get; set; }

        /// <summary>
        /// Gets or sets the localized descriptions.
        /// </summary>
        /// <value>
        /// The localized descriptions.
        /// </value>
        public List<UserscriptLocalizationItem> LocalizedDescriptions { get; set; }

        /// <summary>
        /// Userscript description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Userscript is style flag
        /// </summary>
        public bool IsStyle { get; set; }

        /// <summary>
        /// Userscript is custom
        /// </summary>
        public bool IsCustom { get; set; }

        /// <summary>
        /// Userscript requires unsafe content-security policy
        /// </summary>
        public bool UnsafeCspRequired { get; set; }

        /// <summary>
        /// Userscript homepage
        /// </summary>
        public string Homepage { get; set; }

        /// <summary>
        /// Userscript icon
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Userscript version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets path to userscript
        /// This prop is writable due to requirements in Userscripts showing in the GUI.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets whether the userscript is enabled
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets last update time
        /// </summary>
        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// Userscript content.
        /// Loaded only in case of main userscript class.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The userscript to compare with current.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        protected bool Equals(UserscriptBaseInfo other)
        {
            // Equality covers names, both localization lists, text fields, path, enabled state and
            // update time. IsStyle, IsCustom, UnsafeCspRequired and Content are not compared, so
            // two instances that differ only in those still count as equal.
            return 
                Name == other.Name &&
                CollectionUtils.CollectionsEquals(LocalizedNames, other.LocalizedNames) &&
                CollectionUtils.CollectionsEquals(LocalizedDescriptions, other.LocalizedDescriptions)  &&
                Description == other.Description &&
                Homepage == other.Homepage &&
                Icon == other.Icon &&
                Version == other.Version &&
                Path == other.Path && 
                IsEnabled == other.IsEnabled && 
                LastUpdateTime.Equals(other.LastUpdateTime);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // The exact runtime types must match, so a base instance never equals a derived one
            // even when every compared field agrees.
            return obj.GetType() == GetType() && Equals((UserscriptBaseInfo)obj);
        }

        /// <summary>
        /// Serves as a hash function for this type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // Overflow while mixing the hash is expected and wraps silently; unchecked keeps it
            // from throwing in a checked build.
            unchecked
            {
                // The hash uses a subset of the fields that Equals compares and leaves out the
                // localization lists, so equal objects always get the same hash. Instances that
                // differ only in localized text collide.
                var hashCode = Name != null ? Name.GetHashCode() : 0;
                // Each step multiplies by the odd prime 397 before the XOR, so the same values in
                // different fields give different hashes. For example, Name "a" with Description
                // "b" does not hash the same as Name "b" with Description "a".
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Homepage != null ? Homepage.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Icon != null ? Icon.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Version != null ? Version.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Path != null ? Path.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ IsEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ LastUpdateTime.GetHashCode();
                return hashCode;
            }
        }
    }
}
