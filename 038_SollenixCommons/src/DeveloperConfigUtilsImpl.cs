namespace Sollenix.Commons
{
    using SolleNix.Utils.Base.IoC;
    using SolleNix.Utils.Dev;
    using SolleNix.Utils.Json;

    using Newtonsoft.Json;

    /// <summary>
    ///     Implementation of <see cref="BaseDeveloperConfigUtils" /> abstract class.
    /// </summary>
    public class DeveloperConfigUtilsImpl : BaseDeveloperConfigUtils
    {
        /// <summary>
        ///     Singleton.
        /// </summary>
        private static DeveloperConfigUtilsImpl inst;

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeveloperConfigUtilsImpl" /> class.
        /// </summary>
        public DeveloperConfigUtilsImpl()
        {
        }

        #region Internal methods

        /// <summary>
        /// Determines if current build is ALPHA mode
        /// </summary>
        /// <returns>true, if current build is ALPHA mode</returns>
        internal static bool IsEnabled()
        {
#if ALPHA
            return true;
#endif
            return false;
        }
        #endregion

        /// <summary>
        ///     Gets DeveloperConfigUtilsImpl instance.
        /// </summary>
        /// <returns>
        ///     The <see cref="DeveloperConfigUtilsImpl" />.
        /// </returns>
        internal static DeveloperConfigUtilsImpl GetInstance()
        {
            if (inst != null)
            {
                return inst;
            }

            inst = new DeveloperConfigUtilsImpl { ConfigFolder = KernelFacade.Current.StorageRootPath };
            return inst;
        }
    }
}
