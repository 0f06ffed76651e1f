/*
 * Wraps one language value read from a <languages> element of a filter entry; ToString adds a
 * label so the parent's text form can list it.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System.Xml.Serialization;

    [XmlRoot("localization")]
    public class FilterLanguageDto
    {
        #region Public properties

        [XmlElement(ElementName = "language")]
        public string Language { get; set; }

        #endregion

        #region Public methods

        public override string ToString()
        {
            return string.Format("Language: {0}", Language);
        }

        #endregion
    }
}
