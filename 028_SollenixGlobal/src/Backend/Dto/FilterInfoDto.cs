/*
 * Maps a <filter> element for XmlSerializer, with the version and update time as attributes and
 * the rule strings as child elements. The properties only get or set their backing fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Sollenix.Global.Backend.Dto
{
    [XmlRoot("filter")]
    public class FilterInfoDto
    {
        private string version;
        private DateTime timeUpdated;
        private List<string> rules;

        [XmlAttribute("version")]
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return version;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                version = value;
            }
        }

        /// <summary>
        /// The time-updated attribute must hold xs:dateTime text or deserialization throws; a
        /// missing attribute leaves default(DateTime).
        /// </summary>
        [XmlAttribute("time-updated")]
        public DateTime TimeUpdated
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return timeUpdated;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                timeUpdated = value;
            }
        }

        /// <summary>
        /// There is no wrapper element, so each &lt;rule&gt; directly under &lt;filter&gt; adds one
        /// string in document order, and each list entry is written back as its own &lt;rule&gt;.
        /// </summary>
        [XmlElement("rule")]
        public List<string> Rules
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return rules;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                rules = value;
            }
        }
    }
}
