namespace Sollenix.Filter
{
    /// <summary>
    /// Application-layer protocol of a filtered connection: the filtering context writes it as the
    /// scheme of a request URL ("http://", "wss://" ...), and the network filter tells connections by it.
    /// </summary>
    public enum AppLayerProtocolType
    {
        Unknown,
        HTTP,
        HTTPS,
        WS,
        WSS,
        Quic
    }
}
