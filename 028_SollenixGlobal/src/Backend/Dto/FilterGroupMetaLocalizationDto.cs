/*
 * Carries one language's name for a filter group, read from a <localization> element with
 * <language> and <groupName> children; the properties only wrap their fields.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// When nested in FilterGroupMetaDto the element name comes from its XmlArrayItem, so this root
    /// name applies only when the type is serialized on its own.
    /// </summary>
    [XmlRoot("localization")]
    public class FilterGroupMetaLocalizationDto
    {
        private string language;
        private string groupName;

        [XmlElement("language")]
        public string Language
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return language;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                language = value;
            }
        }

        [XmlElement("groupName")]
        public string GroupName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return groupName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                groupName = value;
            }
        }
    }
}
