namespace Sollenix.Global.Model.Protobuf
{
    /// <summary>
    /// ClientHelloSplitStrategy enum
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    public enum ClientHelloSplitStrategy
    {
        /// <summary>
        /// 0 - unknown
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_unknown")]
        [global::System.Runtime.Serialization.EnumMember]
        Unknown = 0,

        /// <summary>
        /// 1 - split packet at specified offset
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_packet_at_specified_offset")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitPacketAtSpecifiedOffset = 1,

        /// <summary>
        /// 2 - split tls record at specified offset
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_tls_record_at_specified_offset")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitTlsRecordAtSpecifiedOffset = 2,

        /// <summary>
        /// 3 - split tls record at start of sni
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_tls_record_at_start_of_sni")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitTlsRecordAtStartOfSni = 3,

        /// <summary>
        /// 4 - split tls record at end of sni
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_tls_record_at_end_of_sni")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitTlsRecordAtEndOfSni = 4,

        /// <summary>
        /// 5 - split tls record at middle of sni
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_tls_record_at_middle_of_sni")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitTlsRecordAtMiddleOfSni = 5,

        /// <summary>
        /// 6 - split tls record at random place of sni
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_tls_record_at_random_place_of_sni")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitTlsRecordAtRandomPlaceOfSni = 6,

        /// <summary>
        /// 7 - split all (the positions ObfuscationSettingsMapper maps from the core's AGSplitPosition; value unknown, appended)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_all")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitAll = 7,

        /// <summary>
        /// 8 - split server name (the positions ObfuscationSettingsMapper maps from the core's AGSplitPosition; value unknown, appended)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_server_name")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitServerName = 8,

        /// <summary>
        /// 9 - split server key (the positions ObfuscationSettingsMapper maps from the core's AGSplitPosition; value unknown, appended)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_server_key")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitServerKey = 9,

        /// <summary>
        /// 10 - split record (the positions ObfuscationSettingsMapper maps from the core's AGSplitPosition; value unknown, appended)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_record")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitRecord = 10,

        /// <summary>
        /// 11 - split randomly (the positions ObfuscationSettingsMapper maps from the core's AGSplitPosition; value unknown, appended)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_randomly")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitRandomly = 11,

        /// <summary>
        /// 12 - split dpi (the positions ObfuscationSettingsMapper maps from the core's AGSplitPosition; value unknown, appended)
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalName("ClientHelloSplitStrategy_split_dpi")]
        [global::System.Runtime.Serialization.EnumMember]
        SplitDpi = 12,
    }
}
