// ReSharper disable InconsistentNaming

namespace Sollenix.Core.AGApi.urlfilter
{
    /// <summary>Types of the native URL filter (rule kinds, flags, request types).</summary>
    /// <remarks>Callers test it as flags (one bit per type; the bit values are not in the first commit).</remarks>
    [System.Flags]
    public enum RequestType
    {
        ALL = 0,
        DOCUMENT = 1 << 0,
        SUBDOCUMENT = 1 << 1,
        SCRIPT = 1 << 2,
        STYLESHEET = 1 << 3,
        OBJECT = 1 << 4,
        IMAGE = 1 << 5,
        XMLHTTPREQUEST = 1 << 6,
        MEDIA = 1 << 7,
        FONT = 1 << 8,
        WEBSOCKET = 1 << 9,
        PING = 1 << 10,
        OTHER = 1 << 11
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
