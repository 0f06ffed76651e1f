using System;
using NUnit.Framework;
using Sollenix.Commons.Mapping;
using Sollenix.UI.SciterMapping.Mapping;
using Sollenix.UI.Service;
using Sollenix.UI.Service.Impl;
using TinyIoC;
using Advanced = SolleNix.Sciter.Types;
using Proto = Sollenix.Global.Model.Protobuf;

namespace Sollenix.Tests.UiLocator
{
    /// <summary>
    /// Client services ClientServiceLocator registers that had no file: the UI pipe's messages and the
    /// advanced settings tab's mapping of the grouped WindowsAdvancedSettings.
    /// </summary>
    [TestFixture]
    public class ClientLocatorServicesTests
    {
        private sealed class AppState : IClientAppStateControlService
        {
            public int Closed;
            public void CloseApp(bool isWantStopFiltering = true, bool leaveServiceRunning = true) => Closed++;
            public void RestartApp() { }
        }

        private sealed class CustomProtocol : IClientCustomProtocolCommandService
        {
            public string Command;
            public void HandleCustomProtocolCommand(string message) => Command = message;
            public void StartHandling() { }
            public void Dispose() { }
        }

        [SetUp]
        public void SetUp()
        {
            TinyIoCContainer.Current.Dispose();
        }

        [Test]
        public void IpcSink_PassesTheToolsLinkOn_ClosesOnTheInstallersMessage_ShowsTheWindowForAnotherCopy()
        {
            var appState = new AppState();
            var customProtocol = new CustomProtocol();
            TinyIoCContainer.Current.Register<IClientAppStateControlService>(appState);
            TinyIoCContainer.Current.Register<IClientCustomProtocolCommandService>(customProtocol);
            var shown = 0;
            var sink = new ClientIpcSinkService();
            sink.SetShowSolleNixWindowAction(() => shown++);

            sink.HandleMessage("CUSTOM_PROTOCOL,,,sollenix:subscribe?location=https://example.org/list.txt");
            sink.HandleMessage("ARUN");
            sink.HandleMessage(",,,");
            sink.HandleMessage("CLOSE");

            Assert.AreEqual("sollenix:subscribe?location=https://example.org/list.txt", customProtocol.Command);
            Assert.AreEqual(1, shown);
            Assert.AreEqual(1, appState.Closed);
        }

        [Test]
        public void AdvancedSettingsMapper_MapsTheGroupsBothWays_KeepingTheOtherGroups()
        {
            var boolean = new AutoMapper<Proto.BooleanAdvancedSetting, Advanced.BooleanAdvancedSetting>();
            var text = new AutoMapper<Proto.StringAdvancedSetting, Advanced.StringAdvancedSetting>();
            var number = new AutoMapper<Proto.Uint32AdvancedSetting, Advanced.Uint32AdvancedSetting>();
            var mapper = new AdvancedSettingsMapper(
                new ExcludeAppsFromFilteringMapper(text, boolean),
                new ExcludeIpRangesFromFilteringMapper(boolean, new RepeatedStringAdvancedSettingMapper()),
                new TcpKeepaliveForOutgoingSocketsMapper(boolean, number),
                new DnsFallbackSettingsMapper(boolean, number, new RepeatedStringAdvancedSettingMapper(),
                    new AutoMapper<Proto.DnsFallbackModeAdvancedSetting, Advanced.DnsFallbackModeAdvancedSetting>()),
                new BlockingModeForDnsRulesMapper(text, new AutoMapper<Proto.BlockingModeAdvancedSetting, Advanced.BlockingModeAdvancedSetting>()),
                new FilterSecureDnsMapper(boolean, new AutoMapper<Proto.SecureDnsFilteringMethodAdvancedSetting, Advanced.SecureDnsFilteringMethodAdvancedSetting>()));
            var stored = new Proto.WindowsAdvancedSettings
            {
                ExcludeAppsFromFiltering = new Proto.ExcludeAppsFromFiltering
                {
                    ExcludeAppsFromFiltering_ = new Proto.BooleanAdvancedSetting { Value = true, Enabled = true },
                    FilteringExcludePath = new Proto.StringAdvancedSetting { Value = @"C:\Games", Enabled = true }
                },
                TcpKeepaliveForOutgoingSockets = new Proto.TcpKeepaliveForOutgoingSockets
                {
                    TcpKeepaliveIdleInterval = new Proto.Uint32AdvancedSetting { Value = 60 },
                    TcpKeepaliveTimeoutSeconds = new Proto.Uint32AdvancedSetting { Value = 5 }
                },
                FilterLocalhost = new Proto.BooleanAdvancedSetting { Value = true }
            };

            var shown = mapper.Map(stored);

            Assert.IsTrue(shown.ExcludeAppsFromFiltering.ExcludeAppsFromFiltering_.Value);
            Assert.AreEqual(@"C:\Games", shown.ExcludeAppsFromFiltering.FilteringExcludePath.Value);
            Assert.AreEqual(60u, shown.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval.Value);
            Assert.AreEqual(5u, shown.TcpKeepaliveForOutgoingSockets.TcpKeepaliveTimeoutSeconds.Value);

            shown.ExcludeAppsFromFiltering.FilteringExcludePath.Value = @"D:\Tools";
            var saved = stored.Clone();
            mapper.Map(shown, saved);

            Assert.AreEqual(@"D:\Tools", saved.ExcludeAppsFromFiltering.FilteringExcludePath.Value);
            Assert.AreEqual(60u, saved.TcpKeepaliveForOutgoingSockets.TcpKeepaliveIdleInterval.Value);
            Assert.IsTrue(saved.FilterLocalhost.Value, "a setting outside the groups stays");
        }
    }
}
