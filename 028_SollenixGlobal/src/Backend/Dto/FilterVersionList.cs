/*
 * Holds the filter-version entries as one array for XmlSerializer under a filter-version-list
 * root. The entries sit inside a versions wrapper element, and each item is written as
 * filter-version and read back into a FilterVersionDto.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System.Xml.Serialization;
    using System.Runtime.CompilerServices;

    [XmlRoot("filter-version-list")]
    public partial class FilterVersionList
    {
        private FilterVersionDto[] versions;

        [XmlArrayItem("filter-version")]
        [XmlArray("versions")]
        public FilterVersionDto[] Versions
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return versions; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { versions = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterVersionList()
        {
            // Runs the same static call as FilterVersionDto, in the same order before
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
