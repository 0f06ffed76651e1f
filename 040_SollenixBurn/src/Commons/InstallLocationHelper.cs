/*
 * Resolves Program Files folders: the ProgramFiles special folder as the running process sees it,
 * and, on a non-x86 OS, the native 64-bit folder from %ProgramW6432%.
 */
using System;

using SolleNix.Utils.Base;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.Burn.Commons
{
    public static class InstallLocationHelper
    {
        public static string ProgramFiles86Path => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        public static string ProgramFilesPathByArchitecture => WindowsTools.GetOsArchitecture() == DriverInstaller.ArchitectureLocal.x86
            ? ProgramFiles86Path
            : Environment.ExpandEnvironmentVariables("%ProgramW6432%");
    }
}
