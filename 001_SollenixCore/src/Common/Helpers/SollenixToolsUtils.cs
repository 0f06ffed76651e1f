/*
 * Extracts the payload a tools run reports, using the output pattern defined in ToolsConstants.
 */
using System;
using System.Text.RegularExpressions;

namespace Sollenix.Core.Common.Helpers
{
    internal class SollenixToolsUtils
    {
        internal static string ExtractCommandOutputFromResult(string result)
        {
            if (String.IsNullOrEmpty(result))
            {
                return null;
            }
            MatchCollection matches = ToolsConstants.CommandOutputRegex.Matches(result);
            // A value comes back only for exactly one match: "command output is %1%" yields "1",
            // while markers on two separate lines yield null.
            if (matches.Count == 1 && matches[0].Groups.Count == 2)
            {
                return matches[0].Groups[1].Value;
            }
            return null;
        }
    }
}
