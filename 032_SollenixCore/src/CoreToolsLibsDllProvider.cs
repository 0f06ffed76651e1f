using SolleNix.Utils.Base;
using SolleNix.Utils.Base.DllProvider;
using SolleNix.Utils.Base.DriverInstaller;
using System;
using System.Collections.Generic;
using System.IO;

namespace Sollenix.Core
{
    /// <summary>
    /// This class is created for providing of pathes to Sollenix Core Tools Libs dll. Implements <see cref="ILibsDllProvider" /> interface
    /// </summary>
    public class CoreToolsLibsDllProvider : LibsDllProviderBase
    {
        /// <summary>
        /// These paths are combined with AppDomain.CurrentDomain.BaseDirectory during static
        /// initialization. Moving the DLLs out of these architecture subfolders breaks loading.
        /// </summary>
        private const string WIN32_TOOLS_LIBS_DLL_NAME = @"x86\SollenixCoreTools.dll";
        private const string WIN64_TOOLS_LIBS_DLL_NAME = @"x64\SollenixCoreTools.dll";
        private const string ARM_TOOLS_LIBS_DLL_NAME = @"Arm\SollenixCoreTools.dll";
        /// <summary>
        /// Unlike the core library map, every architecture here has its own folder name, including
        /// 32-bit Arm.
        /// </summary>
        private const string ARM64_TOOLS_LIBS_DLL_NAME = @"Arm64\SollenixCoreTools.dll";

        /// <summary>
        /// The collection which contains pathes to all Sollenix Core Tools Libs dll related to various architecture types.
        /// Used for <see cref="CoreToolsLibsDllProvider"/> construcotr parameter
        /// </summary>
        private static readonly Dictionary<ArchitectureLocal, string> LIBS_DLL_PATHES_MAP = new Dictionary<ArchitectureLocal, string>
        {
            {ArchitectureLocal.ArchitectureX86, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WIN32_TOOLS_LIBS_DLL_NAME)},
            {ArchitectureLocal.ArchitectureX64, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, WIN64_TOOLS_LIBS_DLL_NAME)},
            {ArchitectureLocal.ArchitectureArm, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ARM_TOOLS_LIBS_DLL_NAME)},
            {ArchitectureLocal.ArchitectureArm64, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ARM64_TOOLS_LIBS_DLL_NAME)}
        };

        /// <summary>
        /// The default Lazy mode is thread-safe, so concurrent first access still creates only one
        /// provider.
        /// </summary>
        private static readonly Lazy<CoreToolsLibsDllProvider> LAZY = new Lazy<CoreToolsLibsDllProvider>(() => new CoreToolsLibsDllProvider());

        /// <summary>
        /// Main constructor of class <see cref="CoreToolsLibsDllProvider"/>
        /// </summary>
        public CoreToolsLibsDllProvider() : base(LIBS_DLL_PATHES_MAP) { }

        /// <summary>
        /// Singleton field with <see cref="CoreToolsLibsDllProvider"/> instance
        /// </summary>
        public static ILibsDllProvider Instance
        {
            // The instance is created on first access and shared afterwards. Creating one with the
            // public constructor yields a separate instance over the same path map.
            get { return LAZY.Value; }
        }
    }
}
