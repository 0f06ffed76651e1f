namespace SolleNix.Utils.Installer
{
    /// <summary>
    /// The string helpers under the name the installer base's files use; they stand in SolleNix.Utils.Common.StringUtils.
    /// </summary>
    public abstract class StringUtils : SolleNix.Utils.Common.StringUtils
    {
    }
}
