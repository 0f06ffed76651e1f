namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// SolleNix.Utils.Windows.ProcessUtils under the namespace the tools program imports.
    /// </summary>
    public abstract class ProcessUtils : SolleNix.Utils.Windows.ProcessUtils
    {
    }
}
