/*
 * Maps a filter-version XML element onto four values for XmlSerializer: a filter id, an update
 * time, an expiry integer and a version string. XmlSerializer creates an instance through the
 * public parameterless constructor and then fills each property from its matching element.
 */
namespace Sollenix.Global.Backend.Dto
{
    using System;
    using System.Xml.Serialization;
    using System.Runtime.CompilerServices;

    [XmlRoot("filter-version")]
    public partial class FilterVersionDto
    {
        private int filterId;

        private DateTime timeUpdated;

        private int expires;

        private string version;

        [XmlElement("filter-id")]
        public int FilterId
        {
            // NoInlining on this accessor and every other one keeps each get and set as a real
            // method call instead of letting the JIT fold it into the caller.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return filterId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { filterId = value; }
        }

        /// <summary>
        /// XmlSerializer writes and reads this DateTime in the xs:dateTime text form.
        /// </summary>
        [XmlElement("time-updated")]
        public DateTime TimeUpdated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return timeUpdated; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { timeUpdated = value; }
        }

        [XmlElement("expires")]
        public int Expires
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return expires; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { expires = value; }
        }

        [XmlElement("version")]
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return version; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { version = value; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FilterVersionDto()
        {
            // The static call runs before InitializeInstance, so whatever it sets up is in place
            // before per-instance setup.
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
