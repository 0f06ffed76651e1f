using SolleNix.Utils.Dev;

namespace Sollenix.Global
{
    /// <summary>
    /// Extension of the BaseDeveloperConfigUtils for this application.
    /// </summary>
    public class DeveloperConfigUtilsImplementation : BaseDeveloperConfigUtils
    {
    }
}
