using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Interop;

namespace SolleNix.Utils.Base.DllProvider
{
    /// <summary>
    /// Gives the path of a native library built for the architecture of the running OS.
    /// </summary>
    public interface ILibsDllProvider
    {
        string LibsDllPath { get; }
    }

    /// <summary>
    /// Chooses the library path from a map of architecture to path and loads that library once,
    /// so that the DllImports of its name resolve to it.
    /// </summary>
    public abstract class LibsDllProviderBase : ILibsDllProvider
    {
        private readonly DynamicDllFunctions library;

        public string LibsDllPath { get; }

        protected LibsDllProviderBase(IDictionary<ArchitectureLocal, string> libsDllPathsMap)
        {
            var architecture = GetArchitecture();
            if (!libsDllPathsMap.TryGetValue(architecture, out var path))
            {
                throw new InvalidOperationException(string.Format("No library for the architecture {0}", architecture));
            }

            if (!DynamicDllFunctions.IsWindows)
            {
                var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                path = DynamicDllFunctions.ToUnixPath(path.StartsWith(baseDirectory) ? path.Substring(baseDirectory.Length) : path);
            }

            LibsDllPath = path;
            library = new DynamicDllFunctions(path);
        }

        private static ArchitectureLocal GetArchitecture()
        {
            switch (RuntimeInformation.OSArchitecture)
            {
                case Architecture.X86:
                    return ArchitectureLocal.ArchitectureX86;
                case Architecture.Arm:
                    return ArchitectureLocal.ArchitectureArm;
                case Architecture.Arm64:
                    return ArchitectureLocal.ArchitectureArm64;
                default:
                    return ArchitectureLocal.ArchitectureX64;
            }
        }
    }
}
