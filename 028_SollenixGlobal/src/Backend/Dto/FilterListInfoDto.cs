/*
 * Root of a <filters-list> document, where each repeated <filter> child becomes one
 * FilterInfoMetaDto array entry.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System.Xml.Serialization;

    [XmlRoot(ElementName = "filters-list")]
    public class FilterListInfoDto
    {
        #region Public properties

        [XmlElement(ElementName = "filter")]
        public FilterInfoMetaDto[] FilterInfoMetaDto { get; set; }

        #endregion
    }
}
