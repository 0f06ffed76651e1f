namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// The string helpers of SolleNix.Utils.Common, under the namespace the filter's files import.
    /// </summary>
    public abstract class StringUtils : SolleNix.Utils.Common.StringUtils
    {
    }
}
