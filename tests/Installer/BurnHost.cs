namespace Sollenix.Tests.Installer
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Threading;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using Sollenix.Burn;
    using Sollenix.Burn.ViewModels;

    /// <summary>
    /// The host's part: the stand-in engine starts the installer's bootstrapper as Burn does.
    /// While another copy holds the installer's instance mutex, Run detects, logs and quits early,
    /// which leaves the bootstrapper's own tracker, loader and utils in place for the wizard.
    /// </summary>
    internal static class BurnHost
    {
        internal const string INSTANCE_MUTEX = "SollenixInstaller_F23CB6CB-327E-4BB5-B9DF-7062501506B8";

        /// <summary>Serves the installer configuration the bootstrapper downloads at start.</summary>
        internal static readonly StandInServers.HttpPostServer ConfigurationServer = StartConfigurationServer();

        private static StandInServers.HttpPostServer StartConfigurationServer()
        {
            var server = new StandInServers.HttpPostServer();
            server.Responses["/installer.v1.0.json"] = "{\"reg\":\"1001,1002\",\"ydx\":\"2001\"}";
            Environment.SetEnvironmentVariable("SOLLENIX_INSTALLER_CONFIGURATION_URL", server.BaseUrl + "/installer.v1.0.json");
            return server;
        }

        internal static int Start(Engine engine, LaunchAction action)
        {
            var bootstrap = new SollenixBootstrap();
            var started = new ManualResetEvent(false);
            var release = new ManualResetEvent(false);
            var holder = new Thread(() =>
            {
                using (var other = new Mutex(true, INSTANCE_MUTEX))
                {
                    started.Set();
                    release.WaitOne();
                    other.ReleaseMutex();
                }
            });
            holder.Start();
            started.WaitOne();
            try
            {
                var exitCode = BootstrapperApplication.Start(bootstrap, engine, new Command(action));
                // The wizard runs as a quiet run, whatever account the tests run under.
                StartupFlags.Initialize(new[] { "setup.exe", "-quiet" }, bootstrap.Logger);
                return exitCode;
            }
            finally
            {
                release.Set();
                holder.Join();
            }
        }

        internal static Engine NewEngine(PackageState mainState = PackageState.Absent)
        {
            var engine = new Engine(new Version(1, 2, 3, 4));
            engine.StringVariables["WixBundleOriginalSource"] = "/tmp/setup.exe";
            engine.Packages.Add(new PackageInfo("Main", mainState));
            return engine;
        }

        /// <summary>The wizard steps the bootstrapper builds for the current launch action.</summary>
        internal static List<ViewModelBase> CreateSteps(Navigator navigator)
        {
            var method = typeof(SollenixBootstrap).GetMethod("CreateCurrentOperationSteps", BindingFlags.Instance | BindingFlags.NonPublic);
            return (List<ViewModelBase>)method.Invoke(SollenixBootstrap.Instance, new object[] { navigator });
        }
    }
}
