namespace SolleNix.Utils.Base.Utils
{
    /// <summary>
    /// The string helpers under the name the installer base (016) uses; they stand in SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public abstract class StringUtils : SolleNix.Utils.Common.StringUtils
    {
    }
}
