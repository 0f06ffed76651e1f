/*
 * Runs ClientApplicationStartupService.OnSciterStartup with a connected service side whose answers
 * are keyed by member name. StartupCallbacks records the ready statuses the service reports.
 * Storage keeps values in memory. The test also checks that the service's hidden IP default
 * replaced the static TrackingProtectionSettingsPreset.DefaultHiddenIp, and it restores that
 * static afterwards.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;
using SolleNix.Sciter;
using SolleNix.Sciter.Types;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Settings;
using Sollenix.Ipc.Client;
using Sollenix.Tests.UI;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Sollenix.UI.Service.Impl;
using TinyIoC;
using TinyMessenger;

namespace Sollenix.Tests.UiViews
{
    /// <summary>
    /// The UI's start once the Sciter main window is up (018's ClientApplicationStartupService, which
    /// App registers): with the service connected it reloads, takes the service's tracking-protection
    /// defaults before the UI draws its controls, and tells the UI that the application started.
    /// </summary>
    [TestFixture]
    public class ClientStartupTests
    {
        /// <summary>
        /// Records every status passed to OnApplicationReady; the upgrade callback echoes its
        /// argument.
        /// </summary>
        private sealed class StartupCallbacks : IApplicationStartupCallbackService
        {
            public readonly List<ApplicationReadyStatus> Ready = new List<ApplicationReadyStatus>();

            public EmptyValue OnApplicationUpgradeStarted(EmptyValue obj) => obj;

            public EmptyValue OnApplicationReady(ApplicationReadyResult result)
            {
                Ready.Add(result.Status);
                return EmptyValue.Instance;
            }
        }

        /// <summary>
        /// In-memory storage: Reload raises Reloaded with the current Value, and Dispose holds
        /// nothing to release.
        /// </summary>
        private sealed class Storage<T> : IReloadableStorage<T>
        {
            public T Value;

            public event EventHandler<T> Reloaded;

            public T GetValue() => Value;

            public void SaveValue(T value) => Value = value;

            public void Reload() => Reloaded?.Invoke(this, Value);

            public void Dispose()
            {
            }
        }

        [Test]
        public void SciterStartup_WithTheServiceConnected_TakesTheTrackingDefaultsAndReportsTheAppStarted()
        {
            // The fixture has no SetUp, so the shared container is disposed here before
            // registering.
            TinyIoCContainer.Current.Dispose();
            var service = new ClientServicesTests.ServiceSide();
            // Property reads reach the proxy under their getter's method name.
            service.Answers["get_IsConnected"] = true;
            // The service's defaults: the ones in force, but another hidden IP.
            service.Answers["GetTrackingProtectionDefaults"] = new TrackingProtectionDefaults(
                TrackingProtectionSettingsPreset.DefaultFirstPartyCookiesTtlMin, TrackingProtectionSettingsPreset.DefaultThirdPartyCookiesTtlMin,
                "192.0.2.7", TrackingProtectionSettingsPreset.DefaultClientHelloSplitFragmentSize, TrackingProtectionSettingsPreset.DefaultHttpSplitFragmentSize,
                TrackingProtectionSettingsPreset.DefaultHttpSpaceJugglingEnabled, (int)TrackingProtectionSettingsPreset.DefaultClientHelloSplitStrategy);
            // The client is registered in the container as well as passed to the constructor
            // below.
            TinyIoCContainer.Current.Register<IUiApplicationApiClient>(service.Client);
            TinyIoCContainer.Current.Register<ITinyMessengerHub>(new TinyMessengerHub());
            var callbacks = new StartupCallbacks();
            var protectionSettings = new Storage<ProtectionSettings> { Value = new ProtectionSettings { ParentalControlSettings = new Sollenix.Global.Model.Settings.ParentalControlSettings() } };
            var startup = new ClientApplicationStartupService(callbacks, new Storage<ProtectionStateResult>(), protectionSettings, null, service.Client);

            // DefaultHiddenIp is static and the startup overwrites it. The value is saved so the
            // finally block can put it back for later tests.
            var defaultHiddenIp = TrackingProtectionSettingsPreset.DefaultHiddenIp;
            try
            {
                startup.OnSciterStartup();

                // Exactly one ready report, with Started.
                Assert.That(callbacks.Ready, Is.EqualTo(new[] { ApplicationReadyStatus.Started }));
                Assert.That(TrackingProtectionSettingsPreset.DefaultHiddenIp, Is.EqualTo("192.0.2.7"));
            }
            finally
            {
                TrackingProtectionSettingsPreset.DefaultHiddenIp = defaultHiddenIp;
            }
        }
    }
}
