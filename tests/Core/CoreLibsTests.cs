/*
 * Exercises CoreLibs' static init, version query and de-init. Also tests the path of native log
 * messages into Logger, and the developer-mode flag that gates the callbacks profiling threshold.
 * CoreLibs keeps process-wide state, so TearDown de-initialises after every test and the fixture
 * runs non-parallel.
 */
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Logging.TraceListeners;
using Sollenix.Core;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.ProxyServer.Configs;
using Sollenix.Core.Common.Logging;

namespace Sollenix.Tests.Core
{
    /// <summary>
    /// The native core's life cycle through CoreLibs and the stand-in libSollenixCore.so.
    /// </summary>
    [TestFixture, NonParallelizable]
    public class CoreLibsTests
    {
        /// <summary>
        /// Collects every line written to it so a test can look for a native message; Level starts
        /// at Trace, so nothing is filtered out.
        /// </summary>
        private class ListTraceListener : ITraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public LogLevel Level { get; set; } = LogLevel.Trace;
            public void WriteLine(string message) => Lines.Add(message);
            public void Flush() { }
        }

        [TearDown]
        public void TearDown() => CoreLibs.DeInit();

        [Test]
        public void InitReportsVersionsAndDeInitEnds()
        {
            var directory = Path.Combine(Path.GetTempPath(), "sollenix-corelibs-" + Path.GetRandomFileName());
            // The directory is new, and the asserts below show that Init creates it.
            CoreLibs.Init(new CoreConfiguration { CorelibsDirectory = directory, AppName = "Sollenix", AppVersion = "1.0" });

            Assert.IsTrue(CoreLibs.IsInitialized);
            Assert.IsTrue(Directory.Exists(directory));
            var versions = CoreLibs.GetVersions();
            Assert.IsNotEmpty(versions.Core);
            // The core and ad-blocked-page versions are expected to be the same string.
            Assert.AreEqual(versions.Core, versions.AdBlockedPage);

            CoreLibs.DeInit();
            Assert.IsFalse(CoreLibs.IsInitialized);
        }

        [Test]
        public void NativeMessagesReachTheLoggerThroughTheLibraryProvider()
        {
            var listener = new ListTraceListener();
            Logger.SetCustomListener(listener);
            Logger.Level = LogLevel.Trace;

            // The adapter is set up and hooked to the library before Init, so the "corelibs
            // initialized" line written during Init reaches the listener.
            CoreLoggerAdapter.Init(AGLoggerApi.LogLevel.Info);
            CoreLoggerAdapter.SetLogger(CoreLibsDllProvider.Instance.LibsDllPath);
            CoreLibs.Init(new CoreConfiguration { CorelibsDirectory = Path.GetTempPath() });

            Assert.That(listener.Lines, Has.Some.Contains("corelibs initialized"));
        }

        [Test]
        public void CallbacksProfilingThresholdIsReadOnlyWhenItsFlagIsSet()
        {
            CoreLibs.SetDeveloperModeFlags(AGCApi.AGDeveloperModeFlags.DMF_NONE);
            // With no developer flags the threshold reads -1; with DMF_CALLBACKS_PROFILING it is
            // some other value.
            Assert.AreEqual(-1, CoreLibs.GetCallbacksProfilingThresholdNs());

            CoreLibs.SetDeveloperModeFlags(AGCApi.AGDeveloperModeFlags.DMF_CALLBACKS_PROFILING);
            Assert.AreNotEqual(-1, CoreLibs.GetCallbacksProfilingThresholdNs());
            // Clears the flag again, so later tests start with no developer flags.
            CoreLibs.SetDeveloperModeFlags(AGCApi.AGDeveloperModeFlags.DMF_NONE);
        }
    }
}
