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
    }
}
