/*
 * Builds a CoreConfiguration for tests that points at a new, already created directory. The
 * directory lies under the application base directory in "CoreLibs", named by a fresh Guid plus
 * "_TestCoreLibs". It uses fixed application name and version values.
 */
using System.IO;
using Guid = System.Guid;
using System;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.Core.Tests.TestApi
{
    internal static class TestConfigurationHelper
    {
        internal static CoreConfiguration GetNewCoreConfiguration()
        {
            // The Guid makes each call's directory distinct.
            var tempDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CoreLibs", string.Format("{0}_TestCoreLibs", Guid.NewGuid()));
            Directory.CreateDirectory(tempDir);
            var coreConfiguration = new CoreConfiguration
                {
                    CorelibsDirectory = tempDir,
                    AppName = "testapp",
                    AppVersion = "1.0.0",
                    SafebrowsingV2Enabled = true
                };
            return coreConfiguration;
        }
    }
}
