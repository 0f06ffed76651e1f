/*
 * Wraps an array of FilterGroupMetaDto for XmlSerializer under a groups-list root.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System.Xml.Serialization;
    using System.Runtime.CompilerServices;

    [XmlRoot("groups-list")]
    public partial class GroupListInfoDto
    {
        private FilterGroupMetaDto[] filterGroupsMetaDto;

        /// <summary>
        /// XmlElement on an array puts each item directly under the root as a repeated group
        /// element, with no wrapper element. FilterVersionList, by contrast, uses a versions
        /// wrapper.
        /// </summary>
        [XmlElement("group")]
        public FilterGroupMetaDto[] FilterGroupsMetaDto
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filterGroupsMetaDto; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { filterGroupsMetaDto = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GroupListInfoDto()
        {
            // Follows the same order as the other DTO constructors: the static call first, then
            // InitializeInstance.
            EnsureRuntimeInitialized();
            InitializeInstance(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EnsureRuntimeInitialized()
        {
            dCQdWRxH3Xjxt0m5Xd.mgGm6fMkvBYL6ZhUVY.oyQuwTvzavAnC();
        }
    }
}
