/*
 * Data contract for the downloaded installer JSON, mapping the keys reg and ydx to two string
 * properties.
 */
using System.Runtime.Serialization;

namespace SolleNix.Utils.Installer.Configuration
{
    [DataContract]
    public class InstallerConfiguration
    {
        #region DataMember properties

        [DataMember(Name = "reg")]
        public string RegistrationAids { get; set; }

        [DataMember(Name = "ydx")]
        public string YandexAids { get; set; }

        #endregion
    }
}
