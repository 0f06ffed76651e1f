using System.Diagnostics;
using System.Reflection;

namespace Sollenix.Commons.Application
{
    /// <summary>
    /// The product version as ApplicationUtils.cs (out of the build until DependencyChecker and
    /// FileMetadata exist) reads it from the file metadata; that file replaces this one.
    /// </summary>
    public static class ApplicationUtils
    {
        public static string ProductVersion => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
    }
}
