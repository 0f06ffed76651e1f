/*
 * Kinds of ad filter rule, each pinned to an explicit integer from Comment 0 to ContentElement 6.
 */
using System;
namespace Sollenix.Global.Model.Enums
{
    [Serializable]
    public enum AdFilterRuleType
    {
        Comment = 0,
        UrlBlock = 1,
        WhiteList = 2,
        CssElement = 3,
        CssInject = 4,
        JsElement = 5,
        ContentElement = 6
    }
}
