/*
 * Checks the mappers and the storage that turn service data into what the Sciter UI shows. It
 * covers the protection state after a lost link and the reduction of per-entity update results to
 * one status. It also covers the two-way mapping between NetworkSettings and HttpsSettings, which
 * reads the EV exclusions list through the service client. ServiceSide answers calls by method
 * name and records them.
 */
using Google.Protobuf.Collections;
using NUnit.Framework;
using Sollenix.Global.Model.Domains;
using Sollenix.Ipc.Client;
using Sollenix.UI.SciterMapping.Mapping;
using Sollenix.UI.SciterMapping.Mapping.Updates;
using Sollenix.UI.SciterMapping.SciterModelStorage;
using SolleNix.Sciter.Types;
using TinyMessenger;
using ServiceSide = Sollenix.Tests.UI.ClientServicesTests.ServiceSide;
using EntityUpdateStatus = SolleNix.Sciter.Types.EntityUpdateStatus;
using ProtectionState = SolleNix.Sciter.Types.ProtectionState;

namespace Sollenix.Tests.UiClient
{
    /// <summary>
    /// The Sciter-side mappers and storages the locator registers: what the UI is shown
    /// </summary>
    [TestFixture]
    public class SciterMappingRulesTests
    {
        [Test]
        public void ProtectionState_ALostServiceLinkShowsNoConnection()
        {
            var hub = new TinyMessengerHub();
            // The third constructor argument is null; only the disconnect path is exercised here.
            var storage = new ProtectionStateResultStorage(hub, new ServiceSide().Client, null);

            // A DisconnectedMessage on its own, with no service call answered, has to leave the
            // stored value at NoConnection.
            hub.Publish(new DisconnectedMessage(this));

            Assert.That(storage.GetValue().ProtectionState, Is.EqualTo(ProtectionState.NoConnection));
        }

        /// <summary>
        /// FailedToUpdate outranks UpToDate and NoUpdates; UpToDate outranks NoUpdates and
        /// FailedToCheck; a leading SuccessfullyUpdated stops the scan, so the FailedToUpdate after
        /// it is ignored; an empty input yields NoUpdates.
        /// </summary>
        [TestCase(new[] { EntityUpdateStatus.UpToDate, EntityUpdateStatus.FailedToUpdate, EntityUpdateStatus.NoUpdates }, EntityUpdateStatus.FailedToUpdate)]
        [TestCase(new[] { EntityUpdateStatus.NoUpdates, EntityUpdateStatus.UpToDate, EntityUpdateStatus.FailedToCheck }, EntityUpdateStatus.UpToDate)]
        [TestCase(new[] { EntityUpdateStatus.SuccessfullyUpdated, EntityUpdateStatus.FailedToUpdate }, EntityUpdateStatus.SuccessfullyUpdated)]
        [TestCase(new EntityUpdateStatus[0], EntityUpdateStatus.NoUpdates)]
        public void UpdateStatus_TheWeightiestEntityResultWins_AndAnUpdateStopsTheScan(EntityUpdateStatus[] results, EntityUpdateStatus expected)
        {
            // The mapper takes the protobuf RepeatedField collection.
            var source = new RepeatedField<EntityUpdateResult>();
            foreach (var status in results)
            {
                source.Add(new EntityUpdateResult { UpdateStatus = status });
            }

            Assert.That(EntitiesUpdatesResultToUpdateStatusMapper.Map(source), Is.EqualTo(expected));
        }

        [Test]
        public void HttpsSettings_EvCertificateModeComesFromTheSettingAndTheExclusionsList()
        {
            var service = new ServiceSide();
            // An enabled EV exclusions list is returned for every Map call below until the answer
            // is cleared.
            service.Answers["GetDomainsList"] = new Sollenix.Global.Model.Protobuf.DomainsList { Enabled = true };
            var mapper = new NetworkSettingsToHttpsSettingsMapper(service.Client);

            // Setting on gives Selected, setting off with the list enabled gives All, and the
            // setting off with a null list gives None.
            Assert.That(mapper.Map(new Sollenix.Global.Model.Settings.NetworkSettings { FilterEvCertificates = true }).FilterEVCertificateMode,
                Is.EqualTo(FilterEvCertificateMode.Selected));
            Assert.That(mapper.Map(new Sollenix.Global.Model.Settings.NetworkSettings()).FilterEVCertificateMode, Is.EqualTo(FilterEvCertificateMode.All));
            // The first recorded call asked for the EvExclusions list, the list type that the mode
            // depends on.
            Assert.That(service.Calls[0].Args, Is.EqualTo(new object[] { DomainsListType.EvExclusions }));

            service.Answers["GetDomainsList"] = null;
            Assert.That(mapper.Map(new Sollenix.Global.Model.Settings.NetworkSettings()).FilterEVCertificateMode, Is.EqualTo(FilterEvCertificateMode.None));

            var saved = new Sollenix.Global.Model.Settings.NetworkSettings();
            // In the reverse direction the same target object is written twice: Selected sets
            // FilterEvCertificates to true, and All sets it back to false.
            mapper.Map(new HttpsSettings { FilterEVCertificateMode = FilterEvCertificateMode.Selected }, saved);
            Assert.That(saved.FilterEvCertificates, Is.True);
            mapper.Map(new HttpsSettings { FilterEVCertificateMode = FilterEvCertificateMode.All }, saved);
            Assert.That(saved.FilterEvCertificates, Is.False);
        }
    }
}
