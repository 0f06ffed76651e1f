using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Global
{
    public abstract partial class StartupFlags
    {
        #region Consts

        /// <summary>
        /// Arg no splash. Used for silent update
        /// </summary>
        public const string ARG_NO_SPLASH = "/nosplash";

        #endregion

        #region Private fields

        /// <summary>
        /// Holds all arguments
        /// </summary>
        private static readonly List<string> Arguments = new List<string>();
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes this instance and parses from any string.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public static void Initialize(string[] args)
        {
            // Arguments is static and never cleared here, so calling this again adds to the
            // existing arguments.
            ParseArguments(args);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Matching is exact and case-sensitive, so "/Console" does not enable console mode.
        /// </summary>
        public static bool ConsoleMode => Arguments.Contains(Constants.CONSOLE_MODE);

        /// <summary>
        /// The window is shown by default; only the exact "/nosplash" argument hides it.
        /// </summary>
        public static bool ShowWindow => !Arguments.Contains(ARG_NO_SPLASH);

        /// <summary>
        /// This flag has no leading slash, unlike the other arguments.
        /// </summary>
        public static bool EnableTraceLogs => Arguments.Contains("enableTrace");
        #endregion
    }
}
