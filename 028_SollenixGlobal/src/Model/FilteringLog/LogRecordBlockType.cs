/*
 * Sources a filtering log record can give for a block, numbered from UrlFilter 0 to Header 9.
 */
namespace Sollenix.Global.Model.FilteringLog
{
    public enum LogRecordBlockType
    {
        UrlFilter,
        ParentalControl,
        Safebrowsing,
        StealthMode,
        Cosmetic,
        Replace,
        HtmlElement,
        Csp,
        Cookie,
        Header
    }
}
