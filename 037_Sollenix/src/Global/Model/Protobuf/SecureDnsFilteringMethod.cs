namespace Sollenix.Global.Model.Protobuf
{
    /// <summary>
    /// SecureDnsFilteringMethod enum
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum SecureDnsFilteringMethod
    {
        /// <summary>
        /// 0 - unknown (must not be encountered)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - filter transparently
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_filter_transparently")]
        [global::System.Runtime.Serialization.EnumMember]
        FilterTransparently = 1,

        /// <summary>
        /// 2 - redirect to chosen dns server
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_redirect_to_chosen_dns_server")]
        [global::System.Runtime.Serialization.EnumMember]
        RedirectToChosenDnsServer = 2,

        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_do_h")]
        [global::System.Runtime.Serialization.EnumMember]
        DoH = 3,

        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_plain1")]
        [global::System.Runtime.Serialization.EnumMember]
        Plain1 = 4,

        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_plain2")]
        [global::System.Runtime.Serialization.EnumMember]
        Plain2 = 5,

        /// <summary>Appended: the method the service's defaults and migrations name DropRequests (value unknown).</summary>
        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_drop_requests")]
        [global::System.Runtime.Serialization.EnumMember]
        DropRequests = 6,

        /// <summary>Appended: named by MigrationFixSecureDnsFilteringMethod (value unknown).</summary>
        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_all_requests")]
        [global::System.Runtime.Serialization.EnumMember]
        AllRequests = 7,

        /// <summary>Appended: named by MigrationFixSecureDnsFilteringMethod (value unknown).</summary>
        [global::Google.Protobuf.Reflection.OriginalName("SecureDnsFilteringMethod_these_protocols")]
        [global::System.Runtime.Serialization.EnumMember]
        TheseProtocols = 8,
    }
}
