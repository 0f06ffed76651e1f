using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Sollenix.Global.Model.Settings
{
    /// <summary>
    /// POCO with information required for the wizard settings
    /// </summary>
    [DataContract]
    [PublicAPI]
    public class WizardSettings
    {
        /// <summary>
        /// Set while the setup wizard still has to be shown.
        /// </summary>
        [DataMember]
        public bool IsWizardNeeded { get; set; }
    }
}
