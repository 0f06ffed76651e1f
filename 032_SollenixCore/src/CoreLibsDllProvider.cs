using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DllProvider;
using SolleNix.Utils.Base.DriverInstaller;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sollenix.Core
{
    /// <summary>
    /// This class is created for providing of pathes to Sollenix Core Libs dll. Implements <see cref="ILibsDllProvider" /> interface
    /// </summary>
    public class CoreLibsDllProvider : LibsDllProviderBase
    {
        /// <summary>
        /// These relative paths are joined to the application base directory, so the DLLs must sit
        /// in subfolders next to the executable.
        /// </summary>
        private const string WIN32_CORE_LIBS_DLL_NAME = @"x86\SollenixCore.dll";
        /// <summary>
        /// The folder name selects the build that matches the process architecture, because a
        /// 64-bit process cannot load a 32-bit DLL.
        /// </summary>
        private const string WIN64_CORE_LIBS_DLL_NAME = @"x64\SollenixCore.dll";
        /// <summary>
        /// Only three file names are defined for the four map entries, so the ArchitectureArm entry
        /// reuses the x86 name.
        /// </summary>
        private const string ARM64_CORE_LIBS_DLL_NAME = @"Arm64\SollenixCore.dll";

        /// <summary>
        /// The collection which contains pathes to all Sollenix Core Libs dll related to various logic architecture types.
        /// Used for <see cref="CoreLibsDllProvider"/> construcotr parameter
        /// </summary>
        private static readonly Dictionary<ArchitectureLocal, string> CORE_LIBS_DLL_PATHES_MAP = new Dictionary<ArchitectureLocal, string>
        {
            {ArchitectureLocal.ArchitectureX86, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WIN32_CORE_LIBS_DLL_NAME)},
            {ArchitectureLocal.ArchitectureX64, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WIN64_CORE_LIBS_DLL_NAME)},
            {ArchitectureLocal.ArchitectureArm, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WIN32_CORE_LIBS_DLL_NAME)},
            {ArchitectureLocal.ArchitectureArm64, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ARM64_CORE_LIBS_DLL_NAME)}
        };

        /// <summary>
        /// Lazy uses its default thread-safe mode, so only one instance is created even if Instance
        /// is first read from several threads at once. The path map is built earlier, during static
        /// initialization, using the base directory current at that time.
        /// </summary>
        private static readonly Lazy<CoreLibsDllProvider> LAZY = new Lazy<CoreLibsDllProvider>(() => new CoreLibsDllProvider());

        /// <summary>
        /// Main constructor of class <see cref="CoreLibsDllProvider"/>
        /// </summary>
        public CoreLibsDllProvider() : base(CORE_LIBS_DLL_PATHES_MAP) { }

        /// <summary>
        /// Singleton field with <see cref="CoreLibsDllProvider"/> instance
        /// </summary>
        public static CoreLibsDllProvider Instance
        {
            // The first read constructs the provider. Later reads return the same object.
            get { return LAZY.Value; }
        }
    }
}
