namespace SolleNix.Utils.Base.Utils
{
    /// <summary>
    /// The process helpers under the name the installer base (016) uses; they stand in SolleNix.Utils.Windows.ProcessUtils.
    /// </summary>
    public abstract class ProcessUtils : SolleNix.Utils.Windows.ProcessUtils
    {
    }
}
