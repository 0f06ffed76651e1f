using System;

namespace Sollenix.Core.Api.FilteringLogAction
{
    /// <summary>
    /// Class RuleTemplate contains information about a network rule.
    /// </summary>
    public class RuleTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuleTemplate"/>
        /// </summary>
        /// <param name="templateStr">Rule template string </param>
        /// <param name="nativePointer">pointer to the rule template</param>
        public RuleTemplate(string templateStr, IntPtr nativePointer)
        {
            // The pointer is owned by the FilteringLogRuleGenerator that created it. This class
            // never frees it.
            TemplateStr = templateStr;
            NativePointer = nativePointer;
        }

        /// <summary>
        /// Gets string representation of rule template
        /// </summary>
        public string TemplateStr { get; private set; }

        /// <summary>
        /// Gets pointer to native structure of rule template
        /// </summary>
        internal IntPtr NativePointer { get; private set; }
    }
}
