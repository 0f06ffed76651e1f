namespace Sollenix.Commons.Model.FilteringLog
{
    /// <summary>
    /// Implicit values run from UrlFilter = 0 to XmlPrune = 17; adding at the end keeps existing
    /// numbers.
    /// </summary>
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
        Header,
        Permissions,
        JsonPrune,
        Hls,
        RemoveParam,
        ReferrerPolicy,
        Extension,
        UrlTransform,
        XmlPrune,

        // The block types the UI gives a fired cookie rule's entry: stealth mode's or another (017
        // ClientFilteringLogService; values unknown, appended)
        Default,
        CookieRuleBased,

        // No block reason found, and content filtered by a CSP header (enforced or report-only), as 031's log
        // constructor names them; appended with the next free values, not in the first commit.
        Unknown,
        ContentFilteringByCspHeader,
        ContentFilteringByCspReportOnlyHeader
    }
}
