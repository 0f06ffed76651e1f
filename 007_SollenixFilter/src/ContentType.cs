namespace Sollenix.Filter
{
    using System;

    /// <summary>
    /// Kind of a filtered request or response: url rules select requests by it ($script, $image ...),
    /// and the response filters by the content they rewrite.
    /// </summary>
    [Flags]
    public enum ContentType
    {
        Other = 1 << 0,
        Script = 1 << 1,
        Stylesheet = 1 << 2,
        Image = 1 << 3,
        Object = 1 << 4,
        XmlHttpRequest = 1 << 5,
        Document = 1 << 6,
        Subdocument = 1 << 7,
        Media = 1 << 8,
        Font = 1 << 9,
        WEBSOCKET = 1 << 10,
        TcpConnection = 1 << 11,
        Html = 1 << 12,
        BinaryData = 1 << 13,

        ScriptOrStyleSheet = Script | Stylesheet,
        All = Other | Script | Stylesheet | Image | Object | XmlHttpRequest | Document | Subdocument | Media | Font | WEBSOCKET | TcpConnection | Html | BinaryData
    }
}
