using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Sollenix.Global.Model.Enums
{
    /// <summary>License key activation type.</summary>
    [Serializable]
    public enum ActivationType
    {
        /// <summary>Sollenix account</summary>
        [XmlEnum("1"), EnumMember]
        Account,
        /// <summary>Sollenix code</summary>
        [EnumMember]
        [XmlEnum("2")]
        Code,
        /// <summary>License key</summary>
        [EnumMember, XmlEnum("3")]
        Key
    }
}
