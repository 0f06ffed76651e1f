/*
 * Describes an XML document whose root element is named response, mapping child elements such as
 * version, update-url or forced onto public properties so that XmlSerializer can read or write it.
 * The class holds no logic of its own. Its behaviour comes from the serialization attributes on
 * the class and its properties, and callers that deserialize a response read the result through
 * these properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;

namespace Sollenix.Global.Backend.Dto
{
    /// <summary>
    /// XmlRoot fixes the root element name. A document whose root is anything other than response
    /// fails to deserialize into this type, and serializing an instance writes a response root
    /// instead of the class name.
    /// </summary>
    [XmlRoot("response")]
    public class UpdateInfoDto
    {
        private string version;

        private string updateUrl;

        private string updatePageUrl;

        private string releaseNotes;

        private string moreInfoUrl;

        private bool forced;

        private bool major;

        private string dotNetVersion;

        private string dotNetDownloadLink;

        private string dotNetOfficialLink;

        private string versionTitle;

        /// <summary>
        /// The XmlElement string, not the property name, is what must match the incoming element,
        /// including case and hyphens. Renaming the property keeps the XML contract, while editing
        /// the string changes which element is read. An element missing from the document leaves
        /// its setter uncalled.
        /// </summary>
        [XmlElement("version")]
        public string Version
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("update-url")]
        public string UpdateUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("update-page-url")]
        public string UpdatePageUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("release-notes")]
        public string ReleaseNotes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("more-info-url")]
        public string MoreInfoUrl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// XmlSerializer reads bool elements as xs:boolean, so it accepts only true, false, 1 or 0.
        /// Text such as yes or True makes deserialization throw.
        /// </summary>
        [XmlElement("forced")]
        public bool Forced
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("major")]
        public bool Major
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Like every element here, the hyphenated name dotnet-version is matched exactly and
        /// case-sensitively, so DotNet spelled another way in the XML is not read into this
        /// property.
        /// </summary>
        [XmlElement("dotnet-version")]
        public string DotNetVersion
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("dotnet-download-link")]
        public string DotNetDownloadLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("dotnet-official-link")]
        public string DotNetOfficialLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        [XmlElement("version-title")]
        public string VersionTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// XmlSerializer can only create this type through a public parameterless constructor.
        /// Removing it, or adding only constructors with parameters, makes the serializer throw
        /// when it is built for this type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UpdateInfoDto()
        {
        }
    }
}
