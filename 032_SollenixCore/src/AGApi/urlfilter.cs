// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi.urlfilter
{
    /// <summary>Types of the native URL filter (rule kinds, flags, request types).</summary>
    public enum RequestType
    {
        ALL, DOCUMENT, SUBDOCUMENT, SCRIPT, STYLESHEET, OBJECT, IMAGE, XMLHTTPREQUEST, MEDIA, FONT, WEBSOCKET, PING, OTHER
    }

    public enum RuleType
    {
        FilterRule, CosmeticCssRule
    }

    [System.Flags]
    public enum RuleFlag
    {
        NONE = 0,
        FR_FLAG_EXCEPTION = 1 << 0
    }

    public enum urlfilter_status_t
    {
        OK, ERROR
    }
}
