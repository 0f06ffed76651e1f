using System.Runtime.Serialization;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// Model for userscript settings
    /// </summary>
    [DataContract]
    public class UserscriptSettings
    {
        /// <summary>
        /// Gets or sets userscript detection enabled flag
        /// </summary>
        [DataMember]
        public bool IsUserscriptDetectionEnabled { get; set; } = true;

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The bool formats as "True" or "False", so the result reads like "Userscript
            // detection is enabled: True".
            return $"Userscript detection is enabled: {IsUserscriptDetectionEnabled}";
        }
    }
}
