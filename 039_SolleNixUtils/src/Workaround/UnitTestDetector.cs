using System;
using System.Linq;

namespace SolleNix.Utils.Workaround
{
    /// <summary>
    /// Utils that tries to detect NUnit unit test environment.
    /// </summary>
    public static class UnitTestDetector
    {
        /// <summary>
        /// Evaluated once when the class is first touched, so NUnit assemblies loaded later are not
        /// seen.
        /// </summary>
        public static readonly bool IS_DETECTED = AppDomain.CurrentDomain.GetAssemblies().Any(a => a.FullName.ToLowerInvariant().StartsWith("nunit"));
    }
}
