namespace Sollenix.Commons.Model.Enums
{
    /// <summary>
    /// Values are implicit from Comment = 0, so member order sets every number.
    /// </summary>
    public enum AdFilterRuleType
    {
        Comment,
        UrlBlock,
        WhiteList,
        CssElement,
        CssInject,
        JsElement,
        ContentElement,

        // The categories the rules editor shows a rule under (FilterSubscriptionRuleUI.RuleType)
        Blocking,
        Whitelist,
        Hide,
        Important,
        Popup,
        Removeparam,
        Csp,

        // A rule with no text (the filter editor skips it)
        Empty
    }
}
