/*
 * Holds one filter group's metadata for XmlSerializer. It maps a <group> element carrying an id, a
 * default name, a display number and an i18n list of per-language names, each held as a
 * FilterGroupMetaLocalizationDto. Every property only reads or writes its backing field.
 */
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Sollenix.Global.Backend.Dto
{
    [XmlRoot("group")]
    public class FilterGroupMetaDto
    {
        private int groupId;
        private string groupName;
        private int displayNumber;
        private FilterGroupMetaLocalizationDto[] localizations;

        /// <summary>
        /// Deserialization throws an InvalidOperationException if the groupId text is not a valid
        /// integer; a missing element leaves the id at 0.
        /// </summary>
        [XmlElement("groupId")]
        public int GroupId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return groupId;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                groupId = value;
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

        [XmlElement("displayNumber")]
        public int DisplayNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return displayNumber;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                displayNumber = value;
            }
        }

        /// <summary>
        /// Read and written as a wrapper &lt;i18n&gt; element holding one &lt;localization&gt;
        /// child per entry; when the array is null the serializer writes no &lt;i18n&gt; element.
        /// </summary>
        [XmlArray("i18n")]
        [XmlArrayItem(ElementName = "localization")]
        public FilterGroupMetaLocalizationDto[] Localizations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return localizations;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                localizations = value;
            }
        }
    }
}
