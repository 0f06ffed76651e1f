namespace Sollenix.Commons.Backend.Dto
{
    using System.Xml.Serialization;

    /// <summary>
    /// Trial-extension part of the application status response (the "ext-trial-info" element).
    /// </summary>
    [XmlRoot("ext-trial-info")]
    public class ExtTrialInfoDto
    {
        /// <summary>
        /// Whether the trial may be extended; null when the server does not say.
        /// </summary>
        [XmlElement("available")]
        public bool? Available { get; set; }

        /// <summary>
        /// Length of the extension in days.
        /// </summary>
        [XmlElement("duration-days")]
        public int? DurationDays { get; set; }
    }
}
