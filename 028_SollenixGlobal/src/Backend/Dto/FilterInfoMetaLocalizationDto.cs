/*
 * Holds one localized name and description for a filter, tagged with a language value, as
 * XmlSerializer fills it from a <localization> element inside <i18n>; ToString prints all three on
 * one line.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System.Xml.Serialization;

    [XmlRoot("localization")]
    public class FilterInfoMetaLocalizationDto
    {
        #region Public properties

        [XmlElement("language")]
        public string Language { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return string.Format("Language: {0}, Name: {1}, Description: {2}", Language, Name, Description);
        }

        #endregion
    }
}
